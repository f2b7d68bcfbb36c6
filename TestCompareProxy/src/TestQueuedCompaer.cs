using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading;
using Aspose.Words;
using CompareProxy.Support;
using Hangfire;
using NUnit.Framework;
using Taldetix.Document.Services.Compare;
using Taldetix.FCS.Base;

namespace TestCompareProxy
{
    [TestFixture]
    public class TestQueuedCompaer : TestCompareBase
    {
        [SetUp]
        public static void Setup()
        {
            // These static delays are shared across tests; resetting them here stops the short
            // values set by the cleanup tests from removing files in later tests before their
            // assertions run.
            QueuedComparisonRunner.AutoDeleteUnfetchedDelay = TimeSpan.FromMinutes(60);
            QueuedComparisonRunner.AutoDeleteFetchedDelay = TimeSpan.FromMinutes(15);
        }

        [Test]
        public void TestCompareTwoDocsViaPost()
        {
            var storage = TestBackgroundRunner.Storage;
            storage.Clear();
            var qcr = new QueuedComparisonRunner(storage);
            var response = qcr.StartPost(new MockFormDataProvider(GetFile(@"tetrisoriginal.docx", "original"), GetFile(@"tetrismodified.docx", "modified"), new Dictionary<string, string> { { "outputformat", "Rtf" } }));
            Assert.IsInstanceOf<AcceptedResponse>(response);
            var acceptedResponse = (AcceptedResponse)response;
            // The id is the second-to-last path segment of the status link, so the link is
            // expected to end in "<id>/status"; a trailing slash or an extra segment would shift
            // it.
            var id = acceptedResponse.Uri.ToString().Split('/').Reverse().ToList()[1];

            //check status returns something other than an error code 
            Assert.IsNotInstanceOf<ErrorResponse>(qcr.Status("http://localhost", id).Result);
            // After a POST upload the two submitted files are held in storage until the background
            // job runs.
            Assert.AreEqual(2, TestBackgroundRunner.Storage.Count);

            //Wait for background job to be run. background job delay includes random delay factor
            var count = 0;
            // SpinUntil returns false on timeout without failing, so the FoundResponse assertion
            // below is what catches a job that never finished within the limit.
            SpinWait.SpinUntil(() =>
            {
                count++;
                return !(qcr.Status("http://localhost", id).ConfigureAwait(false).GetAwaiter().GetResult() is
                                                                         AcceptedResponse);
            }, TimeSpan.FromSeconds(5));

            //check status return a found response with the new url for the result
            var status = qcr.Status("http://localhost", id).ConfigureAwait(false).GetAwaiter().GetResult();
            Assert.IsInstanceOf<FoundResponse>(status);
            // Requiring more than one poll shows the job was still queued at the first status
            // check, so the status endpoint really reported AcceptedResponse before completion
            // rather than the job running inline.
            Assert.Greater(count, 1);

            //The final link should be to /result instead of /status for the comparison result
            Assert.AreEqual(((FoundResponse)status).Uri.ToString(), acceptedResponse.Uri.ToString().Replace("status", "result"));

            //check result actually returns something other than an error
            Assert.IsInstanceOf<ComparisonResponse>(qcr.GetResult("http://localhost", id).Result);
            // Once the result is fetched only the result entry remains; the two uploaded inputs
            // have been removed.
            Assert.AreEqual(1, TestBackgroundRunner.Storage.Count);
            Assert.IsTrue(TestBackgroundRunner.Storage.Exists($"QueueResult/{id}/Result"));
        }

