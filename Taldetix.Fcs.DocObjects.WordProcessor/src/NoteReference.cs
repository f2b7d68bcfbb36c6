using Taldetix.Fcs.Base;

namespace Taldetix.Fcs.DocObjects.WordProcessor
{
    /// <summary>
    /// Note Reference
    /// </summary>
    public class NoteReference : Fcs.Base.ContentElement
    {
        #region Public Enums

        /// <summary>
        /// Note Types
        /// </summary>
        public enum NoteTypes
        {
            /// <summary>
            /// Footnote
            /// </summary>
            Footnote,
            /// <summary>
            /// Endnote
            /// </summary>
            Endnote
        }

        #endregion

        /// <summary>
        /// Zero until set; nothing here checks it against any note table.
        /// </summary>
        private int m_iID;
        private bool m_bCustomMark;
        /// <summary>
        /// Defaults to Footnote, the first member, until set.
        /// </summary>
        private NoteTypes m_NoteType;

        /// <summary>
        /// Constructor
        /// </summary>
        public NoteReference()
            : base(DocElementTypes.WPnoteReference)
        {
        }

        /// <summary>
        /// Gets or sets the note identifier.
        /// Example: Footnote Entry # 5 in the FootnoteTable
        /// </summary>
        public int Id
        {
            get
            {
                return m_iID;
            }
            set
            {
                m_iID = value;
            }
        }

        /// <summary>
        /// Gets or sets custom mark indication.
        /// </summary>
        public bool CustomMark
        {
            get
            {
                return m_bCustomMark;
            }
            set
            {
                m_bCustomMark = value;
            }
        }


        /// <summary>
        /// Gets or sets note type.
        /// </summary>
        public NoteTypes NoteType
        {
            get
            {
                return m_NoteType;
            }
            set
            {
                m_NoteType = value;
            }
        }
    }
}
