namespace CompareProxy.CompareSvcProxy {
    using System.Runtime.Serialization;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="ChunkedExecuteParams", Namespace="http://taldetix.com/compareservices/5.0/comparewebservice/")]
    public class ChunkedExecuteParams : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string CompareOptionsField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Guid ModifiedField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private CompareProxy.CompareSvcProxy.DocumentInfo ModifiedDocumentInfoField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Guid OriginalField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private CompareProxy.CompareSvcProxy.DocumentInfo OriginalDocumentInfoField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private CompareProxy.CompareSvcProxy.ResponseOptions ResponseOptionField;
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string CompareOptions {
            get {
                return this.CompareOptionsField;
            }
            set {
                if ((object.ReferenceEquals(this.CompareOptionsField, value) != true)) {
                    this.CompareOptionsField = value;
                    this.RaisePropertyChanged("CompareOptions");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid Modified {
            get {
                return this.ModifiedField;
            }
            set {
                if ((this.ModifiedField.Equals(value) != true)) {
                    this.ModifiedField = value;
                    this.RaisePropertyChanged("Modified");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public CompareProxy.CompareSvcProxy.DocumentInfo ModifiedDocumentInfo {
            get {
                return this.ModifiedDocumentInfoField;
            }
            set {
                if ((object.ReferenceEquals(this.ModifiedDocumentInfoField, value) != true)) {
                    this.ModifiedDocumentInfoField = value;
                    this.RaisePropertyChanged("ModifiedDocumentInfo");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid Original {
            get {
                return this.OriginalField;
            }
            set {
                if ((this.OriginalField.Equals(value) != true)) {
                    this.OriginalField = value;
                    this.RaisePropertyChanged("Original");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public CompareProxy.CompareSvcProxy.DocumentInfo OriginalDocumentInfo {
            get {
                return this.OriginalDocumentInfoField;
            }
            set {
                if ((object.ReferenceEquals(this.OriginalDocumentInfoField, value) != true)) {
                    this.OriginalDocumentInfoField = value;
                    this.RaisePropertyChanged("OriginalDocumentInfo");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public CompareProxy.CompareSvcProxy.ResponseOptions ResponseOption {
            get {
                return this.ResponseOptionField;
            }
            set {
                if ((this.ResponseOptionField.Equals(value) != true)) {
                    this.ResponseOptionField = value;
                    this.RaisePropertyChanged("ResponseOption");
                }
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="PerformanceResults", Namespace="http://taldetix.com/compareservices/5.2/comparewebservice/")]
    public class PerformanceResults : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.TimeSpan ComparisonTimeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.TimeSpan ModifiedConversionTimeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.TimeSpan ModifiedPreProcessingTimeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.TimeSpan OriginalConversionTimeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.TimeSpan OriginalPreProcessingTimeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.TimeSpan ResultsProcessingTimeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.TimeSpan TotalExecutionTimeField;
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.TimeSpan ComparisonTime {
            get {
                return this.ComparisonTimeField;
            }
            set {
                if ((this.ComparisonTimeField.Equals(value) != true)) {
                    this.ComparisonTimeField = value;
                    this.RaisePropertyChanged("ComparisonTime");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.TimeSpan ModifiedConversionTime {
            get {
                return this.ModifiedConversionTimeField;
            }
            set {
                if ((this.ModifiedConversionTimeField.Equals(value) != true)) {
                    this.ModifiedConversionTimeField = value;
                    this.RaisePropertyChanged("ModifiedConversionTime");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.TimeSpan ModifiedPreProcessingTime {
            get {
                return this.ModifiedPreProcessingTimeField;
            }
            set {
                if ((this.ModifiedPreProcessingTimeField.Equals(value) != true)) {
                    this.ModifiedPreProcessingTimeField = value;
                    this.RaisePropertyChanged("ModifiedPreProcessingTime");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.TimeSpan OriginalConversionTime {
            get {
                return this.OriginalConversionTimeField;
            }
            set {
                if ((this.OriginalConversionTimeField.Equals(value) != true)) {
                    this.OriginalConversionTimeField = value;
                    this.RaisePropertyChanged("OriginalConversionTime");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.TimeSpan OriginalPreProcessingTime {
            get {
                return this.OriginalPreProcessingTimeField;
            }
            set {
                if ((this.OriginalPreProcessingTimeField.Equals(value) != true)) {
                    this.OriginalPreProcessingTimeField = value;
                    this.RaisePropertyChanged("OriginalPreProcessingTime");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.TimeSpan ResultsProcessingTime {
            get {
                return this.ResultsProcessingTimeField;
            }
            set {
                if ((this.ResultsProcessingTimeField.Equals(value) != true)) {
                    this.ResultsProcessingTimeField = value;
                    this.RaisePropertyChanged("ResultsProcessingTime");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.TimeSpan TotalExecutionTime {
            get {
                return this.TotalExecutionTimeField;
            }
            set {
                if ((this.TotalExecutionTimeField.Equals(value) != true)) {
                    this.TotalExecutionTimeField = value;
                    this.RaisePropertyChanged("TotalExecutionTime");
                }
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
namespace CompareProxy.CompareSvcProxy {
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class ComparerClient : System.ServiceModel.ClientBase<CompareProxy.CompareSvcProxy.IComparer>, CompareProxy.CompareSvcProxy.IComparer {
        
        public ComparerClient() {
        }
        
        public ComparerClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public ComparerClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public ComparerClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public ComparerClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public bool Authenticate(string sRealm, string sUser, string sPassword) {
            return base.Channel.Authenticate(sRealm, sUser, sPassword);
        }
        
        public System.Threading.Tasks.Task<bool> AuthenticateAsync(string sRealm, string sUser, string sPassword) {
            return base.Channel.AuthenticateAsync(sRealm, sUser, sPassword);
        }
        
        public string GetVersion() {
            return base.Channel.GetVersion();
        }
        
        public System.Threading.Tasks.Task<string> GetVersionAsync() {
            return base.Channel.GetVersionAsync();
        }
        
        public string GetCompositorVersion() {
            return base.Channel.GetCompositorVersion();
        }
        
        public System.Threading.Tasks.Task<string> GetCompositorVersionAsync() {
            return base.Channel.GetCompositorVersionAsync();
        }
        
        public string GetOptionsSet() {
            return base.Channel.GetOptionsSet();
        }
        
        public System.Threading.Tasks.Task<string> GetOptionsSetAsync() {
            return base.Channel.GetOptionsSetAsync();
        }
        
        public bool SetOptionsSet(string sOptionsSet) {
            return base.Channel.SetOptionsSet(sOptionsSet);
        }
        
        public System.Threading.Tasks.Task<bool> SetOptionsSetAsync(string sOptionsSet) {
            return base.Channel.SetOptionsSetAsync(sOptionsSet);
        }
        
        public string GetInstallationId() {
            return base.Channel.GetInstallationId();
        }
        
        public System.Threading.Tasks.Task<string> GetInstallationIdAsync() {
            return base.Channel.GetInstallationIdAsync();
        }
        
        public CompareProxy.CompareSvcProxy.CompareResults Execute(byte[] OriginalData, byte[] ModifiedData, CompareProxy.CompareSvcProxy.ResponseOptions ResponseOption, string CompareOptions) {
            return base.Channel.Execute(OriginalData, ModifiedData, ResponseOption, CompareOptions);
        }
        
        public System.Threading.Tasks.Task<CompareProxy.CompareSvcProxy.CompareResults> ExecuteAsync(byte[] OriginalData, byte[] ModifiedData, CompareProxy.CompareSvcProxy.ResponseOptions ResponseOption, string CompareOptions) {
            return base.Channel.ExecuteAsync(OriginalData, ModifiedData, ResponseOption, CompareOptions);
        }
        
        public CompareProxy.CompareSvcProxy.CompareResults ExecuteEx(CompareProxy.CompareSvcProxy.ExecuteParams execParams) {
            return base.Channel.ExecuteEx(execParams);
        }
        
        public System.Threading.Tasks.Task<CompareProxy.CompareSvcProxy.CompareResults> ExecuteExAsync(CompareProxy.CompareSvcProxy.ExecuteParams execParams) {
            return base.Channel.ExecuteExAsync(execParams);
        }
        
        public CompareProxy.CompareSvcProxy.CompareResults Ping() {
            return base.Channel.Ping();
        }
        
        public System.Threading.Tasks.Task<CompareProxy.CompareSvcProxy.CompareResults> PingAsync() {
            return base.Channel.PingAsync();
        }
    }
}
namespace CompareProxy.CompareSvcProxy {
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="Authenticate", WrapperNamespace="http://taldetix.com/compareservices/5.0/comparewebservice/", IsWrapped=true)]
    public class AuthenticateRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://taldetix.com/compareservices/5.0/comparewebservice/", Order=0)]
        public string sRealm;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://taldetix.com/compareservices/5.0/comparewebservice/", Order=1)]
        public string sUser;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://taldetix.com/compareservices/5.0/comparewebservice/", Order=2)]
        public string sPassword;
        
        public AuthenticateRequest() {
        }
        
        public AuthenticateRequest(string sRealm, string sUser, string sPassword) {
            this.sRealm = sRealm;
            this.sUser = sUser;
            this.sPassword = sPassword;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class ComparerChunkedClient : System.ServiceModel.ClientBase<CompareProxy.CompareSvcProxy.IComparerChunked>, CompareProxy.CompareSvcProxy.IComparerChunked {
        
        public ComparerChunkedClient() {
        }
        
        public ComparerChunkedClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public ComparerChunkedClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public ComparerChunkedClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public ComparerChunkedClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        CompareProxy.CompareSvcProxy.AuthenticateResponse CompareProxy.CompareSvcProxy.IComparerChunked.Authenticate(CompareProxy.CompareSvcProxy.AuthenticateRequest request) {
            return base.Channel.Authenticate(request);
        }
        
        public bool Authenticate(string sRealm, string sUser, string sPassword) {
            CompareProxy.CompareSvcProxy.AuthenticateRequest inValue = new CompareProxy.CompareSvcProxy.AuthenticateRequest();
            inValue.sRealm = sRealm;
            inValue.sUser = sUser;
            inValue.sPassword = sPassword;
            CompareProxy.CompareSvcProxy.AuthenticateResponse retVal = ((CompareProxy.CompareSvcProxy.IComparerChunked)(this)).Authenticate(inValue);
            return retVal.AuthenticateResult;
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<CompareProxy.CompareSvcProxy.AuthenticateResponse> CompareProxy.CompareSvcProxy.IComparerChunked.AuthenticateAsync(CompareProxy.CompareSvcProxy.AuthenticateRequest request) {
            return base.Channel.AuthenticateAsync(request);
        }
        
        public System.Threading.Tasks.Task<CompareProxy.CompareSvcProxy.AuthenticateResponse> AuthenticateAsync(string sRealm, string sUser, string sPassword) {
            CompareProxy.CompareSvcProxy.AuthenticateRequest inValue = new CompareProxy.CompareSvcProxy.AuthenticateRequest();
            inValue.sRealm = sRealm;
            inValue.sUser = sUser;
            inValue.sPassword = sPassword;
            return ((CompareProxy.CompareSvcProxy.IComparerChunked)(this)).AuthenticateAsync(inValue);
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        CompareProxy.CompareSvcProxy.GetVersionResponse CompareProxy.CompareSvcProxy.IComparerChunked.GetVersion(CompareProxy.CompareSvcProxy.GetVersionRequest request) {
            return base.Channel.GetVersion(request);
        }
        
        public string GetVersion() {
            CompareProxy.CompareSvcProxy.GetVersionRequest inValue = new CompareProxy.CompareSvcProxy.GetVersionRequest();
            CompareProxy.CompareSvcProxy.GetVersionResponse retVal = ((CompareProxy.CompareSvcProxy.IComparerChunked)(this)).GetVersion(inValue);
            return retVal.GetVersionResult;
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<CompareProxy.CompareSvcProxy.GetVersionResponse> CompareProxy.CompareSvcProxy.IComparerChunked.GetVersionAsync(CompareProxy.CompareSvcProxy.GetVersionRequest request) {
            return base.Channel.GetVersionAsync(request);
        }
        
        public System.Threading.Tasks.Task<CompareProxy.CompareSvcProxy.GetVersionResponse> GetVersionAsync() {
            CompareProxy.CompareSvcProxy.GetVersionRequest inValue = new CompareProxy.CompareSvcProxy.GetVersionRequest();
            return ((CompareProxy.CompareSvcProxy.IComparerChunked)(this)).GetVersionAsync(inValue);
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        CompareProxy.CompareSvcProxy.GetCompositorVersionResponse CompareProxy.CompareSvcProxy.IComparerChunked.GetCompositorVersion(CompareProxy.CompareSvcProxy.GetCompositorVersionRequest request) {
            return base.Channel.GetCompositorVersion(request);
        }
        
        public string GetCompositorVersion() {
            CompareProxy.CompareSvcProxy.GetCompositorVersionRequest inValue = new CompareProxy.CompareSvcProxy.GetCompositorVersionRequest();
            CompareProxy.CompareSvcProxy.GetCompositorVersionResponse retVal = ((CompareProxy.CompareSvcProxy.IComparerChunked)(this)).GetCompositorVersion(inValue);
            return retVal.GetCompositorVersionResult;
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<CompareProxy.CompareSvcProxy.GetCompositorVersionResponse> CompareProxy.CompareSvcProxy.IComparerChunked.GetCompositorVersionAsync(CompareProxy.CompareSvcProxy.GetCompositorVersionRequest request) {
            return base.Channel.GetCompositorVersionAsync(request);
        }
        
        public System.Threading.Tasks.Task<CompareProxy.CompareSvcProxy.GetCompositorVersionResponse> GetCompositorVersionAsync() {
            CompareProxy.CompareSvcProxy.GetCompositorVersionRequest inValue = new CompareProxy.CompareSvcProxy.GetCompositorVersionRequest();
            return ((CompareProxy.CompareSvcProxy.IComparerChunked)(this)).GetCompositorVersionAsync(inValue);
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        CompareProxy.CompareSvcProxy.GetOptionsSetResponse CompareProxy.CompareSvcProxy.IComparerChunked.GetOptionsSet(CompareProxy.CompareSvcProxy.GetOptionsSetRequest request) {
            return base.Channel.GetOptionsSet(request);
        }
        
        public string GetOptionsSet() {
            CompareProxy.CompareSvcProxy.GetOptionsSetRequest inValue = new CompareProxy.CompareSvcProxy.GetOptionsSetRequest();
            CompareProxy.CompareSvcProxy.GetOptionsSetResponse retVal = ((CompareProxy.CompareSvcProxy.IComparerChunked)(this)).GetOptionsSet(inValue);
            return retVal.GetOptionsSetResult;
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<CompareProxy.CompareSvcProxy.GetOptionsSetResponse> CompareProxy.CompareSvcProxy.IComparerChunked.GetOptionsSetAsync(CompareProxy.CompareSvcProxy.GetOptionsSetRequest request) {
            return base.Channel.GetOptionsSetAsync(request);
        }
        
        public System.Threading.Tasks.Task<CompareProxy.CompareSvcProxy.GetOptionsSetResponse> GetOptionsSetAsync() {
            CompareProxy.CompareSvcProxy.GetOptionsSetRequest inValue = new CompareProxy.CompareSvcProxy.GetOptionsSetRequest();
            return ((CompareProxy.CompareSvcProxy.IComparerChunked)(this)).GetOptionsSetAsync(inValue);
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        CompareProxy.CompareSvcProxy.SetOptionsSetResponse CompareProxy.CompareSvcProxy.IComparerChunked.SetOptionsSet(CompareProxy.CompareSvcProxy.SetOptionsSetRequest request) {
            return base.Channel.SetOptionsSet(request);
        }
        
        public bool SetOptionsSet(string sOptionsSet) {
            CompareProxy.CompareSvcProxy.SetOptionsSetRequest inValue = new CompareProxy.CompareSvcProxy.SetOptionsSetRequest();
            inValue.sOptionsSet = sOptionsSet;
            CompareProxy.CompareSvcProxy.SetOptionsSetResponse retVal = ((CompareProxy.CompareSvcProxy.IComparerChunked)(this)).SetOptionsSet(inValue);
            return retVal.SetOptionsSetResult;
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<CompareProxy.CompareSvcProxy.SetOptionsSetResponse> CompareProxy.CompareSvcProxy.IComparerChunked.SetOptionsSetAsync(CompareProxy.CompareSvcProxy.SetOptionsSetRequest request) {
            return base.Channel.SetOptionsSetAsync(request);
        }
        
        public System.Threading.Tasks.Task<CompareProxy.CompareSvcProxy.SetOptionsSetResponse> SetOptionsSetAsync(string sOptionsSet) {
            CompareProxy.CompareSvcProxy.SetOptionsSetRequest inValue = new CompareProxy.CompareSvcProxy.SetOptionsSetRequest();
            inValue.sOptionsSet = sOptionsSet;
            return ((CompareProxy.CompareSvcProxy.IComparerChunked)(this)).SetOptionsSetAsync(inValue);
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        CompareProxy.CompareSvcProxy.GetInstallationIdResponse CompareProxy.CompareSvcProxy.IComparerChunked.GetInstallationId(CompareProxy.CompareSvcProxy.GetInstallationIdRequest request) {
            return base.Channel.GetInstallationId(request);
        }
        
        public string GetInstallationId() {
            CompareProxy.CompareSvcProxy.GetInstallationIdRequest inValue = new CompareProxy.CompareSvcProxy.GetInstallationIdRequest();
            CompareProxy.CompareSvcProxy.GetInstallationIdResponse retVal = ((CompareProxy.CompareSvcProxy.IComparerChunked)(this)).GetInstallationId(inValue);
            return retVal.GetInstallationIdResult;
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<CompareProxy.CompareSvcProxy.GetInstallationIdResponse> CompareProxy.CompareSvcProxy.IComparerChunked.GetInstallationIdAsync(CompareProxy.CompareSvcProxy.GetInstallationIdRequest request) {
            return base.Channel.GetInstallationIdAsync(request);
        }
        
        public System.Threading.Tasks.Task<CompareProxy.CompareSvcProxy.GetInstallationIdResponse> GetInstallationIdAsync() {
            CompareProxy.CompareSvcProxy.GetInstallationIdRequest inValue = new CompareProxy.CompareSvcProxy.GetInstallationIdRequest();
            return ((CompareProxy.CompareSvcProxy.IComparerChunked)(this)).GetInstallationIdAsync(inValue);
        }
        
        public System.Guid InitialiseFile(string fileID, long sizeBytes) {
            return base.Channel.InitialiseFile(fileID, sizeBytes);
        }
        
        public System.Threading.Tasks.Task<System.Guid> InitialiseFileAsync(string fileID, long sizeBytes) {
            return base.Channel.InitialiseFileAsync(fileID, sizeBytes);
        }
        
        public void ReleaseFile(System.Guid fileGuid) {
            base.Channel.ReleaseFile(fileGuid);
        }
        
        public System.Threading.Tasks.Task ReleaseFileAsync(System.Guid fileGuid) {
            return base.Channel.ReleaseFileAsync(fileGuid);
        }
        
        public void ReleaseAll() {
            base.Channel.ReleaseAll();
        }
        
        public System.Threading.Tasks.Task ReleaseAllAsync() {
            return base.Channel.ReleaseAllAsync();
        }
        
        public void AppendFile(System.Guid guidFile, byte[] fileChunk, long previousBytesSent) {
            base.Channel.AppendFile(guidFile, fileChunk, previousBytesSent);
        }
        
        public System.Threading.Tasks.Task AppendFileAsync(System.Guid guidFile, byte[] fileChunk, long previousBytesSent) {
            return base.Channel.AppendFileAsync(guidFile, fileChunk, previousBytesSent);
        }
        
        public CompareProxy.CompareSvcProxy.CompareResults Compare(System.Guid guidOriginalFile, System.Guid guidModifiedFile, CompareProxy.CompareSvcProxy.ResponseOptions ResponseOption, string CompareOptions) {
            return base.Channel.Compare(guidOriginalFile, guidModifiedFile, ResponseOption, CompareOptions);
        }
        
        public System.Threading.Tasks.Task<CompareProxy.CompareSvcProxy.CompareResults> CompareAsync(System.Guid guidOriginalFile, System.Guid guidModifiedFile, CompareProxy.CompareSvcProxy.ResponseOptions ResponseOption, string CompareOptions) {
            return base.Channel.CompareAsync(guidOriginalFile, guidModifiedFile, ResponseOption, CompareOptions);
        }
        
        public CompareProxy.CompareSvcProxy.CompareResults CompareEx(CompareProxy.CompareSvcProxy.ChunkedExecuteParams executeParams) {
            return base.Channel.CompareEx(executeParams);
        }
        
        public System.Threading.Tasks.Task<CompareProxy.CompareSvcProxy.CompareResults> CompareExAsync(CompareProxy.CompareSvcProxy.ChunkedExecuteParams executeParams) {
            return base.Channel.CompareExAsync(executeParams);
        }
        
        public CompareProxy.CompareSvcProxy.PerformanceResults Benchmark(System.Guid guidOriginalFile, System.Guid guidModifiedFile, CompareProxy.CompareSvcProxy.ResponseOptions ResponseOption, string CompareOptions) {
            return base.Channel.Benchmark(guidOriginalFile, guidModifiedFile, ResponseOption, CompareOptions);
        }
        
        public System.Threading.Tasks.Task<CompareProxy.CompareSvcProxy.PerformanceResults> BenchmarkAsync(System.Guid guidOriginalFile, System.Guid guidModifiedFile, CompareProxy.CompareSvcProxy.ResponseOptions ResponseOption, string CompareOptions) {
            return base.Channel.BenchmarkAsync(guidOriginalFile, guidModifiedFile, ResponseOption, CompareOptions);
        }
    }
}
