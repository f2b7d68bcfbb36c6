/*
 * Renders PowerPoint presentations to page images, SVG, single-page PDF, whole-document PDF, XPS
 * or plain text, and reports slide counts and ratios. Every operation leases a cached Aspose
 * Presentation for the request through CacheLayer. It then runs its work inside TimeLimitJob with
 * the lease and one of the render, convert or info time limits from the settings. The two rating
 * methods score how well this processor serves each output MIME type.
 */
namespace Taldetix.FPSCore.Classes.Conversion
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Drawing;
	using System.IO;
	using System.Linq;
	using System.Text;
	using FPSBase;
	using FPSBase.Classes.Conversion;
	using FPSBase.Classes.RenderCaching;
	using static FPSBase.CommonObjects;
	using FPSBase.Interfaces;
	using Aspose.Slides;
	using Aspose.Slides.Export;
	using FPSBase.Classes;

	public class PPTProcessor : DocProcessorBase
	{
		private static readonly string[] handledExtensions = {"ppt", "pot", "pps"};

		public PPTProcessor(RenderSourceRequest provider, IStreamContentCache cache, IExceptionReporting exceptionReporting, ISettings settings) : base(provider, cache, exceptionReporting, settings)
		{
		}

		public static bool IsHandledType(string extension)
		{
			// The extension is lower-cased and stripped of dots first, so ".PPT" matches "ppt"
			// while "pptx" does not.
			return handledExtensions.Contains(extension.ToLowerInvariant().Trim('.'));
		}

		public override IEnumerable<string> GetSupportedExtensions()
		{
			return handledExtensions;
		}

		public override DocumentPageInfo GetPageInfo()
		{
			int totalPages;
			// The slide count is read under its own lease, and the ratio pass below takes a second
			// lease covering pages 1 through that count.
			int pageNumber = GetPageNumberFromPPT(_request);
			return new DocumentPageInfo
			{
				TotalPages = pageNumber,
				PageRatios = GetPageRatiosFromPPT(_request, 1, pageNumber, out totalPages)
			};
		}

		public override Image GetImage(IImagePageRenderParams pageParams)
		{
			return ExtractImageFromPPT(_request, pageParams);
		}

		public override Stream ConvertFormat(string fileType, Action<object> configureSaveOptions)
		{
			return ConvertToFileTypeFromPPT(_request, fileType);
		}

		public override Stream GetSvg(int pageNum)
		{
			return AsposeSvgHelper.ExtractSvgFromPPT(_request, _exceptionReporting, _settings, pageNum);
		}

		public override Stream GetPdf(int pageNum)
		{
			using (var presLease = CacheLayer.GetRenderingObject<Presentation>(_request, _exceptionReporting, _settings))
			{
				// Everything that touches the presentation runs inside the time-limited job, which
				// is also given the lease.
				return TimeLimitJob.ExecuteWithTimeLimit(_settings.AsposeConvertTimeLimit, presLease, () =>
				{
					Presentation pres = presLease.Target;
					var memStream = new MemoryStream();
					var singlePres = new Presentation();
					// pageNum is passed to GetSlideByPosition as a slide position, and its slide
					// is copied into a fresh presentation.
					Slide slide = pres.GetSlideByPosition(pageNum);
					slide.ParentPresentation.CloneSlide(slide, 1, singlePres, new SortedList());
					// The clone goes in at index 1, so index 0 holds the slide the new
					// presentation had before it. Removing that slide leaves only the requested
					// one in the PDF.
					singlePres.Slides.RemoveAt(0);
					singlePres.Save(memStream, SaveFormat.Pdf);
					// The stream is rewound so callers read the PDF from its start.
					memStream.Position = 0;
					return memStream;
				});
			}
		}

		public override Stream AppendContent(Dictionary<string, object> content)
		{
			throw new OperationNotImplementedException("Cannot append content to PPT files");
		}

		#region Aspose

		public Image ExtractImageFromPPT(RenderSourceRequest request, IImagePageRenderParams pageParams)
		{
			using (var presLease = CacheLayer.GetRenderingObject<Presentation>(request, _exceptionReporting, _settings))
			{
				return TimeLimitJob.ExecuteWithTimeLimit(_settings.AsposeRenderTimeLimit, presLease, () =>
				{
					Presentation sl = presLease.Target;
					Slide slide = sl.GetSlideByPosition(pageParams.PageNumber);
					// The page params' fixing and maximum size are combined with the
					// presentation's slide dimensions to choose the thumbnail size.
					Size size = GetSize(pageParams.Fixing, pageParams.MaxSize, sl.SlideSize.Width, sl.SlideSize.Height);
					Image returnImage = slide.GetThumbnail(size);
					return returnImage;
				});
			}
		}

		public List<page_ratio> GetPageRatiosFromPPT(RenderSourceRequest request, int fromPage, int toPage, out int totalPages)
		{
			List<page_ratio> ratios = new List<page_ratio>();
			using (var docLease = CacheLayer.GetRenderingObject<Presentation>(request, _exceptionReporting, _settings))
			{
				var result = TimeLimitJob.ExecuteWithTimeLimit(_settings.AsposeInfoTimeLimit, docLease, () =>
				{
					Presentation doc = docLease.Target;
					// Every slide gets the same ratio, taken from the presentation-wide slide
					// size; a 720 by 540 size gives 1.333….
					decimal pageRatio = Convert.ToDecimal(doc.SlideSize.Width)/Convert.ToDecimal(doc.SlideSize.Height);
					int totalSlides = doc.Slides.Count;
					// The range is clamped to the real slide count: asking for pages 1 to 10 of a
					// 4-slide deck yields 4 entries, one per page.
					int lastPage = toPage > totalSlides ? totalSlides : toPage;
					for (int page = fromPage; page <= lastPage; page++)
					{
						ratios.Add(new page_ratio
						{
							page = page,
							ratio = pageRatio
						});
					}
					// The total slide count and the list come back together as a tuple, because an
					// out parameter can't be assigned inside the lambda.
					return Tuple.Create(totalSlides, ratios);
				});
				totalPages = result.Item1;
				return result.Item2;
			}
		}

		public int GetPageNumberFromPPT(RenderSourceRequest request)
		{
			using (Lease<Presentation> lease = CacheLayer.GetRenderingObject<Presentation>(request, _exceptionReporting, _settings))
			{
				Presentation doc = lease.Target;
				// Only the Slides.Count read runs under the info time limit; the lease is held
				// until it returns.
				return TimeLimitJob.ExecuteWithTimeLimit(_settings.AsposeInfoTimeLimit, lease, () => doc.Slides.Count);
			}
		}

		public Stream ConvertToFileTypeFromPPT(RenderSourceRequest request, string fileType)
		{
			using (var presLease = CacheLayer.GetRenderingObject<Presentation>(request, _exceptionReporting, _settings))
			{
				return TimeLimitJob.ExecuteWithTimeLimit(_settings.AsposeConvertTimeLimit, presLease, () =>
				{
					Presentation pres = presLease.Target;
					var memoryStream = new MemoryStream();

					// Any file type other than "xps" or "txt", including an unknown one, is saved
					// as PDF.
					switch (fileType.ToLower())
					{
						case "xps":
							pres.Save(memoryStream, SaveFormat.Xps);
							break;

						case "txt":
							ExtractContent(pres, memoryStream);
							break;

						case "pdf":
						default:
							pres.Save(memoryStream, SaveFormat.Pdf);
							break;
					}

					return memoryStream;
				});
			}
		}

		private static void ExtractContent(Presentation pres, MemoryStream ms)
		{
			// The last argument, true, leaves the memory stream open. Disposing the writer then
			// flushes the UTF-8 text into it without closing the stream that
			// ConvertToFileTypeFromPPT returns.
			using (TextWriter tw = new StreamWriter(ms, Encoding.UTF8, 2048, true))
			{
				// For each slide the order is: the shape text, then the notes paragraphs, then the
				// comments written as "author : text".
				foreach (Slide sld in pres.Slides)
				{
					GetOnSlideText(sld, tw);
					if (sld.Notes != null && sld.Notes.Paragraphs != null)
					{
						foreach (Paragraph pp in sld.Notes.Paragraphs)
						{
							tw.WriteLine(pp.Text);
						}
					}
					if (sld.SlideComments != null)
					{
						foreach (Comment comment in sld.SlideComments)
						{
							tw.WriteLine($"{comment.Author} : {comment.Text}");
						}
					}
				}
			}
		}

		private static void GetOnSlideText(Slide sld, TextWriter tw)
		{
			foreach (Shape sh in sld.Shapes)
			{
				Paragraphs paras = null;
				// A text-holding placeholder is read from the TextHolder's own paragraphs. A plain
				// Placeholder is read from the shape it refers to, provided that shape has a text
				// frame.
				if ((sh.Placeholder != null) && (sh.IsTextHolder))
				{
					var phKind = sh.Placeholder;
					if (phKind is TextHolder)
					{
						var tph = (TextHolder) phKind;
						paras = tph.Paragraphs;
					}
					else if (phKind is Placeholder)
					{
						var ph = (Placeholder) phKind;
						if ((ph.ShapeRef != null) && (ph.ShapeRef.TextFrame != null))
							paras = ph.ShapeRef.TextFrame.Paragraphs;
					}
				}
				else if (sh.TextFrame != null)
				{
					// Shapes that are not text-holding placeholders fall back to their own text
					// frame.
					paras = sh.TextFrame.Paragraphs;
				}
				// Shapes that yielded no paragraphs write nothing.
				if (paras == null) continue;
				foreach (Paragraph pp in paras)
				{
					tw.WriteLine(pp.Text);
				}
			}
		}

		#endregion

		public override int GetRatingForOutputFormatSinglePages(string mimeType)
		{
			// For single pages, PNG and JPEG score 7, SVG 6 and PDF 5. HTML and every unlisted
			// type get -1.
			switch (mimeType)
			{
				case "application/pdf":
					return 5;
				case "image/png":
				case "image/jpeg":
					return 7;
				case "text/html":
					return -1;
				case "image/svg+xml":
					return 6;
				default:
					return -1;
			}
		}

		public override int GetRatingForOutputFormatWholeDocument(string mimeType)
		{
			// For the whole document, PDF scores 5 and plain text 1. Every other type, including
			// images, gets -1.
			switch (mimeType)
			{
				case "application/pdf":
					return 5;
				case "text/plain":
					return 1;
				default:
					return -1;
			}
		}
	}
}
