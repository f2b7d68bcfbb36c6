using System.IO;
using Taldetix.Document.Services.Compare;

namespace CompareProxy.Support
{
	/// <summary>
	/// For kind of fingerprinting usage
	/// </summary>
	public interface ICaptureSourceDocuments
	{
		/// <summary>
		/// Receives both uploaded streams with their document info after a comparison request.
		/// </summary>
		void Capture(
			Stream originalFileStream, Stream modifiedFileStream,
			DocumentInfo diOrig, DocumentInfo diMod
		);
	}
}
