/*
 * Runs LocalStorage against a fresh directory under the system temp path, which TempDir creates
 * and removes for each test. The tests pin down its key rules: slash-separated keys become nested
 * folders on disk, and a missing key throws FileNotFoundException. List matches by plain string
 * prefix, with null and empty both returning everything. The cleaner removes files older than the
 * given age and deletes folders it leaves empty.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using CompareProxy;
using NUnit.Framework;
using Directory = System.IO.Directory;
using Path = System.IO.Path;

namespace TestCompareProxy
{
	[TestFixture]
	public class TestLocalStorage
	{
		[Test]
		public void TestAddRemove()
		{
			using (var tempDir = new TempDir()) {
				var storage = new LocalStorage(tempDir.FullPath);
				Assert.AreEqual(0, storage.List("").Count());
				Assert.AreEqual(0, storage.List(null).Count());

				storage.Store("test/file1.doc", new MemoryStream(new byte[]{ 1, 2, 3, 4 }));
				using (var str = storage.Get("test/file1.doc")) {
					Assert.AreEqual(4, str.Length);
				}
				Assert.Throws<FileNotFoundException>(() => storage.Get("test/file2.doc"));
				Assert.AreEqual(1, storage.List("").Count());
				Assert.AreEqual(1, storage.List(null).Count());

				storage.Delete("test/file1.doc");
				Assert.AreEqual(0, storage.List("").Count());
				Assert.AreEqual(0, storage.List(null).Count());
			}
		}

		[Test]
		public void TestList()
		{
			using (var tempDir = new TempDir()) {
				var storage = new LocalStorage(tempDir.FullPath);
				Assert.AreEqual(0, storage.List("").Count());
				Assert.AreEqual(0, storage.List(null).Count());

				storage.Store("test/file1.doc", new MemoryStream(new byte[]{ 1, 2, 3, 4 }));
				storage.Store("test/file2.doc", new MemoryStream(new byte[]{ 1, 2, 3, 4 }));
				storage.Store("test2/file2.doc", new MemoryStream(new byte[]{ 1, 2, 3, 4 }));
				// "test" also matches keys under "test2", giving 3, while the trailing slash in
				// "test/" narrows it to 2.
				Assert.AreEqual(3, storage.List("test").Count());
				Assert.AreEqual(2, storage.List("test/").Count());
				Assert.AreEqual(1, storage.List("test2/").Count());
				Assert.AreEqual(2, storage.List("test/file").Count());
				Assert.AreEqual(1, storage.List("test/file1").Count());
				Assert.AreEqual(1, storage.List("test/file2").Count());
				Assert.AreEqual(1, storage.List("test/file1.doc").Count());
				Assert.AreEqual(1, storage.List("test/file2.doc").Count());
			}
		}

		[Test]
		public void TestCleanup()
		{
			using (var tempDir = new TempDir()) {
				var storage = new LocalStorage(tempDir.FullPath);
				Assert.AreEqual(0, storage.List("").Count());
				Assert.AreEqual(0, storage.List(null).Count());

				storage.Store("test/file1.doc", new MemoryStream(new byte[]{ 1, 2, 3, 4 }));
				storage.Store("test/file2.doc", new MemoryStream(new byte[]{ 1, 2, 3, 4 }));
				storage.Store("test2/file2.doc", new MemoryStream(new byte[]{ 1, 2, 3, 4 }));
				// The one-second pause puts the first three files past the 0.5 s age limit, while
				// test2/file3.doc, written afterwards, stays inside it. So only that file
				// survives, and the emptied "test" folder is deleted.
				Thread.Sleep(1000);
				storage.Store("test2/file3.doc", new MemoryStream(new byte[]{ 1, 2, 3, 4 }));
				storage.GetCleaner().Execute(TimeSpan.FromSeconds(0.5));
				Assert.AreEqual(1, storage.List("test2").Count());
				Assert.AreEqual(0, storage.List("test/").Count());
				Assert.IsTrue(Directory.Exists(Path.Combine(tempDir.FullPath, "test2")));
				Assert.IsFalse(Directory.Exists(Path.Combine(tempDir.FullPath, "test")));
			}
		}
	}

	class TempDir : IDisposable
	{
		public TempDir()
		{
			// A GUID subfolder keeps separate runs and leftovers from sharing a directory.
			var temp = Path.Combine(Path.GetTempPath(), "TestCompareProxy", Guid.NewGuid().ToString());
			Directory.CreateDirectory(temp);
			FullPath = temp;
		}

		public string FullPath { get; }

		public void Dispose()
		{
			// Deletion failures are only printed, so cleanup problems can't replace the test's own
			// result.
			try {
				Directory.Delete(FullPath, true);
			}
			catch (Exception e) {
				Console.WriteLine(e);
			}
		}
	}
}
