/*
 * Creates a uniquely named folder, identifier plus a GUID, under tempPath and tracks it in
 * RememberActiveItems. Dispose deletes the folder with its contents and untracks it; if deletion
 * throws, the error is swallowed and the path stays tracked, so it shows up in later age queries.
 */
using System;
using System.IO;

namespace Taldetix.FPSCore.Classes.Conversion
{
    public sealed class TempFolder : RememberActiveItems, IDisposable
    {
        public TempFolder(string tempPath, string identifier)
        {
            string path = Path.Combine(tempPath, String.Format("{0}_{1}", identifier, Guid.NewGuid()));

            Directory.CreateDirectory(path);

            _path = path;
            RememberActiveItems.AddActiveItem(_path);
        }

        public void Dispose()
        {
            try
            {
                Directory.Delete(_path, true);
                RememberActiveItems.RemoveActiveItem(_path);
            }
            catch (Exception)
            {
            }
        }

        public string FolderPath => _path;

        private readonly string _path;
    }
}
