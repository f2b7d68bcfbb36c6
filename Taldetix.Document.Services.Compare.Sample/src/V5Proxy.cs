namespace Taldetix.Document.Services.Compare.Sample.CompareProxy
{
    using System;
    using System.CodeDom.Compiler;
    using System.Diagnostics;
    using System.Net.Security;
    using System.Runtime.Serialization;
    using System.Xml.Serialization;
    using System.ServiceModel;

    [GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [FlagsAttribute()]
    [DataContractAttribute(Name = "ResponseOptions", Namespace = "http://taldetix.com/compareservices/5.0/comparewebservice/")]
    public enum ResponseOptions
    {
        [EnumMemberAttribute()]
        Rtf = 1,

        [EnumMemberAttribute()]
        Xml = 2,

        [EnumMemberAttribute()]
        RtfWithSummary = 3,

        [EnumMemberAttribute()]
        Wdf = 4,

        [EnumMemberAttribute()]
        WdfWithSummary = 6,

        [EnumMemberAttribute()]
        Doc = 8,

        [EnumMemberAttribute()]
        DocWithSummary = 10,

        [EnumMemberAttribute()]
        DocX = 16,

        [EnumMemberAttribute()]
        DocXWithSummary = 18,

        [EnumMemberAttribute()]
        Pdf = 32,

        [EnumMemberAttribute()]
        PdfWithSummary = 34,

        [EnumMemberAttribute()]
        RedlinMl = 64,

        [EnumMemberAttribute()]
        RedlinMlAndRtf = 65,

        [EnumMemberAttribute()]
        RedlinMlAndSummary = 66,

        [EnumMemberAttribute()]
        RedlinMlAndRtfAndSummary = 67,

        [EnumMemberAttribute()]
        RedlinMlAndDoc = 72,

        [EnumMemberAttribute()]
        RedlinMlAndDocAndSummary = 74,

        [EnumMemberAttribute()]
        RedlinMlAndDocX = 80,

        [EnumMemberAttribute()]
        RedlinMlAndDocXAndSummary = 82,

        [EnumMemberAttribute()]
        RedlinMlAndPdf = 96,

        [EnumMemberAttribute()]
        RedlinMlAndPdfAndSummary = 98
    }

    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [ServiceContractAttribute(Namespace = "http://taldetix.com/compareservices/5.0/comparewebservice/",
        ConfigurationName = "CompareProxy.IComparer")]
    public interface IComparer
    {
        [OperationContractAttribute(
            Action = "http://taldetix.com/compareservices/5.0/comparewebservice/Authenticate",
            ReplyAction = "http://taldetix.com/compareservices/5.0/comparewebservice/AuthenticateResponse")]
        bool Authenticate(string sRealm, string sUser, string sPassword);

        [OperationContractAttribute(
            Action = "http://taldetix.com/compareservices/5.0/comparewebservice/GetVersion",
            ReplyAction = "http://taldetix.com/compareservices/5.0/comparewebservice/GetVersionResponse")]
        string GetVersion();

        [OperationContractAttribute(
            Action = "http://taldetix.com/compareservices/5.0/comparewebservice/GetCompositorVersion",
            ReplyAction = "http://taldetix.com/compareservices/5.0/comparewebservice/GetCompositorVersionResponse")]
        string GetCompositorVersion();

        [OperationContractAttribute(
            Action = "http://taldetix.com/compareservices/5.0/comparewebservice/GetOptionsSet",
            ReplyAction = "http://taldetix.com/compareservices/5.0/comparewebservice/GetOptionsSetResponse")]
        string GetOptionsSet();

        [OperationContractAttribute(
            Action = "http://taldetix.com/compareservices/5.0/comparewebservice/SetOptionsSet",
            ReplyAction = "http://taldetix.com/compareservices/5.0/comparewebservice/SetOptionsSetResponse")]
        bool SetOptionsSet(string sOptionsSet);

        [OperationContractAttribute(
            Action = "http://taldetix.com/compareservices/5.0/comparewebservice/Execute",
            ReplyAction = "http://taldetix.com/compareservices/5.0/comparewebservice/ExecuteResponse")]
        CompareResults Execute(
            byte[] OriginalData,
            byte[] ModifiedData,
            ResponseOptions ResponseOption,
            string CompareOptions);

        [OperationContractAttribute(
            Action = "http://taldetix.com/compareservices/5.0/comparewebservice/ExecuteEx",
            ReplyAction = "http://taldetix.com/compareservices/5.0/comparewebservice/ExecuteExResponse")]
        CompareResults ExecuteEx(ExecuteParams execParams);

        [OperationContractAttribute(
            Action = "http://taldetix.com/compareservices/5.0/comparewebservice/Ping",
            ReplyAction = "http://taldetix.com/compareservices/5.0/comparewebservice/PingResponse")]
        CompareResults Ping();
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class ComparerClient : System.ServiceModel.ClientBase<IComparer>, IComparer
    {
        public ComparerClient()
        {
        }

        public ComparerClient(string endpointConfigurationName) :
                base(endpointConfigurationName)
        {
        }

        public ComparerClient(string endpointConfigurationName, string remoteAddress) :
                base(endpointConfigurationName, remoteAddress)
        {
        }

        public ComparerClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) :
                base(endpointConfigurationName, remoteAddress)
        {
        }

        public ComparerClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) :
                base(binding, remoteAddress)
        {
        }

        public bool Authenticate(string sRealm, string sUser, string sPassword)
        {
            return base.Channel.Authenticate(sRealm, sUser, sPassword);
        }
    
        public string GetVersion()
        {
            return base.Channel.GetVersion();
        }
    
        public string GetCompositorVersion()
        {
            return base.Channel.GetCompositorVersion();
        }
    
        public string GetOptionsSet()
        {
            return base.Channel.GetOptionsSet();
        }
    
        public bool SetOptionsSet(string sOptionsSet)
        {
            return base.Channel.SetOptionsSet(sOptionsSet);
        }
    
        public CompareResults Execute(byte[] OriginalData, byte[] ModifiedData, ResponseOptions ResponseOption, string CompareOptions)
        {
            return base.Channel.Execute(OriginalData, ModifiedData, ResponseOption, CompareOptions);
        }
    
        public CompareResults ExecuteEx(ExecuteParams execParams)
        {
            return base.Channel.ExecuteEx(execParams);
        }
    
        public CompareResults Ping()
        {
            return base.Channel.Ping();
        }
    }
}
