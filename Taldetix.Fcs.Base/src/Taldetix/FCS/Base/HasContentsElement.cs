/*
 * Base for block elements; end is always the inverse of start, so an element never reports both.
 */
namespace Taldetix.Fcs.Base
{
    public abstract class HasContentsElement : DocElement
    {
        protected HasContentsElement(DocElementTypes type, bool bDestination, bool bStart)
            : base(type, bDestination, bStart, !bStart)
        {
        }
    }
}
