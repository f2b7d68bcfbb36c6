using System.Collections.ObjectModel;

namespace Taldetix.Fcs.DocObjects.WordProcessor
{
    /// <summary>
    /// Revision Sequence Id Table
    /// </summary>
    public class RevisionSequenceIdTable
    {
        /// <summary>
        /// Ids keep insertion order; duplicates are not rejected.
        /// </summary>
        private Collection<int> revSeqIds;


        /// <summary>
        /// Constructor
        /// </summary>
        public RevisionSequenceIdTable()
        {
            // Created here so RevisionSequenceIds is never null.
            revSeqIds = new Collection<int>();
        }

        /// <summary>
        /// Gets a collection of Revision numbers of the type int32.
        /// </summary>
        public Collection<int> RevisionSequenceIds
        {
            get { return revSeqIds; }
        }
    }
}
