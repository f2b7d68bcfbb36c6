/*
 * Integration tests that build a comparer from ComparerFactory using the application settings and
 * run real comparisons on sample Word and PDF files. SetUp marks every test as ignored when no
 * compare server is installed, so none of them fails on a machine without it. The tests pass
 * either false or true as the factory's boolean argument: TestDoCompareInCompareServer and the PDF
 * test use true, the others false. Each comparison test asserts only that a non-empty redline
 * comes back.
 */
using System;
using System.IO;
using System.Reflection;
using NUnit.Framework;
using Taldetix.Document.Services.Compare;

namespace TestCompareProxy
{
    [TestFixture]
    public class TestEvilRefernceToCompareService
    {
        [SetUp]
        public void Setup()
        {
            // IgnoreException marks the test as ignored, not failed; thrown from SetUp, it covers
            // every test in the fixture.
            if (!CompareProxy.ComparerFactory.CanRunComparisons)
                throw new IgnoreException("No Compare Server installed, cannot run this test");
        }

        [Test]
        public void TestAppDomainStuff()
        {
            // A smoke test: building the comparer and reading a non-empty compositor version shows
            // the engine can be loaded.
            Assert.IsFalse(string.IsNullOrEmpty(CompareProxy.ComparerFactory.CreateComparer(System.Configuration.ConfigurationManager.AppSettings,false).GetCompositorVersion()));
        }


        [Test]
        public void TestDoCompare()
        {
            var comp = CompareProxy.ComparerFactory.CreateComparer(System.Configuration.ConfigurationManager.AppSettings,false);
            // Sample documents are the web app's Content files, copied into a Content folder beside
            // the test assembly.
            var contentFolder = Path.Combine(AssemblyDirectory, "Content");
            var orig = File.ReadAllBytes(Path.Combine(contentFolder, "Original.doc"));
            var mod = File.ReadAllBytes(Path.Combine(contentFolder, "Modified.doc"));

            // The documents go in as byte arrays, and an Rtf response is requested; the redline
            // must exist and be non-empty.
            var res = comp.Execute(orig, mod, ResponseOptions.Rtf);
            Assert.IsNotNull(res.Redline);
            Assert.AreNotEqual(0, res.Redline.Length);
        }

        [Test]
        public void TestDoCompareInCompareServer()
        {
            // Same as TestDoCompare except that the factory flag is true.
            var comp = CompareProxy.ComparerFactory.CreateComparer(System.Configuration.ConfigurationManager.AppSettings,true);
            var contentFolder = Path.Combine(AssemblyDirectory, "Content");
            var orig = File.ReadAllBytes(Path.Combine(contentFolder, "Original.doc"));
            var mod = File.ReadAllBytes(Path.Combine(contentFolder, "Modified.doc"));

            var res = comp.Execute(orig, mod, ResponseOptions.Rtf);
            Assert.IsNotNull(res.Redline);
            Assert.AreNotEqual(0, res.Redline.Length);
        }

        [Test]
        public void TestDoCompareEx()
        {
            var comp = CompareProxy.ComparerFactory.CreateComparer(System.Configuration.ConfigurationManager.AppSettings,false);
            var contentFolder = Path.Combine(AssemblyDirectory, "Content");
            var orig = File.ReadAllBytes(Path.Combine(contentFolder, "Original.doc"));
            var mod = File.ReadAllBytes(Path.Combine(contentFolder, "Modified.doc"));

            // Covers the ExecuteEx path with empty option strings; the response option asks for
            // the summary as well as the redline, and the check is on a non-empty Redline.
            var ep = new ExecuteParams() {Original = orig, Modified = mod, ResponseOption = ResponseOptions.RtfWithSummary, CompareOptions = "", CompareOptionInfo =""};
            var res = comp.ExecuteEx(ep);
            Assert.IsNotNull(res.Redline);
            Assert.AreNotEqual(0, res.Redline.Length);    
        }

        /// <summary>
        /// Stays ignored because running it disturbs later PDF comparison tests.
        /// </summary>
        [Test]
        [Ignore("breaks later pdf compare tests")]
        public void TestDoComparePdf()
        {
            var comp = CompareProxy.ComparerFactory.CreateComparer(System.Configuration.ConfigurationManager.AppSettings,true);
            var contentFolder = Path.Combine(AssemblyDirectory, "Content");
            var orig = File.ReadAllBytes(Path.Combine(contentFolder, "Original.pdf"));
            var mod = File.ReadAllBytes(Path.Combine(contentFolder, "Modified.pdf"));

            // Selects the "Standard" option set on the comparer before Execute runs.
            comp.SetOptionsSet("Standard");

            var res = comp.Execute(orig, mod, ResponseOptions.Rtf);
            Assert.IsNotNull(res.Redline);
            Assert.AreNotEqual(0, res.Redline.Length);
        }

        /// <summary>
        /// Same CodeBase-to-folder conversion as ProxyHostTests.AssemblyPath: unescape the URI
        /// path, then take its directory, which holds the copied Content folder.
        /// </summary>
        public static string AssemblyDirectory
        {
            get
            {
                var uriBuilder = new UriBuilder(Assembly.GetExecutingAssembly().CodeBase);
                return Path.GetDirectoryName(Uri.UnescapeDataString(uriBuilder.Path));
            }
        }



    }
}
