namespace Taldetix.Document.Services.Compare.Sample.CompareProxy
{
    using System;
    using System.CodeDom.Compiler;
    using System.Diagnostics;
    using System.Net.Security;
    using System.ComponentModel;
    using System.Xml.Serialization;
    using System.ServiceModel;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace = "http://taldetix.com/compareservices/5.2/comparewebservice/", ConfigurationName = "CompareProxy.IComparerChunked")]
    public interface IComparerChunked
    {
        [System.ServiceModel.OperationContractAttribute(ProtectionLevel = ProtectionLevel.EncryptAndSign, Action = "http://taldetix.com/compareservices/5.0/comparewebservice/Authenticate", ReplyAction = "http://taldetix.com/compareservices/5.0/comparewebservice/AuthenticateResponse")]
        AuthenticateResponse1 Authenticate(AuthenticateRequest1 request);
        
        [System.ServiceModel.OperationContractAttribute(ProtectionLevel = ProtectionLevel.EncryptAndSign, Action = "http://taldetix.com/compareservices/5.0/comparewebservice/GetVersion", ReplyAction = "http://taldetix.com/compareservices/5.0/comparewebservice/GetVersionResponse")]
        GetVersionResponse GetVersion(GetVersionRequest request);

        [System.ServiceModel.OperationContractAttribute(ProtectionLevel = ProtectionLevel.EncryptAndSign, Action = "http://taldetix.com/compareservices/5.0/comparewebservice/GetCompositorVersion", ReplyAction = "http://taldetix.com/compareservices/5.0/comparewebservice/GetCompositorVersionResponse")]
        GetCompositorVersionResponse GetCompositorVersion(GetCompositorVersionRequest request);

        [System.ServiceModel.OperationContractAttribute(ProtectionLevel = ProtectionLevel.EncryptAndSign, Action = "http://taldetix.com/compareservices/5.0/comparewebservice/GetOptionsSet", ReplyAction = "http://taldetix.com/compareservices/5.0/comparewebservice/GetOptionsSetResponse")]
        GetOptionsSetResponse GetOptionsSet(GetOptionsSetRequest request);

        [System.ServiceModel.OperationContractAttribute(ProtectionLevel = ProtectionLevel.EncryptAndSign, Action = "http://taldetix.com/compareservices/5.0/comparewebservice/SetOptionsSet", ReplyAction = "http://taldetix.com/compareservices/5.0/comparewebservice/SetOptionsSetResponse")]
        SetOptionsSetResponse SetOptionsSet(SetOptionsSetRequest request);
        
        [System.ServiceModel.OperationContractAttribute(ProtectionLevel=System.Net.Security.ProtectionLevel.EncryptAndSign, Action="http://taldetix.com/compareservices/5.2/comparewebservice/InitialiseFile", ReplyAction="http://taldetix.com/compareservices/5.2/comparewebservice/InitialiseFileResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(string), Action="http://taldetix.com/compareservices/5.2/comparewebservice/IComparerChunked/InitialiseFileStri" +
            "ngFault", ProtectionLevel=System.Net.Security.ProtectionLevel.EncryptAndSign, Name="string", Namespace="http://schemas.microsoft.com/2003/10/Serialization/")]
        System.Guid InitialiseFile(string fileID, long sizeBytes);
        
        [System.ServiceModel.OperationContractAttribute(ProtectionLevel=System.Net.Security.ProtectionLevel.EncryptAndSign, Action="http://taldetix.com/compareservices/5.2/comparewebservice/ReleaseFile", ReplyAction="http://taldetix.com/compareservices/5.2/comparewebservice/ReleaseFileResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(string), Action="http://taldetix.com/compareservices/5.2/comparewebservice/IComparerChunked/ReleaseFileStr" +
            "ingFault", ProtectionLevel=System.Net.Security.ProtectionLevel.EncryptAndSign, Name="string", Namespace="http://schemas.microsoft.com/2003/10/Serialization/")]
        void ReleaseFile(System.Guid fileGuid);
        
        [System.ServiceModel.OperationContractAttribute(IsOneWay=true, ProtectionLevel=System.Net.Security.ProtectionLevel.EncryptAndSign, Action="http://taldetix.com/compareservices/5.2/comparewebservice/ReleaseAll")]
        void ReleaseAll();
        
        [System.ServiceModel.OperationContractAttribute(ProtectionLevel=System.Net.Security.ProtectionLevel.EncryptAndSign, Action="http://taldetix.com/compareservices/5.2/comparewebservice/AppendOriginalFile", ReplyAction="http://taldetix.com/compareservices/5.2/comparewebservice/AppendOriginalFileResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(string), Action="http://taldetix.com/compareservices/5.2/comparewebservice/IComparerChunked/AppendFileStrin" +
            "gFault", ProtectionLevel=System.Net.Security.ProtectionLevel.EncryptAndSign, Name="string", Namespace="http://schemas.microsoft.com/2003/10/Serialization/")]
        void AppendFile(System.Guid guidFile, byte[] fileChunk, long previousBytesSent);
        
        [System.ServiceModel.OperationContractAttribute(ProtectionLevel=System.Net.Security.ProtectionLevel.EncryptAndSign, Action="http://taldetix.com/compareservices/5.2/comparewebservice/Compare", ReplyAction="http://taldetix.com/compareservices/5.2/comparewebservice/CompareResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(string), Action="http://taldetix.com/compareservices/5.2/comparewebservice/IComparerChunked/CompareStrin" +
            "gFault", ProtectionLevel=System.Net.Security.ProtectionLevel.EncryptAndSign, Name="string", Namespace="http://schemas.microsoft.com/2003/10/Serialization/")]
        CompareResults Compare(System.Guid guidOriginalFile, System.Guid guidModifiedFile, ResponseOptions ResponseOption, string CompareOptions);
        
        [System.ServiceModel.OperationContractAttribute(ProtectionLevel=System.Net.Security.ProtectionLevel.EncryptAndSign, Action="http://taldetix.com/compareservices/5.2/comparewebservice/CompareEx", ReplyAction="http://taldetix.com/compareservices/5.2/comparewebservice/CompareExResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(string), Action="http://taldetix.com/compareservices/5.2/comparewebservice/IComparerChunked/CompareExSt" +
            "ringFault", ProtectionLevel=System.Net.Security.ProtectionLevel.EncryptAndSign, Name="string", Namespace="http://schemas.microsoft.com/2003/10/Serialization/")]
        CompareResults CompareEx(ChunkedExecuteParams executeParams);
        
        [System.ServiceModel.OperationContractAttribute(ProtectionLevel=System.Net.Security.ProtectionLevel.EncryptAndSign, Action="http://taldetix.com/compareservices/5.2/comparewebservice/Benchmark", ReplyAction="http://taldetix.com/compareservices/5.2/comparewebservice/BenchmarkResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(string), Action="http://taldetix.com/compareservices/5.2/comparewebservice/IComparerChunked/BenchmarkSt" +
            "ringFault", ProtectionLevel=System.Net.Security.ProtectionLevel.EncryptAndSign, Name="string", Namespace="http://schemas.microsoft.com/2003/10/Serialization/")]
        PerformanceResults Benchmark(System.Guid guidOriginalFile, System.Guid guidModifiedFile, ResponseOptions ResponseOption, string CompareOptions);
    }

    // CODEGEN: Generating message contract since the wrapper name (Authenticate) of the message AuthenticateRequest does not match the default value (Authenticate1)
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName = "Authenticate", WrapperNamespace = "http://taldetix.com/compareservices/5.0/comparewebservice/", IsWrapped = true)]
    public class AuthenticateRequest1
    {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://taldetix.com/compareservices/5.0/comparewebservice/", Order = 0)]
        public string sRealm;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://taldetix.com/compareservices/5.0/comparewebservice/", Order = 1)]
        public string sUser;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://taldetix.com/compareservices/5.0/comparewebservice/", Order = 2)]
        public string sPassword;
        
        public AuthenticateRequest1()
        {
        }
        
        public AuthenticateRequest1(string sRealm, string sUser, string sPassword)
        {
            this.sRealm = sRealm;
            this.sUser = sUser;
            this.sPassword = sPassword;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class ComparerChunkedClient : System.ServiceModel.ClientBase<IComparerChunked>, IComparerChunked
    {
        public ComparerChunkedClient()
        {
        }

        public ComparerChunkedClient(string endpointConfigurationName)
            : base(endpointConfigurationName)
        {
        }

        public ComparerChunkedClient(string endpointConfigurationName, string remoteAddress)
            : base(endpointConfigurationName, remoteAddress)
        {
        }

        public ComparerChunkedClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress)
            : base(endpointConfigurationName, remoteAddress)
        {
        }

        public ComparerChunkedClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress)
            : base(binding, remoteAddress)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        AuthenticateResponse1 IComparerChunked.Authenticate(AuthenticateRequest1 request)
        {
            return this.Channel.Authenticate(request);
        }

        public bool Authenticate(string sRealm, string sUser, string sPassword)
        {
            AuthenticateRequest1 inValue = new AuthenticateRequest1();
            inValue.sRealm = sRealm;
            inValue.sUser = sUser;
            inValue.sPassword = sPassword;
            var retVal = ((IComparerChunked)(this)).Authenticate(inValue);
            return retVal.AuthenticateResult;
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        GetVersionResponse IComparerChunked.GetVersion(GetVersionRequest request)
        {
            return this.Channel.GetVersion(request);
        }

        public string GetVersion()
        {
            GetVersionRequest inValue = new GetVersionRequest();
            var retVal = ((IComparerChunked)(this)).GetVersion(inValue);
            return retVal.GetVersionResult;
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        GetCompositorVersionResponse IComparerChunked.GetCompositorVersion(GetCompositorVersionRequest request)
        {
            return this.Channel.GetCompositorVersion(request);
        }

        public string GetCompositorVersion()
        {
            GetCompositorVersionRequest inValue = new GetCompositorVersionRequest();
            var retVal = ((IComparerChunked)(this)).GetCompositorVersion(inValue);
            return retVal.GetCompositorVersionResult;
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        GetOptionsSetResponse IComparerChunked.GetOptionsSet(GetOptionsSetRequest request)
        {
            return this.Channel.GetOptionsSet(request);
        }

        public string GetOptionsSet()
        {
            GetOptionsSetRequest inValue = new GetOptionsSetRequest();
            var retVal = ((IComparerChunked)(this)).GetOptionsSet(inValue);
            return retVal.GetOptionsSetResult;
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        SetOptionsSetResponse IComparerChunked.SetOptionsSet(SetOptionsSetRequest request)
        {
            return this.Channel.SetOptionsSet(request);
        }

        public bool SetOptionsSet(string sOptionsSet)
        {
            SetOptionsSetRequest inValue = new SetOptionsSetRequest();
            inValue.sOptionsSet = sOptionsSet;
            var retVal = ((IComparerChunked)(this)).SetOptionsSet(inValue);
            return retVal.SetOptionsSetResult;
        }
        
        public System.Guid InitialiseFile(string fileID, long sizeBytes)
        {
            return base.Channel.InitialiseFile(fileID, sizeBytes);
        }

        public void ReleaseFile(System.Guid fileGuid)
        {
            base.Channel.ReleaseFile(fileGuid);
        }

        public void ReleaseAll()
        {
            base.Channel.ReleaseAll();
        }

        public void AppendFile(System.Guid guidFile, byte[] fileChunk, long previousBytesSent)
        {
            base.Channel.AppendFile(guidFile, fileChunk, previousBytesSent);
        }
        
        public CompareResults Compare(System.Guid guidOriginalFile, System.Guid guidModifiedFile, ResponseOptions ResponseOption, string CompareOptions)
        {
            return base.Channel.Compare(guidOriginalFile, guidModifiedFile, ResponseOption, CompareOptions);
        }
        
        public CompareResults CompareEx(ChunkedExecuteParams executeParams)
        {
            return base.Channel.CompareEx(executeParams);
        }

        public PerformanceResults Benchmark(System.Guid guidOriginalFile, System.Guid guidModifiedFile, ResponseOptions ResponseOption, string CompareOptions)
        {
            return base.Channel.Benchmark(guidOriginalFile, guidModifiedFile, ResponseOption, CompareOptions);
        }
    }
}
