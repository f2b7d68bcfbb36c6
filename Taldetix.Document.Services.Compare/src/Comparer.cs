/*
 * Runs a document comparison service. Each entry point accepts a pair of documents in one of three
 * forms (raw byte arrays, a parameter object, or buffers uploaded in chunks), and all of them
 * funnel into ExecuteInternal. ExecuteInternal validates the inputs, picks a rendering options
 * file, converts both documents to a compare-compatible format, runs the compositor helper and
 * gathers timings and outputs in an ExecuteInfo for auditing and analytics. Because the service
 * keeps one instance per session, the chunk store, the chosen options set and the comparer id
 * persist across that client's calls. Chunked use needs InitialiseFile, then AppendFile in byte
 * order, then Compare or CompareEx, then ReleaseFile or ReleaseAll.
 */
namespace Taldetix.Document.Services.Compare
{
    using System;
    using Aspose.Words;
    using System.Collections.Generic;
    using System.IO;
    using System.Reflection;
    using System.Linq;
    using System.ServiceModel;
    using System.Threading;
    using Compositor;
    using log4net;
    using System.ServiceModel.Activation;
    using System.Xml;
    using FCS.Base;
    using System.Collections.Specialized;
    using System.Configuration;
    using Taldetix.Document.Services.Utilities;
    using System.Web.Script.Serialization;

