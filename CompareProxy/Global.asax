<%@ Application Codebehind="Global.asax.cs" Inherits="CompareProxy.MvcApplication" Language="C#" %>
