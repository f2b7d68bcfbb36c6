/*
 * Decides whether caching applies to a purpose: NoCache turns all caching off, thumbnail mode
 * turns off in-memory document and web-farm shared file caching, and every other case allows it.
 */
using FPSBase.Interfaces;

namespace FPSBase.Classes.RenderCaching
{
    public static class CacheUtils
    {
        public static bool UseCache(ISettings settings, CachePurpose purpose)
        {
            if (settings.NoCache)
            {
                return false;
            }
            if (settings.ThumbnailMode)
            {
                if (purpose == CachePurpose.DocumentInMemory ||
                    purpose == CachePurpose.FileSystemAtWebFarmSharedLocation)
                {
                    // for thumbnails we don't cache these
                    return false;
                }
            }
            return true;
        }
    }
}
