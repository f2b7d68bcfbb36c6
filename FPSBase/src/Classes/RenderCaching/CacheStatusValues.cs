namespace FPSBase.Classes.RenderCaching
{
    /// <summary>
    /// NegativeCached means a stored permanent failure is replayed.
    /// </summary>
    public enum CacheStatusValues
    {
        NotCached,
        Cached,
        NegativeCached,

        // Names the callers use for the values above.
        Invalid = NotCached,
        CacheEntryFound = Cached,
        CacheNegativeEntryFound = NegativeCached,
        Failed = NegativeCached
    }
}
