namespace Taldetix.Document.Services.Compare.Sample.CompareProxy
{
    using System;
    using System.CodeDom.Compiler;
    using System.Runtime.Serialization;
    using System.Xml.Linq;

    [GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [DataContractAttribute(Name = "CompareResult", Namespace = "http://taldetix.com/compareservices/1.1/comparewebservice/")]
    public partial class CompareResult
    {
        [DataMemberAttribute(EmitDefaultValue = false)]
        public byte[] Redline { get; set; }

        [DataMemberAttribute(EmitDefaultValue = false)]
        public XElement Summary { get; set; }
    }

    [GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [DataContractAttribute(Name = "CompareResults", Namespace = "http://taldetix.com/compareservices/5.0/comparewebservice/")]
    public partial class CompareResults
    {
        [DataMemberAttribute()]
        public byte[] Redline { get; set; }

        [DataMemberAttribute()]
        public string RedlineMl { get; set; }

        [DataMemberAttribute()]
        public string Summary { get; set; }
    }

    [GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [DataContractAttribute(Name = "DocumentInfo", Namespace = "http://taldetix.com/compareservices/5.0/comparewebservice/")]
    public partial class DocumentInfo
    {
        [DataMemberAttribute()]
        public string DocumentDescription { get; set; }

        [DataMemberAttribute()]
        public string DocumentSource { get; set; }
    }

    [GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [DataContractAttribute(Name = "ExecuteParams", Namespace = "http://taldetix.com/compareservices/5.0/comparewebservice/")]
    public partial class ExecuteParams
    {
        [DataMemberAttribute()]
        public string CompareOptionInfo { get; set; }

        [DataMemberAttribute()]
        public string CompareOptions { get; set; }

        [DataMemberAttribute()]
        public byte[] Modified { get; set; }

        [DataMemberAttribute()]
        public DocumentInfo ModifiedDocumentInfo { get; set; }

        [DataMemberAttribute()]
        public byte[] Original { get; set; }

        [DataMemberAttribute()]
        public DocumentInfo OriginalDocumentInfo { get; set; }

        [DataMemberAttribute()]
        public ResponseOptions ResponseOption { get; set; }
    }

    [GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [DataContractAttribute(Name = "ChunkedExecuteParams", Namespace = "http://taldetix.com/compareservices/5.0/comparewebservice/")]
    public partial class ChunkedExecuteParams
    {
        [DataMemberAttribute()]
        public string CompareOptions { get; set; }

        [DataMemberAttribute()]
        public Guid Modified { get; set; }

        [DataMemberAttribute()]
        public DocumentInfo ModifiedDocumentInfo { get; set; }

        [DataMemberAttribute()]
        public Guid Original { get; set; }

        [DataMemberAttribute()]
        public DocumentInfo OriginalDocumentInfo { get; set; }

        [DataMemberAttribute()]
        public ResponseOptions ResponseOption { get; set; }
    }

    [GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [DataContractAttribute(Name = "PerformanceResults", Namespace = "http://taldetix.com/compareservices/5.2/comparewebservice/")]
    public partial class PerformanceResults
    {
        [DataMemberAttribute()]
        public TimeSpan ComparisonTime { get; set; }

        [DataMemberAttribute()]
        public TimeSpan ModifiedConversionTime { get; set; }

        [DataMemberAttribute()]
        public TimeSpan ModifiedPreProcessingTime { get; set; }

        [DataMemberAttribute()]
        public TimeSpan OriginalConversionTime { get; set; }

        [DataMemberAttribute()]
        public TimeSpan OriginalPreProcessingTime { get; set; }

        [DataMemberAttribute()]
        public TimeSpan ResultsProcessingTime { get; set; }

        [DataMemberAttribute()]
        public TimeSpan TotalExecutionTime { get; set; }
    }
}