        [Test]
        public void TestCompareTwoDocsViaGet()
        {
            var storage = TestBackgroundRunner.Storage;
            storage.Clear();
            var qcr = new QueuedComparisonRunner(storage);
            var response = qcr.StartGet("http://localhost", "http://files.example/compare/SampleOriginal.doc", "http://files.example/compare/SampleModified.doc", "Rtf");
            Assert.IsInstanceOf<AcceptedResponse>(response);
            var acceptedResponse = (AcceptedResponse)response;
            var id = acceptedResponse.Uri.ToString().Split('/').Reverse().ToList()[1];

            //check status returns something other than an error code 
            Assert.IsNotInstanceOf<ErrorResponse>(qcr.Status("http://localhost", id).Result);
            // A GET start stores nothing up front because the documents are read from the URLs
            // when the job runs.
            Assert.AreEqual(0, TestBackgroundRunner.Storage.Count);

            //Wait for background job to be run. background job delay includes random delay factor
            var count = 0;
            SpinWait.SpinUntil(() =>
            {
                count++;
                var rsp = qcr.Status("http://localhost", id).ConfigureAwait(false).GetAwaiter().GetResult();
                if (rsp is AcceptedResponse)
                {
                    // While the job is pending, the accepted response must carry at least one
                    // header whose name starts with "X-"; this is checked on every pending poll,
                    // not only once.
                    var httpResponse = rsp.ToHttpResponseMessage();
                    Assert.IsNotNull(httpResponse);
                    // Each header value is paired with its first character only to count entries;
                    // the pairs themselves are not inspected.
                    var temp = httpResponse.Headers
                        .Where(x => x.Key.StartsWith("X-"))
                        .SelectMany(x => x.Value.Select(y => Tuple.Create(x, y.First())))
                        .ToList();
                    Assert.AreNotEqual(0, temp.Count);
                }
                return !(rsp is AcceptedResponse);
            }, TimeSpan.FromSeconds(5));

            //check status return a found response with the new url for the result
            var status = qcr.Status("http://localhost", id).ConfigureAwait(false).GetAwaiter().GetResult();
            Assert.IsInstanceOf<FoundResponse>(status);
            Assert.Greater(count, 1);

            //The final link should be to /result instead of /status for the comparison result
            Assert.AreEqual(((FoundResponse)status).Uri.ToString(), acceptedResponse.Uri.ToString().Replace("status", "result"));

            //check result actually returns something other than an error
            Assert.IsInstanceOf<ComparisonResponse>(qcr.GetResult("http://localhost", id).Result);
            Assert.AreEqual(1, TestBackgroundRunner.Storage.Count);
            Assert.IsTrue(TestBackgroundRunner.Storage.Exists($"QueueResult/{id}/Result"));
        }

        [Test]
        public void TestCompareTwoDocsViaGetWithOptions()
        {
            var storage = TestBackgroundRunner.Storage;
            storage.Clear();
            var qcr = new QueuedComparisonRunner(storage);
            var original = new DocumentInfo
            {
                DocumentDescription = "desc1",
                DocumentSource = @"c:\source1.doc"
            };
            var modified = new DocumentInfo
            {
                DocumentDescription = "desc2",
                DocumentSource = @"c:\source2.doc"
            };
            var options = "Include Redline Statistics=1;Rendering Set Name=Hippogriffs";
            var response = qcr.StartGet("http://localhost", "http://files.example/compare/SampleOriginal.doc", "http://files.example/compare/SampleModified.doc", "Rtf", options,
                original.DocumentSource, original.DocumentDescription, modified.DocumentSource, modified.DocumentDescription);
            Assert.IsInstanceOf<AcceptedResponse>(response);
            var acceptedResponse = (AcceptedResponse)response;
            var id = acceptedResponse.Uri.ToString().Split('/').Reverse().ToList()[1];

            //check status returns something other than an error code 
            Assert.IsNotInstanceOf<ErrorResponse>(qcr.Status("http://localhost", id).Result);
            Assert.AreEqual(0, TestBackgroundRunner.Storage.Count);

            //Wait for background job to be run. background job delay includes random delay factor
            var count = 0;
            SpinWait.SpinUntil(() =>
            {
                count++;
                return !(qcr.Status("http://localhost", id).ConfigureAwait(false).GetAwaiter().GetResult() is AcceptedResponse);
            }, TimeSpan.FromSeconds(5));

            //check status return a found response with the new url for the result
            var status = qcr.Status("http://localhost", id).ConfigureAwait(false).GetAwaiter().GetResult();
            Assert.IsInstanceOf<FoundResponse>(status);
            Assert.Greater(count, 1);

            //The final link should be to /result instead of /status for the comparison result
            Assert.AreEqual(((FoundResponse)status).Uri.ToString(), acceptedResponse.Uri.ToString().Replace("status", "result"));

            //check result actually returns something other than an error
            var result = qcr.GetResult("http://localhost", id).Result;
            Assert.IsInstanceOf<ComparisonResponse>(result);
            Assert.AreEqual(1, TestBackgroundRunner.Storage.Count);
            Assert.IsTrue(TestBackgroundRunner.Storage.Exists($"QueueResult/{id}/Result"));

            //Ensure that the rendering set name, and original/modified descriptions and sources are all present in redlined document
            var redlinedStream = ((ComparisonResponse)result).MemoryStream;
            // The result stream is copied and rewound to position 0 before loading, so the
            // Document reads from the start whatever position the response stream was left at.
            var redlinedStreamCopy = new MemoryStream();
            redlinedStream.CopyToAsync(redlinedStreamCopy).Wait();
            redlinedStreamCopy.Position = 0;
            var redlinedDoc = new Document(redlinedStreamCopy);
            // The page count is pinned to the sample documents at these URLs, so replacing either
            // sample file changes the expected value of 17.
            Assert.AreEqual(17, redlinedDoc.PageCount);
            var redlinedText = redlinedDoc.GetText();
            // The text checks only run when the comparison engine reports it can set rendering set
            // name and document details; otherwise only the page count is verified.
            var apiDisposition = new ApiComparisonRunner(null);
            if (apiDisposition.CanSetRenderingSetNameAndDocInfo())
            {
                StringAssert.Contains("Hippogriffs", redlinedText, "Failed to find rendering set name");
                StringAssert.Contains("desc1", redlinedText, "Failed to find original description");
                StringAssert.Contains(@"c:\source1.doc", redlinedText, "Failed to find original source");
                StringAssert.Contains("desc2", redlinedText, "Failed to find modified description");
                StringAssert.Contains(@"c:\source2.doc", redlinedText, "Failed to find modified source");
            }
        }

