/*
 * Declares how failures are serialized for storage and later rethrown by key.
 */
using System;

namespace FPSBase.Interfaces
{
    public interface ICacheFailureStrategy
    {
        string SerializeException(Exception exception);
        void ThrowFor(string cacheKey, string negativeCacheReason);
    }
}
