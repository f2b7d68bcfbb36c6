namespace CompareProxy.CompareSvcProxy {
    using System.Runtime.Serialization;
    using System;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="CompareResponseFlags", Namespace="http://taldetix.com/compareservices/1.1/comparewebservice/")]
    public enum CompareResponseFlags : int {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Rtf = 0,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Xml = 1,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Both = 2,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        DocX = 3,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Pdf = 4,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        DocXWithXml = 5,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        PdfWithXml = 6,
    }
}

namespace CompareProxy.CompareSvcProxy
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://taldetix.com/compareservices/5.0/comparewebservice/", ConfigurationName="CompareSvcProxy.IComparer")]
    public interface IComparer
    {
        [System.ServiceModel.OperationContractAttribute(Action="http://taldetix.com/compareservices/5.0/comparewebservice/Authenticate", ReplyAction="http://taldetix.com/compareservices/5.0/comparewebservice/AuthenticateResponse")]
        bool Authenticate(string sRealm, string sUser, string sPassword);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://taldetix.com/compareservices/5.0/comparewebservice/Authenticate", ReplyAction="http://taldetix.com/compareservices/5.0/comparewebservice/AuthenticateResponse")]
        System.Threading.Tasks.Task<bool> AuthenticateAsync(string sRealm, string sUser, string sPassword);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://taldetix.com/compareservices/5.0/comparewebservice/GetVersion", ReplyAction="http://taldetix.com/compareservices/5.0/comparewebservice/GetVersionResponse")]
        string GetVersion();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://taldetix.com/compareservices/5.0/comparewebservice/GetVersion", ReplyAction="http://taldetix.com/compareservices/5.0/comparewebservice/GetVersionResponse")]
        System.Threading.Tasks.Task<string> GetVersionAsync();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://taldetix.com/compareservices/5.0/comparewebservice/GetCompositorVersion", ReplyAction="http://taldetix.com/compareservices/5.0/comparewebservice/GetCompositorVersionResponse" +
            "")]
        string GetCompositorVersion();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://taldetix.com/compareservices/5.0/comparewebservice/GetCompositorVersion", ReplyAction="http://taldetix.com/compareservices/5.0/comparewebservice/GetCompositorVersionResponse" +
            "")]
        System.Threading.Tasks.Task<string> GetCompositorVersionAsync();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://taldetix.com/compareservices/5.0/comparewebservice/GetOptionsSet", ReplyAction="http://taldetix.com/compareservices/5.0/comparewebservice/GetOptionsSetResponse")]
        string GetOptionsSet();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://taldetix.com/compareservices/5.0/comparewebservice/GetOptionsSet", ReplyAction="http://taldetix.com/compareservices/5.0/comparewebservice/GetOptionsSetResponse")]
        System.Threading.Tasks.Task<string> GetOptionsSetAsync();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://taldetix.com/compareservices/5.0/comparewebservice/SetOptionsSet", ReplyAction="http://taldetix.com/compareservices/5.0/comparewebservice/SetOptionsSetResponse")]
        bool SetOptionsSet(string sOptionsSet);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://taldetix.com/compareservices/5.0/comparewebservice/SetOptionsSet", ReplyAction="http://taldetix.com/compareservices/5.0/comparewebservice/SetOptionsSetResponse")]
        System.Threading.Tasks.Task<bool> SetOptionsSetAsync(string sOptionsSet);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://taldetix.com/compareservices/5.0/comparewebservice/GetInstallationId", ReplyAction="http://taldetix.com/compareservices/5.0/comparewebservice/GetInstallationId")]
        string GetInstallationId();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://taldetix.com/compareservices/5.0/comparewebservice/GetInstallationId", ReplyAction="http://taldetix.com/compareservices/5.0/comparewebservice/GetInstallationId")]
        System.Threading.Tasks.Task<string> GetInstallationIdAsync();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://taldetix.com/compareservices/5.0/comparewebservice/Execute", ReplyAction="http://taldetix.com/compareservices/5.0/comparewebservice/ExecuteResponse")]
        CompareResults Execute(byte[] OriginalData, byte[] ModifiedData, ResponseOptions ResponseOption, string CompareOptions);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://taldetix.com/compareservices/5.0/comparewebservice/Execute", ReplyAction="http://taldetix.com/compareservices/5.0/comparewebservice/ExecuteResponse")]
        System.Threading.Tasks.Task<CompareResults> ExecuteAsync(byte[] OriginalData, byte[] ModifiedData, ResponseOptions ResponseOption, string CompareOptions);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://taldetix.com/compareservices/5.0/comparewebservice/ExecuteEx", ReplyAction="http://taldetix.com/compareservices/5.0/comparewebservice/ExecuteExResponse")]
        CompareResults ExecuteEx(ExecuteParams execParams);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://taldetix.com/compareservices/5.0/comparewebservice/ExecuteEx", ReplyAction="http://taldetix.com/compareservices/5.0/comparewebservice/ExecuteExResponse")]
        System.Threading.Tasks.Task<CompareResults> ExecuteExAsync(ExecuteParams execParams);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://taldetix.com/compareservices/5.0/comparewebservice/Ping", ReplyAction="http://taldetix.com/compareservices/5.0/comparewebservice/PingResponse")]
        CompareResults Ping();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://taldetix.com/compareservices/5.0/comparewebservice/Ping", ReplyAction="http://taldetix.com/compareservices/5.0/comparewebservice/PingResponse")]
        System.Threading.Tasks.Task<CompareResults> PingAsync();
    }
}