        [Test]
        public void TestCompareTwoDocsViaGetWithOptionsJson()
        {
            var storage = TestBackgroundRunner.Storage;
            storage.Clear();
            var qcr = new QueuedComparisonRunner(storage);
            var original = new DocumentInfo
            {
                DocumentDescription = "desc1",
                DocumentSource = @"c:\source1.doc"
            };
            var modified = new DocumentInfo
            {
                DocumentDescription = "desc2",
                DocumentSource = @"c:\source2.doc"
            };
            var options = "Include Redline Statistics=1;Rendering Set Name=Hippogriffs";
            // Same as the plain-options test, but the options string is sent in its JSON form, so
            // both option encodings must produce the same redline.
            var response = qcr.StartGet("http://localhost", "http://files.example/compare/SampleOriginal.doc", "http://files.example/compare/SampleModified.doc", "Rtf", CompareOptions.Parse(options).ToJson(),
               original.DocumentSource, original.DocumentDescription, modified.DocumentSource, modified.DocumentDescription);
            Assert.IsInstanceOf<AcceptedResponse>(response);
            var acceptedResponse = (AcceptedResponse)response;
            var id = acceptedResponse.Uri.ToString().Split('/').Reverse().ToList()[1];

            //check status returns something other than an error code 
            Assert.IsNotInstanceOf<ErrorResponse>(qcr.Status("http://localhost", id).Result);
            Assert.AreEqual(0, TestBackgroundRunner.Storage.Count);

            //Wait for background job to be run. background job delay includes random delay factor
            var count = 0;
            SpinWait.SpinUntil(() =>
            {
                count++;
                return !(qcr.Status("http://localhost", id).ConfigureAwait(false).GetAwaiter().GetResult() is AcceptedResponse);
            }, TimeSpan.FromSeconds(5));

            //check status return a found response with the new url for the result
            var status = qcr.Status("http://localhost", id).ConfigureAwait(false).GetAwaiter().GetResult();
            Assert.IsInstanceOf<FoundResponse>(status);
            Assert.Greater(count, 1);

            //The final link should be to /result instead of /status for the comparison result
            Assert.AreEqual(((FoundResponse)status).Uri.ToString(), acceptedResponse.Uri.ToString().Replace("status", "result"));

            //check result actually returns something other than an error
            var result = qcr.GetResult("http://localhost", id).Result;
            Assert.IsInstanceOf<ComparisonResponse>(result);
            Assert.AreEqual(1, TestBackgroundRunner.Storage.Count);
            Assert.IsTrue(TestBackgroundRunner.Storage.Exists($"QueueResult/{id}/Result"));

            //Ensure that the rendering set name, and original/modified descriptions and sources are all present in redlined document
            var redlinedStream = ((ComparisonResponse)result).MemoryStream;
            var redlinedStreamCopy = new MemoryStream();
            redlinedStream.CopyToAsync(redlinedStreamCopy).Wait();
            redlinedStreamCopy.Position = 0;
            var redlinedDoc = new Document(redlinedStreamCopy);
            Assert.AreEqual(17, redlinedDoc.PageCount);
            var redlinedText = redlinedDoc.GetText();
            var apiDisposition = new ApiComparisonRunner(null);
            if (apiDisposition.CanSetRenderingSetNameAndDocInfo())
            {
                StringAssert.Contains("Hippogriffs", redlinedText, "Failed to find rendering set name");
                StringAssert.Contains("desc1", redlinedText, "Failed to find original description");
                StringAssert.Contains(@"c:\source1.doc", redlinedText, "Failed to find original source");
                StringAssert.Contains("desc2", redlinedText, "Failed to find modified description");
                StringAssert.Contains(@"c:\source2.doc", redlinedText, "Failed to find modified source");
            }
        }

