using System;
using System.IO;

namespace Taldetix.Document.Services.Compare
{
    /// <summary>
    /// Keeps the documents of a comparison that failed, with the exception, under path/&lt;id&gt;/ for troubleshooting.
    /// </summary>
    public class FailureStoreContext
    {
        private readonly string _path;

        public FailureStoreContext(string path)
        {
            _path = path;
        }

        public IInputBuffer OriginalDoc { get; set; }
        public IInputBuffer ModifiedDoc { get; set; }
        public byte[] OriginalConverted { get; set; }
        public byte[] ModifiedConverted { get; set; }

        public void Persist(Exception exception)
        {
            var dir = Path.Combine(_path, Guid.NewGuid().ToString());
            Directory.CreateDirectory(dir);
            OriginalDoc?.WriteTo(Path.Combine(dir, "original"));
            ModifiedDoc?.WriteTo(Path.Combine(dir, "modified"));
            if (OriginalConverted != null) File.WriteAllBytes(Path.Combine(dir, "original_converted.rtf"), OriginalConverted);
            if (ModifiedConverted != null) File.WriteAllBytes(Path.Combine(dir, "modified_converted.rtf"), ModifiedConverted);
            File.WriteAllText(Path.Combine(dir, "exception.txt"), exception.ToString());
        }
    }
}