    /// <summary>
    /// Controls the comparison engine
    /// </summary>
    [ServiceBehavior(Namespace = "http://taldetix.com/compareservices/1.1/comparewebservice/", InstanceContextMode = InstanceContextMode.PerSession)]
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    public partial class Comparer : IComparer, IComparerInfo, IComparerChunked, IComparerQueued, ILegacyComparer
    {
        /// <summary>
        /// Holds the chunk-uploaded files for this session instance, keyed by the Guid returned
        /// from InitialiseFile.
        /// </summary>
        private readonly ChunkedDataStore chunkedDataStore; 
        /// <summary>
        /// Generated once per instance. It tags log lines and names the troubleshooting folder, so
        /// every comparison in one session writes to the same folder.
        /// </summary>
        private Guid _comparerId = Guid.NewGuid();
        /// <summary>
        /// Written only by Authenticate; no other shown member reads it.
        /// </summary>
        private bool _bAuthenticated;
        /// <summary>
        /// Name of a "renderingSets" entry chosen through SetOptionsSet. Empty means
        /// ResolveOptionsSetPath falls back to the "DefaultSet" app setting.
        /// </summary>
        private string _sOptionsSet = "";

        private string ComparerId
        {
            get { return _comparerId.ToString(); }
        }

        /// <summary>
        /// A non-empty value makes each input conversion build a FailureStore that persists the
        /// documents if conversion throws.
        /// </summary>
        public string KeepFailedDocumentsPath { get; set; }

        private bool StoreDocumentsOnFailure
        {
            get { return !String.IsNullOrEmpty(KeepFailedDocumentsPath); }
        }

        /// <summary>
        /// Runs once from the static constructor, so the Aspose license is applied before any
        /// instance handles a document.
        /// </summary>
        private static void ApplyAsposeLicense()
        { 
            var license = new License();
            license.SetLicense(@"Aspose.Total.lic");
        }

        public static readonly ILog Log;
        public static readonly ILog AuditLog; 
        public static readonly ILog HostLog;

        /// <summary>
        /// Replaced on each conversion call while StoreDocumentsOnFailure holds. It collects the
        /// raw and converted bytes so that Persist can save them alongside the exception.
        /// </summary>
        private FailureStoreContext _failureStore;

        /// <summary>
        /// Runs once per AppDomain before the first Comparer is used, so every instance shares the
        /// three loggers and the license setup.
        /// </summary>
        static Comparer()
        {
            // Note that log4net is configured with a watcher - any changes to the config file will adjust logging accordingly
            Log = LogManager.GetLogger("CompareServiceSystem");
            AuditLog = LogManager.GetLogger("CompareServiceAudit");
            HostLog = LogManager.GetLogger("CompareServiceHost"); 
            ApplyAsposeLicense();
        }

        /// <summary>
        /// Does nothing, so any chunk buffers stay in the store until ReleaseFile or ReleaseAll
        /// removes them.
        /// </summary>
        public void Close()
        {
        }

        public Comparer()
        {
            // An initial capacity of 2 fits the usual original and modified pair; more files
            // simply grow the dictionary.
            chunkedDataStore = new ChunkedDataStore(2);
        }

        /// <summary>
        /// Accepts any realm, user and password. The flag is set to true before logging, so the log
        /// always reads "Passed" unless logging itself throws.
        /// </summary>
        public bool Authenticate(string sRealm, string sUser, string sPassword)
        {
            try
            {
                _bAuthenticated = true;
                Log.InfoFormat("Authenticate: {0}", _bAuthenticated ? "Passed" : "Failed");

                return _bAuthenticated;
            }
            catch (Exception ex)
            {
                Log.Error("Authenticate Exception", ex);
                return false;
            }
        }

        /// <summary>
        /// Wraps both arrays in buffers and uses the default options resolution. A null or empty
        /// array is rejected by ValidateInput inside ExecuteInternal.
        /// </summary>
        public CompareResults Execute(byte[] originalData, byte[] modifiedData, ResponseOptions responseOption, string compareOptions)
        {
            var executeInfo =  ExecuteInternal(new ByteArrayInputBuffer(originalData), new ByteArrayInputBuffer(modifiedData), responseOption, compareOptions);

            return new CompareResults(executeInfo);
        }

        /// <summary>
        /// Same path as Execute, but it also passes the per-document info and the options-set name,
        /// which can select a server-side rendering set.
        /// </summary>
        public CompareResults ExecuteEx(ExecuteParams execParams)
        {
            if(execParams != null)
            {
                var executeInfo = ExecuteInternal(new ByteArrayInputBuffer(execParams.Original),
                   new ByteArrayInputBuffer(execParams.Modified), execParams.ResponseOption,
                       execParams.CompareOptions, execParams.OriginalDocumentInfo, execParams.ModifiedDocumentInfo, execParams.CompareOptionInfo);

                return new CompareResults(executeInfo);
            }
            throw new ArgumentNullException("execParams", "ExecuteEx parameter cannot be null");
        }

        /// <summary>
        /// Compares the embedded sample pair with empty options, so the options text is read from
        /// the resolved options file. This exercises licensing, conversion and the compositor end
        /// to end.
        /// </summary>
        public CompareResults Ping()
        {
            Log.Info("Inside Ping");
            var executeInfo = ExecuteInternal(new ByteArrayInputBuffer(Properties.Resources.Original), new ByteArrayInputBuffer(Properties.Resources.Modified), ResponseOptions.Rtf, "");

            return new CompareResults(executeInfo);
        }

        #region IComparerInfo Members

        public string GetVersion()
        {
            var version = Assembly.GetExecutingAssembly().GetName().Version;

            return version.Major + "." + version.Minor + "." + version.Build + "." + version.Revision;
        }

        public string GetCompositorVersion()
        {
            var compositorHelper = CreateCompositorHelper();
            return compositorHelper.GetVersion();
        }

        /// <summary>
        /// Each call creates a new helper, so GetCompositorVersion and every ExecuteInternal call
        /// use their own instance.
        /// </summary>
        private static ICompositorHelper CreateCompositorHelper()
        {
            return new OutOfProcessCompositorHelper();
        }

        public string GetOptionsSet()
        {
            return _sOptionsSet;
        }

        /// <summary>
        /// Stores the name only when "renderingSets" maps it to an existing file. An unknown name
        /// gives a null path, File.Exists returns false, and the previous set stays in force.
        /// </summary>
        public bool SetOptionsSet(string sOptionsSet)
        {
            NameValueCollection appSettings = ConfigurationManager.GetSection("renderingSets") as NameValueCollection;
            if (appSettings == null)
            {
                return false;
            }

            if (File.Exists(appSettings[sOptionsSet]))
            {
                _sOptionsSet = sOptionsSet;
                return true;
            }
            else
                return false;
        }

        #endregion

        public string GetInstallationId()
        {
            return DefaultEventProperties.GetOrCreateUserId();
        }

        /// <summary>
        /// True only when the name is non-blank and its "renderingSets" entry points to an existing
        /// file. ResolveOptionsSetPath uses this to let a per-request name override the session's
        /// set.
        /// </summary>
        private static bool IsServerSideOptionSet(string sOptionsSet)
        { 
            if(string.IsNullOrWhiteSpace(sOptionsSet))
                return false;
             
            NameValueCollection appSettings = ConfigurationManager.GetSection("renderingSets") as NameValueCollection;
            if (appSettings == null)
            {
                return false;
            }

            return File.Exists(appSettings[sOptionsSet]);
        }

        /// <summary>
        /// Both buffers are passed by ref because a converted document replaces the caller's
        /// buffer. ExecuteInternal then compares the converted bytes and not the uploaded ones.
        /// </summary>
        private void ConvertFilesToCompareCompatibleFormat(ref IInputBuffer originalData, ref IInputBuffer modifiedData, ExecuteInfo executeInfo, ConversionFlags flags)
        {
            // The store is rebuilt on each call so that it holds this request's raw inputs before
            // any conversion runs.
            if(StoreDocumentsOnFailure)
                _failureStore = new FailureStoreContext(KeepFailedDocumentsPath)
                                {
                                    OriginalDoc = originalData,
                                    ModifiedDoc = modifiedData
                                };

            Log.InfoFormat("Thread Mode in ConvertFilesToCompareCompatibleFormat is {0}", Thread.CurrentThread.GetApartmentState());
            var startTime = DateTime.Now;
            // The below initialization is not required as timespan for each file is reset after each conversion
            executeInfo.OriginalConversionTime = new TimeSpan(0);
            executeInfo.OriginalPreProcessingTime = new TimeSpan(0);
            executeInfo.ModifiedConversionTime = new TimeSpan(0);
            executeInfo.ModifiedPreProcessingTime = new TimeSpan(0);

            // Marks the stage so that a failure during conversion is reported as "InputConversion"
            // in the audit and analytics events.
            executeInfo.FailureStage = "InputConversion";
            // The app setting must read "true" in any letter case; a missing or other value gives
            // false.
            var bPostProcessConvertedFormats = IsTrueForProperty("PostProcessConvertedFormats");

            // The list always holds exactly one Original and one Modified entry. RtfConversion
            // updates these entries in place, and the loop below reads the results back by role.
            List<ConversionData> conversionData = new List<ConversionData>(){new ConversionData(){Data = originalData.ToByteArray(), DataType = FileRole.Original},
                 new ConversionData(){Data = modifiedData.ToByteArray(), DataType =  FileRole.Modified}};


                try
                {
                    RtfConversion.ConvertToCompareCompatibleFormat(conversionData, bPostProcessConvertedFormats, flags);

                    bool isConversionRequired = false;
                    // For each entry the source format is recorded first. Entries that need no
                    // conversion, or were not converted, keep the caller's buffer. Only converted
                    // ones swap in new bytes and record their conversion time.
                    foreach (ConversionData data in conversionData)
                    {
                        switch (data.DataType)
                        {
                            case Taldetix.Document.Services.Utilities.FileRole.Original:
                                executeInfo.OriginalSourceFormat = data.OriginalFileType;
                                break;
                            case Taldetix.Document.Services.Utilities.FileRole.Modified:
                                executeInfo.ModifiedSourceFormat = data.OriginalFileType;
                                break;
                            default:
                                // Reached only if an entry carries a role other than Original or
                                // Modified.
                                throw new ArgumentOutOfRangeException();
                        }

                        // A file that already suits comparison leaves isConversionRequired
                        // unchanged and keeps its buffer.
                        if (!data.RequireConversion)
                            continue;

                        isConversionRequired = true;

                        // A file that needed conversion but came back unconverted still counts
                        // toward "conversion was required", yet keeps its original buffer.
                        if (!data.IsConverted)
                            continue;

                        switch (data.DataType)
                        {
                            case Taldetix.Document.Services.Utilities.FileRole.Original:
                                originalData = new ByteArrayInputBuffer(data.Data);
                                // TimeTaken is in milliseconds, so a value of 1500 becomes a
                                // 1.5-second TimeSpan.
                                executeInfo.OriginalConversionTime = TimeSpan.FromMilliseconds((double)data.TimeTaken);
                                if (_failureStore != null)
                                    _failureStore.OriginalConverted = data.Data;
                                break;
                            case Taldetix.Document.Services.Utilities.FileRole.Modified:
                                modifiedData = new ByteArrayInputBuffer(data.Data);
                                executeInfo.ModifiedConversionTime = TimeSpan.FromMilliseconds((double)data.TimeTaken);
                                if (_failureStore != null)
                                    _failureStore.ModifiedConverted = data.Data;
                                break;
                        }
                    }
                    Log.InfoFormat("Completed Conversion check in {0}ms, conversion was {1}required", DateTime.Now.Subtract(startTime).TotalMilliseconds, isConversionRequired ? "" : "NOT ");
                }
                catch (Exception ex)
                {
                    // Saves the inputs and any converted bytes with the exception, then rethrows
                    // so that ExecuteInternal's catch still reports the failure.
                    if (_failureStore != null)
                        _failureStore.Persist(ex);
                    throw;
                }
        }

        /// <summary>
        /// Reads the setting once for the null check, once for the empty check and once for the
        /// comparison. "True" gives true, while "yes", "1" or a missing key give false.
        /// </summary>
        private static bool IsTrueForProperty(string propertyName)
        {
            bool value = false;
            if (ConfigurationManager.AppSettings[propertyName] != null)
            {
                if (!String.IsNullOrEmpty(ConfigurationManager.AppSettings[propertyName]))
                {
                    value = ConfigurationManager.AppSettings[propertyName].ToLower() == "true";
                }
            }

            return value;
        }

        /// <summary>
        /// Internal processing that performs both comparison and diagnostic reporting
        /// </summary>
        private ExecuteInfo ExecuteInternal(IInputBuffer originalData, IInputBuffer modifiedData, ResponseOptions resultsOptions, string compareOptions, DocumentInfo diOriginal = null, DocumentInfo diModified = null, string compareOptionInfo = null)
        {
            // Although this causes a double-lookup, we do it so we can perform a very early license test - this 
            // gives a chance for server instances to simply exit
            CompositorHelper.GetLicenseInfo(ConfigurationManager.AppSettings);

            // Runs before the load limit is taken, so null or empty input fails without occupying
            // a comparison slot.
            ValidateInput(originalData, modifiedData);

            // The limit object lives for the whole conversion and comparison and is disposed when
            // the block exits, whether it returns or throws.
            using (new ComparisonLoadLimit())
            {
               // The sizes are taken from the raw inputs before conversion, so the audit reports
               // uploaded sizes and not converted ones.
               var executeInfo = new ExecuteInfo {NumOriginalBytes = originalData.Length, NumModifiedBytes = modifiedData.Length};

                try
                {
                    var startTime = DateTime.Now;
                    Log.InfoFormat("[{0}] ExecuteInternal: Original = {1} bytes, Modified = {2} bytes, ResponseOption = {3}", ComparerId, originalData.Length, modifiedData.Length, resultsOptions);
                    // Each FailureStage label marks the step in progress. If an exception escapes,
                    // GetEventParameters reports that step with a "failed" status.
                    executeInfo.FailureStage = "CreateComparisonEngine";
                    var compositorHelper = CreateCompositorHelper();

                    // The path must name an existing file even when compareOptions is supplied
                    // inline, because the check below throws otherwise.
                    compositorHelper.OptionsSetPath = ResolveOptionsSetPath(compareOptions, compareOptionInfo);

                    if (!File.Exists(compositorHelper.OptionsSetPath))
                        throw new ArgumentException("No rendering options file found");

                    // An empty compareOptions is replaced by the options file's text, so the
                    // rendering options loaded here always have some source.
                    string formattedCompareOptions = FormatCompareOptions(compareOptions, compositorHelper.OptionsSetPath);

                    var options = new FCS.Base.CompareOptions();
                    options.LoadRenderingOptions(formattedCompareOptions);

                    // Troubleshooting copies are taken twice: raw inputs before conversion and the
                    // converted buffers after it. This lets the two be compared when diagnosing a
                    // bad result.
                    if (ShouldKeepSourceFiles())
                    {
                        StashOriginalInputFiles(originalData, modifiedData);
                    }
                    // The conversion flags come from the loaded rendering options, so the PDF
                    // slicing and header/footer removal choices reach the converter.
                    ConvertFilesToCompareCompatibleFormat(ref originalData, ref modifiedData, executeInfo, BuildConversionFlags(options));
                    if (ShouldKeepSourceFiles())
                    {
                        StashConvertedFiles(originalData, modifiedData);
                    }

                    executeInfo.FailureStage = "Comparison";

                    // The helper's return value overwrites the "Comparison" label. A non-empty
                    // return therefore makes the audit and analytics events report the comparison
                    // as failed, even though no exception is thrown.
                    executeInfo.FailureStage = compositorHelper.Execute(originalData, modifiedData, resultsOptions, compareOptions,
                                                                                 out var Redline, out var sSummary, out var sRedlineMl, out var comparisonTime,
                                                                                 out var resultsProcessingTime, diOriginal, diModified);
                    Log.InfoFormat(string.Format("[{0}] ExecuteInternal: status = {1}", ComparerId, executeInfo.FailureStage));

                    executeInfo.ComparisonTime = comparisonTime;
                    executeInfo.ResultsProcessingTime = resultsProcessingTime;
                    executeInfo.Redline = Redline;
                    executeInfo.Summary = sSummary;
                    executeInfo.RedlineMl = sRedlineMl;

                    // Gives the redline size in bytes, or "NO" when the helper produced none.
                    var redlineInfo = executeInfo.Redline != null ? $"{executeInfo.Redline.Length} bytes" : "NO";
                    var summaryInfo = executeInfo.Summary != null ? $"{executeInfo.Summary.Length} chars" : "NO";

                    Log.InfoFormat("[{0}] ExecuteInternal: Completed Redline = {1}, Summary = {2}", ComparerId, redlineInfo, summaryInfo);

                    // Measured from the start of the try block, so it excludes the license check
                    // and input validation above.
                    executeInfo.TotalExecutionTime = DateTime.Now - startTime;

                    // Runs only on the success path; the catch below sends its own analytics event
                    // instead.
                    DoAuditAndAnalytics(resultsOptions, executeInfo);

                    return executeInfo;
                }
                catch (Exception exec)
                {
                    // The failure event is sent before logging. The overload taking the exception
                    // forces the status to "failed" and keeps whichever stage label was last set.
                    Analytics analytics = new Analytics();

                    analytics.SendEventStatistic("comparison", executeInfo.GetEventParameters(resultsOptions, exec));

                    Log.Error("ExecuteInternal Exception", exec);
                    // Logs each inner exception in the chain, so a wrapped conversion or
                    // compositor error shows its root cause.
                    for (var inner = exec.InnerException; inner != null; inner = inner.InnerException)
                    {
                        Log.Error("ExecuteInternal Exception", inner);
                    }
                    // A bare throw keeps the original stack trace for the caller, or for
                    // CompareChunkedImpl's wrapper.
                    throw;
                }
            }
        }

        /// <summary>
        /// Maps the two PDF conversion options onto flag bits. For example, both options set gives
        /// SliceColumns | RemoveHeadersFooters, and neither gives 0.
        /// </summary>
        private static ConversionFlags BuildConversionFlags(FCS.Base.CompareOptions options)
        {
            var flags = (ConversionFlags)0;

            if(options.SingleColumnConversionFromPdf)
                flags |= ConversionFlags.SliceColumns;

            if (options.NoHeadersFootersConversionFromPdf)
                flags |= ConversionFlags.RemoveHeadersFooters;

            return flags;
        }

        /// <summary>
        /// Falls back to the options file's text only when no inline options were sent. A read
        /// error is swallowed, leaving an empty string.
        /// </summary>
        private static string FormatCompareOptions(string sCompareOptions, string optionsSetPath)
        { 
            if (String.IsNullOrEmpty(sCompareOptions) && !String.IsNullOrEmpty(optionsSetPath))
            {
                try
                {
                    sCompareOptions = File.ReadAllText(optionsSetPath);
                }
                catch (Exception)
                {
                }
            }
            // After this line the value is never null, so the replacement below always runs.
            sCompareOptions = sCompareOptions ?? "";

            if (sCompareOptions != null)
            {
                // Carriage returns become spaces. For example, "a\r\nb" becomes "a \nb", leaving
                // one line break per line.
                var sCleanOptions = sCompareOptions.Replace('\r', ' ');
                sCompareOptions = sCleanOptions;
            }

            return sCompareOptions;
        }

        /// <summary>
        /// Writes the same event parameters twice: as JSON into the audit log, and as a dictionary
        /// to the analytics service.
        /// </summary>
        private static void DoAuditAndAnalytics(ResponseOptions ResultsOptions, ExecuteInfo executeInfo)
        {
            // Audit log
            AuditLog.Info(executeInfo.GetAuditEntry(ResultsOptions));

            // Mixpanel audit
            
            var analytics = new Analytics();
            analytics.SendEventStatistic("comparison", executeInfo.GetEventParameters(ResultsOptions));
        }

        /// <summary>
        /// Writes into the same per-instance folder as StashOriginalInputFiles, under fixed names.
        /// Each new comparison in the session overwrites the previous copies.
        /// </summary>
        private void StashConvertedFiles(IInputBuffer OriginalData, IInputBuffer ModifiedData)
        {
            try
            {
                string workPath = Path.Combine(Path.GetTempPath(), @"CompareServerTroubleshooting", ComparerId);
                Directory.CreateDirectory(workPath);
                OriginalData.WriteTo(Path.Combine(workPath, "original_converted_doc.doc"));
                ModifiedData.WriteTo(Path.Combine(workPath, "modified_converted_doc.doc"));
            }
            catch (Exception ex)
            {
                Log.Warn("Failed to store copy of converted source docs for troubleshooting", ex);
            }
        }

        /// <summary>
        /// Chooses the options file in this order: a per-request set name that resolves to an
        /// existing file, then the session's set, then the "DefaultSet" app setting.
        /// </summary>
        private string ResolveOptionsSetPath(string CompareOptions, string compareOptionInfo)
        {
            string sOptionsSet = "";
            NameValueCollection appSettings = ConfigurationManager.GetSection("renderingSets") as NameValueCollection;

            if (IsServerSideOptionSet(compareOptionInfo))
            {
                sOptionsSet = appSettings != null ? (appSettings[compareOptionInfo] ?? "") : "";
            }
            else if (string.IsNullOrWhiteSpace(_sOptionsSet))
            {
                sOptionsSet = ConfigurationManager.AppSettings["DefaultSet"];
            }
            else
                sOptionsSet = appSettings != null ? (appSettings[_sOptionsSet] ?? "") : "";

            // A value that is not an existing file path is handed to
            // CompositorHelper.ResolveFilename, so a set may be configured as a plain name instead
            // of a full path.
            if (!File.Exists(sOptionsSet))
            {
                sOptionsSet = CompositorHelper.ResolveFilename(sOptionsSet);
            }

            return sOptionsSet;
        }

        /// <summary>
        /// Both a null buffer and a zero-length one raise ArgumentNullException. An empty chunked
        /// upload with declared size 0 ends here.
        /// </summary>
        private static void ValidateInput(IInputBuffer OriginalData, IInputBuffer ModifiedData)
        {
            if (OriginalData?.ToByteArray() == null || OriginalData.Length <= 0)
            {
                throw new ArgumentNullException("OriginalData", @"Original buffer cannot be null or empty");
            }

            if (ModifiedData?.ToByteArray() == null || ModifiedData.Length <= 0)
            {
                throw new ArgumentNullException("ModifiedData", @"Modified buffer cannot be null or empty");
            }
        }

        /// <summary>
        /// The folder sits under the system temp path and the per-instance comparer id, so
        /// concurrent sessions do not overwrite each other's files.
        /// </summary>
        private void StashOriginalInputFiles(IInputBuffer OriginalData, IInputBuffer ModifiedData)
        {
            try
            {
                string workPath = Path.Combine(Path.GetTempPath(), @"CompareServerTroubleshooting", ComparerId);
                Directory.CreateDirectory(workPath);
                OriginalData.WriteTo(Path.Combine(workPath, @"original_source_doc"));
                ModifiedData.WriteTo(Path.Combine(workPath, @"modified_source_doc"));
            }
            catch (Exception ex)
            {
                Log.Warn("Failed to store copy of source docs for troubleshooting", ex);
            }
        }

        /// <summary>
        /// bool.TryParse accepts "true" or "True"; "1", "yes" or a missing setting leave the result
        /// false.
        /// </summary>
        private static bool ShouldKeepSourceFiles()
        {
            string sKeepFilesSetting = ConfigurationManager.AppSettings["KeepComparisonSourceFilesForTroubleshooting"];
            bool bKeepFiles;
            bool.TryParse(sKeepFilesSetting, out bKeepFiles);
            return bKeepFiles;
        }

        #region IComparerChunked Members
        /// <summary>
        /// Every call yields a new Guid, so initialising the same fileID twice creates two
        /// independent buffers.
        /// </summary>
        public Guid InitialiseFile(string fileID, long sizeBytes)
        {
            var guidFile = chunkedDataStore.InitialiseFile(fileID, sizeBytes);

            Log.InfoFormat("[{0}] InitialiseFile: ID = {1}, size = {2}, guid = {3}", ComparerId, fileID, sizeBytes, guidFile);

            return guidFile;
        }

        /// <summary>
        /// An unknown or already released Guid raises a fault instead of returning quietly.
        /// </summary>
        public void ReleaseFile(Guid guidFile)
        {
            if(!chunkedDataStore.ReleaseFile(guidFile))
            {
                Log.ErrorFormat("ReleaseFile({0}): file buffer is not initialised", guidFile);
                throw new FaultException<string>(guidFile.ToString(), "File buffer is not initialised");
            }
        }

        public void ReleaseAll()
        {
            Log.InfoFormat("[{0}] ReleaseAll: {1} files in data store", ComparerId, chunkedDataStore.Count);
            chunkedDataStore.ReleaseAllFiles();
        }

        /// <summary>
        /// The chunks of one file must arrive in order, each carrying the total number of bytes
        /// already accepted for that file.
        /// </summary>
        public void AppendFile(Guid guidFile, byte[] fileChunk, long previousBytesSent)
        {
            chunkedDataStore.AppendFile(guidFile, fileChunk, previousBytesSent);
        }

        /// <summary>
        /// Uses the same chunked path as Compare, but also forwards the per-document info.
        /// </summary>
        public CompareResults CompareEx(ChunkedExecuteParams executeParams)
        {
            return CompareChunkedImpl(executeParams.Original,
                executeParams.Modified, executeParams.ResponseOption,
                    executeParams.CompareOptions, executeParams.OriginalDocumentInfo, executeParams.ModifiedDocumentInfo);
        }

        public CompareResults Compare(Guid guidOriginalFile, Guid guidModifiedFile, ResponseOptions ResponseOption, string CompareOptions)
        {
            return CompareChunkedImpl(guidOriginalFile, guidModifiedFile, ResponseOption, CompareOptions, null, null);
        }

        /// <summary>
        /// Buffers stay in the store after the comparison, and the client must release them. Any
        /// exception, including an incomplete upload, reaches the client as a FaultException
        /// carrying only the message.
        /// </summary>
        private CompareResults CompareChunkedImpl(Guid guidOriginalFile, Guid guidModifiedFile, ResponseOptions ResponseOption, string CompareOptions, DocumentInfo diOrig, DocumentInfo diMod)
        {
            try
            {
                var originalData = chunkedDataStore.GetBuffer(guidOriginalFile);
                var modifiedData = chunkedDataStore.GetBuffer(guidModifiedFile);

                Log.InfoFormat("[{0}] Chunked comparison started: {1} vs {2}", ComparerId, guidOriginalFile, guidModifiedFile);

                var executeInfo = ExecuteInternal(originalData, modifiedData, ResponseOption, CompareOptions, diOrig, diMod);
                Log.InfoFormat("[{0}] Chunked comparison completed", ComparerId);
                return new CompareResults(executeInfo);
            }
            catch (Exception ex)
            {
                throw new FaultException<string>(ex.Message, "Comparison exception");
            }
        }

        /// <summary>
        /// A per-session map from upload Guid to a growing byte buffer. A buffer can be read only
        /// once it holds exactly its declared size.
        /// </summary>
        public class ChunkedDataStore
        {
            private readonly Dictionary<Guid, FileBuffer> dataStore;

            private class FileBuffer
            {
                private string ID { get; set; }
                public byte[] Buffer { get; private set; }
                /// <summary>
                /// Count of bytes received so far. AppendFile keeps it at or below Size.
                /// </summary>
                public int BufferPos { get; set; }
                public long Size { get; private set; }

                /// <summary>
                /// Sizes must fit in an int because the buffer is one array. A negative size or one
                /// above int.MaxValue is rejected.
                /// </summary>
                public FileBuffer(string fileID, long fileSize)
                {
                    if (fileSize < 0 || fileSize > int.MaxValue)
                        throw new ArgumentOutOfRangeException("fileSize");

                    ID = fileID;
                    Size = fileSize;
                    Buffer = new byte[0];
                    BufferPos = 0;
                }

                /// <summary>
                /// Grows at least to the required length, doubles if that is larger, and never
                /// exceeds Size. For example, with Size 1000 and chunks of 300, the capacity goes
                /// 0, 300, 600, then 1000 rather than 1200.
                /// </summary>
                public void EnsureCapacity(long required)
                {
                    if (required <= Buffer.Length)
                        return;

                    long newLength = Math.Min(Math.Max(required, (long)Buffer.Length * 2), Size);
                    var grown = new byte[newLength];
                    // Copies only the received bytes, because anything past BufferPos is unused.
                    Array.Copy(Buffer, grown, BufferPos);
                    Buffer = grown;
                }

                /// <summary>
                /// Drops the array reference so a released buffer no longer holds its document in
                /// memory.
                /// </summary>
                public void Clear()
                {
                    ID = "";
                    Buffer = null;
                    BufferPos = 0;
                    Size = 0;
                }
            }

            public ChunkedDataStore(int initialSize)
            {
                dataStore = new Dictionary<Guid, FileBuffer>(initialSize);
            }

            public Guid InitialiseFile(string fileID, long sizeBytes)
            {
                Guid guidFile = Guid.NewGuid();
                FileBuffer data = new FileBuffer(fileID, sizeBytes);
                dataStore.Add(guidFile, data);
                return guidFile;
            }

            /// <summary>
            /// Enforces ordered, gap-free, non-overflowing appends. The caller's count must equal
            /// BufferPos, and the chunk must not push the total past the declared Size.
            /// </summary>
            public void AppendFile(Guid guidFile, byte[] fileChunk, long previousBytesSent)
            {
                FileBuffer fileBuffer;
                if (!dataStore.TryGetValue(guidFile, out fileBuffer) || fileBuffer == null)
                {
                    Comparer.Log.ErrorFormat("AppendFile({0}): file buffer is not initialised", guidFile);
                    throw new FaultException<string>(guidFile.ToString(), "File buffer is not initialised");
                }

                if (previousBytesSent != fileBuffer.BufferPos)
                {
                    Comparer.Log.ErrorFormat("AppendFile({0}): bytes sent and bytes received do not match", guidFile);
                    throw new FaultException<string>(guidFile.ToString(), "File bytes sent and bytes received do not match");
                }
                int fileChunkSize = fileChunk.Length;

                // The sum is done in long to rule out int overflow. For example, with BufferPos
                // 900, a 200-byte chunk and Size 1000, 1100 > 1000 raises a fault.
                if ((long)fileBuffer.BufferPos + fileChunkSize > fileBuffer.Size)
                {
                    Comparer.Log.ErrorFormat("AppendFile({0}): buffer size exceeded", guidFile);
                    throw new FaultException<string>(guidFile.ToString(), "File buffer size exceeded");
                }
                fileBuffer.EnsureCapacity((long)fileBuffer.BufferPos + fileChunkSize);
                fileChunk.CopyTo(fileBuffer.Buffer, fileBuffer.BufferPos);
                // Advances only after a successful copy, so a fault leaves the buffer as it was
                // and the same chunk can be resent.
                fileBuffer.BufferPos += fileChunkSize;
            }

            /// <summary>
            /// Clears the buffer before removing it. Returns false for an unknown Guid, which
            /// ReleaseFile turns into a fault.
            /// </summary>
            public bool ReleaseFile(Guid guidFile)
            {
                if (dataStore.TryGetValue(guidFile, out var value))
                {
                    value.Clear();
                    return dataStore.Remove(guidFile);
                }
                return false;
            }

            /// <summary>
            /// Empties every buffer and the map itself, invalidating all Guids issued so far in
            /// this session.
            /// </summary>
            public void ReleaseAllFiles()
            {
                foreach (var data in dataStore.Values)
                {
                    data.Clear();
                }
                dataStore.Clear();

                // As we are in a hard real-time hot-path operation we previously got
                // rid of of this as forcing a GC was not great for performance
                // That said, we now have lots of inplicit references to Aspose doc objects
                // and when we process large docs, we pull in lots of .net memory
                // So we need to be more aggressive with the memory management!
                GC.Collect();
                // Waiting for finalizers and collecting again reclaims objects that became
                // unreachable only after their finalizers ran.
                GC.WaitForPendingFinalizers();
                GC.Collect();

            }

            public int Count {get { return dataStore.Count; } }
            
            /// <summary>
            /// A file is complete when BufferPos reaches Size. Growth is capped at Size, so the
            /// returned array is exactly the declared length. A declared size of 0 yields an empty
            /// buffer that ValidateInput later rejects.
            /// </summary>
            public IInputBuffer GetBuffer(Guid guidFile)
            {
                FileBuffer fileBuffer;
                if (!dataStore.TryGetValue(guidFile, out fileBuffer))
                {
                    Comparer.Log.Error("GetBuffer: file buffer is not initialised");
                    throw new FaultException<string>("file buffer is not initialised", "file buffer is not initialised");
                }
                if (fileBuffer.BufferPos < fileBuffer.Size)
                {
                    Comparer.Log.Error("GetBuffer: file buffer is not complete");
                    throw new FaultException<string>("file buffer is not complete", "file buffer is not complete");
                }
                var buff = new ByteArrayInputBuffer(fileBuffer.Buffer);
                return buff;
            }
 
        }


        #endregion

        /// <summary>
        /// Unlike Compare, this does not wrap exceptions in a FaultException, and it passes no
        /// per-document info.
        /// </summary>
        public PerformanceResults Benchmark(Guid guidOriginalFile, Guid guidModifiedFile, ResponseOptions ResponseOption, string CompareOptions)
        {
            var originalData = chunkedDataStore.GetBuffer(guidOriginalFile);
            var modifiedData = chunkedDataStore.GetBuffer(guidModifiedFile);

            Log.InfoFormat("Benchmark comparison started: {0} vs {1}", guidOriginalFile, guidModifiedFile);

            var executeInfo = ExecuteInternal(originalData, modifiedData, ResponseOption, CompareOptions);
            Log.Info("Benchmark comparison completed");
            return new PerformanceResults(executeInfo);
        }

        #region IComparerQueued Members

        /// <summary>
        /// Passes the two "Default"-prefixed names for the handler assembly and class.
        /// </summary>
        public void ExecuteQueued(Dictionary<string, string> dicQueueParams)
        {
            ExecuteQueuedRaw(dicQueueParams, @"DefaultCompareQEventHandlerAssembly", @"DefaultCompareQEventHandlerClass");
        }

        /// <summary>
        /// Prefixes the handler name to both names. For example, "Fast" gives
        /// "FastCompareQEventHandlerAssembly" and "FastCompareQEventHandlerClass".
        /// </summary>
        public void ExecuteQueuedCustom(Dictionary<string, string> dicQueueParams, string sCustomHandler)
        {
            ExecuteQueuedRaw(dicQueueParams, sCustomHandler + @"CompareQEventHandlerAssembly", sCustomHandler + @"CompareQEventHandlerClass");
        }

        #endregion

        /// <summary>
        /// The ILegacyComparer Execute method is deprecated and always fails
        /// </summary>
        void ILegacyComparer.Execute(CompareResponseFlags flags, string compareOptions)
        {
            throw new InvalidOperationException("Execute (using DIME attachments) has been deprecated.");
        }

        public CompareResult Execute2(byte[] original, byte[] modified, CompareResponseFlags flags,
            string compareOptions)
        {
            ResponseOptions responseOption;

            // Maps each legacy flag onto a response option; an unlisted flag falls back to
            // RtfWithSummary. Both Pdf and PdfWithXml request PdfWithSummary.
            switch (flags)
            {
                case CompareResponseFlags.Rtf:
                    responseOption = ResponseOptions.Rtf;
                    break;
                case CompareResponseFlags.Xml:
                    responseOption = ResponseOptions.Xml;
                    break;
                case CompareResponseFlags.DocX:
                    responseOption = ResponseOptions.DocX;
                    break;
                case CompareResponseFlags.DocXWithXml:
                    responseOption = ResponseOptions.DocXWithSummary;
                    break;
                case CompareResponseFlags.Pdf:
                    responseOption = ResponseOptions.PdfWithSummary;
                    break;
                case CompareResponseFlags.PdfWithXml:
                    responseOption = ResponseOptions.PdfWithSummary;
                    break;
                default:
                    responseOption = ResponseOptions.RtfWithSummary;
                    break;
            }

            var executeInfo = ExecuteInternal(new ByteArrayInputBuffer(original),
                new ByteArrayInputBuffer(modified), responseOption, compareOptions);

            // The redline is returned for every flag except Xml, which returns only the summary.
            var result = new CompareResult {Redline = flags != CompareResponseFlags.Xml ? executeInfo.Redline : null};

            // Rtf, Pdf and DocX fall through to a null summary. Every other flag parses the
            // summary text into an XmlDocument.
            switch (flags)
            {
                case CompareResponseFlags.Rtf:
                case CompareResponseFlags.Pdf:
                    break;
                case CompareResponseFlags.DocX:
                    break;
                default:
                    try
                    {
                        result.Summary = new XmlDocument();
                        result.Summary.LoadXml(executeInfo.Summary);
                    }
                    catch(XmlException ex)
                    {
                        Log.Error("Execute2 XmlException", ex);
                    }
                    return result;
            }

            result.Summary = null;

            return result;
        }

        /// <summary>
        /// Carries one comparison's sizes, per-stage timings, source formats, outputs and last
        /// stage label. It feeds both the audit entry and the analytics events.
        /// </summary>
        public class ExecuteInfo
        {
            /// <summary>
            /// Starts as an empty string, so SummaryField reports 0 unless the compositor's result
            /// replaces it.
            /// </summary>
            public string Summary { get; set; } = "";
            public byte[] Redline { get; set; }
            public string RedlineMl { get; set; }
            /// <summary>
            /// -1 marks a size that was never set. ExecuteInternal fills both sizes on creation.
            /// </summary>
            public int NumOriginalBytes { get; set; } = -1;
            public int NumModifiedBytes { get; set; } = -1;

            public TimeSpan OriginalConversionTime { get; set; }
            public TimeSpan ModifiedConversionTime { get; set; }
            public TimeSpan OriginalPreProcessingTime { get; set; }
            public TimeSpan ModifiedPreProcessingTime { get; set; }
            public TimeSpan ComparisonTime { get; set; }
            public TimeSpan ResultsProcessingTime { get; set; }
            public TimeSpan TotalExecutionTime { get; set; }

            public string OriginalSourceFormat { get; set; }
            public string ModifiedSourceFormat { get; set; }

            /// <summary>
            /// Holds the step in progress, or what the compositor returned. Any non-empty value
            /// makes the event report "failed".
            /// </summary>
            public string FailureStage { get; set; }

            /// <summary>
            /// Serialises the same dictionary that analytics receives, so the audit log and the
            /// analytics events carry identical fields.
            /// </summary>
            public string GetAuditEntry(ResponseOptions resultsOptions)
            {
                return new JavaScriptSerializer().Serialize(GetEventParameters(resultsOptions));
            }

            public Dictionary<string, object> GetEventParameters(ResponseOptions resultsOptions)
            {
                // ConversionTime adds all four conversion and preprocessing spans. For example,
                // 1.2 s + 0.8 s + 0 + 0 gives 2.0.
                Dictionary<string, object> Params = new Dictionary<string, object>()
                {
                    { "OriginalSize", NumOriginalBytes },
                    { "ModifiedSize", NumModifiedBytes },
                    { "ConversionTime", (OriginalConversionTime + ModifiedConversionTime + OriginalPreProcessingTime + ModifiedPreProcessingTime).TotalSeconds },
                    { "ComparisonTime", ComparisonTime.TotalSeconds },
                    { "OutputConversionTime", ResultsProcessingTime.TotalSeconds },
                    { "TotalTime", TotalExecutionTime.TotalSeconds},
                    { "OriginalSourceFormat", OriginalSourceFormat },
                    { "ModifiedSourceFormat", ModifiedSourceFormat },
                    { "ResultFormat", resultsOptions.ToString() }
                };

                // Size entries are added only for outputs that exist, so absent outputs leave
                // their keys out entirely.
                if (Redline != null) { Params.Add("RedlineSize", Redline.Length); }
                if (!string.IsNullOrEmpty(RedlineMl)) { Params.Add("RedlineMLSize", RedlineMl.Length); }
                if (Summary != null) { Params.Add("SummaryField", Summary.Length); }

                // The status depends only on whether a stage label is present, not on whether an
                // exception occurred.
                if (!string.IsNullOrEmpty(FailureStage))
                {
                    Params.Add("FailureStage", FailureStage);
                    Params.Add("ComparisonStatus", "failed");
                }
                else { Params.Add("ComparisonStatus", "completed"); }

                // Rounds every double to four decimals, for example 1.23456789 to 1.2346. Integer
                // sizes and strings pass through unchanged.
                foreach (var param in Params.ToList()) // ToList() to ensure we avoid concurrent enumeration + modification
                {
                    switch (param.Value)
                    {
                        case double value:
                            {
                                Params[param.Key] = Math.Round(value, 4);
                                break;
                            }
                    }
                }

                return Params;
            }

            /// <summary>
            /// Forces the status to "failed" and adds the "exception" stage only when no stage
            /// label is already present.
            /// </summary>
            public Dictionary<string, object> GetEventParameters(ResponseOptions resultsOptions, Exception exception)
            {
                Dictionary<string, object> failureParams = GetEventParameters(resultsOptions);

                failureParams["ComparisonStatus"] = "failed";
                if (!failureParams.ContainsKey("FailureStage"))
                    failureParams["FailureStage"] = "exception";

                return failureParams;
            }
        }
    }
}
