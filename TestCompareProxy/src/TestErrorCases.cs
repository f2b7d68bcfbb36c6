/*
 * Error-path tests for ApiComparisonRunner. They feed it empty, malformed or unreachable sources
 * and expect an HTTP 400 for input rejected up front, or 422 when the input passes those checks
 * but cannot be fetched or compared. A runner may either return the error response or throw
 * HttpResponseException. GetResponseFrom turns both outcomes into one HttpResponseMessage so the
 * same assertions work for each. MockFormData supplies hand-built form uploads through
 * IMyFormDataProvider.
 */
using CompareProxy;
using CompareProxy.Support;
using NUnit.Framework;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;

namespace TestCompareProxy
{
    [TestFixture]
    public class TestErrorCases
    {

        [Test]
        public void TestBadSources1()
        {
            // Only this test needs the compare engine; the other tests fail before a comparison
            // would start.
            if (!ComparerFactory.CanRunComparisons)
                throw new IgnoreException("No Compare Server installed, cannot run this test");
            var runner = new ApiComparisonRunner(null);
            var badData = new byte[] { 1, 2, 3 };
            // Three bytes are non-empty, so they pass the up-front checks and reach the comparer,
            // which cannot read them; the result is 422, not 400.
            var response = runner.DoCompare(new MemoryStream(badData), new MemoryStream(badData), "Rtf", "", null, null).ToHttpResponseMessage();
            Assert.IsInstanceOf<HttpResponseMessage>(response);
            Assert.AreEqual(422, (int)response.StatusCode);
        }

        [Test]
        public void TestEmptyData()
        {
            var runner = new ApiComparisonRunner(null);
            var data = new byte[] { };
            // Empty streams are turned away before any comparison, giving 400.
            var response = GetResponseFrom(() => runner.DoCompare(new MemoryStream(data), new MemoryStream(data), "Rtf", "", null, null).ToHttpResponseMessage());
            Assert.IsInstanceOf<HttpResponseMessage>(response);
            Assert.AreEqual(HttpStatusCode.BadRequest, response.StatusCode);
        }

        [Test]
        public void TestGetNoUrl()
        {
            var runner = new ApiComparisonRunner(null);
            var data = new byte[] { };
            // Every argument is null, including both source URLs, so the request is rejected as
            // 400.
            var response = GetResponseFrom(() => runner.DoCompareGet(null, null, null, null, null, null, null, null, null).ToHttpResponseMessage());
            Assert.IsInstanceOf<HttpResponseMessage>(response);
            Assert.AreEqual(HttpStatusCode.BadRequest, response.StatusCode);
        }

        [Test]
        public void TestGetBadUrl()
        {
            var runner = new ApiComparisonRunner(null);
            var data = new byte[] { };
            // An unknown scheme and a value that is not a URL are both rejected before any
            // download, giving 400.
            var response = GetResponseFrom(() => runner.DoCompareGet("dddd://sdfsdfsdf", "sdklfjsldkfj", null, null, null, null, null, null, null).ToHttpResponseMessage());
            Assert.IsInstanceOf<HttpResponseMessage>(response);
            Assert.AreEqual(HttpStatusCode.BadRequest, response.StatusCode);
        }

        [Test]
        public void TestBadFormData1()
        {
            var runner = new ApiComparisonRunner(null);
            var data = new byte[] { };
            // A form with no attached files and no parameters yields 400.
            var response = GetResponseFrom(() => runner.ProcessFormDataCompare(new MockFormData(), null, null, null, null).ToHttpResponseMessage());
            Assert.IsInstanceOf<HttpResponseMessage>(response);
            Assert.AreEqual(HttpStatusCode.BadRequest, response.StatusCode);
        }

        [Test]
        public void TestBadFormData2()
        {
            var runner = new ApiComparisonRunner(null);

            var mock = new MockFormData();
            // One attached file alone still yields 400.
            mock.AttachedFiles.Add(new AttachedFileInfo(new MemoryStream(), "test.doc", "test"));
            var response = GetResponseFrom(() => runner.ProcessFormDataCompare(mock, null, null, null, null).ToHttpResponseMessage());
            Assert.IsInstanceOf<HttpResponseMessage>(response);
            Assert.AreEqual(HttpStatusCode.BadRequest, response.StatusCode);
        }

        [Test]
        public void TestGetNonExistUrl()
        {
            var runner = new ApiComparisonRunner(null);
            var data = new byte[] { };
            // The URL is well formed, so it passes validation; the fetch from it fails and is
            // reported as 422 rather than 400.
            var response = GetResponseFrom(() => runner.DoCompareGet("http://127.0.0.1:9/test1.doc", "http://127.0.0.1:9/test1.doc", null, null, null, null, null, null, null).ToHttpResponseMessage());
            Assert.IsInstanceOf<HttpResponseMessage>(response);
            Assert.AreEqual(422, (int)response.StatusCode);
        }

        /// <summary>
        /// Runs the call and, when it throws HttpResponseException, returns the response carried by
        /// the exception. Other exceptions still escape and fail the test.
        /// </summary>
        private static HttpResponseMessage GetResponseFrom(Func<HttpResponseMessage> a)
        {
            try
            {
                return a();    
            }
            catch (System.Web.Http.HttpResponseException e)
            {
                return e.Response;
            }
            
        }

        private class MockFormData : IMyFormDataProvider
        {
            /// <summary>
            /// Public so tests can add files directly; the explicit interface member below exposes
            /// the same list as IEnumerable.
            /// </summary>
            public readonly List<AttachedFileInfo> AttachedFiles = new List<AttachedFileInfo>();

            /// <summary>
            /// Stays empty in these tests, and BuildDocumentInfo reads its parameters from it.
            /// </summary>
            private readonly Dictionary<string, string> Parameters = new Dictionary<string, string>();

            IEnumerable<AttachedFileInfo> IMyFormDataProvider.AttachedFiles
            {
                get { return this.AttachedFiles; }
            }

            IReadOnlyDictionary<string, string> IMyFormDataProvider.Parameters
            {
                get { return this.Parameters; }
            }

            /// <summary>
            /// Never assigned, so it is always null here.
            /// </summary>
            public Uri RootUri { get; }

            /// <summary>
            /// Delegates to FormDataUtils with this mock's parameter dictionary.
            /// </summary>
            public Taldetix.Document.Services.Compare.DocumentInfo BuildDocumentInfo(string sourceParam, string descriptionParam, AttachedFileInfo info)
            {
                return FormDataUtils.BuildDocumentInfo(sourceParam, descriptionParam, info, this.Parameters);
            }
        }
    }
}
