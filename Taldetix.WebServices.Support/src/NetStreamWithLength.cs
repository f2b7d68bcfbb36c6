/*
 * Wraps a readable stream so that it reports a fixed Length given by the caller, such as an HTTP
 * response's content length, and passes reads and disposal through to the wrapped stream.
 */
using System;
using System.IO;
using System.Web.Http;

namespace Taldetix.WebServices.Support
{
	public class NetStreamWithLength : Stream
	{
		private readonly Stream _impl;

		public NetStreamWithLength(Stream impl, long contentLength)
		{
			_impl = impl;
			Length = contentLength;
		}
		public override void Flush()
		{
			throw new NotImplementedException();
		}

		public override long Seek(long offset, SeekOrigin origin)
		{
			throw new NotImplementedException();
		}

		public override void SetLength(long value)
		{
			throw new NotImplementedException();
		}

		/// <summary>
		/// Reads go straight to the inner stream, and the reported Length is never checked against
		/// the bytes actually read.
		/// </summary>
		public override int Read(byte[] buffer, int offset, int count)
		{
			return _impl.Read(buffer, offset, count);
		}

		protected override void Dispose(bool disposing)
		{
			// Disposing the wrapper also disposes the inner stream, so callers only need to hold
			// this object.
			if (disposing) _impl.Dispose();
			base.Dispose(disposing);
		}

		public override void Write(byte[] buffer, int offset, int count)
		{
			throw new NotImplementedException();
		}

		public override bool CanRead { get { return true; } }
		public override bool CanSeek { get { return false; } }
		public override bool CanWrite { get { return false; } }
		/// <summary>
		/// Has only a getter, so the length passed to the constructor stays fixed for the stream's
		/// lifetime.
		/// </summary>
		public override long Length { get; }
		public override long Position { get { throw new NotImplementedException(); } set { throw new NotImplementedException(); } }
	}
}
