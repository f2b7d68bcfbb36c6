/*
 * Converts comparison results to and from what is sent over the wire. Each ResponseFormat maps to
 * a MIME type and a redline file extension. ZipComparisonResults packs the RedlineML text and the
 * redline bytes into a zip, naming the redline entry from GetRedlineExtension, and
 * UnzipComparisonResults reads the same entry names back. RedlineML is written and read as UTF-16,
 * so both directions must keep Encoding.Unicode. FixRenderingOptions adds a section header to bare
 * key=value rendering options.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Web.Configuration;
using Taldetix.Document.Services.Compare;
using static Taldetix.Document.Services.Compare.Comparer;
using CompareResults = Taldetix.Document.Services.Compare.CompareResults;

namespace CompareProxy
{
    public class CompareProxyUtils
    {
        /// <summary>
        /// Combined RedlineMl formats return the zip type because their response is the archive
        /// built by ZipComparisonResults; Doc and DocX share one type, and any format without a
        /// case here throws ArgumentOutOfRangeException.
        /// </summary>
        public static string MimeTypeFromOutputFormat(ResponseFormat resultFormat)
        {
            switch (resultFormat)
            {
                case ResponseFormat.Rtf:
                    return "application/rtf";

                case ResponseFormat.Wdf:
                    return "application/octet-stream";

                case ResponseFormat.Doc:
                    return "application/msword";

                case ResponseFormat.DocX:
                    return "application/msword";

                case ResponseFormat.Pdf:
                    return "application/pdf";

                case ResponseFormat.RedlineMl:
                    return "text/xml";

                case ResponseFormat.RedlineMlAndRtf:
                case ResponseFormat.RedlineMlAndDoc:
                case ResponseFormat.RedlineMlAndDocX:
                case ResponseFormat.RedlineMlAndPdf:
                    return "application/zip";
            }
            throw new ArgumentOutOfRangeException("resultFormat");
        }

        /// <summary>
        /// Cope with a suppliked rendering options of
        /// 
        /// format=1
        /// 
        /// </summary>
        public static string FixRenderingOptions(string renderingOptions)
        {
            // Blank lines are dropped, so the checks see only real lines; empty input yields no
            // lines, fails both tests and comes back unchanged before lines[0] is read.
            var lines = renderingOptions.Split(new[] {'\r', '\n'}, StringSplitOptions.RemoveEmptyEntries);

            // Example: "format=1" is one line holding '=', so it becomes "[Document
            // Rendering]\r\nformat=1"; a single line without '=' is left alone.
            if(lines.Length > 1 || lines.Any(x => x.Contains('=')))
            {
                // The line is trimmed, so an indented header still counts and options that already
                // start with the section are not given a second one.
                if(lines[0].Trim() != "[Document Rendering]")
                    renderingOptions = "[Document Rendering]\r\n" + renderingOptions;
            }

            return renderingOptions;
        }

        /// <summary>
        /// Combines the redline and redlineml values into a single zip as a memory stream
        /// </summary>
        public static MemoryStream ZipComparisonResults(CompareResults results, ResponseFormat resultFormat)
        {
            var memoryStream = new MemoryStream();

            // leaveOpen is true because the zip writes its directory only when the archive is
            // disposed, and the memory stream must outlive that to be returned to the caller, who
            // then owns it.
            using (var archive = new ZipArchive(memoryStream, ZipArchiveMode.Create, true))
            {
                // A null or empty RedlineML string adds no entry, so the archive then holds only
                // the redline.
                if(!string.IsNullOrEmpty(results.RedlineMl))
                {
                    var zipArchiveEntry = archive.CreateEntry("RedlineML.xml");
                    using (var entryStream = zipArchiveEntry.Open())
                        StringIntoStream(results.RedlineMl, entryStream);
                }
                if(results.Redline != null)
                {
                    // The entry name follows the format, so RedlineMlAndPdf gives "Redline.pdf",
                    // which is the name UnzipComparisonResults builds from its extension argument.
                    var zipArchiveEntry = archive.CreateEntry("Redline." + GetRedlineExtension(resultFormat));
                    using (var entryStream = zipArchiveEntry.Open())
                    {
                        entryStream.Write(results.Redline, 0, results.Redline.Length);
                    }
                }
            }

            // The stream is rewound after the archive is disposed, so the caller reads the
            // finished zip from its first byte.
            memoryStream.Position = 0;

            return memoryStream;
        }

        

        /// <summary>
        /// Extracts the components of a comparison from a zip file and combines them into a CompareResults structure
        /// </summary>
        /// <param name="zipFile">The zipFile</param>
        /// <param name="redlineExtension">The redline filename without its leading "Redline."</param>
        /// <returns></returns>
        public static CompareResults UnzipComparisonResults(Stream zipFile, string redlineExtension)
        {
            var returnResults = new CompareResults(new ExecuteInfo());
            // The archive is opened without leaveOpen, so disposing it also disposes zipFile.
            using (var archive = new ZipArchive(zipFile,ZipArchiveMode.Read))
            {
                // The extension is trimmed, so " docx " finds "Redline.docx"; GetEntry returns
                // null for a missing name, and the Open below then throws, so both entries must
                // exist.
                var e1 = archive.GetEntry(string.Format("Redline.{0}", redlineExtension.Trim()));
                using(var streamEntry = e1.Open())
                using (var memoryStream = new MemoryStream())
                {
                    streamEntry.CopyTo(memoryStream);
                    returnResults.Redline = memoryStream.ToArray();
                }

                var e2 = archive.GetEntry("RedlineML.xml");
                using (var streamEntry = e2.Open())
                using (var streamReader = new StreamReader(streamEntry, Encoding.Unicode))
                {
                    // Encoding.Unicode matches StringIntoStream, which wrote this entry as UTF-16.
                    returnResults.RedlineMl = streamReader.ReadToEnd();
                }
            }

            return returnResults;
        }
        /// <summary>
        /// A single format and its RedlineMl combination share an extension, so the redline entry
        /// gets the same name whichever of the two is requested.
        /// </summary>
        private static string GetRedlineExtension(ResponseFormat resultFormat)
        {
            switch (resultFormat)
            {
                case ResponseFormat.Rtf:
                case ResponseFormat.RedlineMlAndRtf:
                    return "rtf";
                case ResponseFormat.Xml:
                    return "xml";

                case ResponseFormat.Wdf:
                    return "wdf";

                case ResponseFormat.Doc:
                case ResponseFormat.RedlineMlAndDoc:
                    return "doc";

                case ResponseFormat.DocX:
                case ResponseFormat.RedlineMlAndDocX:
                    return "docx";

                case ResponseFormat.Pdf:
                case ResponseFormat.RedlineMlAndPdf:
                    return "pdf";

                default:
                    throw new ArgumentOutOfRangeException("resultFormat");
            }
        }

        /// <summary>
        /// Create a stream to add to the zip archive
        /// Write the string into the stream and flush the stream so it can be read by the zip archiver.
        /// </summary>
        static void StringIntoStream(string redlineMl, Stream ms)
        {
            // The writer is not disposed, because disposing it would also close the entry stream
            // that the caller's using block owns.
            var streamWriter = new StreamWriter(ms, Encoding.Unicode);
            streamWriter.Write(redlineMl);
            streamWriter.Flush();
        }

    }
}
