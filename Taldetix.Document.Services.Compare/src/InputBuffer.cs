/*
 * Two IInputBuffer sources for the RTF compose engine: one holds document bytes in memory, the
 * other a file path. AttachTo passes the bytes as InputFileBuffer or the path as InputFileName.
 * The other members let callers read, measure or save the content the same way for both.
 */
using System.IO;

namespace Taldetix.Document.Services.Compare
{
    public class ByteArrayInputBuffer : IInputBuffer
    {
        private readonly byte[] _data;

        public ByteArrayInputBuffer(byte[] data)
        {
            _data = data;
        }

        public void AttachTo(Interop.WSCompose.IWSRTFFile4 wsrtfFile)
        {
            wsrtfFile.InputFileBuffer = _data;

        }

        public byte[] ToByteArray()
        {
            // Returns the stored array itself, so changes made by the caller affect this buffer.
            return _data;
        }

        public int Length => _data.Length;

        public void WriteTo(string filePath)
        {
            File.WriteAllBytes(filePath, _data);
        }
    }

    public class FileInputBuffer: IInputBuffer
    {
        private readonly string _filePath;

        public FileInputBuffer(string filePath)
        {
            _filePath = filePath;
        }

        public void AttachTo(Interop.WSCompose.IWSRTFFile4 wsrtfFile)
        {
            wsrtfFile.InputFileName = _filePath;
        }

        public byte[] ToByteArray()
        {
            // Reads the file from disk on every call; Length and WriteTo also use the file's state
            // at call time.
            return File.ReadAllBytes(_filePath);
        }

        public int Length => (int)new FileInfo(_filePath).Length;

        public void WriteTo(string filePath)
        {
            // Overwrites any existing file at filePath.
            File.Copy(_filePath, filePath, true);
        }
    }
}
