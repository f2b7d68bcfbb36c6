using System.Collections.ObjectModel;
using Taldetix.Fcs.Base;

namespace Taldetix.Fcs.DocObjects.WordProcessor
{
    /// <summary>
    /// Paragraph Group Properties Table
    /// </summary>
    public class ParagraphGroupPropertiesTable : Fcs.Base.ContentElement
    {
        /// <summary>
        /// Groups keep insertion order. Duplicate ids are not rejected.
        /// </summary>
        private Collection<ParagraphGroupProperties> m_ParagraphGroups;

        /// <summary>
        /// Constructor
        /// </summary>
        public ParagraphGroupPropertiesTable()
            : base(DocElementTypes.WPparagraphGroupPropertiesTable)
        {
            // Created here so ParagraphGroups is never null.
            m_ParagraphGroups = new Collection<ParagraphGroupProperties>();
        }

        /// <summary>
        /// Gets a collection of paragraph group properties.
        /// </summary>
        public Collection<ParagraphGroupProperties> ParagraphGroups
        {
            // Read-only reference; callers edit the collection itself.
            get { return m_ParagraphGroups; }
        }
    }
}
