/*
 * Declares checking and resolving a key to a storage name, and fetching that storage's cache
 * policy.
 */
namespace FPSBase.Interfaces
{
    public interface IStorageKeyResolver
    {
        bool CanResolve(string key);
        string ResolveStorage(string key);
        string FetchCachePolicy(string storage);
    }
}
