using System.Collections.ObjectModel;
using Taldetix.Fcs.Base;

namespace Taldetix.Fcs.DocObjects.WordProcessor
{
    /// <summary>
    /// Revision Author Table
    /// </summary>
    public class RevisionAuthorTable : Fcs.Base.ContentElement
    {
        /// <summary>
        /// Authors keep insertion order; a position may be used as an author index elsewhere, so
        /// reordering could change meaning.
        /// </summary>
        private Collection<RevisionAuthor> m_Authors;

        /// <summary>
        /// Constructor
        /// </summary>
        public RevisionAuthorTable()
            : base(DocElementTypes.WPrevisionAuthorTable)
        {
            // Created here so Authors is never null.
            m_Authors = new Collection<RevisionAuthor>();
        }


        /// <summary>
        /// Gets a collection of author names.
        /// </summary>
        public Collection<RevisionAuthor> Authors
        {
            get { return m_Authors; }
        }
    }
}
