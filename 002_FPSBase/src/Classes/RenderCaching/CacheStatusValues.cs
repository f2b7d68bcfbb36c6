namespace FPSBase.Classes.RenderCaching
{
    /// <summary>
    /// NegativeCached means a stored permanent failure is replayed.
    /// </summary>
    public enum CacheStatusValues
    {
        NotCached,
        Cached,
        NegativeCached
    }
}
