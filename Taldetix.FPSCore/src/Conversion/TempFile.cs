using System;
using System.IO;
using Path = Alphaleonis.Win32.Filesystem.Path;

namespace Taldetix.FPSCore.Classes.Conversion
{
    /// <summary>
    /// A uniquely named temp path, identifier_guid.ext (".tmp" when no extension), tracked as
    /// active until disposed. The file itself is not created here.
    /// </summary>
    public class TempFile : RememberActiveItems, IDisposable
    {
        public TempFile(string tempPath, string identifier, string extension)
        {
            _path = Path.Combine(tempPath, String.Format("{0}_{1}.{2}", identifier, Guid.NewGuid(), String.IsNullOrEmpty(extension) ? "tmp" : extension));
            RememberActiveItems.AddActiveItem(_path);
        }

        public string FilePath => _path;

        public void Dispose()
        {
            try
            {
                // Delete and untrack are attempted together; if deletion fails the path stays
                // tracked, so it can be found later as an old item. A file that belongs to the
                // caller is left in place.
                if (!_keepFile)
                {
                    File.Delete(_path);
                }
                RememberActiveItems.RemoveActiveItem(_path);
            }
            catch (Exception)
            {
            }
        }

        protected string _path;
        protected bool _keepFile;
    }
}
