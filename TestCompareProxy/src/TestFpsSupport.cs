/*
 * Exercises the document-handling parts against in-memory storage, covering several areas: HTML
 * page rendering and its stored resources, and exception serialization in CacheFailureStrategy. It
 * also checks the redline storage provider's key layout, SimpleCache status transitions,
 * change-summary extraction from RedlineML files and change positions in a real comparison result.
 * Input files come from a Test Documents folder located relative to the built assembly.
 * TestChangePositions needs a running compare service and turns connection failures into an
 * ignored test.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using CompareProxy;
using CompareProxy.ChangeSummary;
using CompareProxy.FPSSupport;
using FPSBase.Classes.RenderCaching;
using Hangfire;
using Hangfire.MemoryStorage;
using Hangfire.SimpleInjector;
using NUnit.Framework;
using SimpleInjector;
using Taldetix.Document.Services.Compare;
using Taldetix.FPSCore.Classes.Conversion;

namespace TestCompareProxy
{
	[TestFixture]
	public class TestFpsSupport
	{
		public static string AssemblyDirectory
		{
			get
			{
				// CodeBase is a file URI, so it is parsed and unescaped to turn sequences such as
				// %20 back into characters before the directory is taken.
				var codeBase = Assembly.GetExecutingAssembly().CodeBase;
				var uri = new UriBuilder(codeBase);
				string path = Uri.UnescapeDataString(uri.Path);
				return Path.GetDirectoryName(path);
			}
		}

		[Test]
		public void TestHtmlSplitting()
		{
			var storage = new MemoryStorage();
			var hb = new HtmlBuilder("/api/comparison", storage, "some id");

			// The test documents folder sits three levels above the build output directory; moving
			// the output path breaks every test that reads from here.
			var testDir = Path.Combine(AssemblyDirectory, "..", "..", "..", "Test Documents");
			// The source redline is stored under the same id the builder was given, as
			// "<id>/Redline.docx".
			storage.Store(@"some id/Redline.docx", new MemoryStream(File.ReadAllBytes(Path.Combine(testDir, "WithPics.docx"))));
			// This sets up the folders for rendering to "some id/1_3/Redline.docx.html"
			var htmlResult = hb.Execute(1, 3);
			Assert.IsNotNull(htmlResult.Item2);
			htmlResult.Item2.Close();
			Assert.AreEqual(/* 4 pages + shared resources */ 2 + 4 + 1, storage.Count);

			// These keys mix backslash and forward-slash separators. Dictionary lookups compare
			// strings exactly, so each must match the form the builder writes.
			Assert.IsFalse(storage.ContainsKey(@"some id\Redline.docx.html"));
			Assert.IsTrue(storage.ContainsKey(@"some id\1_3\Redline.docx.html"));
			Assert.IsTrue(storage.ContainsKey(@"some id/resource/1_3/styles.css"));

			var hb2 = new HtmlBuilder("/api/comparison", storage, "some id");
			// With the source docx deleted, a second builder for the same range 1-3 still returns
			// a stream, so it works from what the first run stored.
			storage.Delete(@"some id/Redline.docx");
			var htmlResult2 = hb2.Execute(1, 3);
			Assert.IsNotNull(htmlResult2.Item2);
			htmlResult2.Item2.Close();

			using (var strm = HtmlBuilder.GetResource(storage, "some id", "1_3/styles.css"))
			{
				Assert.IsNotNull(strm);
			}
			// Range 2-2 keeps its resources in its own "2_2" folder, separate from the "1_3" ones.
			var htmlResult3 = new HtmlBuilder("/api/comparison", storage, "some id").Execute(2, 2);
			Assert.IsNotNull(htmlResult3.Item2);
			htmlResult3.Item2.Close();

			using (var strm = HtmlBuilder.GetResource(storage, "some id", "2_2/styles.css"))
			{
				Assert.IsNotNull(strm);
			}
		}

		[Test]
		public void TestExceptionSerialization()
		{
			var ex = new InvalidCastException("THis is a message");
			var cfs = new CacheFailureStrategy();
			// The serialized string must carry enough to rebuild an exception of the same runtime
			// type, not just a base Exception.
			var str = cfs.SerializeException(ex);
			Assert.IsInstanceOf<InvalidCastException>(cfs.Deserialize(str));
		}

		[Test]
		public void TestRedlineStorageProvider()
		{
			var storage = new MockStorage();
			var rsp = new CompareProxyRedlineStorageProvider(storage, "some id");

			Assert.IsFalse(rsp.CanProvideUri);
			Assert.AreEqual("docx", rsp.Extension);
			Assert.AreEqual("Redline.docx", rsp.ShortFilename);
			Assert.AreEqual(@"some id/Redline.docx", rsp.CacheKey);
			Assert.Throws<NotImplementedException>(() => rsp.GetContentDirect());
			Assert.Throws<NotImplementedException>(() => rsp.GetUri());
			// MockStorage echoes the key back, so reading the content shows the provider fetched
			// it using CacheKey.
			using (var str = rsp.GetContent())
			using (var sr = new StreamReader(str))
			{
				Assert.AreEqual(@"some id/Redline.docx", sr.ReadToEnd());
			}
		}

		[Test]
		public void TestSimpleCache()
		{
			var storage = new MemoryStorage();
			var cache = new SimpleCache(storage, new CacheFailureStrategy());

			// A new cache entry is added
			Assert.AreEqual(/* Invalid */ CacheStatusValues.Invalid, cache.GetCacheStatus("somekey").Status);
			cache.StoreCacheItem("somekey", new MemoryStream(System.Text.Encoding.UTF8.GetBytes("hello")));
			Assert.AreEqual(/* Cached */ CacheStatusValues.Cached, cache.GetCacheStatus("somekey").Status);
			// The factory throws if called, so a passing call proves the value came from the
			// stored entry.
			var result = cache.GetItem(CachePurpose.View, "somekey", () => { throw new Exception();}, false, true);
			Assert.IsTrue(result.FromCache);
			Assert.IsNotNull(result.Result);
			Assert.AreEqual("hello", System.Text.Encoding.UTF8.GetString(((MemoryStream)result.Result).ToArray()));

			// New cache entry is added on request
			Assert.AreEqual(/* Invalid */ CacheStatusValues.Invalid, cache.GetCacheStatus("somekey_new").Status);
			// Here the factory supplies "world" and the result is stored, moving the key from
			// Invalid to Cached with FromCache false.
			var result2 = cache.GetItem(CachePurpose.View, "somekey_new", () => new MemoryStream(System.Text.Encoding.UTF8.GetBytes("world")), false, true);
			Assert.AreEqual(/* Cached */ CacheStatusValues.Cached, cache.GetCacheStatus("somekey_new").Status);
			Assert.IsFalse(result2.FromCache);

			// Exception thrown
			Assert.Throws<Exception>(() => cache.GetItem(CachePurpose.View, "somekey2", () => { throw new Exception("bad things happened"); }, false, true));
			// A factory exception is rethrown to the caller and leaves the key marked Failed
			// rather than Invalid.
			Assert.AreEqual(/* Failed */ CacheStatusValues.Failed, cache.GetCacheStatus("somekey2").Status);
		}

		[Test]
		public void TestActuallyRenderSomething()
		{
			var storage = new MemoryStorage();
			// The stored bytes are plain text rather than a document. The test has no assertions
			// and passes as long as rendering page 1 at width 800 doesn't throw.
			storage.Store(@"1234/Redline.docx", new MemoryStream(System.Text.Encoding.UTF8.GetBytes("hello, world")));
			var fpf = new FileProcessorFactory(storage);
			var tp = fpf.Create("1234", "png", null);
			tp.ExtractImageFromOfficeDocument(new Taldetix.FPSCore.Classes.Conversion.ImagePageRenderParams(fpf.Settings, 1, "width", 800));
		}

		[Test]
		public void TestSummary()
		{
			var testDir = Path.Combine(AssemblyDirectory, "..", "..", "..", "Test Documents");
			using (var ms = new MemoryStream(File.ReadAllBytes(Path.Combine(testDir, "RedlineMl.xml"))))
			{
				var tree = ChangeInfoGenerator.GetComparisonSummaryTree(ms);
				// The third argument is a tolerance, so any child count from 6 to 8 passes.
				Assert.AreEqual(7, tree.children.Length, 1, "Check we have spell checking");
				// Searches the change nodes of the last top-level node. First throws
				// InvalidOperationException if no change numbered 3 exists.
				var changeNode = tree.children.Last().children.OfType<SummaryChangeNode>().First(x => x.FirstChangeNumber == 3);
				Assert.IsNotNull(changeNode);
				// The ">" and "<" at the ends check that markup tags sit right against the
				// change's first and last words. The negative check confirms that surrounding text
				// is left out.
				Assert.IsTrue(changeNode.MarkedUpChangeText.Contains(">5.\tThe Lead Manager confirms"));
				Assert.IsTrue(changeNode.MarkedUpChangeText.Contains("the proposed issue.<"));
				Assert.IsFalse(changeNode.MarkedUpChangeText.Contains("it is aware of guidance"));
			}
		}

		[Test]
		public void TestSummaryWithMissingChanges()
		{
			var testDir = Path.Combine(AssemblyDirectory, "..", "..", "..", "Test Documents");
			using (var ms = new MemoryStream(File.ReadAllBytes(Path.Combine(testDir, "RedlineMl_MC.xml"))))
			{
				var tree = ChangeInfoGenerator.GetComparisonSummaryTree(ms);
				Assert.AreEqual(2, tree.children.Length, "Check we have matching changes");
				// GetSearchInfos reads the same stream again, so it must be rewound after the
				// summary pass consumed it.
				ms.Position = 0;
				var strings = ChangeInfoGenerator.GetSearchInfos(ms);
				Assert.AreEqual(1, strings.Count);
			}
		}

		[Test]
		public void TestChangePositions()
		{
			var testDir = Path.Combine(AssemblyDirectory, "..", "..", "..", "Test Documents");
			try
			{
				// Settings come from the app config. A missing service endpoint or missing file is
				// caught below and reported as an ignored test rather than a failure.
				var comparer = ComparerFactory.CreateComparer(System.Configuration.ConfigurationManager.AppSettings, false);
				var origSmall = File.ReadAllBytes(Path.Combine(testDir, "tetrisoriginal.docx"));
				var modSmall = File.ReadAllBytes(Path.Combine(testDir, "tetrismodified.docx"));

				var ep = new ExecuteParams
				{
					Original = origSmall,
					Modified = modSmall,
					ResponseOption = ResponseOptions.RedlinMlAndDocX,
					CompareOptions = "",
					CompareOptionInfo = ""
				};

				var res = comparer.ExecuteEx(ep);
				Assert.IsNotNull(res.Redline);
				Assert.AreNotEqual(0, res.Redline.Length);
				var storage = new MemoryStorage();
				storage.Store(@"1234/Redline.docx", new MemoryStream(res.Redline));
				var fpf = new FileProcessorFactory(storage);
				var tp = fpf.Create("1234", "", null);
				var changes = tp.GetChangeLocations(null);
				Assert.IsNotNull(changes);
				foreach (var change in changes.Changes)
				{
					// For a change that crosses onto another page, the end paragraph's bottom must
					// be under 0.5 and below the start paragraph's top. For example, a start top
					// of 0.9 and an end bottom of 0.1 pass.
					if (change.StartPos.PageNumber != change.EndPos.PageNumber)
					{
						Assert.Less(change.EndPos.ParagraphBox.Bottom, 0.5);
						Assert.Greater(change.StartPos.ParagraphBox.Top, change.EndPos.ParagraphBox.Bottom);
					}
				}
			}
			catch (System.ServiceModel.EndpointNotFoundException)
			{
				throw new IgnoreException("Compare service is not running");
			}
			catch (FileNotFoundException)
			{
				throw new IgnoreException("Compare service is not running");
			}
		}
	}
}
