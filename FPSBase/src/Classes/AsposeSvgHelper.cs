using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using Aspose.Cells;
using Aspose.Cells.Rendering;
using Aspose.Slides.Export;
using Aspose.Words.Saving;
using FPSBase.Classes.Conversion;
using FPSBase.Classes.RenderCaching;
using FPSBase.Interfaces;

namespace FPSBase.Classes
{
    /// <summary>
    /// Renders single pages to SVG. The Words and Cells output is rewritten so that it scales to
    /// its container.
    /// </summary>
    public class AsposeSvgHelper
    {
        /// <summary>
        /// Renders a specified page of a Workbook using Aspose.Cells and returns the content as a stream of SVG source code
        /// </summary>
        /// <param name="request">The source document and name</param>
        /// <param name="exceptionReporting"></param>
        /// <param name="pageNumber">The page in the output document to grab, numbered from one</param>
        /// <returns>A stream of SVG source code</returns>
        public static Stream ExtractSvgFromXLSX(RenderSourceRequest request, IReportForbiddenException exceptionReporting, ISettings settings, int pageNumber)
        {
            // The lease holds a lock on the shared workbook until it is disposed, so saves of the
            // same cached object never run at the same time.
            var wbLease = CacheLayer.GetRenderingObject<Workbook>(request, exceptionReporting, settings);

            // Each sheet is one page: pageNumber 1 maps to SheetIndex 0, and OnePagePerSheet keeps
            // a whole sheet on a single SVG page.
            var saveOptions = new Aspose.Cells.SvgSaveOptions { SheetIndex = pageNumber - 1 };
            saveOptions.ImageOrPrintOptions.OnePagePerSheet = true;
            var ms = new MemoryStream();
            using (wbLease)
            {
                Workbook wb = wbLease.Target;
                wb.Save(ms, saveOptions);
            }

            // Post-processing runs after the lease is released, so the lock is held only while
            // saving.
            ms = PostProcessSvg(ms);

            return ms;
        }

        /// <summary>
        /// Renders a specified page of a Document using Aspose.Words and returns the content as a stream of SVG source code
        /// </summary>
        /// <param name="request">The source document and name</param>
        /// <param name="exceptionReporting"></param>
        /// <param name="settings"></param>
        /// <param name="pageNumber">The page in the output document to grab, numbered from one</param>
        /// <returns>A stream of SVG source code</returns>

        public static Stream ExtractSvgFromDOCX(RenderSourceRequest request, IReportForbiddenException exceptionReporting, ISettings settings, int pageNumber)
        {
            var docLease = CacheLayer.GetRenderingObject<Aspose.Words.Document>(request, exceptionReporting, settings);

            var saveOptions = new Aspose.Words.Saving.SvgSaveOptions();
            // The page number counts from one, while PageIndex counts from zero.
            saveOptions.PageIndex = pageNumber - 1;
            saveOptions.PageCount = 1;
            saveOptions.JpegQuality = 50; 
            saveOptions.ExportEmbeddedImages = true;
            // Text is kept as text that uses fonts on the viewing machine, which keeps the output
            // small. How it looks depends on the client's fonts.
            saveOptions.TextOutputMode = SvgTextOutputMode.UseTargetMachineFonts;

            var ms = new MemoryStream();

            using (docLease)
            {
                Aspose.Words.Document doc = docLease.Target;
                doc.Save(ms, saveOptions);
            }

            ms = PostProcessSvg(ms);

            return ms;
        }

        /// <summary>
        /// Renders a specified page of a Presentation using Aspose.Slides and returns the content as a stream of SVG source code
        /// </summary>
        /// <param name="request">The source document and name</param>
        /// <param name="exceptionReporting"></param>
        /// <param name="settings"></param>
        /// <param name="pageNumber">The page in the output document to grab, numbered from one</param>
        /// <returns>A stream of SVG source code</returns>
        public static Stream ExtractSvgFromPPT(RenderSourceRequest request, IReportForbiddenException exceptionReporting, ISettings settings, int pageNumber)
        {
            var presentationLease = CacheLayer.GetRenderingObject<Aspose.Slides.Presentation>(request, exceptionReporting, settings);
            var memStream = new MemoryStream();

            using (presentationLease)
            {
                Aspose.Slides.Presentation presentation = presentationLease.Target;

                //grab the page we want
                var slide = presentation.GetSlideByPosition(pageNumber);
                var options = new Aspose.Slides.SVGOptions { JpegQuality = 40, MetafileRasterizationDpi = 72, VectorizeText = false };
                // Slides output skips PostProcessSvg, so it keeps its original width and height.
                slide.SaveToSVG(memStream, options);

                // The stream is returned positioned at its end, not rewound, unlike the other two
                // methods whose post-processing returns a rewritten stream. The lease is still
                // released on return.
                return memStream;
            }
        }

        private static readonly char[] Units = "ptxmcinem%".ToCharArray();

