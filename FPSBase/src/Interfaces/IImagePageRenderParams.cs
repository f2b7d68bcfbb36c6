/*
 * Carries a settable page number, maximum size, Fixing text and cache-only flag.
 */
namespace FPSBase.Interfaces
{
    public interface IImagePageRenderParams
    {
        string Fixing { get; set; }
        int MaxSize { get; set; }
        int PageNumber { get; set; }
        bool CacheOnly { get; set; }
    }
}