        [Test]
        public void TestUICompareTwoDocsViaGet()
        {
            var storage = TestBackgroundRunner.Storage;
            storage.Clear();
            //Start the job without a timelimit, so it will return a status URL rather than a result URL
            var response = new UIComparisonRunner(storage).StartGet("http://localhost", "http://files.example/compare/SampleOriginal.doc", "http://files.example/compare/SampleModified.doc", "", "", "", "", "");
            Assert.IsInstanceOf<AcceptedResponse>(response);
            var acceptedResponse = (AcceptedResponse)response;
            var id = acceptedResponse.Uri.ToString().Split('/').Reverse().ToList()[1];
            // Status and result are read through the UI queued runner, a different object from the
            // one that started the job, so job state must be shared through storage and the job
            // store, not held in the runner.
            var qcr = new UIQueuedComparisonRunner(storage);

            //check status returns something other than an error code 
            Assert.IsNotInstanceOf<ErrorResponse>(qcr.Status("http://localhost", id).Result);
            //check result returns an error, since it is a 302
            Assert.IsInstanceOf<ErrorResponse>(qcr.GetResult("http://localhost", id).Result);
            Assert.AreEqual(0, TestBackgroundRunner.Storage.Count);

            //Wait for background job to be run. background job delay includes random delay factor
            var count = 0;
            // The UI tests wait up to 15 seconds rather than 5, allowing the extra work the UI job
            // does beyond producing a single result.
            SpinWait.SpinUntil(() =>
            {
                count++;
                return !(qcr.Status("http://localhost", id).ConfigureAwait(false).GetAwaiter().GetResult() is
                                                                         AcceptedResponse);
            }, TimeSpan.FromSeconds(15));

            //check status return a found response with the new url for the result
            var status = qcr.Status("http://localhost", id).ConfigureAwait(false).GetAwaiter().GetResult();
            Assert.IsInstanceOf<FoundResponse>(status);
            Assert.Greater(count, 1);

            //The final link should be to /result instead of /status for the comparison result
            Assert.AreEqual(((FoundResponse)status).Uri.ToString(), acceptedResponse.Uri.ToString().Replace("status", "result"));

            //check result actually returns something other than an error
            var result = qcr.GetResult("http://localhost", id).Result;
            // For UI jobs the result call redirects to the comparison page instead of returning
            // the document.
            Assert.IsInstanceOf<FoundResponse>(result);
            Assert.IsTrue(((FoundResponse)result).Uri.ToString().Contains($@"/api/Comparison/{id}"));
            // A finished UI comparison leaves five stored entries, one of them
            // "<id>/Redline.docx", unlike the single "QueueResult/<id>/Result" left by the API
            // flow.
            Assert.AreEqual(5, TestBackgroundRunner.Storage.Count);
            Assert.IsTrue(TestBackgroundRunner.Storage.Exists($@"{id}/Redline.docx"));
        }

