/*
 * Wraps another stream and counts the bytes read through it. Once the running total passes a
 * limit, it closes the inner stream and throws EndOfStreamException. Every other member passes
 * straight through to the inner stream.
 */
using System.IO;

namespace Taldetix.FPSCore.Classes.StorageProviders
{
    public class CutOffReadStream : Stream
    {
        private readonly Stream _impl;
        private int _bytesRead;
        private readonly long _bytesLimit;

        public CutOffReadStream(Stream impl, long bytesLimit)
        {
            _impl = impl;
            _bytesLimit = bytesLimit;
        }

        public override void Flush()
        {
            _impl.Flush();
        }

        public override long Seek(long offset, SeekOrigin origin)
        {
            return _impl.Seek(offset, origin);
        }

        public override void SetLength(long value)
        {
            _impl.SetLength(value);
        }

        /// <summary>
        /// The check follows the read, so the failing call has already filled the buffer. With a
        /// limit of 100, reads of 60 and 40 succeed, while a further read of 1 brings the total to
        /// 101 and throws. Seeking or setting Position does not reset the count.
        /// </summary>
        public override int Read(byte[] buffer, int offset, int count)
        {
            int read = _impl.Read(buffer, offset, count);
            _bytesRead += read;
            if (_bytesRead > _bytesLimit)
            {
                _impl.Close();
                throw new EndOfStreamException("Object size limit exceeded when fetching for thumbnail");
            }
            return read;
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            _impl.Write(buffer, offset, count);
        }

        public override bool CanRead
        {
            get { return _impl.CanRead; }
        }

        public override bool CanSeek
        {
            get { return _impl.CanSeek; }
        }

        public override bool CanWrite
        {
            get { return _impl.CanWrite; }
        }

        public override long Length
        {
            get { return _impl.Length; }
        }

        public override long Position
        {
            get { return _impl.Position; }
            set { _impl.Position = value; }
        }
    }
}
