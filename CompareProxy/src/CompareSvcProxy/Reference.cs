namespace CompareProxy.CompareSvcProxy {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="CompareResult", Namespace="http://taldetix.com/compareservices/1.1/comparewebservice/")]
    public partial class CompareResult : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private byte[] RedlineField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Xml.Linq.XElement SummaryField;
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false)]
        public byte[] Redline {
            get {
                return this.RedlineField;
            }
            set {
                if ((object.ReferenceEquals(this.RedlineField, value) != true)) {
                    this.RedlineField = value;
                    this.RaisePropertyChanged("Redline");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false)]
        public System.Xml.Linq.XElement Summary {
            get {
                return this.SummaryField;
            }
            set {
                if ((object.ReferenceEquals(this.SummaryField, value) != true)) {
                    this.SummaryField = value;
                    this.RaisePropertyChanged("Summary");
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
    [System.Runtime.Serialization.DataContractAttribute(Name="CompareResults", Namespace="http://taldetix.com/compareservices/5.0/comparewebservice/")]
    public partial class CompareResults : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private byte[] RedlineField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string RedlineMlField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string SummaryField;
        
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
        public byte[] Redline {
            get {
                return this.RedlineField;
            }
            set {
                if ((object.ReferenceEquals(this.RedlineField, value) != true)) {
                    this.RedlineField = value;
                    this.RaisePropertyChanged("Redline");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string RedlineMl {
            get {
                return this.RedlineMlField;
            }
            set {
                if ((object.ReferenceEquals(this.RedlineMlField, value) != true)) {
                    this.RedlineMlField = value;
                    this.RaisePropertyChanged("RedlineMl");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Summary {
            get {
                return this.SummaryField;
            }
            set {
                if ((object.ReferenceEquals(this.SummaryField, value) != true)) {
                    this.SummaryField = value;
                    this.RaisePropertyChanged("Summary");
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
    [System.Runtime.Serialization.DataContractAttribute(Name="ExecuteParams", Namespace="http://taldetix.com/compareservices/5.0/comparewebservice/")]
    public partial class ExecuteParams : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string CompareOptionInfoField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string CompareOptionsField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private byte[] ModifiedField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private CompareProxy.CompareSvcProxy.DocumentInfo ModifiedDocumentInfoField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private byte[] OriginalField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private CompareProxy.CompareSvcProxy.DocumentInfo OriginalDocumentInfoField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private ResponseOptions ResponseOptionField;
        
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
        public string CompareOptionInfo {
            get {
                return this.CompareOptionInfoField;
            }
            set {
                if ((object.ReferenceEquals(this.CompareOptionInfoField, value) != true)) {
                    this.CompareOptionInfoField = value;
                    this.RaisePropertyChanged("CompareOptionInfo");
                }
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
        public byte[] Modified {
            get {
                return this.ModifiedField;
            }
            set {
                if ((object.ReferenceEquals(this.ModifiedField, value) != true)) {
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
        public byte[] Original {
            get {
                return this.OriginalField;
            }
            set {
                if ((object.ReferenceEquals(this.OriginalField, value) != true)) {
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
        public ResponseOptions ResponseOption {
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
    [System.Runtime.Serialization.DataContractAttribute(Name="DocumentInfo", Namespace="http://taldetix.com/compareservices/5.0/comparewebservice/")]
    public partial class DocumentInfo : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string DocumentDescriptionField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string DocumentSourceField;
        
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
        public string DocumentDescription {
            get {
                return this.DocumentDescriptionField;
            }
            set {
                if ((object.ReferenceEquals(this.DocumentDescriptionField, value) != true)) {
                    this.DocumentDescriptionField = value;
                    this.RaisePropertyChanged("DocumentDescription");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string DocumentSource {
            get {
                return this.DocumentSourceField;
            }
            set {
                if ((object.ReferenceEquals(this.DocumentSourceField, value) != true)) {
                    this.DocumentSourceField = value;
                    this.RaisePropertyChanged("DocumentSource");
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
