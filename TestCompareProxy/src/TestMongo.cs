/*
 * Checks MongoStorage end to end against a server started once per fixture on the port named in
 * the MongoStorageConnection setting. Every key is a new GUID, so runs never see each other's
 * entries. The basic test also checks that the cleaner keeps an entry younger than its age limit
 * and removes it once the limit is zero. The bulk test runs only on request and times 10,000
 * store-and-read rounds.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Web.Configuration;
using CompareProxy.ComparisonStorage;
using NUnit.Framework;

namespace TestCompareProxy
{
	[TestFixture]
	public class TestMongo
	{
		// URL;DB;BUCKET from the test config; the MongoDB stand-in (stubs/MongoServer) listens on the URL's port.
		private static readonly string ConnectionParameters = WebConfigurationManager.AppSettings["MongoStorageConnection"];
		private MongoServer.Server _server;

		[OneTimeSetUp]
		public void StartServer()
		{
			// Only the first ";"-separated part is parsed as a URI, and only its port is handed to
			// the server.
			_server = new MongoServer.Server(new Uri(ConnectionParameters.Split(';')[0]).Port);
			_server.Start();
		}

		[OneTimeTearDown]
		public void StopServer()
		{
			_server.Stop();
		}

		[Test]
		public void TestStoreRetrieve()
		{
			var storage = new MongoStorage(ConnectionParameters);

			var cacheKey = Guid.NewGuid().ToString();

			Assert.IsFalse(storage.Exists(cacheKey));
			storage.Store(cacheKey, new MemoryStream(System.Text.Encoding.UTF8.GetBytes("hello, world")));
			Assert.IsTrue(storage.Exists(cacheKey));
			var st = storage.Get(cacheKey);
			Assert.IsNotNull(st);
			using (var sr = new StreamReader(st))
			{
				Assert.AreEqual("hello, world", sr.ReadToEnd());
			}
			Assert.IsTrue(storage.Exists(cacheKey));
			var cleaner = storage.GetCleaner();
			// A 5-minute limit leaves the seconds-old entry in place, while the zero limit below
			// treats it as expired.
			cleaner.Execute(TimeSpan.FromMinutes(5));
			Assert.IsTrue(storage.Exists(cacheKey));
			cleaner.Execute(TimeSpan.FromMinutes(0));
			Assert.IsFalse(storage.Exists(cacheKey));
			Trace.WriteLine(storage.GetType().FullName);
		}

		[Test, Explicit]
		public void TestStoreRetrieveBulk()
		{
			var sw = Stopwatch.StartNew();
			for (int i = 0; i < 10000; ++i)
			{
				// A new MongoStorage is built on every iteration, so the timing includes
				// constructing the storage each round.
				var storage = new MongoStorage(ConnectionParameters);

				var cacheKey = Guid.NewGuid().ToString();
				Assert.IsFalse(storage.Exists(cacheKey));
				storage.Store(cacheKey, new MemoryStream(System.Text.Encoding.UTF8.GetBytes("hello, world")));
				Assert.IsTrue(storage.Exists(cacheKey));
				var st = storage.Get(cacheKey);
				Assert.IsNotNull(st);
				using (var sr = new StreamReader(st))
				{
					Assert.AreEqual("hello, world", sr.ReadToEnd());
				}
			}

			Trace.WriteLine(sw.ElapsedMilliseconds);
		}
	}
}
