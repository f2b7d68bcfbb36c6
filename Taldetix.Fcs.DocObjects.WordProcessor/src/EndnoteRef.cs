/*
 * Marks an endnote reference as a content element of type WPendnoteRef, with no data of its own.
 */
using Taldetix.Fcs.Base;

namespace Taldetix.Fcs.DocObjects.WordProcessor
{
    public class EndnoteRef : ContentElement
    {
        #region Constructors

        public EndnoteRef() : base(DocElementTypes.WPendnoteRef)
        {
        }

        #endregion
    }
}
