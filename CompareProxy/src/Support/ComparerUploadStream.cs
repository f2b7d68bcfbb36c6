/*
 * Lets code that writes to a Stream upload a file to the chunked comparer. Each Write sends one
 * block through AppendFile, tagged with the number of bytes sent so far, and that running count
 * serves as both Length and Position. Reading, seeking and resizing throw NotSupportedException.
 */
using System;
using System.IO;

namespace CompareProxy.Support
{
    /// <summary>
    /// Write-only stream that uploads each written block to the chunked compare service as the
    /// next part of the file.
    /// </summary>
    public class ComparerUploadStream : Stream
    {
        private readonly CompareSvcProxy.IComparerChunked _comparer;
        private readonly Guid _file;
        private long _bytesSent;

        public ComparerUploadStream(CompareSvcProxy.IComparerChunked comparer, Guid file)
        {
            _comparer = comparer;
            _file = file;
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            // Copied into an exact-sized array because AppendFile takes a whole array; Write(buf,
            // 10, 100) sends buf[10..109] at the offset reached so far.
            var chunk = new byte[count];
            Array.Copy(buffer, offset, chunk, 0, count);
            _comparer.AppendFile(_file, chunk, _bytesSent);
            // The counter advances only after AppendFile returns, so a failed call leaves the next
            // offset unchanged.
            _bytesSent += count;
        }

        public override bool CanRead => false;
        public override bool CanSeek => false;
        public override bool CanWrite => true;
        public override long Length => _bytesSent;

        public override long Position
        {
            get => _bytesSent;
            set => throw new NotSupportedException();
        }

        /// <summary>
        /// Nothing is buffered, since each Write has already been sent.
        /// </summary>
        public override void Flush()
        {
        }

        public override int Read(byte[] buffer, int offset, int count) => throw new NotSupportedException();
        public override long Seek(long offset, SeekOrigin origin) => throw new NotSupportedException();
        public override void SetLength(long value) => throw new NotSupportedException();
    }
}
