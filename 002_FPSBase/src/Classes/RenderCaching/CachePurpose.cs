namespace FPSBase.Classes.RenderCaching
{
    /// <summary>
    /// Kind of cached content; also selects the timing step name.
    /// </summary>
    public enum CachePurpose
    {
        SourceDocument,
        RenderedImage,
        PageInfo,
        ChangeLocation,
        DocumentInMemory,
        ConvertedDocument
    }
}
