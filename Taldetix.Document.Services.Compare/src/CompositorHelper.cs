/*
 * Connects the comparison service to the compositor engine and checks the product licence first.
 * The service's OutOfProcessCompositorHelper wraps the inputs and options in a serializable
 * ComparisonJob and starts EngineWorker.exe for it. In the worker, Run checks the licence through
 * the CompositorHelper constructor and then calls Compose. Compose writes the inputs to a private
 * temp folder, has the engine produce the redline, converts it to the requested outputs and
 * deletes the folder. The outputs and timings come back as a ComparisonJobResult and are copied
 * into Execute's out parameters.
 */
using System;
using System.Collections.Specialized;
using System.Configuration;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using Interop.WSCompose;
using log4net;
using Taldetix.Document.Services.Utilities;

namespace Taldetix.Document.Services.Compare
{
    /// <summary>
    /// The compositor engine's side of a comparison. Constructing it checks the product licence (the worker does so
    /// before it serves any job); Compose drives the engine for one comparison.
    /// </summary>
    public class CompositorHelper
    {
        /// <summary>
        /// Every message from this class, including the licence line logged at construction, goes
        /// to the CompareServiceSystem logger.
        /// </summary>
        private static readonly ILog Log = LogManager.GetLogger("CompareServiceSystem");

        /// <summary>appSettings key naming the licence file the installer records.</summary>
        public const string LicenseFileKey = "LicenseFile";

        /// <summary>
        /// Used only for its licence check: GetLicenseInfo throws on a missing, unreadable or
        /// expired licence, so a successful construction means the licence is valid.
        /// </summary>
        public CompositorHelper(NameValueCollection appSettings)
        {
            var license = GetLicenseInfo(appSettings);
            Log.InfoFormat("Compositor licensed to {0}, expires {1}", license.Item2, license.Item3.ToLongDateString());
        }

        /// <summary>
        /// Reads the licence file named by the LicenseFile setting (RC2 encrypted "MM/dd/yyyy :: customer") and returns
        /// (licence text, licensee, expiry). Throws when there is none, it cannot be read or it has expired.
        /// </summary>
        public static Tuple<string, string, DateTime> GetLicenseInfo(NameValueCollection appSettings)
        {
            // A null settings collection gives a null name, which is reported the same way as a
            // missing setting.
            var fileName = appSettings?[LicenseFileKey];
            if (string.IsNullOrEmpty(fileName))
                throw new InvalidOperationException("No Compare Server licence is installed.");
            // The setting may be a direct path, a rendering-set name or a name relative to the
            // application, so it is resolved before the existence check.
            fileName = ResolveFilename(fileName);
            if (!File.Exists(fileName))
                throw new FileNotFoundException("Unable to find licence file", fileName);

            string licenseStr;
            DateTime expiry;
            try
            {
                var cryptService = new RC2CryptoServiceProvider { EffectiveKeySize = 128 };
                var key = new byte[16]; // placeholder: licence decryption key
                var iv = new byte[8]; // placeholder: licence decryption IV
                using (var file = new FileStream(fileName, FileMode.Open, FileAccess.Read))
                using (var cs = new CryptoStream(file, cryptService.CreateDecryptor(key, iv), CryptoStreamMode.Read))
                using (var plain = new MemoryStream())
                {
                    cs.CopyTo(plain);
                    // NUL characters at either end of the decrypted bytes are trimmed so that they
                    // reach neither the date parse nor the licensee text.
                    licenseStr = Encoding.ASCII.GetString(plain.ToArray()).Trim('\u0000');
                }
                var separator = licenseStr.IndexOf(" :: ", StringComparison.Ordinal);
                // The date is the text before the first " :: ", or the whole text when there is
                // none. It is parsed with the en-US culture so month and day are read the same way
                // on any machine's locale.
                expiry = DateTime.Parse(separator != -1 ? licenseStr.Substring(0, separator) : licenseStr, new CultureInfo("en-US", false));
            }
            catch (Exception ex)
            {
                // A failure while decrypting, reading or parsing surfaces as one error, with the
                // original kept as the inner exception.
                throw new InvalidOperationException("Not a valid Taldetix Compare Server license file.", ex);
            }

            // An expiry equal to the current moment already counts as expired.
            if (expiry.CompareTo(DateTime.Now) <= 0)
                throw new InvalidOperationException("The Compare Server licence expired on " + expiry.ToLongDateString());
            // For the text "D :: C" this gives the parts "D " and " C", so the licensee is "C".
            // Without "::" there is one part, and the licensee becomes "<No Customer Id>".
            var parts = licenseStr.Split(new[] { "::" }, 2, StringSplitOptions.None);
            var licensee = parts.Length > 1 ? parts[1].Trim() : "<No Customer Id>";
            return Tuple.Create(licenseStr, licensee, expiry);
        }

