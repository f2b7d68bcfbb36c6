using System;
using System.IO;

namespace Taldetix.FPSCore.Classes.Conversion
{
    /// <summary>
    /// Gives the content a file path: an existing file behind a FileStream is used directly,
    /// otherwise the content is copied into a new temp file.
    /// </summary>
    public sealed class ReadOnlyTempFile : TempFile
    {
        public ReadOnlyTempFile(string tempPath, string identifier, Stream content)
            : base(tempPath, identifier, "")
        {
            var fileStream = content as FileStream;
            if (fileStream != null)
            {
                if (!string.IsNullOrEmpty(fileStream.Name) && File.Exists(fileStream.Name))
                {
                    // The path now points at the caller's own file, which Dispose leaves in place;
                    // the generated temp path is no longer tracked.
                    RememberActiveItems.RemoveActiveItem(_path);
                    _path = fileStream.Name;
                    _keepFile = true;
                    return;
                }
            }

            using (var fout = File.Create(_path))
                ((Stream) content).CopyTo(fout);
        }
    }
}
