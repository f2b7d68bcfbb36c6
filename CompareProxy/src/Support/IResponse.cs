using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;

namespace CompareProxy.Support
{
	/// <summary>
	/// An abstraction of comparer response. Can be One-shot and Chunked.
	/// </summary>
	public interface IResponse
	{
		/// <summary>
		/// Builds the HTTP reply; the overload taking request headers lets the reply depend on
		/// them.
		/// </summary>
		HttpResponseMessage ToHttpResponseMessage();

		HttpResponseMessage ToHttpResponseMessage(HttpRequestHeaders requestHeaders);

		/// <summary>
		/// Writes the response body into dest.
		/// </summary>
		void Serialize(Stream dest);

		HttpStatusCode GetStatusCode();
	}
}
