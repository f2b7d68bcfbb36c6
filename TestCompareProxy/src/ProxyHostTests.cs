/*
 * NUnit tests for the compare proxy: a config check that the troubleshooting setting for keeping
 * source files is off, a download through a URL content provider fed a base64url-encoded address,
 * and three checks of the Location header the compare controller returns when it enqueues a job.
 * An explicit probe also measures Hangfire queue times. The controller tests share
 * TestBackgroundRunner's storage. Each one waits for the background jobs to finish before it
 * returns, so its queued comparison is drained inside the test that queued it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using NUnit.Framework;
using System.Net.Http;
using System.IO;
using Hangfire.Common;
using System.Linq.Expressions;
using Hangfire.SimpleInjector;
using Hangfire;
using CompareProxy;
using Taldetix.WebServices.Support;

namespace TestCompareProxy
{
    [TestFixture]
    public class ProxyHostTests
    {
        /// <summary>
        /// Accepts every URI scheme, so the test can pass the awsp address to the base provider
        /// whatever that provider's own scheme check would decide.
        /// </summary>
        private class TestUrlContentProvider : UrlContentProvider
        {
            public TestUrlContentProvider(string url) : base(url) { }

            protected override bool IsAllowedScheme(Uri uri)
            {
                return true;
            }
        }


        public static string AssemblyPath
        {
            get
            {
                // CodeBase is a file URI. Its Path part is still escaped (a space appears as %20),
                // so it is unescaped before the directory name is taken, giving the folder that
                // holds the test assembly and its copied config.
                var uriBuilder = new UriBuilder(System.Reflection.Assembly.GetExecutingAssembly().CodeBase);
                return Path.GetDirectoryName(Uri.UnescapeDataString(uriBuilder.Path));
            }
        }

        [Test]
        public void TestNotCheckedInKeepSourceFiles()
        {
            // Reads the config deployed beside the assembly as plain text, line by line, and keeps
            // every line that mentions the key, whatever element or section it sits in.
            var keepSourceFilesLines =  File.ReadAllLines(Path.Combine(AssemblyPath, "CompareProxy.dll.config"))
                                    .Where(x => x.Contains("key=\"KeepComparisonSourceFilesForTroubleshooting\"")).ToList();

            // Needs at least one matching line, because All on an empty list is true and would let
            // the test pass after the key was removed.
            Assert.Greater(keepSourceFilesLines.Count, 0);

            // Each matching line must carry value="false"; a key written twice with one true value
            // fails the test.
            Assert.IsTrue(keepSourceFilesLines.All(x => x.Contains("value=\"false\"")));
        }

        [Explicit]
        [Test]
        public void TestBase64Url()
        {
            const string fullUri = "awsp://127.0.0.1/sample-bucket/192.168.3.3/3000/deckversion/3/complete/Original.docx?Expires=1838741950&s3expires=1838741950&Signature=YOUR_SIGNATURE&s3key=YOUR_S3_ACCESS_KEY&s3sign=YOUR_S3_SIGNATURE&https=false&port=9000&bucket=inpath";
            // A static assignment, so the secret stays set for any later test in the same process.
            CompareProxy.SignatureHelper.SecretKey = "YOUR_SECRET_KEY";
            // Base64url form: '+' becomes '-', '/' becomes '_', and the '=' padding is trimmed.
            // For example, the single byte of "a" encodes to "YQ==" and is passed as "YQ".
            var base64 = Convert.ToBase64String(Encoding.UTF8.GetBytes(fullUri)).Replace('+', '-').Replace('/', '_').TrimEnd('=');

            var provider = new TestUrlContentProvider(base64);
            var stream = new MemoryStream();
            // GetContent's stream is copied into memory so the full byte count can be compared.
            provider.GetContent().CopyTo(stream);
            var data = stream.ToArray();
            // Expected size of the sample document. The test is Explicit because it needs the S3
            // stand-in (stubs/S3Server) serving it on port 9000 and real signing values.
            Assert.AreEqual(34830, data.Length);
        }

        [Test]
        public void TestNoPublicHostHeader()
        {
            // Uses the shared background-runner storage, so the enqueued job lands where
            // WaitForJobsToFinish can see it.
            var controller = new CompareProxy.Controllers.API.CompareController(TestBackgroundRunner.Storage);
            controller.Request = new HttpRequestMessage(HttpMethod.Get, "http://localhost:12345/test/");
            // The expected status is 202 Accepted. The test checks only the status and the
            // Location header, not the outcome of the comparison.
            var response = controller.Enqueue("http://127.0.0.1:9/compare/SampleOriginal.doc",
                                               "http://127.0.0.1:9/compare/SampleOriginal.doc", "Rtf", "", "", "",
                                               "", "");
            Assert.AreEqual(System.Net.HttpStatusCode.Accepted, response.StatusCode);
            var locationHeader = response.Headers.Location.ToString();
            StringAssert.StartsWith("http://localhost:12345/test/api/Compare/", locationHeader);
            StringAssert.EndsWith("/status", locationHeader);

            TestBackgroundRunner.WaitForJobsToFinish();
        }
        [Test]
        public void TestPublicHostHeader()
        {
            var controller = new CompareProxy.Controllers.API.CompareController(TestBackgroundRunner.Storage);
            controller.Request = new HttpRequestMessage(HttpMethod.Get, "http://localhost:12345/test/");
            // A header with scheme, host and port but no path replaces the request base
            // completely, so the /test segment of the request URI drops out of Location.
            controller.Request.Headers.Add("X-Public-Host", "https://compare.docsvendor.example:127");
            var response = controller.Enqueue("http://127.0.0.1:9/compare/SampleOriginal.doc",
                                               "http://127.0.0.1:9/compare/SampleOriginal.doc", "Rtf", "", "", "",
                                               "", "");
            Assert.AreEqual(System.Net.HttpStatusCode.Accepted, response.StatusCode);
            var locationHeader = response.Headers.Location.ToString();
            StringAssert.StartsWith("https://compare.docsvendor.example:127/api/Compare/", locationHeader);
            StringAssert.EndsWith("/status", locationHeader);

            TestBackgroundRunner.WaitForJobsToFinish();
        }

        [Test]
        public void TestPublicHostHeader2()
        {
            var controller = new CompareProxy.Controllers.API.CompareController(TestBackgroundRunner.Storage);
            controller.Request = new HttpRequestMessage(HttpMethod.Get, "http://localhost:12345/test/");
            // When the header carries a path, that path (/test here) is kept before api/Compare/.
            controller.Request.Headers.Add("X-Public-Host", "https://compare.docsvendor.example:127/test");
            var response = controller.Enqueue("http://127.0.0.1:9/compare/SampleOriginal.doc",
                                               "http://127.0.0.1:9/compare/SampleOriginal.doc", "Rtf", "", "", "",
                                               "", "");
            Assert.AreEqual(System.Net.HttpStatusCode.Accepted, response.StatusCode);
            var locationHeader = response.Headers.Location.ToString();
            StringAssert.StartsWith("https://compare.docsvendor.example:127/test/api/Compare/", locationHeader);
            StringAssert.EndsWith("/status", locationHeader);

            TestBackgroundRunner.WaitForJobsToFinish();
        }

        /// <summary>
        /// Job body run by Hangfire workers. The one-second sleep between the start and end log
        /// lines gives each job a duration that shows up in the timings.
        /// </summary>
        public void TestJob(int i)
        {
            TestContext.WriteLine($"Starting {i}");
            System.Threading.Thread.Sleep(1000);
            TestContext.WriteLine($"Ending {i}");
        }

        [Explicit]
        [Test]
        public void TestHangfireQueueTimes()
        {
            var sw = System.Diagnostics.Stopwatch.StartNew();
            TestContext.WriteLine("Starting");
            for (int i = 0; i < 100; i++)
            {
                // Copied into a local declared inside the loop, so each lambda captures that
                // iteration's value rather than the shared loop variable.
                var py = i;
                // Hangfire turns the expression into a stored job that records the method and its
                // argument; the job runs later on a worker, not here.
                BackgroundJob.Enqueue(() => TestJob(py));
                // 100 jobs spaced 50 ms apart take about five seconds just to enqueue.
                System.Threading.Thread.Sleep(50);
                // The result is thrown away; each iteration only obtains the monitoring API.
                JobStorage.Current.GetMonitoringApi();
            }

            // Prints each queue's name and length, then the enqueue time of its first jobs in
            // round-trip ("O") format.
            foreach (var q in JobStorage.Current.GetMonitoringApi().Queues())
            {
                TestContext.Out.WriteLine($"{q.Name}, {q.Length}");
                foreach (var q2 in q.FirstJobs)
                {
                    TestContext.WriteLine($"{q2.Value.EnqueuedAt.Value:O}");
                }

            }
        // Waits for all 100 one-second jobs, so the elapsed time printed next covers both
        // enqueuing and running.
        TestBackgroundRunner.WaitForJobsToFinish();
            TestContext.WriteLine(sw.ElapsedMilliseconds);
        }

    }
}
