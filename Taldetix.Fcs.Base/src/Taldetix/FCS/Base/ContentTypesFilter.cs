/*
 * Holds no state yet; ReaderBase carries one as RequestedElements.
 */
namespace Taldetix.Fcs.Base
{
    public class ContentTypesFilter
    {
        public ContentTypesFilter()
        {
        }
    }
}
