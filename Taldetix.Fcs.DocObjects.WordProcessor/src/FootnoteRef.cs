using Taldetix.Fcs.Base;

namespace Taldetix.Fcs.DocObjects.WordProcessor
{
    /// <summary>
    /// Summary description for Footnote.
    /// </summary>
    public class FootnoteRef : ContentElement
    {
        /// <summary>
        /// Marks where a footnote reference sits, with no data of its own.
        /// </summary>
        public FootnoteRef()
            : base(DocElementTypes.WPfootnoteRef)
        {
        }
    }
}
