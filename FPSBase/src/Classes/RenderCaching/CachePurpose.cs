/*
 * Lists seven cache purposes, then aliases that share their underlying values, so an alias and its
 * target compare equal and take the same branch in any switch.
 */
namespace FPSBase.Classes.RenderCaching
{
    public enum CachePurpose
    {
        SourceDocument,
        RenderedImage,
        PageInfo,
        ChangeLocation,
        DocumentInMemory,
        ConvertedDocument,
        FileSystemAtWebFarmSharedLocation,

        // Names the callers use for the purposes above.
        Source = SourceDocument,
        InputCache = SourceDocument,
        Page = RenderedImage,
        Render = RenderedImage,
        View = RenderedImage,
        Preparation = PageInfo,
        Converion = PageInfo,
        ChangeMapping = ChangeLocation,
        InputConversion = ConvertedDocument
    }
}
