/*
 * Serializable contracts hold the parameters of a comparison request and the address carried by
 * ApplyChangesResult; DataMember on the auto-properties serializes them just as it does the public
 * fields.
 */
using System.Runtime.Serialization;

namespace CompareProxy.ChangeSummary
{
    [DataContract]
    public class CompareParams
    {
        [DataMember]
        public string DocumentId;
        [DataMember]
        public string BaseVersionId;
        [DataMember]
        public string Token;
        [DataMember]
        public string Source;
        [DataMember]
        public string RedlineUrl { get; set; }
        [DataMember]
        public bool CompareOnly { get; set; }
    }

    [DataContract]
    public class ApplyChangesResult
    {
        [DataMember]
        public string ResultURL;
    }
}
