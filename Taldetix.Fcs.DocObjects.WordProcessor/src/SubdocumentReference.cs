using Taldetix.Fcs.Base;

namespace Taldetix.Fcs.DocObjects.WordProcessor
{
    /// <summary>
    /// Represents a reference to a subdocument element. This is generally used for repairing
    /// a corrupted nested document.
    /// </summary>
    public class SubdocumentReference : ContentElement
    {
        #region Private fields
        // Reference to the subdocument ID
        private int sub_doc_id;
        #endregion

        /// <summary>
        /// Constructs a <b>SubdocumentReference</b> object.
        /// </summary>
        public SubdocumentReference() : base(DocElementTypes.WPsubDocument) { }

        #region Properties

        /// <summary>
        /// Gets or sets the ID of the subdocument.
        /// </summary>
        /// <value>An integer representing the subdocument ID.</value>
        public int SubdocumentId
        {
            // Zero is the default and cannot be told apart from an ID that was actually set to
            // zero.
            get { return this.sub_doc_id; }
            set { this.sub_doc_id = value; }
        }
        #endregion
    }
}
