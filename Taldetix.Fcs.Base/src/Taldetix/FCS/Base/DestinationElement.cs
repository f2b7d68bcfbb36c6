/*
 * Base for destination elements; start decides whether the element opens or closes a block.
 */
namespace Taldetix.Fcs.Base
{
    public abstract class DestinationElement : HasContentsElement
    {
        protected DestinationElement(DocElementTypes type, bool start)
            : base(type, true, start)
        {
        }
    }
}
