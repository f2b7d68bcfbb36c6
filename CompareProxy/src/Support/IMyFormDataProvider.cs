/*
 * Declares a contract that exposes attached files, a read-only string-to-string parameter map and
 * a root URI, and builds a DocumentInfo for one attached file.
 */
using System;
using System.Collections.Generic;
using Taldetix.Document.Services.Compare;

namespace CompareProxy.Support
{
	public interface IMyFormDataProvider
	{
		IEnumerable<AttachedFileInfo> AttachedFiles { get; }
		IReadOnlyDictionary<string, string> Parameters { get; }
		Uri RootUri { get; }

		DocumentInfo BuildDocumentInfo(
			string sourceParam, string descriptionParam,
			AttachedFileInfo info
		);
	}
}
