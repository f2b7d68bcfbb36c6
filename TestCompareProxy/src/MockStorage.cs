/*
 * Fake IStorage whose Get hands back the UTF-8 bytes of the requested key itself. A test can then
 * read the stream to see exactly which key a caller asked for.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using CompareProxy.FPSSupport;

namespace TestCompareProxy
{
	public class MockStorage : IStorage
	{
		public void Delete(string key)
		{
			throw new NotImplementedException();
		}

		public Stream Get(string key)
		{
			// For key "some id/Redline.docx" the stream reads back as that same text, as
			// TestRedlineStorageProvider asserts.
			return new MemoryStream(Encoding.UTF8.GetBytes(key));
		}

		public void Store(string key, Stream data)
		{
			throw new NotImplementedException();
		}

		public void Store(string key, Action<Stream> writeDataFunc)
		{
			throw new NotImplementedException();
		}

		public bool Exists(string cacheKey)
		{
			throw new NotImplementedException();
		}

		public DateTime GetTimestamp(string cacheKey)
		{
			throw new NotImplementedException();
		}

		public IStorageCleaner GetCleaner()
		{
			throw new NotImplementedException();
		}

		public IEnumerable<string> List(string prefix)
		{
			throw new NotImplementedException();
		}
	}
}