        [Test]
        public void TestUICompareTwoDocsViaGetWithOptions()
        {
            var storage = TestBackgroundRunner.Storage;
            storage.Clear();
            var runner = new UIComparisonRunner(storage);
            var original = new DocumentInfo
            {
                DocumentDescription = "desc1",
                DocumentSource = @"c:\source1.doc"
            };
            var modified = new DocumentInfo
            {
                DocumentDescription = "desc2",
                DocumentSource = @"c:\source2.doc"
            };
            var options = "Include Redline Statistics=1;Rendering Set Name=Hippogriffs";
            var response = runner.StartGet("http://localhost", "http://files.example/compare/SampleOriginal.doc", "http://files.example/compare/SampleModified.doc", options,
                original.DocumentSource, original.DocumentDescription, modified.DocumentSource, modified.DocumentDescription);
            Assert.IsInstanceOf<AcceptedResponse>(response);
            var acceptedResponse = (AcceptedResponse)response;
            var id = acceptedResponse.Uri.ToString().Split('/').Reverse().ToList()[1];
            var qcr = new UIQueuedComparisonRunner(storage);

            //check status returns something other than an error code 
            Assert.IsNotInstanceOf<ErrorResponse>(qcr.Status("http://localhost", id).Result);
            Assert.AreEqual(0, TestBackgroundRunner.Storage.Count);

            //Wait for background job to be run. background job delay includes random delay factor
            var count = 0;
            SpinWait.SpinUntil(() =>
            {
                count++;
                return !(qcr.Status("http://localhost", id).ConfigureAwait(false).GetAwaiter().GetResult() is AcceptedResponse);
            }, TimeSpan.FromSeconds(15));

            //check status return a found response with the new url for the result
            var status = qcr.Status("http://localhost", id).ConfigureAwait(false).GetAwaiter().GetResult();
            Assert.IsInstanceOf<FoundResponse>(status);
            Assert.Greater(count, 1);

            //The final link should be to /result instead of /status for the comparison result
            Assert.AreEqual(((FoundResponse)status).Uri.ToString(), acceptedResponse.Uri.ToString().Replace("status", "result"));

            //check result actually returns something other than an error
            var result = qcr.GetResult("http://localhost", id).Result;
            Assert.IsInstanceOf<FoundResponse>(result);
            Assert.IsTrue(((FoundResponse)result).Uri.ToString().Contains($@"/api/Comparison/{id}"));
            Assert.AreEqual(5, TestBackgroundRunner.Storage.Count);
            Assert.IsTrue(TestBackgroundRunner.Storage.Exists($@"{id}/Redline.docx"));

            //Ensure that the rendering set name is present in the redlined document
            var redlinedStream = storage.Get(TestBackgroundRunner.Storage.List("").First(x => x.EndsWith("docx")));
            var redlinedStreamCopy = new MemoryStream();
            redlinedStream.CopyToAsync(redlinedStreamCopy).Wait();
            redlinedStreamCopy.Position = 0;
            var redlinedDoc = new Document(redlinedStreamCopy);
            Assert.AreEqual(17, redlinedDoc.PageCount);
            var redlinedText = redlinedDoc.GetText();
            var apiDisposition = new ApiComparisonRunner(null);
            if (apiDisposition.CanSetRenderingSetNameAndDocInfo())
            {
                StringAssert.Contains("Hippogriffs", redlinedText, "Failed to find rendering set name");
                StringAssert.Contains("desc1", redlinedText, "Failed to find original description");
                StringAssert.Contains(@"c:\source1.doc", redlinedText, "Failed to find original source");
                StringAssert.Contains("desc2", redlinedText, "Failed to find modified description");
                StringAssert.Contains(@"c:\source2.doc", redlinedText, "Failed to find modified source");
            }
        }

        [Test]
        public void TestUICompareTwoDocsViaGetWithOptionsJson()
        {
            var storage = TestBackgroundRunner.Storage;
            storage.Clear();
            var runner = new UIComparisonRunner(storage);
            var original = new DocumentInfo
            {
                DocumentDescription = "desc1",
                DocumentSource = @"c:\source1.doc"
            };
            var modified = new DocumentInfo
            {
                DocumentDescription = "desc2",
                DocumentSource = @"c:\source2.doc"
            };
            var options = "Include Redline Statistics=1;Rendering Set Name=Hippogriffs";
            var response = runner.StartGet("http://localhost", "http://files.example/compare/SampleOriginal.doc", "http://files.example/compare/SampleModified.doc", CompareOptions.Parse(options).ToJson(),
               original.DocumentSource, original.DocumentDescription, modified.DocumentSource, modified.DocumentDescription);
            Assert.IsInstanceOf<AcceptedResponse>(response);
            var acceptedResponse = (AcceptedResponse)response;
            var id = acceptedResponse.Uri.ToString().Split('/').Reverse().ToList()[1];
            var qcr = new UIQueuedComparisonRunner(storage);

            //check status returns something other than an error code 
            Assert.IsNotInstanceOf<ErrorResponse>(qcr.Status("http://localhost", id).Result);
            Assert.AreEqual(0, TestBackgroundRunner.Storage.Count);

            //Wait for background job to be run. background job delay includes random delay factor
            var count = 0;
            SpinWait.SpinUntil(() =>
            {
                count++;
                return !(qcr.Status("http://localhost", id).ConfigureAwait(false).GetAwaiter().GetResult() is AcceptedResponse);
            }, TimeSpan.FromSeconds(15));

            //check status return a found response with the new url for the result
            var status = qcr.Status("http://localhost", id).ConfigureAwait(false).GetAwaiter().GetResult();
            Assert.IsInstanceOf<FoundResponse>(status);
            Assert.Greater(count, 1);

            //The final link should be to /result instead of /status for the comparison result
            Assert.AreEqual(((FoundResponse)status).Uri.ToString(), acceptedResponse.Uri.ToString().Replace("status", "result"));

            //check result actually returns something other than an error
            var result = qcr.GetResult("http://localhost", id).Result;
            Assert.IsInstanceOf<FoundResponse>(result);
            Assert.IsTrue(((FoundResponse)result).Uri.ToString().Contains($@"/api/Comparison/{id}"));
            Assert.AreEqual(5, TestBackgroundRunner.Storage.Count);
            Assert.IsTrue(TestBackgroundRunner.Storage.Exists($@"{id}/Redline.docx"));

            //Ensure that the rendering set name is present in the redlined document
            var redlinedStream = storage.Get(TestBackgroundRunner.Storage.List("").First(x => x.EndsWith("docx")));
            var redlinedStreamCopy = new MemoryStream();
            redlinedStream.CopyToAsync(redlinedStreamCopy).Wait();
            redlinedStreamCopy.Position = 0;
            var redlinedDoc = new Document(redlinedStreamCopy);
            Assert.AreEqual(17, redlinedDoc.PageCount);
            var redlinedText = redlinedDoc.GetText();
            var apiDisposition = new ApiComparisonRunner(null);
            if (apiDisposition.CanSetRenderingSetNameAndDocInfo())
            {
                StringAssert.Contains("Hippogriffs", redlinedText, "Failed to find rendering set name");
                StringAssert.Contains("desc1", redlinedText, "Failed to find original description");
                StringAssert.Contains(@"c:\source1.doc", redlinedText, "Failed to find original source");
                StringAssert.Contains("desc2", redlinedText, "Failed to find modified description");
                StringAssert.Contains(@"c:\source2.doc", redlinedText, "Failed to find modified source");
            }
        }

