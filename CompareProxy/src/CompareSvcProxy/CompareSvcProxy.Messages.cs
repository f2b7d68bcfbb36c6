// The message contracts the generated WCF clients in this folder use (svcutil's unwrapped 1.1 and wrapped 5.0 forms).
namespace CompareProxy.CompareSvcProxy {

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class AuthenticateRequest1 {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="Authenticate", Namespace="http://taldetix.com/compareservices/1.1/comparewebservice/", Order=0)]
        public AuthenticateRequest1Body Body;
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class AuthenticateResponse1 {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="AuthenticateResponse", Namespace="http://taldetix.com/compareservices/1.1/comparewebservice/", Order=0)]
        public AuthenticateResponse1Body Body;
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://taldetix.com/compareservices/1.1/comparewebservice/")]
    public class AuthenticateResponse1Body {
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=0)]
        public bool AuthenticateResult;
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class ExecuteRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="Execute", Namespace="http://taldetix.com/compareservices/1.1/comparewebservice/", Order=0)]
        public ExecuteRequestBody Body;
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class ExecuteResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="ExecuteResponse", Namespace="http://taldetix.com/compareservices/1.1/comparewebservice/", Order=0)]
        public ExecuteResponseBody Body;
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://taldetix.com/compareservices/1.1/comparewebservice/")]
    public class ExecuteResponseBody {
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class Execute2Request {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="Execute2", Namespace="http://taldetix.com/compareservices/1.1/comparewebservice/", Order=0)]
        public Execute2RequestBody Body;
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class Execute2Response {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="Execute2Response", Namespace="http://taldetix.com/compareservices/1.1/comparewebservice/", Order=0)]
        public Execute2ResponseBody Body;
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://taldetix.com/compareservices/1.1/comparewebservice/")]
    public class Execute2ResponseBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=0)]
        public CompareResult Execute2Result;
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="AuthenticateResponse", WrapperNamespace="http://taldetix.com/compareservices/5.0/comparewebservice/", IsWrapped=true)]
    public class AuthenticateResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://taldetix.com/compareservices/5.0/comparewebservice/", Order=0)]
        public bool AuthenticateResult;
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetVersion", WrapperNamespace="http://taldetix.com/compareservices/5.0/comparewebservice/", IsWrapped=true)]
    public class GetVersionRequest {
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetVersionResponse", WrapperNamespace="http://taldetix.com/compareservices/5.0/comparewebservice/", IsWrapped=true)]
    public class GetVersionResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://taldetix.com/compareservices/5.0/comparewebservice/", Order=0)]
        public string GetVersionResult;
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetCompositorVersion", WrapperNamespace="http://taldetix.com/compareservices/5.0/comparewebservice/", IsWrapped=true)]
    public class GetCompositorVersionRequest {
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetCompositorVersionResponse", WrapperNamespace="http://taldetix.com/compareservices/5.0/comparewebservice/", IsWrapped=true)]
    public class GetCompositorVersionResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://taldetix.com/compareservices/5.0/comparewebservice/", Order=0)]
        public string GetCompositorVersionResult;
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetOptionsSet", WrapperNamespace="http://taldetix.com/compareservices/5.0/comparewebservice/", IsWrapped=true)]
    public class GetOptionsSetRequest {
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetOptionsSetResponse", WrapperNamespace="http://taldetix.com/compareservices/5.0/comparewebservice/", IsWrapped=true)]
    public class GetOptionsSetResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://taldetix.com/compareservices/5.0/comparewebservice/", Order=0)]
        public string GetOptionsSetResult;
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetInstallationId", WrapperNamespace="http://taldetix.com/compareservices/5.0/comparewebservice/", IsWrapped=true)]
    public class GetInstallationIdRequest {
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetInstallationIdResponse", WrapperNamespace="http://taldetix.com/compareservices/5.0/comparewebservice/", IsWrapped=true)]
    public class GetInstallationIdResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://taldetix.com/compareservices/5.0/comparewebservice/", Order=0)]
        public string GetInstallationIdResult;
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SetOptionsSet", WrapperNamespace="http://taldetix.com/compareservices/5.0/comparewebservice/", IsWrapped=true)]
    public class SetOptionsSetRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://taldetix.com/compareservices/5.0/comparewebservice/", Order=0)]
        public string sOptionsSet;
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SetOptionsSetResponse", WrapperNamespace="http://taldetix.com/compareservices/5.0/comparewebservice/", IsWrapped=true)]
    public class SetOptionsSetResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://taldetix.com/compareservices/5.0/comparewebservice/", Order=0)]
        public bool SetOptionsSetResult;
    }

}