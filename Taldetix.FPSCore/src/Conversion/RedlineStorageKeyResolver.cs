/*
 * Resolver attached to the redline provider: it resolves no key, maps every key to the "file/"
 * storage and returns no cache policy.
 */
using FPSBase.Interfaces;

namespace Taldetix.FPSCore.Classes.Conversion
{
    public class RedlineStorageKeyResolver : IStorageKeyResolver
    {
        public bool CanResolve(string key)
        {
            return false;
        }

        public string ResolveStorage(string key)
        {
            return "file/";
        }

        public string FetchCachePolicy(string storage)
        {
            return null;
        }
    }
}
