using System;
using System.Runtime.Serialization;
using System.Xml;

namespace Taldetix.Document.Services.Compare
{
    /// <summary>
    /// The results of one comparison: the redline in the format asked for, the RedlineML and the change summary.
    /// </summary>
    [DataContract(Namespace = "http://taldetix.com/compareservices/5.0/comparewebservice/")]
    public class CompareResults
    {
        public CompareResults(Comparer.ExecuteInfo executeInfo)
        {
            Redline = executeInfo.Redline;
            RedlineMl = executeInfo.RedlineMl;
            Summary = executeInfo.Summary;
        }

        [DataMember]
        public byte[] Redline { get; set; }

        [DataMember]
        public string RedlineMl { get; set; }

        [DataMember]
        public string Summary { get; set; }
    }

    /// <summary>
    /// The timings of one comparison.
    /// </summary>
    [DataContract(Namespace = "http://taldetix.com/compareservices/5.2/comparewebservice/")]
    public class PerformanceResults
    {
        public PerformanceResults(Comparer.ExecuteInfo executeInfo)
        {
            ComparisonTime = executeInfo.ComparisonTime;
            OriginalConversionTime = executeInfo.OriginalConversionTime;
            ModifiedConversionTime = executeInfo.ModifiedConversionTime;
            OriginalPreProcessingTime = executeInfo.OriginalPreProcessingTime;
            ModifiedPreProcessingTime = executeInfo.ModifiedPreProcessingTime;
            ResultsProcessingTime = executeInfo.ResultsProcessingTime;
            TotalExecutionTime = executeInfo.TotalExecutionTime;
        }

        [DataMember] public TimeSpan ComparisonTime { get; set; }
        [DataMember] public TimeSpan ModifiedConversionTime { get; set; }
        [DataMember] public TimeSpan ModifiedPreProcessingTime { get; set; }
        [DataMember] public TimeSpan OriginalConversionTime { get; set; }
        [DataMember] public TimeSpan OriginalPreProcessingTime { get; set; }
        [DataMember] public TimeSpan ResultsProcessingTime { get; set; }
        [DataMember] public TimeSpan TotalExecutionTime { get; set; }
    }

    [DataContract(Namespace = "http://taldetix.com/compareservices/5.0/comparewebservice/")]
    public class ExecuteParams
    {
        [DataMember] public byte[] Original { get; set; }
        [DataMember] public byte[] Modified { get; set; }
        [DataMember] public ResponseOptions ResponseOption { get; set; }
        [DataMember] public string CompareOptions { get; set; }
        [DataMember] public string CompareOptionInfo { get; set; }
        [DataMember] public DocumentInfo OriginalDocumentInfo { get; set; }
        [DataMember] public DocumentInfo ModifiedDocumentInfo { get; set; }
    }

    [DataContract(Namespace = "http://taldetix.com/compareservices/5.0/comparewebservice/")]
    public class ChunkedExecuteParams
    {
        [DataMember] public Guid Original { get; set; }
        [DataMember] public Guid Modified { get; set; }
        [DataMember] public ResponseOptions ResponseOption { get; set; }
        [DataMember] public string CompareOptions { get; set; }
        [DataMember] public DocumentInfo OriginalDocumentInfo { get; set; }
        [DataMember] public DocumentInfo ModifiedDocumentInfo { get; set; }
    }

    /// <summary>
    /// Where a document came from and what it is, shown in the redline's statistics.
    /// </summary>
    [Serializable]
    [DataContract(Namespace = "http://taldetix.com/compareservices/5.0/comparewebservice/")]
    public class DocumentInfo
    {
        [DataMember] public string DocumentSource { get; set; }
        [DataMember] public string DocumentDescription { get; set; }
    }

    /// <summary>
    /// The legacy (1.1) result.
    /// </summary>
    public class CompareResult
    {
        public byte[] Redline { get; set; }
        public XmlDocument Summary { get; set; }
    }

    [DataContract(Namespace = "http://taldetix.com/compareservices/1.1/comparewebservice/")]
    public enum CompareResponseFlags
    {
        [EnumMember] Rtf = 0,
        [EnumMember] Xml = 1,
        [EnumMember] Both = 2,
        [EnumMember] DocX = 3,
        [EnumMember] Pdf = 4,
        [EnumMember] DocXWithXml = 5,
        [EnumMember] PdfWithXml = 6,
    }
}
