using System.Collections.Generic;
using FPSBase.Interfaces;

namespace Taldetix.FPSCore.Classes
{
    /// <summary>
    /// Creates the storage provider for a file name that none of the built-in prefixes handles.
    /// </summary>
    public interface IStorageFileProviderFactory
    {
        IStorageFileProvider CreateFileProviderFor(string filename, IEnumerable<KeyValuePair<string, string>> properties);
    }
}