        [Test]
        public void TestUICompareTwoDocsViaPost()
        {
            var storage = TestBackgroundRunner.Storage;
            storage.Clear();
            Assert.AreEqual(0, TestBackgroundRunner.Storage.Count);
            var response = new UIComparisonRunner(storage).StartPost(new MockFormDataProvider(
                GetFile(@"tetrisoriginal.docx", "original"), 
                GetFile(@"tetrismodified.docx", "modified"), new Dictionary<string, string>() {{ "outputformat", "Rtf" } })
                );
            //The response should be an AcceptedResponse, which contains a status URL for checking the comparison status as it's proceesing
            Assert.AreEqual(2, TestBackgroundRunner.Storage.Count);
            Assert.IsInstanceOf<AcceptedResponse>(response);
            var acceptedResponse = (AcceptedResponse)response;
            var id = acceptedResponse.Uri.ToString().Split('/').Reverse().ToList()[1];

            //Make a request to see if the comparison job has been completed
            var qcr = new UIQueuedComparisonRunner(storage);
            //Make sure the status response is not an ErrorResponse
            Assert.IsNotInstanceOf<ErrorResponse>(qcr.Status("http://localhost", id).Result);

            //Wait for the comparison job to finish. 
            var count = 0;
            SpinWait.SpinUntil(() =>
            {
                count++;
                return !(qcr.Status("http://localhost", id).ConfigureAwait(false).GetAwaiter().GetResult() is
                                                                         AcceptedResponse);
            }, TimeSpan.FromSeconds(15));

            //Check the status response is a FoundResponse (equivalent to an HTTP 302, found)
            //The new URI will be a link to the comparison result URL (here: /api/Comparison/<id>)
            var status = qcr.Status("http://localhost", id).ConfigureAwait(false).GetAwaiter().GetResult();
            Assert.IsInstanceOf<FoundResponse>(status);
            Assert.Greater(count, 1);

            //The final link should be to /api/Comparison/<id>
            Assert.AreEqual(((FoundResponse)status).Uri.ToString(), acceptedResponse.Uri.ToString().Replace("status", "result"));

            //When UI code has retrieved results, it will get another FoundResponse, which has a link to Comparison/<id>
            //This request should return a FoundResponse with a link to /api/Comparison/<id>
            var result = qcr.GetResult("http://localhost", id).Result;
            Assert.IsInstanceOf<FoundResponse>(result);
            Assert.IsTrue(((FoundResponse)result).Uri.ToString().Contains($@"/api/Comparison/{id}"));
            Assert.AreEqual(5, TestBackgroundRunner.Storage.Count);
            Assert.IsTrue(TestBackgroundRunner.Storage.Exists($@"{id}/Redline.docx"));
        }

