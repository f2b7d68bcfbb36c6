/*
 * Buffers everything written to it in memory and saves the whole buffer to storage under the given
 * id when it is closed. Every other Stream member forwards to the memory buffer, so a writer can
 * seek and read back before closing. HtmlBuilder hands one out for each rendered resource, so the
 * renderer's close is what stores that resource.
 */
using System.IO;
using Taldetix.FPSCore.Classes;

namespace CompareProxy.FPSSupport
{
    public class StoreOnCloseStream : Stream
    {
        private readonly IStorage _comparisonStore;
        private readonly string _resourceId;
        private readonly Stream _impl;

        public StoreOnCloseStream(IStorage comparisonStore, string resourceId)
        {
            _comparisonStore = comparisonStore;
            _resourceId = resourceId;
            // The whole resource stays in memory until Close, so memory use grows with resource
            // size.
            _impl = new MemoryStream();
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

        public override int Read(byte[] buffer, int offset, int count)
        {
            return _impl.Read(buffer, offset, count);
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            _impl.Write(buffer, offset, count);
        }


        public override bool CanRead => _impl.CanRead;

        public override bool CanSeek => _impl.CanSeek;

        public override bool CanWrite => _impl.CanWrite;

        public override long Length => _impl.Length;

        public override long Position
        {
            get { return _impl.Position; }
            set { _impl.Position = value; }
        }

        /// <summary>
        /// Stream.Dispose calls Close, so disposing this stream with using also stores it.
        /// </summary>
        public override void Close()
        {
            // A closed MemoryStream reports CanRead as false, and that is how a repeated Close is
            // detected.
            if (!_impl.CanRead)
            {
                return;
            }
            // The buffer is rewound so storage reads from the first byte; left at the end after
            // writing, nothing would be read.
            _impl.Position = 0;
            // Only the first Close stores; later calls find the buffer closed and return.
            _comparisonStore.Store(_resourceId, _impl);
            _impl.Close();
        }
    }
}