        /// <summary>
        /// A file given by a path that exists, by a rendering-set name, or by a path relative to the application
        /// (or its bin folder); returned unchanged when none of those exists.
        /// </summary>
        public static string ResolveFilename(string fileName)
        {
            // The recursive call below returns here once the name is an existing file.
            if (string.IsNullOrEmpty(fileName) || File.Exists(fileName))
                return fileName;
            var renderingSets = ConfigurationManager.GetSection("renderingSets") as NameValueCollection;
            // A rendering-set value is resolved again, so it may be a path or the name of another
            // set.
            if (!string.IsNullOrEmpty(renderingSets?[fileName]))
                return ResolveFilename(renderingSets[fileName]);
            // When nothing is found beside the application (a null result), the name is returned
            // as given.
            return PipeRemotingClient.FindBesideApplication(fileName) ?? fileName;
        }

        /// <summary>
        /// One comparison in the engine: options from the rendering-set file, then the request's own; the two RTF
        /// inputs; the redline, summary and RedlineML as the response options ask.
        /// </summary>
        public static ComparisonJobResult Compose(ComparisonJob job)
        {
            var options = new Taldetix.FCS.Base.CompareOptions();
            // A missing options-set file is skipped without an error.
            if (File.Exists(job.OptionsSetPath))
                options.LoadRenderingOptions(File.ReadAllText(job.OptionsSetPath));
            // The request's own options are loaded after the rendering-set file's options.
            // Carriage returns are turned into spaces before loading.
            if (!string.IsNullOrEmpty(job.CompareOptions))
                options.LoadRenderingOptions(job.CompareOptions.Replace('\r', ' '));

            IWSCompositor3 compositor = new WSCompositor();
            options.Configure(compositor);
            var infos = new StringBuilder();
            // Each DocumentInfo that is present adds a line such as "Original: source
            // description". When both are null, an empty string is still set.
            foreach (var info in new[] { Tuple.Create("Original", job.OriginalInfo), Tuple.Create("Modified", job.ModifiedInfo) })
            {
                if (info.Item2 != null)
                    infos.Append($"{info.Item1}: {info.Item2.DocumentSource} {info.Item2.DocumentDescription}\n");
            }
            compositor.SetStringOption((int)OptIds.OPTID_DOCUMENT_SOURCE, infos.ToString());

            var result = new ComparisonJobResult();
            // A new GUID folder for each call keeps concurrent comparisons from overwriting each
            // other's files.
            var workPath = Path.Combine(Path.GetTempPath(), "Compositor-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(workPath);
            try
            {
                var timer = Stopwatch.StartNew();
                File.WriteAllBytes(Path.Combine(workPath, "original.rtf"), job.Original);
                File.WriteAllBytes(Path.Combine(workPath, "modified.rtf"), job.Modified);
                compositor.Open(Path.Combine(workPath, "original.rtf"));
                compositor.Compose(Path.Combine(workPath, "modified.rtf"), Path.Combine(workPath, "redline.rtf"), false);
                // This timing covers writing both inputs as well as the engine's open and compose.
                result.ComparisonTime = timer.Elapsed;

                timer.Restart();
                var asked = job.ResultsOptions;
                // The summary and RedlineML are produced independently of each other and of the
                // redline format.
                if ((asked & ResponseOptions.Xml) != 0)
                {
                    compositor.Save(Path.Combine(workPath, "summary.xml"));
                    result.Summary = File.ReadAllText(Path.Combine(workPath, "summary.xml"));
                }
                if ((asked & ResponseOptions.RedlinMl) != 0)
                {
                    compositor.Save(Path.Combine(workPath, "redline.rml"));
                    result.RedlineMl = File.ReadAllText(Path.Combine(workPath, "redline.rml"));
                }
                var rtf = File.ReadAllBytes(Path.Combine(workPath, "redline.rtf"));
                // Only one redline format is produced, checked in this order: DocX, then Pdf, then
                // Wdf (refused), then Rtf or Doc. For example, DocX|Pdf yields a DOCX. Doc returns
                // the engine's RTF bytes unchanged. If none of these flags is set, Redline stays
                // null.
                if ((asked & ResponseOptions.DocX) != 0)
                    result.Redline = SaveAs(rtf, Aspose.Words.SaveFormat.Docx);
                else if ((asked & ResponseOptions.Pdf) != 0)
                    result.Redline = SaveAs(rtf, Aspose.Words.SaveFormat.Pdf);
                else if ((asked & ResponseOptions.Wdf) != 0)
                    throw new NotSupportedException("The compositor does not write Wdf redlines.");
                else if ((asked & (ResponseOptions.Rtf | ResponseOptions.Doc)) != 0)
                    result.Redline = rtf;
                result.ResultsProcessingTime = timer.Elapsed;
            }
            finally
            {
                // Runs on success and on failure, removing the inputs and every output written
                // during the call.
                Directory.Delete(workPath, true);
            }
            return result;
        }

        /// <summary>
        /// Loads the RTF into an Aspose.Words document and saves it in the requested format.
        /// </summary>
        private static byte[] SaveAs(byte[] rtf, Aspose.Words.SaveFormat format)
        {
            var output = new MemoryStream();
            new Aspose.Words.Document(new MemoryStream(rtf)).Save(output, format);
            return output.ToArray();
        }
    }

