/*
 * Declares a disposable source of a file's content, extension, cache key and short name, with a
 * URI accessor alongside a CanProvideUri flag.
 */
using System;
using System.IO;

namespace FPSBase.Interfaces
{
    public interface IStorageFileProvider : IDisposable
    {
        Stream GetContent();
        string Extension { get; }
        string CacheKey { get; }
        string ShortFilename { get; }
        Stream GetContentDirect();
        bool CanProvideUri { get; }
        string GetUri();
    }
}
