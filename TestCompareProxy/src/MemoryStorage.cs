/*
 * Keeps stored blobs in an in-process dictionary of byte arrays keyed by string, so tests can use
 * IStorage without touching disk. Every read and write of the dictionary happens under one lock
 * object. That lets the shared instance registered for background jobs be used by job workers and
 * test code at the same time.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CompareProxy.FPSSupport;

namespace TestCompareProxy
{
	public class MemoryStorage : IStorage
	{
		private readonly object _lock = new object();
		private readonly Dictionary<string, byte[]> _cache = new Dictionary<string, byte[]>();
		public int Count
		{
			get {
				lock (_lock) {
					return _cache.Count;
				}
			}
		}

		public void Delete(string key)
		{
			lock (_lock) {
				_cache.Remove(key);
			}
		}

		public Stream Get(string key)
		{
			lock (_lock) {
				// Each call wraps the stored array in a new MemoryStream, so callers get
				// independent read positions. A missing key throws KeyNotFoundException from the
				// dictionary indexer.
				return new MemoryStream(_cache[key]);
			}
		}

		public void Store(string key, Stream data)
		{
			// The source stream is drained outside the lock so a slow reader doesn't block other
			// callers. Storing an existing key replaces its bytes.
			var ms = new MemoryStream();
			data.CopyTo(ms);
			lock (_lock) {
				_cache[key] = ms.ToArray();
			}
		}

		public void Store(string key, Action<Stream> writeDataFunc)
		{
			var ms = new MemoryStream();
			writeDataFunc(ms);
			lock (_lock) {
				_cache[key] = ms.ToArray();
			}
		}

		public bool Exists(string cacheKey)
		{
			lock (_lock) {
				return _cache.ContainsKey(cacheKey);
			}
		}

		public DateTime GetTimestamp(string cacheKey)
		{
			return DateTime.UtcNow;
		}

		public IStorageCleaner GetCleaner()
		{
			throw new NotImplementedException();
		}

		public IEnumerable<string> List(string prefix)
		{
			lock (_lock) {
				// The matches are copied into a list while the lock is held, so the caller can
				// enumerate them after the lock is released.
				return _cache.Keys.Where(x => x.StartsWith(prefix)).ToList();
			}
		}

		public void Clear()
		{
			lock (_lock) {
				_cache.Clear();
			}
		}

		public bool ContainsKey(string key)
		{
			lock (_lock) {
				return _cache.ContainsKey(key);
			}
		}

		public byte[] this[string key] {
			get {
				lock (_lock) {
					return _cache[key];
				}
			}
			set {
				lock (_lock) {
					_cache[key] = value;
				}
			}
		}
	}
}