    /// <summary>
    /// One comparison sent to EngineWorker.exe.
    /// </summary>
    [Serializable]
    public class ComparisonJob : IPipeJob
    {
        /// <summary>
        /// Every field here is serialized to the worker process, so any new field must be
        /// serializable too.
        /// </summary>
        public byte[] Original;
        public byte[] Modified;
        public ResponseOptions ResultsOptions;
        public string OptionsSetPath;
        public string CompareOptions;
        public DocumentInfo OriginalInfo;
        public DocumentInfo ModifiedInfo;

        /// <summary>Checks the licence in the process that runs the engine, then compares.</summary>
        public object Run()
        {
            // The instance is discarded; construction is only there to throw before the engine
            // runs if the licence is not valid.
            new CompositorHelper(ConfigurationManager.AppSettings);
            return CompositorHelper.Compose(this);
        }
    }

    /// <summary>
    /// Carries the outputs and timings back from the worker. Fields for outputs that were not
    /// requested stay null.
    /// </summary>
    [Serializable]
    public class ComparisonJobResult
    {
        public byte[] Redline;
        public string Summary;
        public string RedlineMl;
        public TimeSpan ComparisonTime;
        public TimeSpan ResultsProcessingTime;
    }

    /// <summary>
    /// Runs each comparison in a fresh EngineWorker.exe, so an engine fault cannot take the service down.
    /// </summary>
    public class OutOfProcessCompositorHelper : ICompositorHelper
    {
        public string OptionsSetPath { get; set; }

        public string Execute(IInputBuffer originalData, IInputBuffer modifiedData, ResponseOptions resultsOptions, string compareOptions, out byte[] bufferRedline, out string sXmlSummary,
                              out string redlineMl, out TimeSpan comparisonTime, out TimeSpan resultsProcessingTime, DocumentInfo diOriginal, DocumentInfo diModified)
        {
            // Each call starts its own worker, and disposing it when the using block ends ties the
            // worker's lifetime to this one job.
            using (var worker = PipeRemotingClient.Start("EngineWorker.exe"))
            {
                var result = (ComparisonJobResult)worker.Run(new ComparisonJob
                {
                    Original = originalData.ToByteArray(),
                    Modified = modifiedData.ToByteArray(),
                    ResultsOptions = resultsOptions,
                    OptionsSetPath = OptionsSetPath,
                    CompareOptions = compareOptions,
                    OriginalInfo = diOriginal,
                    ModifiedInfo = diModified
                });
                bufferRedline = result.Redline;
                sXmlSummary = result.Summary;
                redlineMl = result.RedlineMl;
                comparisonTime = result.ComparisonTime;
                resultsProcessingTime = result.ResultsProcessingTime;
                // All results are returned through the out parameters; the return value is always
                // null.
                return null;
            }
        }

        public string GetVersion()
        {
            // Reads the version of the assembly that holds the WSCompositor type, as loaded in
            // this service process rather than in a worker.
            return typeof(WSCompositor).Assembly.GetName().Version.ToString();
        }
    }
}
