namespace CompareProxy.CompareSvcProxy {
    using System.Runtime.Serialization;
    using System;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="ResponseOptions", Namespace="http://taldetix.com/compareservices/5.0/comparewebservice/")]
    public enum ResponseOptions : int {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Rtf = 1,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Xml = 2,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        RtfWithSummary = 3,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Wdf = 4,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        WdfWithSummary = 6,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Doc = 8,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        DocWithSummary = 10,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        DocX = 16,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        DocXWithSummary = 18,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Pdf = 32,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        PdfWithSummary = 34,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        RedlinMl = 64,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        RedlinMlAndRtf = 65,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        RedlinMlAndSummary = 66,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        RedlinMlAndRtfAndSummary = 67,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        RedlinMlAndDoc = 72,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        RedlinMlAndDocAndSummary = 74,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        RedlinMlAndDocX = 80,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        RedlinMlAndDocXAndSummary = 82,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        RedlinMlAndPdf = 96,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        RedlinMlAndPdfAndSummary = 98,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://taldetix.com/compareservices/1.1/comparewebservice/", ConfigurationName="CompareSvcProxy.ILegacyComparer")]
    public interface ILegacyComparer {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://taldetix.com/compareservices/1.1/comparewebservice/Authenticate", ReplyAction="http://taldetix.com/compareservices/1.1/comparewebservice/AuthenticateRespo" +
            "nse")]
        AuthenticateResponse1 Authenticate(AuthenticateRequest1 request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://taldetix.com/compareservices/1.1/comparewebservice/Authenticate", ReplyAction="http://taldetix.com/compareservices/1.1/comparewebservice/AuthenticateRespo" +
            "nse")]
        System.Threading.Tasks.Task<AuthenticateResponse1> AuthenticateAsync(AuthenticateRequest1 request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://taldetix.com/compareservices/1.1/comparewebservice/Execute", ReplyAction="http://taldetix.com/compareservices/1.1/comparewebservice/ExecuteResponse")]
        ExecuteResponse Execute(ExecuteRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://taldetix.com/compareservices/1.1/comparewebservice/Execute", ReplyAction="http://taldetix.com/compareservices/1.1/comparewebservice/ExecuteResponse")]
        System.Threading.Tasks.Task<ExecuteResponse> ExecuteAsync(ExecuteRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://taldetix.com/compareservices/1.1/comparewebservice/Execute2", ReplyAction="http://taldetix.com/compareservices/1.1/comparewebservice/Execute2Respons" +
            "e")]
        Execute2Response Execute2(Execute2Request request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://taldetix.com/compareservices/1.1/comparewebservice/Execute2", ReplyAction="http://taldetix.com/compareservices/1.1/comparewebservice/Execute2Respons" +
            "e")]
        System.Threading.Tasks.Task<Execute2Response> Execute2Async(Execute2Request request);
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://taldetix.com/compareservices/5.2/comparewebservice/", ConfigurationName="CompareSvcProxy.IComparerChunked")]
    public interface IComparerChunked {
        
        [System.ServiceModel.OperationContractAttribute(ProtectionLevel=System.Net.Security.ProtectionLevel.EncryptAndSign, Action="http://taldetix.com/compareservices/5.0/comparewebservice/Authenticate", ReplyAction="http://taldetix.com/compareservices/5.0/comparewebservice/AuthenticateRespo" +
            "nse")]
        AuthenticateResponse Authenticate(AuthenticateRequest request);
        
        [System.ServiceModel.OperationContractAttribute(ProtectionLevel=System.Net.Security.ProtectionLevel.EncryptAndSign, Action="http://taldetix.com/compareservices/5.0/comparewebservice/Authenticate", ReplyAction="http://taldetix.com/compareservices/5.0/comparewebservice/AuthenticateRespo" +
            "nse")]
        System.Threading.Tasks.Task<AuthenticateResponse> AuthenticateAsync(AuthenticateRequest request);
        
        [System.ServiceModel.OperationContractAttribute(ProtectionLevel=System.Net.Security.ProtectionLevel.EncryptAndSign, Action="http://taldetix.com/compareservices/5.0/comparewebservice/GetVersion", ReplyAction="http://taldetix.com/compareservices/5.0/comparewebservice/GetVersionResponse" +
            "")]
        GetVersionResponse GetVersion(GetVersionRequest request);
        
        [System.ServiceModel.OperationContractAttribute(ProtectionLevel=System.Net.Security.ProtectionLevel.EncryptAndSign, Action="http://taldetix.com/compareservices/5.0/comparewebservice/GetVersion", ReplyAction="http://taldetix.com/compareservices/5.0/comparewebservice/GetVersionResponse" +
            "")]
        System.Threading.Tasks.Task<GetVersionResponse> GetVersionAsync(GetVersionRequest request);
        
        [System.ServiceModel.OperationContractAttribute(ProtectionLevel=System.Net.Security.ProtectionLevel.EncryptAndSign, Action="http://taldetix.com/compareservices/5.0/comparewebservice/GetCompositorVersion", ReplyAction="http://taldetix.com/compareservices/5.0/comparewebservice/GetCompositorVer" +
            "sionResponse")]
        GetCompositorVersionResponse GetCompositorVersion(GetCompositorVersionRequest request);
        
        [System.ServiceModel.OperationContractAttribute(ProtectionLevel=System.Net.Security.ProtectionLevel.EncryptAndSign, Action="http://taldetix.com/compareservices/5.0/comparewebservice/GetCompositorVersion", ReplyAction="http://taldetix.com/compareservices/5.0/comparewebservice/GetCompositorVer" +
            "sionResponse")]
        System.Threading.Tasks.Task<GetCompositorVersionResponse> GetCompositorVersionAsync(GetCompositorVersionRequest request);
        
        [System.ServiceModel.OperationContractAttribute(ProtectionLevel=System.Net.Security.ProtectionLevel.EncryptAndSign, Action="http://taldetix.com/compareservices/5.0/comparewebservice/GetOptionsSet", ReplyAction="http://taldetix.com/compareservices/5.0/comparewebservice/GetOptionsSetResp" +
            "onse")]
        GetOptionsSetResponse GetOptionsSet(GetOptionsSetRequest request);
        
        [System.ServiceModel.OperationContractAttribute(ProtectionLevel=System.Net.Security.ProtectionLevel.EncryptAndSign, Action="http://taldetix.com/compareservices/5.0/comparewebservice/GetOptionsSet", ReplyAction="http://taldetix.com/compareservices/5.0/comparewebservice/GetOptionsSetResp" +
            "onse")]
        System.Threading.Tasks.Task<GetOptionsSetResponse> GetOptionsSetAsync(GetOptionsSetRequest request);
        
        [System.ServiceModel.OperationContractAttribute(ProtectionLevel=System.Net.Security.ProtectionLevel.EncryptAndSign, Action="http://taldetix.com/compareservices/5.0/comparewebservice/SetOptionsSet", ReplyAction="http://taldetix.com/compareservices/5.0/comparewebservice/SetOptionsSetResp" +
            "onse")]
        SetOptionsSetResponse SetOptionsSet(SetOptionsSetRequest request);
        
        [System.ServiceModel.OperationContractAttribute(ProtectionLevel=System.Net.Security.ProtectionLevel.EncryptAndSign, Action="http://taldetix.com/compareservices/5.0/comparewebservice/SetOptionsSet", ReplyAction="http://taldetix.com/compareservices/5.0/comparewebservice/SetOptionsSetResp" +
            "onse")]
        System.Threading.Tasks.Task<SetOptionsSetResponse> SetOptionsSetAsync(SetOptionsSetRequest request);
        
        [System.ServiceModel.OperationContractAttribute(ProtectionLevel=System.Net.Security.ProtectionLevel.EncryptAndSign, Action="http://taldetix.com/compareservices/5.0/comparewebservice/GetInstallationId", ReplyAction="http://taldetix.com/compareservices/5.0/comparewebservice/GetInstallation" +
            "Id")]
        GetInstallationIdResponse GetInstallationId(GetInstallationIdRequest request);
        
        [System.ServiceModel.OperationContractAttribute(ProtectionLevel=System.Net.Security.ProtectionLevel.EncryptAndSign, Action="http://taldetix.com/compareservices/5.0/comparewebservice/GetInstallationId", ReplyAction="http://taldetix.com/compareservices/5.0/comparewebservice/GetInstallation" +
            "Id")]
        System.Threading.Tasks.Task<GetInstallationIdResponse> GetInstallationIdAsync(GetInstallationIdRequest request);
        
        [System.ServiceModel.OperationContractAttribute(ProtectionLevel=System.Net.Security.ProtectionLevel.EncryptAndSign, Action="http://taldetix.com/compareservices/5.2/comparewebservice/InitialiseFile", ReplyAction="http://taldetix.com/compareservices/5.2/comparewebservice/InitialiseFileRespons" +
            "e")]
        [System.ServiceModel.FaultContractAttribute(typeof(string), Action="http://taldetix.com/compareservices/5.2/comparewebservice/IComparerChunked/Initiali" +
            "seFileStringFault", ProtectionLevel=System.Net.Security.ProtectionLevel.EncryptAndSign, Name="string", Namespace="http://schemas.microsoft.com/2003/10/Serialization/")]
        System.Guid InitialiseFile(string fileID, long sizeBytes);
        
        [System.ServiceModel.OperationContractAttribute(ProtectionLevel=System.Net.Security.ProtectionLevel.EncryptAndSign, Action="http://taldetix.com/compareservices/5.2/comparewebservice/InitialiseFile", ReplyAction="http://taldetix.com/compareservices/5.2/comparewebservice/InitialiseFileRespons" +
            "e")]
        System.Threading.Tasks.Task<System.Guid> InitialiseFileAsync(string fileID, long sizeBytes);
        
        [System.ServiceModel.OperationContractAttribute(ProtectionLevel=System.Net.Security.ProtectionLevel.EncryptAndSign, Action="http://taldetix.com/compareservices/5.2/comparewebservice/ReleaseFile", ReplyAction="http://taldetix.com/compareservices/5.2/comparewebservice/ReleaseFileResponse" +
            "")]
        [System.ServiceModel.FaultContractAttribute(typeof(string), Action="http://taldetix.com/compareservices/5.2/comparewebservice/IComparerChunked/ReleaseFil" +
            "eStringFault", ProtectionLevel=System.Net.Security.ProtectionLevel.EncryptAndSign, Name="string", Namespace="http://schemas.microsoft.com/2003/10/Serialization/")]
        void ReleaseFile(System.Guid fileGuid);
        
        [System.ServiceModel.OperationContractAttribute(ProtectionLevel=System.Net.Security.ProtectionLevel.EncryptAndSign, Action="http://taldetix.com/compareservices/5.2/comparewebservice/ReleaseFile", ReplyAction="http://taldetix.com/compareservices/5.2/comparewebservice/ReleaseFileResponse" +
            "")]
        System.Threading.Tasks.Task ReleaseFileAsync(System.Guid fileGuid);
        
        [System.ServiceModel.OperationContractAttribute(IsOneWay=true, ProtectionLevel=System.Net.Security.ProtectionLevel.EncryptAndSign, Action="http://taldetix.com/compareservices/5.2/comparewebservice/ReleaseAll")]
        void ReleaseAll();
        
        [System.ServiceModel.OperationContractAttribute(IsOneWay=true, ProtectionLevel=System.Net.Security.ProtectionLevel.EncryptAndSign, Action="http://taldetix.com/compareservices/5.2/comparewebservice/ReleaseAll")]
        System.Threading.Tasks.Task ReleaseAllAsync();
        
        [System.ServiceModel.OperationContractAttribute(ProtectionLevel=System.Net.Security.ProtectionLevel.EncryptAndSign, Action="http://taldetix.com/compareservices/5.2/comparewebservice/AppendOriginalFile", ReplyAction="http://taldetix.com/compareservices/5.2/comparewebservice/AppendOriginalFi" +
            "leResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(string), Action="http://taldetix.com/compareservices/5.2/comparewebservice/IComparerChunked/Append" +
            "FileStringFault", ProtectionLevel=System.Net.Security.ProtectionLevel.EncryptAndSign, Name="string", Namespace="http://schemas.microsoft.com/2003/10/Serialization/")]
        void AppendFile(System.Guid guidFile, byte[] fileChunk, long previousBytesSent);
        
        [System.ServiceModel.OperationContractAttribute(ProtectionLevel=System.Net.Security.ProtectionLevel.EncryptAndSign, Action="http://taldetix.com/compareservices/5.2/comparewebservice/AppendOriginalFile", ReplyAction="http://taldetix.com/compareservices/5.2/comparewebservice/AppendOriginalFi" +
            "leResponse")]
        System.Threading.Tasks.Task AppendFileAsync(System.Guid guidFile, byte[] fileChunk, long previousBytesSent);
        
        [System.ServiceModel.OperationContractAttribute(ProtectionLevel=System.Net.Security.ProtectionLevel.EncryptAndSign, Action="http://taldetix.com/compareservices/5.2/comparewebservice/Compare", ReplyAction="http://taldetix.com/compareservices/5.2/comparewebservice/CompareResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(string), Action="http://taldetix.com/compareservices/5.2/comparewebservice/IComparerChunked/Compa" +
            "reStringFault", ProtectionLevel=System.Net.Security.ProtectionLevel.EncryptAndSign, Name="string", Namespace="http://schemas.microsoft.com/2003/10/Serialization/")]
        CompareResults Compare(System.Guid guidOriginalFile, System.Guid guidModifiedFile, ResponseOptions ResponseOption, string CompareOptions);
        
        [System.ServiceModel.OperationContractAttribute(ProtectionLevel=System.Net.Security.ProtectionLevel.EncryptAndSign, Action="http://taldetix.com/compareservices/5.2/comparewebservice/Compare", ReplyAction="http://taldetix.com/compareservices/5.2/comparewebservice/CompareResponse")]
        System.Threading.Tasks.Task<CompareResults> CompareAsync(System.Guid guidOriginalFile, System.Guid guidModifiedFile, ResponseOptions ResponseOption, string CompareOptions);
        
        [System.ServiceModel.OperationContractAttribute(ProtectionLevel=System.Net.Security.ProtectionLevel.EncryptAndSign, Action="http://taldetix.com/compareservices/5.2/comparewebservice/CompareEx", ReplyAction="http://taldetix.com/compareservices/5.2/comparewebservice/CompareExRespons" +
            "e")]
        [System.ServiceModel.FaultContractAttribute(typeof(string), Action="http://taldetix.com/compareservices/5.2/comparewebservice/IComparerChunked/Compar" +
            "eExStringFault", ProtectionLevel=System.Net.Security.ProtectionLevel.EncryptAndSign, Name="string", Namespace="http://schemas.microsoft.com/2003/10/Serialization/")]
        CompareResults CompareEx(ChunkedExecuteParams executeParams);
        
        [System.ServiceModel.OperationContractAttribute(ProtectionLevel=System.Net.Security.ProtectionLevel.EncryptAndSign, Action="http://taldetix.com/compareservices/5.2/comparewebservice/CompareEx", ReplyAction="http://taldetix.com/compareservices/5.2/comparewebservice/CompareExRespons" +
            "e")]
        System.Threading.Tasks.Task<CompareResults> CompareExAsync(ChunkedExecuteParams executeParams);
        
        [System.ServiceModel.OperationContractAttribute(ProtectionLevel=System.Net.Security.ProtectionLevel.EncryptAndSign, Action="http://taldetix.com/compareservices/5.2/comparewebservice/Benchmark", ReplyAction="http://taldetix.com/compareservices/5.2/comparewebservice/BenchmarkRespons" +
            "e")]
        [System.ServiceModel.FaultContractAttribute(typeof(string), Action="http://taldetix.com/compareservices/5.2/comparewebservice/IComparerChunked/Benchm" +
            "arkStringFault", ProtectionLevel=System.Net.Security.ProtectionLevel.EncryptAndSign, Name="string", Namespace="http://schemas.microsoft.com/2003/10/Serialization/")]
        PerformanceResults Benchmark(System.Guid guidOriginalFile, System.Guid guidModifiedFile, ResponseOptions ResponseOption, string CompareOptions);
        
        [System.ServiceModel.OperationContractAttribute(ProtectionLevel=System.Net.Security.ProtectionLevel.EncryptAndSign, Action="http://taldetix.com/compareservices/5.2/comparewebservice/Benchmark", ReplyAction="http://taldetix.com/compareservices/5.2/comparewebservice/BenchmarkRespons" +
            "e")]
        System.Threading.Tasks.Task<PerformanceResults> BenchmarkAsync(System.Guid guidOriginalFile, System.Guid guidModifiedFile, ResponseOptions ResponseOption, string CompareOptions);
    }
}
