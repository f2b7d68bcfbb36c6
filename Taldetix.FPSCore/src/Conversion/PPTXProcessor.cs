/*
 * Serves PowerPoint-family and ODP presentations to the rendering pipeline: page counts and aspect
 * ratios, slide thumbnails, single-slide PDF, SVG and HTML, and whole-document PDF, XPS or plain
 * text. Most work runs on an Aspose.Slides Presentation leased from CacheLayer and executed
 * through TimeLimitJob under a time limit taken from settings for each kind of operation. For
 * OOXML input, the OpenXML SDK reads slide sizes without loading Aspose, and
 * PowerToolsPresentationProxy cuts one slide into its own document so Aspose only loads that
 * slide. The image and page-ratio paths fall back to the full Aspose path on any exception. The
 * Aspose license is set once, in the static constructor.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using Aspose.Slides;
using Aspose.Slides.Export;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Presentation;
using FPSBase;
using FPSBase.Classes;
using FPSBase.Classes.Conversion;
using FPSBase.Classes.RenderCaching;
using static FPSBase.CommonObjects;
using FPSBase.Interfaces;
using SlideSize = DocumentFormat.OpenXml.Presentation.SlideSize;

namespace Taldetix.FPSCore.Classes.Conversion
{
    using Presentation = Aspose.Slides.Presentation;

    public class PPTXProcessor : DocProcessorBase
    {
        /// <summary>
        /// Runs once for the type before its first use, so every instance shares the license set
        /// here; if ApplyAsposeLicense rethrows, the type initializer fails and the class cannot be
        /// used afterwards.
        /// </summary>
        static PPTXProcessor()
        {
            ApplyAsposeLicense();
        }

        /// <summary>
        /// Entries are lower case without a dot; IsHandledType lower-cases its input and trims dots
        /// from both ends to match, so ".PPTX" becomes "pptx" and is found.
        /// </summary>
        private static readonly string[] handledExtensions = { "pptx", "pptm", "ppsx", "ppsm", "potx", "potm", "odp", "ppt", "pot", "pps" };

        public static bool IsHandledType(string extension)
        {
            return handledExtensions.Contains(extension.ToLowerInvariant().Trim('.'));
        }

        public override IEnumerable<string> GetSupportedExtensions()
        {
            return handledExtensions;
        }

        protected static void ApplyAsposeLicense()
        {
            try
            {
                SetAsposeLicense();
            }
            catch (Exception e)
            {
                ExceptionReporting.Report(e);
                // Every failure is reported; the exception propagates only when
                // ThrowOnLicenseFailure says so for the Slides component, otherwise it is
                // swallowed here.
                if (ExceptionReporting.ThrowOnLicenseFailure(AsposeComponent.Slides))
                    throw;
            }
        }

        private static void SetAsposeLicense()
        {
            Aspose.Slides.License lic = new Aspose.Slides.License();
            lic.SetLicense("Aspose.Total.lic");
        }

        public PPTXProcessor(RenderSourceRequest provider, IStreamContentCache cache, IExceptionReporting exceptionReporting, ISettings settings)
            : base(provider, cache, exceptionReporting, settings)
        {
        }

        public override DocumentPageInfo GetPageInfo()
        {
            // The ratio list also supplies the page count, so TotalPages always equals the number
            // of ratios returned.
            var ratios = GetPageRatiosFromPPTOOXML(_request);
            return new DocumentPageInfo { TotalPages = ratios.Count, PageRatios = ratios };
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

        /// <summary>
        /// Renders one slide, numbered from 1, to a PDF stream.
        /// </summary>
        public override Stream GetPdf(int pageNum)
        {
            // Extensions ending in "x" (pptx, ppsx, potx) go through PowerTools page extraction;
            // pptm, potm, odp and the binary formats take the Aspose cloning path below.
            if (_request.FileProvider.Extension.ToLower().EndsWith("x"))
            {
                var page = pageNum;
                // The PowerTools document is leased under the short file name, and the conversion
                // runs inside this using block, so the lease stays open while
                // PageExtractingFileProvider builds the one-slide file used as a fresh request
                // flagged NoMemoryCache.
                using (var lease = CacheLayer.GetRenderingObject<PowerToolsPresentationProxy>(_request, _exceptionReporting, _settings, _request.FileProvider.ShortFilename))
                {
                    var myRequest = new RenderSourceRequest(new PageExtractingFileProvider(lease.Target.Doc, _request.FileProvider, page))
                    {
                        NoMemoryCache = true,
                    };
                    return ConvertToFileTypeFromPPT(myRequest, "pdf");
                }
            }
            else
            {
                var presLease = CacheLayer.GetRenderingObject<Presentation>(_request, _exceptionReporting, _settings);
                using (presLease)
                    return TimeLimitJob.ExecuteWithTimeLimit(_settings.AsposeConvertTimeLimit, presLease, () =>
                    {
                        var pres = presLease.Target;
                        var outputStream = new MemoryStream();
                        // A new Presentation starts with one blank slide, so the clone is appended
                        // at index 1 and RemoveAt(0) drops the blank one, leaving only the
                        // requested slide.
                        var p2 = new Presentation();
                        // pageNum is 1-based; 0 or a number past the slide count makes the indexer
                        // throw inside the timed job.
                        var slide1 = pres.Slides[pageNum - 1];
                        p2.Slides.AddClone(slide1);
                        p2.Slides.RemoveAt(0);

                        p2.Save(outputStream, Aspose.Slides.Export.SaveFormat.Pdf);
                        outputStream.Position = 0;
                        return outputStream;
                    });
            }
        }

        public override Stream AppendContent(Dictionary<string, object> content)
        {
            // Presentations never accept appended content; every call throws
            // OperationNotImplementedException.
            throw new OperationNotImplementedException("Cannot append content to PPT files");
        }

        /// <summary>
        /// Tries a one-slide extract first, so Aspose loads a single slide; on any exception it
        /// restores the caller's page number and renders from the full document instead.
        /// </summary>
        public Image ExtractImageFromPPT(RenderSourceRequest request, IImagePageRenderParams pageParams)
        {
            var pageNumber = pageParams.PageNumber;
            try
            {
                using (var lease = CacheLayer.GetRenderingObject<PowerToolsPresentationProxy>(request, _exceptionReporting, _settings, request.FileProvider.ShortFilename))
                {
                    var myRequest = new RenderSourceRequest(new PageExtractingFileProvider(lease.Target.Doc, request.FileProvider, pageParams.PageNumber))
                    {
                        NoMemoryCache = true,
                    };
                    // The extract holds only the requested slide, so it is slide 1 there; on
                    // success pageParams.PageNumber is still 1 after this method returns.
                    pageParams.PageNumber = 1;
                    return ExtractImageFromPPTImpl(myRequest, pageParams);
                }
            }
            catch (Exception)
            {
                pageParams.PageNumber = pageNumber;
                return ExtractImageFromPPTImpl(request, pageParams);
            }
        }

        private Image ExtractImageFromPPTImpl(RenderSourceRequest request, IImagePageRenderParams pageParams)
        {
            var presLease = CacheLayer.GetRenderingObject<Presentation>(request, _exceptionReporting, _settings);
            using (presLease)
                return TimeLimitJob.ExecuteWithTimeLimit(_settings.AsposeRenderTimeLimit, presLease, () =>
                {
                    var pres = presLease.Target;

                    var slide = pres.Slides[pageParams.PageNumber - 1];
                    
                    // GetSize combines Fixing and MaxSize with the deck-wide slide width and
                    // height, so every slide of one presentation gets the same thumbnail size for
                    // the same parameters.
                    var requiredSize = GetSize(pageParams.Fixing, pageParams.MaxSize, pres.SlideSize.Size.Width, pres.SlideSize.Size.Height);

                    return slide.GetThumbnail(requiredSize);
                });
        }

        /// <summary>
        /// Aspose fallback for page ratios: a presentation has one slide size, so every page gets
        /// the same width/height ratio, e.g. 720 by 540 gives 1.333…, with pages numbered from 1.
        /// </summary>
        public List<page_ratio> GetPageRatiosFromPPT(RenderSourceRequest request)
        {
            var ratios = new List<page_ratio>();
            var docLease = CacheLayer.GetRenderingObject<Presentation>(request, _exceptionReporting, _settings);
            using (docLease)
                return TimeLimitJob.ExecuteWithTimeLimit(_settings.AsposeInfoTimeLimit, docLease, () =>
                {
                    var doc = docLease.Target;
                    var ratio = (System.Convert.ToDecimal(doc.SlideSize.Size.Width)) / (System.Convert.ToDecimal(doc.SlideSize.Size.Height));
                    var num = doc.Slides.Count;
                    for (var i = 1; i <= num; i++)
                        ratios.Add(new page_ratio() { page = i, ratio = ratio });

                    // The job returns the count alongside the list; only the list is used.
                    return Tuple.Create(num, ratios);
                }).Item2;
        }

        /// <summary>
        /// Reads slide size and slide-part count straight from the OOXML package, opened read-only,
        /// without loading Aspose.
        /// </summary>
        public List<page_ratio> GetPageRatiosFromPPTOOXML(RenderSourceRequest request)
        {
            var ratios = new List<page_ratio>();

            try
            {
                using (PresentationDocument doc = PresentationDocument.Open(request.FileProvider.GetContent(), false))
                {
                    var slideSize = doc.PresentationPart.RootElement.GetFirstChild<SlideSize>();
                    var num = doc.PresentationPart.SlideParts.Count<SlidePart>();
                    // Only the quotient of Cx and Cy matters, e.g. 9144000 / 6858000 gives 1.333….
                    var ratio = (System.Convert.ToDecimal(slideSize.Cx.Value)) / (System.Convert.ToDecimal(slideSize.Cy.Value));
                    for (var i = 1; i <= num; i++)
                        ratios.Add(new page_ratio() { page = i, ratio = ratio });
                }
            }
            catch (Exception)
            {
                // Any exception, such as input that is not an OpenXML package or a missing
                // SlideSize element (slideSize is then null), falls back to the Aspose reader.
                return GetPageRatiosFromPPT(request);
            }
            
            return ratios;
        }

        /// <summary>
        /// Counts slides through the Aspose lease under the info time limit; GetPageInfo takes its
        /// count from the ratio list instead.
        /// </summary>
        public int GetPageNumberFromPPT(RenderSourceRequest request)
        {
            var docLease = CacheLayer.GetRenderingObject<Presentation>(request, _exceptionReporting, _settings);
            using (docLease)
                return TimeLimitJob.ExecuteWithTimeLimit(_settings.AsposeInfoTimeLimit, docLease, () =>
                {
                    var doc = docLease.Target;
                    return doc.Slides.Count;
                });
        }

        /// <summary>
        /// Converts the whole presentation: "xps" and "txt" are matched in any case, and every
        /// other fileType, unknown ones included, produces PDF.
        /// </summary>
        public Stream ConvertToFileTypeFromPPT(RenderSourceRequest request, string fileType)
        {
            var presLease = CacheLayer.GetRenderingObject<Presentation>(request, _exceptionReporting, _settings);
            using (presLease)
                return TimeLimitJob.ExecuteWithTimeLimit(_settings.AsposeConvertTimeLimit, presLease, () =>
                {
                    var pres = presLease.Target;
                    var outputStream = new MemoryStream();
                    switch (fileType.ToLower())
                    {
                        case "xps":
                            pres.Save(outputStream, Aspose.Slides.Export.SaveFormat.Xps);
                            break;
                        case "txt":
                            ExtractContent(pres, outputStream);
                            break;
                        default:
                            pres.Save(outputStream, Aspose.Slides.Export.SaveFormat.Pdf);
                            break;
                    }
                    // Rewinding lets the caller read the output from its start.
                    outputStream.Position = 0;
                    return outputStream;
                });
        }

        /// <summary>
        /// Writes all text as lines, slide by slide: on-slide text, then notes text, then comments
        /// as "Author : Text". The writer uses leaveOpen true, so disposing it flushes into ms
        /// without closing it and the caller can still rewind and return the stream.
        /// </summary>
        private static void ExtractContent(Presentation pres, MemoryStream ms)
        {
            using (TextWriter tw = new StreamWriter(ms, System.Text.Encoding.UTF8, 2048, true))
            {
                foreach (ISlide sld in pres.Slides)
                {
                    GetOnSlideText(sld, tw);

                    // Slides without a notes slide are skipped; the null-conditional checks cover
                    // a missing manager as well as a missing notes slide.
                    if (sld?.NotesSlideManager?.NotesSlide != null)
                    {
                        foreach (IShape shp in sld.NotesSlideManager.NotesSlide.Shapes)
                            ExtractTextFromShape(tw, shp);
                    }

                    // Passing null asks Aspose for comments by every author.
                    if (sld.GetSlideComments(null)!=null)
                    {
                        foreach (IComment comment in sld.GetSlideComments(null))
                        {
                            tw.WriteLine(comment.Author.Name + " : " + comment.Text);
                        }
                    }
                }
            }
        }

        private static void GetOnSlideText(ISlide sld, TextWriter tw)
        {
            foreach (IShape shp in sld.Shapes)
                ExtractTextFromShape(tw, shp);
        }

        private static void ExtractTextFromShape(TextWriter tw, IShape shp)
        {
            IParagraphCollection paras = GetParasFromShape(shp);
            if (paras != null)
                foreach (IParagraph para in paras)
                    tw.WriteLine(para.Text);
        }

        /// <summary>
        /// Only auto shapes with a text frame yield paragraphs; pictures, tables, groups and other
        /// shape types return null and add no text.
        /// </summary>
        private static IParagraphCollection GetParasFromShape(IShape shp)
        {
            var autoShp = shp as IAutoShape;
            if (autoShp != null)
            {
                ITextFrame txtFrame = (shp as IAutoShape).TextFrame;
                if (txtFrame != null)
                    return txtFrame.Paragraphs;
            }

            return null;
        }

        /// <summary>
        /// Produces a stand-alone HTML document for one 1-based slide, using the same blank-slide
        /// clone as the Aspose PDF path, under the render time limit.
        /// </summary>
        public override Stream GetHtml(int pageNum)
        {
            var presLease = CacheLayer.GetRenderingObject<Presentation>(_request, _exceptionReporting, _settings);
            using (presLease)
                return TimeLimitJob.ExecuteWithTimeLimit(_settings.AsposeRenderTimeLimit, presLease, () =>
                {
                    var pres = presLease.Target;

                    //now processing slide by index
                    var p2 = new Presentation();
                    var slide1 = pres.Slides[pageNum - 1];
                    p2.Slides.AddClone(slide1);
                    p2.Slides.RemoveAt(0);

                    var outputStream = new MemoryStream();

                    p2.Save(outputStream, SaveFormat.Html, new HtmlOptions { HtmlFormatter = HtmlFormatter.CreateDocumentFormatter("", false) });

                    outputStream.Position = 0;
                    return outputStream;
                });
        }

        /// <summary>
        /// Scores per-page output formats: PNG and JPEG score highest at 8, and any unlisted MIME
        /// type gets -1. Matching is exact and case-sensitive.
        /// </summary>
        public override int GetRatingForOutputFormatSinglePages(string mimeType)
        {
            switch (mimeType)
            {
                case "application/pdf":
                    return 5;
                case "image/png":
                case "image/jpeg":
                    return 8;
                case "text/html":
                    return 7;
                case "image/svg+xml":
                    return 6;
            }

            return -1;
        }

        /// <summary>
        /// Whole-document scores: PDF 5, plain text 1, and -1 for every other MIME type.
        /// </summary>
        public override int GetRatingForOutputFormatWholeDocument(string mimeType)
        {
            switch (mimeType)
            {
                case "application/pdf":
                    return 5;
                case "text/plain":
                    return 1;
            }

            return -1;
        }
    }
}
