/*
 * Wraps another storage file provider so that it serves a single slide of a presentation. The
 * constructor runs OpenXmlPowerTools' PresentationBuilder to copy one slide into a new
 * presentation and keeps the resulting bytes. Each GetContent call opens a fresh stream over those
 * bytes. The extension and short filename pass through from the wrapped provider, the cache key
 * gains the page number, and URIs and direct content are not offered.
 */
namespace Taldetix.FPSCore.Classes.Conversion
{
	using System;
	using System.Collections.Generic;
	using System.IO;
	using FPSBase.Interfaces;
	using OpenXmlPowerTools;
	using Taldetix.FPSCore.Classes.StorageProviders;

	[KeyResolver(typeof (RedlineStorageKeyResolver))]
	public class PageExtractingFileProvider : IStorageFileProvider, IDisposable
	{
		private readonly byte[] _content;
		private readonly IStorageFileProvider _impl;
		private readonly int _pageNumber;

		public PageExtractingFileProvider(PmlDocument pmlDoc, IStorageFileProvider fileProvider, int pageNumber)
		{
			_impl = fileProvider;
			_pageNumber = pageNumber;
			// The page number is 1-based, so page 3 becomes start index 2 with a count of one
			// slide.
			var source = new List<SlideSource> {new SlideSource(pmlDoc, pageNumber - 1, 1, true)};
			PmlDocument selectDoc = PresentationBuilder.BuildPresentation(source);
			using (MemoryStream ms = new MemoryStream())
			{
				selectDoc.WriteByteArray(ms);
				_content = ms.ToArray();
			}
		}

		public void Dispose() {}

		public Stream GetContent()
		{
			return new MemoryStream(_content);
		}

		public string Extension
		{
			get { return _impl.Extension; }
		}

		public string CacheKey
		{
			// Appending the page number gives each extracted page its own key: "abc" for page 2
			// becomes "abc_2".
			get { return $"{_impl.CacheKey}_{_pageNumber}"; }
		}

		public string ShortFilename
		{
			get { return _impl.ShortFilename; }
		}

		public Stream GetContentDirect()
		{
			throw new NotImplementedException();
		}

		public bool CanProvideUri
		{
			get { return false; }
		}

		public string GetUri()
		{
			throw new NotImplementedException();
		}
	}
}