        [Test]
        public void TestUICleansUpDatabaseHash()
        {
            // The connection comes from the global Hangfire job storage, which holds the per-job
            // hash separately from the file storage used by the runners.
            var conn = JobStorage.Current.GetConnection();
            // A one-second unfetched delay makes the hash cleanup fire soon enough to observe
            // within the 30-second wait below.
            QueuedComparisonRunner.AutoDeleteUnfetchedDelay = TimeSpan.FromSeconds(1);
            QueuedComparisonRunner.AutoDeleteFetchedDelay = TimeSpan.FromMinutes(15);
            var storage = TestBackgroundRunner.Storage;
            storage.Clear();
            Assert.AreEqual(0, TestBackgroundRunner.Storage.Count);
            var response = new UIComparisonRunner(storage).StartPost(new MockFormDataProvider(
                GetFile(@"tetrisoriginal.docx", "original"),
                GetFile(@"tetrismodified.docx", "modified"), new Dictionary<string, string>() { { "outputformat", "Rtf" } })
                );
            //The response should be an AcceptedResponse, which contains a status URL for checking the comparison status as it's proceesing
            Assert.AreEqual(2, TestBackgroundRunner.Storage.Count);
            Assert.IsInstanceOf<AcceptedResponse>(response);
            var acceptedResponse = (AcceptedResponse)response;
            var id = acceptedResponse.Uri.ToString().Split('/').Reverse().ToList()[1];

            //Make a request to see if the comparison job has been completed
            var qcr = new UIQueuedComparisonRunner(storage);
            //Make sure the status response is not an ErrorResponse
            Assert.IsNotInstanceOf<ErrorResponse>(qcr.Status("http://localhost", id).Result);

            //Wait for the comparison job to finish. 
            var count = 0;
            SpinWait.SpinUntil(() =>
            {
                count++;
                return !(qcr.Status("http://localhost", id).ConfigureAwait(false).GetAwaiter().GetResult() is
                                                                         AcceptedResponse);
            }, TimeSpan.FromSeconds(15));

            //Check the status response is a FoundResponse (equivalent to an HTTP 302, found)
            //The new URI will be a link to the comparison result URL (here: /api/Comparison/<id>)
            var status = qcr.Status("http://localhost", id).ConfigureAwait(false).GetAwaiter().GetResult();
            Assert.IsInstanceOf<FoundResponse>(status);
            Assert.Greater(count, 1);

            //The final link should be to /api/Comparison/<id>
            Assert.AreEqual(((FoundResponse)status).Uri.ToString(), acceptedResponse.Uri.ToString().Replace("status", "result"));

            //When UI code has retrieved results, it will get another FoundResponse, which has a link to Comparison/<id>
            //This request should return a FoundResponse with a link to /api/Comparison/<id>
            var result = qcr.GetResult("http://localhost", id).Result;
            Assert.IsInstanceOf<FoundResponse>(result);
            Assert.IsTrue(((FoundResponse)result).Uri.ToString().Contains($@"/api/Comparison/{id}"));
            Assert.AreEqual(5, TestBackgroundRunner.Storage.Count);
            //this will have been created by the status query as it's waiting for the job to complete
            Assert.AreEqual(1, conn.GetAllEntriesFromHash(id).Count);
            Assert.IsTrue(TestBackgroundRunner.Storage.Exists($@"{id}/Redline.docx"));
            // GetAllEntriesFromHash returns null, not an empty dictionary, once the hash is gone,
            // so the wait compares against null.
            SpinWait.SpinUntil(() =>
            {
                return conn.GetAllEntriesFromHash(id) == null;
            }, TimeSpan.FromSeconds(30));
            Assert.IsNull(conn.GetAllEntriesFromHash(id));
        }

