namespace Taldetix.Document.Services.Compare.Sample.CompareProxy
{
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Runtime.Serialization;
    using System.ServiceModel;

    // Legacy 1.1 (unwrapped message contracts with a data contract body)

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
    [MessageContractAttribute(IsWrapped = false)]
    public class AuthenticateRequest
    {
        [MessageBodyMemberAttribute(Name = "Authenticate", Namespace = "http://taldetix.com/compareservices/1.1/comparewebservice/", Order = 0)]
        public AuthenticateRequestBody Body;
    }

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
    [DataContractAttribute(Namespace = "http://taldetix.com/compareservices/1.1/comparewebservice/")]
    public class AuthenticateRequestBody
    {
        [DataMemberAttribute(EmitDefaultValue = false, Order = 0)]
        public string sDomain;

        [DataMemberAttribute(EmitDefaultValue = false, Order = 1)]
        public string sUser;

        [DataMemberAttribute(EmitDefaultValue = false, Order = 2)]
        public string sPass;
    }

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
    [MessageContractAttribute(IsWrapped = false)]
    public class AuthenticateResponse
    {
        [MessageBodyMemberAttribute(Name = "AuthenticateResponse", Namespace = "http://taldetix.com/compareservices/1.1/comparewebservice/", Order = 0)]
        public AuthenticateResponseBody Body;
    }

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
    [DataContractAttribute(Namespace = "http://taldetix.com/compareservices/1.1/comparewebservice/")]
    public class AuthenticateResponseBody
    {
        [DataMemberAttribute(Order = 0)]
        public bool AuthenticateResult;
    }

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
    [MessageContractAttribute(IsWrapped = false)]
    public class ExecuteRequest
    {
        [MessageBodyMemberAttribute(Name = "Execute", Namespace = "http://taldetix.com/compareservices/1.1/comparewebservice/", Order = 0)]
        public ExecuteRequestBody Body;
    }

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
    [DataContractAttribute(Namespace = "http://taldetix.com/compareservices/1.1/comparewebservice/")]
    public class ExecuteRequestBody
    {
        [DataMemberAttribute(Order = 0)]
        public CompareResponseFlags flags;

        [DataMemberAttribute(EmitDefaultValue = false, Order = 1)]
        public string compareOptions;
    }

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
    [MessageContractAttribute(IsWrapped = false)]
    public class ExecuteResponse
    {
        [MessageBodyMemberAttribute(Name = "ExecuteResponse", Namespace = "http://taldetix.com/compareservices/1.1/comparewebservice/", Order = 0)]
        public ExecuteResponseBody Body;
    }

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
    [DataContractAttribute(Namespace = "http://taldetix.com/compareservices/1.1/comparewebservice/")]
    public class ExecuteResponseBody
    {
    }

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
    [MessageContractAttribute(IsWrapped = false)]
    public class Execute2Request
    {
        [MessageBodyMemberAttribute(Name = "Execute2", Namespace = "http://taldetix.com/compareservices/1.1/comparewebservice/", Order = 0)]
        public Execute2RequestBody Body;
    }

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
    [DataContractAttribute(Namespace = "http://taldetix.com/compareservices/1.1/comparewebservice/")]
    public class Execute2RequestBody
    {
        [DataMemberAttribute(EmitDefaultValue = false, Order = 0)]
        public byte[] original;

        [DataMemberAttribute(EmitDefaultValue = false, Order = 1)]
        public byte[] modified;

        [DataMemberAttribute(Order = 2)]
        public CompareResponseFlags flags;

        [DataMemberAttribute(EmitDefaultValue = false, Order = 3)]
        public string compareOptions;
    }

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
    [MessageContractAttribute(IsWrapped = false)]
    public class Execute2Response
    {
        [MessageBodyMemberAttribute(Name = "Execute2Response", Namespace = "http://taldetix.com/compareservices/1.1/comparewebservice/", Order = 0)]
        public Execute2ResponseBody Body;
    }

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
    [DataContractAttribute(Namespace = "http://taldetix.com/compareservices/1.1/comparewebservice/")]
    public class Execute2ResponseBody
    {
        [DataMemberAttribute(EmitDefaultValue = false, Order = 0)]
        public CompareResult Execute2Result;
    }

    // 5.0 operations of the 5.2 chunked contract (wrapped message contracts)

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
    [MessageContractAttribute(WrapperName = "AuthenticateResponse", WrapperNamespace = "http://taldetix.com/compareservices/5.0/comparewebservice/", IsWrapped = true)]
    public class AuthenticateResponse1
    {
        [MessageBodyMemberAttribute(Namespace = "http://taldetix.com/compareservices/5.0/comparewebservice/", Order = 0)]
        public bool AuthenticateResult;
    }

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
    [MessageContractAttribute(WrapperName = "GetVersion", WrapperNamespace = "http://taldetix.com/compareservices/5.0/comparewebservice/", IsWrapped = true)]
    public class GetVersionRequest
    {
    }

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
    [MessageContractAttribute(WrapperName = "GetVersionResponse", WrapperNamespace = "http://taldetix.com/compareservices/5.0/comparewebservice/", IsWrapped = true)]
    public class GetVersionResponse
    {
        [MessageBodyMemberAttribute(Namespace = "http://taldetix.com/compareservices/5.0/comparewebservice/", Order = 0)]
        public string GetVersionResult;
    }

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
    [MessageContractAttribute(WrapperName = "GetCompositorVersion", WrapperNamespace = "http://taldetix.com/compareservices/5.0/comparewebservice/", IsWrapped = true)]
    public class GetCompositorVersionRequest
    {
    }

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
    [MessageContractAttribute(WrapperName = "GetCompositorVersionResponse", WrapperNamespace = "http://taldetix.com/compareservices/5.0/comparewebservice/", IsWrapped = true)]
    public class GetCompositorVersionResponse
    {
        [MessageBodyMemberAttribute(Namespace = "http://taldetix.com/compareservices/5.0/comparewebservice/", Order = 0)]
        public string GetCompositorVersionResult;
    }

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
    [MessageContractAttribute(WrapperName = "GetOptionsSet", WrapperNamespace = "http://taldetix.com/compareservices/5.0/comparewebservice/", IsWrapped = true)]
    public class GetOptionsSetRequest
    {
    }

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
    [MessageContractAttribute(WrapperName = "GetOptionsSetResponse", WrapperNamespace = "http://taldetix.com/compareservices/5.0/comparewebservice/", IsWrapped = true)]
    public class GetOptionsSetResponse
    {
        [MessageBodyMemberAttribute(Namespace = "http://taldetix.com/compareservices/5.0/comparewebservice/", Order = 0)]
        public string GetOptionsSetResult;
    }

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
    [MessageContractAttribute(WrapperName = "SetOptionsSet", WrapperNamespace = "http://taldetix.com/compareservices/5.0/comparewebservice/", IsWrapped = true)]
    public class SetOptionsSetRequest
    {
        [MessageBodyMemberAttribute(Namespace = "http://taldetix.com/compareservices/5.0/comparewebservice/", Order = 0)]
        public string sOptionsSet;
    }

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
    [MessageContractAttribute(WrapperName = "SetOptionsSetResponse", WrapperNamespace = "http://taldetix.com/compareservices/5.0/comparewebservice/", IsWrapped = true)]
    public class SetOptionsSetResponse
    {
        [MessageBodyMemberAttribute(Namespace = "http://taldetix.com/compareservices/5.0/comparewebservice/", Order = 0)]
        public bool SetOptionsSetResult;
    }
}
