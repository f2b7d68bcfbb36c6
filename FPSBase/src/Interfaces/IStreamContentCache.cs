using System.IO;

namespace FPSBase.Interfaces
{
    /// <summary>
    /// Content cache of streams: rendered pages, converted documents and sources.
    /// </summary>
    public interface IStreamContentCache : IContentCache<Stream>
    {
    }
}
