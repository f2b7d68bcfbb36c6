/*
 * Base for content elements, which are neither destination, start nor end, so DocElement reports
 * IsContent.
 */
namespace Taldetix.Fcs.Base
{
    public abstract class ContentElement : DocElement
    {
        protected ContentElement(DocElementTypes type)
            : base(type, false, false, false)
        {
        }
    }
}
