using System;
using System.Collections.Generic;
using System.IO;

namespace CompareProxy.FPSSupport
{
	/// <summary>
	/// Keyed stream store; the cleaner reached through GetCleaner removes entries by age, measured
	/// by GetTimestamp.
	/// </summary>
	public interface IStorage
	{
		void Delete(string key);
		
		Stream Get(string key);

		void Store(string key, Stream data);
		void Store(string key, Action<Stream> writeDataFunc);

		bool Exists(string cacheKey);

		DateTime GetTimestamp(string cacheKey);

		// return object for the purpose of executing Delete() function
		// so this way we can hide the details of IStorage implementation
		IStorageCleaner GetCleaner();

		IEnumerable<string> List(string prefix);
	}

	public interface IStorageCleaner
	{
		/// <summary>
		/// Removes stored entries older than maxAge.
		/// </summary>
		void Execute(TimeSpan maxAge);
	}
}