        /// <summary>
        /// Copies the SVG node by node and rewrites only the svg start element. Any fixed width and
        /// height become 100%, and the original size moves into a viewBox, so the image scales
        /// while keeping its proportions.
        /// </summary>
        private static MemoryStream PostProcessSvg(MemoryStream src)
        {
            src.Position = 0; 
           
            var destination = new MemoryStream();
            // DTDs are ignored, so external definitions are never fetched while parsing.
            var xr = XmlReader.Create(src, new XmlReaderSettings{DtdProcessing = DtdProcessing.Ignore});
            var xw = XmlWriter.Create(destination);
            while (xr.Read())
            {
                if (xr.NodeType != XmlNodeType.XmlDeclaration && xr.IsStartElement("svg"))
                {
                    // Write the object so that we can get back to what the original XML looked like
                    string ns = xr.NamespaceURI;
                    Dictionary<string, string> attributes = new Dictionary<string, string>();
                    xw.WriteStartElement("svg", ns);
                    while (xr.MoveToNextAttribute())
                    {
                        // Ignore empty ones
                        if (xr.Name == "xmlns")
                        {
                            // The namespace is already written by WriteStartElement, so writing
                            // xmlns again would duplicate it.
                            continue;
                        }

                        //These one have to be kept intact
                        if (xr.Name.StartsWith("xmlns:"))
                        {
                            xw.WriteAttributeString(xr.LocalName, xr.NamespaceURI, xr.Value);
                        }
                        else
                        {

                            // Add throws if the same attribute name appears twice.
                            attributes.Add(xr.Name, xr.Value);
                        }
                    }
                    //Add custom width and height to svg as thesse are reference when Image objects is requested.
                    //It is required by cutting lib that is used on the client side.
                    //It should always of predifined size
                    if (attributes.ContainsKey("width") && attributes.ContainsKey("height"))
                    {
                        string originalWidth = attributes["width"];
                        string originalHeight = attributes["height"];

                        attributes["width"] = "100%";
                        attributes["height"] = "100%";
                        if (attributes.ContainsKey("viewBox"))
                        {
                            attributes.Remove("viewBox");
                        }

                        // The viewBox is built only when both width and height exist. For example,
                        // width 595pt and height 842pt give "0 0 595 842": units are dropped.
                        attributes.Add("viewBox", "0 0 " + originalWidth.TrimEnd(Units) + " " + originalHeight.TrimEnd(Units));
                    }

                    //Write all other attributes
                    foreach (var pair in attributes)
                    {
                        xw.WriteAttributeString(pair.Key, pair.Value);
                    }

                }
                else
                {
                    WriteShallowNode(xr, xw);
                }
            }
            // The result is flushed but not rewound, and the reader and writer are not disposed.
            xw.Flush();

            return destination;
        }

        /// <summary>
        /// Copies only the current node and leaves descendants to later Read calls. Because the end
        /// of an element is written separately, the output keeps the same nesting.
        /// </summary>
        private static void WriteShallowNode(XmlReader reader, XmlWriter writer)
        {
            //http://msdn.microsoft.com/en-us/library/system.xml.xmlwriter.writenode(v=vs.110).aspx
            if (reader == null)
            {
                throw new ArgumentNullException("reader");
            }
            if (writer == null)
            {
                throw new ArgumentNullException("writer");
            }
            switch (reader.NodeType)
            {
                case XmlNodeType.Element:
                    writer.WriteStartElement(reader.Prefix, reader.LocalName, reader.NamespaceURI);
                    writer.WriteAttributes(reader, true);
                    // An empty element produces no EndElement node, so it has to be closed here.
                    if (reader.IsEmptyElement)
                    {
                        writer.WriteEndElement();
                    }
                    break;

                case XmlNodeType.Text:
                    writer.WriteString(reader.Value);
                    break;

                case XmlNodeType.Whitespace:
                case XmlNodeType.SignificantWhitespace:
                    writer.WriteWhitespace(reader.Value);
                    break;

                case XmlNodeType.CDATA:
                    writer.WriteCData(reader.Value);
                    break;

                case XmlNodeType.EntityReference:
                    writer.WriteEntityRef(reader.Name);
                    break;

                case XmlNodeType.XmlDeclaration:
                case XmlNodeType.ProcessingInstruction:
                    // The XML declaration is copied as a processing instruction, because the
                    // writer has no separate call for it.
                    writer.WriteProcessingInstruction(reader.Name, reader.Value);
                    break;

                case XmlNodeType.DocumentType:
                    writer.WriteDocType(reader.Name, reader.GetAttribute("PUBLIC"), reader.GetAttribute("SYSTEM"), reader.Value);
                    break;

                case XmlNodeType.Comment:
                    writer.WriteComment(reader.Value);
                    break;

                case XmlNodeType.EndElement:
                    writer.WriteFullEndElement();
                    break;
            }
        }
    }
}
