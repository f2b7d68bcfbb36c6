namespace CompareProxy.CompareSvcProxy {
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://taldetix.com/compareservices/1.1/comparewebservice/")]
    public class AuthenticateRequest1Body {
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string sDomain;
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public string sUser;
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=2)]
        public string sPass;
        
        public AuthenticateRequest1Body() {
        }
        
        public AuthenticateRequest1Body(string sDomain, string sUser, string sPass) {
            this.sDomain = sDomain;
            this.sUser = sUser;
            this.sPass = sPass;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://taldetix.com/compareservices/1.1/comparewebservice/")]
    public class ExecuteRequestBody {
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(Order=0)]
        public CompareResponseFlags flags;
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public string compareOptions;
        
        public ExecuteRequestBody() {
        }
        
        public ExecuteRequestBody(CompareResponseFlags flags, string compareOptions) {
            this.flags = flags;
            this.compareOptions = compareOptions;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://taldetix.com/compareservices/1.1/comparewebservice/")]
    public class Execute2RequestBody {
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public byte[] original;
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public byte[] modified;
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(Order=2)]
        public CompareResponseFlags flags;
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=3)]
        public string compareOptions;
        
        public Execute2RequestBody() {
        }
        
        public Execute2RequestBody(byte[] original, byte[] modified, CompareResponseFlags flags, string compareOptions) {
            this.original = original;
            this.modified = modified;
            this.flags = flags;
            this.compareOptions = compareOptions;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class LegacyComparerClient : System.ServiceModel.ClientBase<ILegacyComparer>, ILegacyComparer {
        
        public LegacyComparerClient() {
        }
        
        public LegacyComparerClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public LegacyComparerClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public LegacyComparerClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public LegacyComparerClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        CompareSvcProxy.AuthenticateResponse1 CompareProxy.CompareSvcProxy.ILegacyComparer.Authenticate(CompareSvcProxy.AuthenticateRequest1 request) {
            return base.Channel.Authenticate(request);
        }
        
        public bool Authenticate(string sDomain, string sUser, string sPass) {
            CompareSvcProxy.AuthenticateRequest1 inValue = new CompareSvcProxy.AuthenticateRequest1();
            inValue.Body = new CompareSvcProxy.AuthenticateRequest1Body();
            inValue.Body.sDomain = sDomain;
            inValue.Body.sUser = sUser;
            inValue.Body.sPass = sPass;
            CompareSvcProxy.AuthenticateResponse1 retVal = ((CompareSvcProxy.ILegacyComparer)(this)).Authenticate(inValue);
            return retVal.Body.AuthenticateResult;
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<CompareSvcProxy.AuthenticateResponse1> CompareProxy.CompareSvcProxy.ILegacyComparer.AuthenticateAsync(CompareSvcProxy.AuthenticateRequest1 request) {
            return base.Channel.AuthenticateAsync(request);
        }
        
        public System.Threading.Tasks.Task<CompareSvcProxy.AuthenticateResponse1> AuthenticateAsync(string sDomain, string sUser, string sPass) {
            CompareSvcProxy.AuthenticateRequest1 inValue = new CompareSvcProxy.AuthenticateRequest1();
            inValue.Body = new CompareSvcProxy.AuthenticateRequest1Body();
            inValue.Body.sDomain = sDomain;
            inValue.Body.sUser = sUser;
            inValue.Body.sPass = sPass;
            return ((CompareSvcProxy.ILegacyComparer)(this)).AuthenticateAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        CompareSvcProxy.ExecuteResponse CompareProxy.CompareSvcProxy.ILegacyComparer.Execute(CompareSvcProxy.ExecuteRequest request) {
            return base.Channel.Execute(request);
        }
        
        public void Execute(CompareResponseFlags flags, string compareOptions) {
            CompareSvcProxy.ExecuteRequest inValue = new CompareSvcProxy.ExecuteRequest();
            inValue.Body = new CompareSvcProxy.ExecuteRequestBody();
            inValue.Body.flags = flags;
            inValue.Body.compareOptions = compareOptions;
            ((CompareSvcProxy.ILegacyComparer)(this)).Execute(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<CompareSvcProxy.ExecuteResponse> CompareProxy.CompareSvcProxy.ILegacyComparer.ExecuteAsync(CompareSvcProxy.ExecuteRequest request) {
            return base.Channel.ExecuteAsync(request);
        }
        
        public System.Threading.Tasks.Task<CompareSvcProxy.ExecuteResponse> ExecuteAsync(CompareResponseFlags flags, string compareOptions) {
            CompareSvcProxy.ExecuteRequest inValue = new CompareSvcProxy.ExecuteRequest();
            inValue.Body = new CompareSvcProxy.ExecuteRequestBody();
            inValue.Body.flags = flags;
            inValue.Body.compareOptions = compareOptions;
            return ((CompareSvcProxy.ILegacyComparer)(this)).ExecuteAsync(inValue);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        CompareSvcProxy.Execute2Response CompareProxy.CompareSvcProxy.ILegacyComparer.Execute2(CompareSvcProxy.Execute2Request request) {
            return base.Channel.Execute2(request);
        }
        
        public CompareSvcProxy.CompareResult Execute2(byte[] original, byte[] modified, CompareResponseFlags flags, string compareOptions) {
            CompareSvcProxy.Execute2Request inValue = new CompareSvcProxy.Execute2Request();
            inValue.Body = new CompareSvcProxy.Execute2RequestBody();
            inValue.Body.original = original;
            inValue.Body.modified = modified;
            inValue.Body.flags = flags;
            inValue.Body.compareOptions = compareOptions;
            CompareSvcProxy.Execute2Response retVal = ((CompareSvcProxy.ILegacyComparer)(this)).Execute2(inValue);
            return retVal.Body.Execute2Result;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<CompareSvcProxy.Execute2Response> CompareProxy.CompareSvcProxy.ILegacyComparer.Execute2Async(CompareSvcProxy.Execute2Request request) {
            return base.Channel.Execute2Async(request);
        }
        
        public System.Threading.Tasks.Task<CompareSvcProxy.Execute2Response> Execute2Async(byte[] original, byte[] modified, CompareResponseFlags flags, string compareOptions) {
            CompareSvcProxy.Execute2Request inValue = new CompareSvcProxy.Execute2Request();
            inValue.Body = new CompareSvcProxy.Execute2RequestBody();
            inValue.Body.original = original;
            inValue.Body.modified = modified;
            inValue.Body.flags = flags;
            inValue.Body.compareOptions = compareOptions;
            return ((CompareSvcProxy.ILegacyComparer)(this)).Execute2Async(inValue);
        }
    }
}