        [Test]
        public void TestCleanupAfterDownload()
        {
            //The "fetched" timeout is very short, but aready exceeded by the time cleanup occurs, so it should be removed relatively quickly
            QueuedComparisonRunner.AutoDeleteUnfetchedDelay = TimeSpan.FromMinutes(60);
            // A 0.1-second fetched delay is already past by the time cleanup runs, so fetching the
            // result should trigger near-immediate removal.
            QueuedComparisonRunner.AutoDeleteFetchedDelay = TimeSpan.FromSeconds(0.1);
            var conn = JobStorage.Current.GetConnection();
            var storage = TestBackgroundRunner.Storage;
            storage.Clear();
            var qcr = new QueuedComparisonRunner(storage);
            var response = qcr.StartGet("http://localhost", "http://files.example/compare/SampleOriginal.doc", "http://files.example/compare/SampleModified.doc", "Rtf");
            Assert.IsInstanceOf<AcceptedResponse>(response);
            var acceptedResponse = (AcceptedResponse)response;
            var id = acceptedResponse.Uri.ToString().Split('/').Reverse().ToList()[1];

            //check status returns something other than an error code 
            Assert.IsNotInstanceOf<ErrorResponse>(qcr.Status("http://localhost", id).Result);
            Assert.AreEqual(0, TestBackgroundRunner.Storage.Count);

            //Wait for background job to be run. background job delay includes random delay factor
            var count = 0;
            SpinWait.SpinUntil(() =>
            {
                count++;
                return !(qcr.Status("http://localhost", id).ConfigureAwait(false).GetAwaiter().GetResult() is AcceptedResponse);
            }, TimeSpan.FromSeconds(5));

            //check status return hash entry and  comparison file
            var status = qcr.Status("http://localhost", id).ConfigureAwait(false).GetAwaiter().GetResult();
            Assert.IsInstanceOf<FoundResponse>(status);
            Assert.Greater(count, 1);
            var foundResponse = (FoundResponse)status;
            Assert.AreEqual(1, TestBackgroundRunner.Storage.Count);
            //Even though we haven't got the result, the cleanup is already scheduled, so is in the database
            Assert.AreEqual(1, conn.GetAllEntriesFromHash(id).Count);

            //The final link should be to /result instead of /status for the comparison result
            Assert.AreEqual(foundResponse.Uri.ToString(), acceptedResponse.Uri.ToString().Replace("status", "result"));

            //check result actually returns something other than an error
            Assert.IsInstanceOf<ComparisonResponse>(qcr.GetResult("http://localhost", id).Result);
            // This will be cleaned up quite quickly
            SpinWait.SpinUntil(() =>
            {
                //Spin until the waiting "deletion" job has been and gone
                return TestBackgroundRunner.Storage.Count == 0;
            }, TimeSpan.FromSeconds(30));
            // Both the stored result and the job hash must be gone, so cleanup has to remove file
            // storage and job data together.
            Assert.AreEqual(0, TestBackgroundRunner.Storage.Count);
            Assert.IsNull(conn.GetAllEntriesFromHash(id));
        }

        [Test]
        public void TestCleanupNoDownload()
        {
            //The "unfetched" timeout is very short, so it should be removed relatively quickly
            QueuedComparisonRunner.AutoDeleteUnfetchedDelay = TimeSpan.FromSeconds(1);
            QueuedComparisonRunner.AutoDeleteFetchedDelay = TimeSpan.FromMinutes(15);
            var conn = JobStorage.Current.GetConnection();
            var storage = TestBackgroundRunner.Storage;
            storage.Clear();
            var qcr = new QueuedComparisonRunner(storage);
            var response = qcr.StartGet("http://localhost", "http://files.example/compare/SampleOriginal.doc", "http://files.example/compare/SampleModified.doc", "Rtf");
            Assert.IsInstanceOf<AcceptedResponse>(response);
            var acceptedResponse = (AcceptedResponse)response;
            var id = acceptedResponse.Uri.ToString().Split('/').Reverse().ToList()[1];

            //check status returns something other than an error code 
            Assert.IsNotInstanceOf<ErrorResponse>(qcr.Status("http://localhost", id).Result);
            Assert.AreEqual(0, TestBackgroundRunner.Storage.Count);

            //Wait for background job to be run. background job delay includes random delay factor
            var count = 0;
            SpinWait.SpinUntil(() =>
            {
                count++;
                // This poll blocks on Result directly, unlike the other tests which use
                // ConfigureAwait(false) before waiting.
                return !(qcr.Status("http://localhost", id).Result is AcceptedResponse);
            }, TimeSpan.FromSeconds(5));

            //Check status without fetching the result and expect cleanup to happen
            Assert.AreEqual(1, TestBackgroundRunner.Storage.Count);
            Assert.Greater(count, 1);
            // Checking status does not count as fetching, so it must not switch cleanup to the
            // fetched delay.
            Assert.IsInstanceOf<FoundResponse>(qcr.Status("http://localhost", id).Result);
            // This will be cleaned up quite quickly
            SpinWait.SpinUntil(() =>
            {
                //Spin until the waiting "deletion" job has been and gone
                return TestBackgroundRunner.Storage.Count == 0;
            }, TimeSpan.FromSeconds(30));
            Assert.AreEqual(0, TestBackgroundRunner.Storage.Count);
            Assert.IsNull(conn.GetAllEntriesFromHash(id));
        }
    }
}
