/*
 * Wraps a WiX Burn bootstrapper application for an installer UI. Most engine events are logged and
 * re-raised as this class's own events, with package ids renamed to display names. Every installer
 * choice becomes an engine variable. The Set* helpers also record each value in
 * _overriddenVariables, which SaveScript replays as command-line arguments and which
 * SetDefaultsIfNotConfigured and IsPortAvailable consult. Other helpers check and install IIS
 * features through DISM, look up IIS sites, validate licence files and test ports. Reboot needs
 * collect in RebootRequired but only trigger a restart at shutdown after ExitAndReboot.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Management;
using System.Text;
using IISTools;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Security.Cryptography;
using System.Globalization;
using System.Diagnostics;
using System.Net.NetworkInformation;
using ErrorEventArgs = Microsoft.Tools.WindowsInstallerXml.Bootstrapper.ErrorEventArgs;

namespace BootstrapperUI
{
  public class BundleModel
  {
        /// <summary>
        /// Display names that TransformPackageId substitutes for engine package ids; they are
        /// public so UI code can match the ids it receives from the forwarded events.
        /// </summary>
        public const string TaldetixCompareServerEngine = "Taldetix Compare Server Legacy SOAP API";
        public const string TaldetixCompareServerApi = "Taldetix Compare Server API";

        /// <summary>
        /// Engine variable names for the legacy engine host; the Set* methods below write them and
        /// ApplicationOnPlanPackageBegin reads LEGACYAPI to decide whether the engine package is
        /// planned.
        /// </summary>
        private const string ProductLicVariableName = "PRODUCTLIC";
        private const string TCPPORTVariableName = "TCPPORT";
        private const string HTTPPORTVariableName = "HTTPPORT";
        private const string IISHOSTVariableName = "INSTALLIISHOST";
        private const string CREATESITEVariableName = "CREATEHOSTWEBSITE";
        private const string VIRTUALDIRVariableName = "VIRTUALDIR";
        private const string ENGINEWEBSITEVariableName = "WEBSITE";
        private const string IISPORTVariableName = "IISPORT";

        private const string ApiSiteInstallModeVariableName = "API_SITE_INSTALL_MODE"; // either "ExistingSite" or "NewSite"
        private const string ApiExistingWebSiteNameVariableName = "API_EXISTING_WEB_SITE_NAME"; // Name of an existing site if the install site is "ExistingSite"
        private const string ApiVirtualDirectoryNameVariableName = "API_VIRTUAL_DIRECTORY_NAME"; // Name of a virtual directory is needed if the install site is "ExistingSite"
        
        private const string ApiNewSitePortVariableName = "API_NEW_SITE_PORT";

        private const string INSTALLLEGACYAPIVariableName = "LEGACYAPI";

    /// <summary>
    /// A nonzero value makes CheckForIISComponents report success without running DISM.
    /// </summary>
    private const string IgnorePrereqsVariableName = "IGNOREPREREQS";

        /// <summary>
        /// Key/value record of every variable set through SetStringVariable or SetIntVariable;
        /// later writes replace earlier ones, and numbers are kept as decimal strings.
        /// </summary>
        private readonly System.Collections.Generic.Dictionary<string, string> _overriddenVariables = new System.Collections.Generic.Dictionary<string, string>();

        private const string API_NEW_WEB_SITE_NAME = "API_NEW_WEB_SITE_NAME"; // Name given to the new IIS web site created for running the API
        private const string API_NEW_SITE_ID = "API_NEW_SITE_ID"; 
        private const string API_NEW_SITE_PORT = "API_NEW_SITE_PORT"; 
        private const string API_WEB_APPLICATION_NAME = "API_WEB_APPLICATION_NAME";

        readonly BootstrapperApplication _application;
        private readonly IDism _dism;
        private readonly IIISControl _iisControl;
        /// <summary>
        /// Holds a DISM "Feature Name" line until the next non-blank line arrives, so both are
        /// reported as one progress message.
        /// </summary>
        private string _pending;
        /// <summary>
        /// Set only by ExitAndReboot; ApplicationOnShutdown restarts the machine only when this and
        /// RebootRequired are both true.
        /// </summary>
        private bool _reallyReboot;

        /// <summary>
        /// True only after SetEngineAsWindowsService; both IIS configuration methods reset it to
        /// false.
        /// </summary>
        public bool EngineAsService { get; private set; }

        /// <summary>
        /// Chooses hosting the legacy engine as a Windows service by storing both ports and marking
        /// the legacy API package for install.
        /// </summary>
        internal void SetEngineAsWindowsService(int httpPort, int tcpPort)
        {
            EngineAsService = true;
            SetIntVariable(HTTPPORTVariableName, httpPort);
            SetIntVariable(TCPPORTVariableName, tcpPort);
            SetIntVariable(INSTALLLEGACYAPIVariableName, 1);
        }

        /// <summary>
        /// Chooses a virtual directory in an existing IIS site for the legacy engine: IIS hosting
        /// on, site creation off, and the legacy API package enabled.
        /// </summary>
        public void SetEngineVDirInExistingSite(string selectedSite, string vDirName, int sitePort)
        {
            EngineAsService = false;
            SetIntVariable(IISHOSTVariableName, 1);
            SetIntVariable(CREATESITEVariableName, 0);
            SetStringVariable(ENGINEWEBSITEVariableName, selectedSite);
            SetStringVariable(VIRTUALDIRVariableName, vDirName); 
            SetIntVariable(INSTALLLEGACYAPIVariableName, 1);
        }

        /// <summary>
        /// Setting LEGACYAPI to 0 makes ApplicationOnPlanPackageBegin drop the engine package from
        /// the plan.
        /// </summary>
        public void SetNoLegacyAPI()
        {
            SetIntVariable(INSTALLLEGACYAPIVariableName, 0);
        }

        /// <summary>
        /// Chooses a newly created IIS site for the legacy engine, storing its name and port and
        /// enabling the legacy API package.
        /// </summary>
        public void SetEngineCreateSite(string newSiteName, int newSitePort)
        {
            EngineAsService = false;
            SetIntVariable(IISHOSTVariableName, 1);
            SetIntVariable(CREATESITEVariableName, 1);
            SetStringVariable(ENGINEWEBSITEVariableName, newSiteName);
            SetIntVariable(IISPORTVariableName, newSitePort);
            SetIntVariable(INSTALLLEGACYAPIVariableName, 1);
        }

        /// <summary>
        /// Handlers must be attached here before Detect, Plan or Apply runs, or the forwarded
        /// events would never fire.
        /// </summary>
        public BundleModel(BootstrapperApplication application, IDism dism, IIISControl iisControl)
    {
      _application = application;
      _dism = dism;
      _iisControl = iisControl;

      _application.DetectPackageComplete += OnApplicationOnDetectPackageComplete;
      _application.DetectComplete += OnApplicationOnDetectComplete;
      _application.ExecuteProgress += OnApplicationOnExecuteProgress;
      _application.ExecuteComplete += OnApplicationOnExecuteComplete;
      _application.ApplyComplete += OnApplicationOnApplyComplete;
      _application.PlanComplete += OnApplicationOnPlanComplete;
      _application.Error += OnApplicationOnError;
      _application.DetectRelatedBundle += ApplicationOnDetectRelatedBundle;
      _application.DetectCompatiblePackage += ApplicationOnDetectCompatiblePackage;
      _application.DetectRelatedMsiPackage += ApplicationOnDetectRelatedMsiPackage;
      _application.PlanPackageBegin += ApplicationOnPlanPackageBegin;
      _application.RestartRequired += ApplicationOnRestartRequired;
      _application.Shutdown += ApplicationOnShutdown;
      _application.ResolveSource += ApplicationOnResolveSource;
      _application.ExecutePackageComplete += ApplicationOnExecutePackageComplete;

      // Each argument that does not start with '/' or '-' and contains '=' becomes an engine
      // variable; for example HTTPPORT=8080 is stored as the number 8080 and WEBSITE="Default Web
      // Site" as a string without the quotes.
      foreach (var line in application.Command.GetCommandLineArgs())
      {
        Log(LogLevel.Verbose, line);
        if (line.StartsWith("/") || line.StartsWith("-")) continue;
        if (!line.Contains('=')) continue;
        // Splitting into at most two parts lets values contain '='; "A=b=c" gives key "A" and
        // value "b=c".
        var bits = line.Split(new[] {'='}, 2);
        var key = bits[0];
        // Strips double quotes and then single quotes from both ends only; quotes inside the value
        // remain.
        var strValue = bits[1].Trim('\"').Trim('\'');
        long longValue;
        // Numbers go through SetNumericVariable, which does not record them in
        // _overriddenVariables, so SaveScript leaves them out; string values are recorded.
        if (long.TryParse(strValue, out longValue))
        {
          SetNumericVariable(key, longValue);
        }
        else
        {
                    SetStringVariable(key, strValue);
        }
      }

      // The id file is created only once: an id found at the older fixed location is carried over,
      // otherwise a new GUID is written.
      if (!File.Exists(InstallIdFile))
      {
        string installId = OldInstallationId ?? Guid.NewGuid().ToString();
        string folder = new FileInfo(InstallIdFile).DirectoryName;
        if (!Directory.Exists(folder))
          Directory.CreateDirectory(folder);
        File.WriteAllText(InstallIdFile, installId);
        // Adds a read rule for the Everyone (World) SID so accounts other than the installing one
        // can read the id.
        FileSecurity fileSecurity = File.GetAccessControl(InstallIdFile);
        fileSecurity.AddAccessRule(new FileSystemAccessRule(new SecurityIdentifier(WellKnownSidType.WorldSid, null), FileSystemRights.Read, AccessControlType.Allow));
        File.SetAccessControl(InstallIdFile, fileSecurity);
      }
    }

        /// <summary>
        /// Runs as each package is planned; if the engine package is requested at Cache or above
        /// and LEGACYAPI is missing or 0, its request is reset to None so it is not installed.
        /// </summary>
        private void ApplicationOnPlanPackageBegin(object sender, PlanPackageBeginEventArgs args)
        {
            if(args.PackageId == "CompareService.msi" && args.State >= RequestState.Cache)
            {
                long? lapi = GetIntVariable(INSTALLLEGACYAPIVariableName);
                Log(LogLevel.Standard, $"Legacy API request state : {lapi}");
                if(!lapi.HasValue || lapi.Value == 0)
                {
                    args.State = RequestState.None;
                }
            }
        }

        /// <summary>
        /// Any package finishing with RestartRequired or RestartInitiated marks a reboot as needed;
        /// the restart itself waits for shutdown.
        /// </summary>
        private void ApplicationOnExecutePackageComplete(object sender, ExecutePackageCompleteEventArgs e)
        {
            if(e.Restart == ApplyRestart.RestartRequired || e.Restart == ApplyRestart.RestartInitiated)
            {
                Log(LogLevel.Standard, $"Reboot requested from installation of {e.PackageId}");
                RebootRequired = true;
            }
        }

        /// <summary>
        /// When the local payload file is absent but a download source exists, the engine is told
        /// to download it.
        /// </summary>
        private static void ApplicationOnResolveSource(object sender, ResolveSourceEventArgs e)
        {
            if (!File.Exists(e.LocalSource) && !string.IsNullOrEmpty(e.DownloadSource))
                e.Result = Result.Download;
        }

        /// <summary>
        /// The restart is requested only when a reboot is needed and ExitAndReboot has allowed it;
        /// otherwise a needed reboot is just logged.
        /// </summary>
        private void ApplicationOnShutdown(object sender, ShutdownEventArgs e)
        {
            if (RebootRequired && _reallyReboot)
            {
                Log(LogLevel.Standard, "Reboot has been requested, so asking for restart after shutdown");
                e.Result = Result.Restart;
            }
            else if(RebootRequired)
            {
                Log(LogLevel.Standard, "A reboot is required but the user has not allowed it.");
            }
        }

        /// <summary>
        /// Set by package completion, by the engine's RestartRequired event, or by callers through
        /// the public setter.
        /// </summary>
        public bool RebootRequired { get; set; }

        private void ApplicationOnRestartRequired(object sender, RestartRequiredEventArgs e)
        {
            Log(LogLevel.Standard, "Reboot requested via OnRestartRequired event");
            RebootRequired = true;
        }

        /// <summary>
        /// Most of these are re-raised by the handlers below after logging. DetectPackageComplete
        /// and ExecuteProgress carry renamed package ids, while Error and DismProgress are raised
        /// by this class's own methods.
        /// </summary>
        public event EventHandler<DetectRelatedBundleEventArgs> DetectRelatedBundle;
        public event EventHandler<DetectRelatedMsiPackageEventArgs> DetectRelatedMsiPackage;
        public event EventHandler<DetectCompleteEventArgs> DetectComplete;
        public event EventHandler<ApplyCompleteEventArgs> ApplyComplete;
        public event EventHandler<PlanCompleteEventArgs> PlanComplete;
        public event EventHandler<ErrorEventArgs> WixError;
        public event EventHandler<DetectPackageCompleteEventArgs> DetectPackageComplete;
        public event EventHandler<ExecuteProgressEventArgs> ExecuteProgress;
        public event EventHandler<ExecuteCompleteEventArgs> ExecuteComplete;
        public event EventHandler<UIErrorEventArgs> Error;
        public event EventHandler<DismProgressEventArgs> DismProgress;

        /// <summary>
        /// Full or Unknown display counts as interactive; under passive or silent display,
        /// InstallIISComponents raises no UI error.
        /// </summary>
        public bool InteractiveUI => _application.Command.Display == Display.Full ||
                                     _application.Command.Display == Display.Unknown;

        /// <summary>
        /// Older fixed location, read only by OldInstallationId so an earlier id is kept.
        /// </summary>
        private const string InstallIdFileLocation = @"C:\Program Files\Taldetix\Compare Service\bin\InstallId.txt";
        /// <summary>
        /// Returns the file contents untrimmed, or "&lt;Unknown&gt;" when the id file does not
        /// exist.
        /// </summary>
        public string InstallationId
        {
            get
            {
                var filepath = InstallIdFile;
                return File.Exists(filepath) ? File.ReadAllText(filepath) : "<Unknown>";
            }
        }

        /// <summary>
        /// Current id location under the machine-wide CommonApplicationData folder.
        /// </summary>
        public string InstallIdFile => Path.Combine(
              Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
              @"Taldetix\CompareServer\InstallId.txt");
        
        /// <summary>
        /// Null when no older file exists, letting the constructor fall back to a new GUID.
        /// </summary>
        public string OldInstallationId =>
                File.Exists(InstallIdFileLocation) ? File.ReadAllText(InstallIdFileLocation) : null;

        private void ApplicationOnDetectRelatedMsiPackage(object sender, DetectRelatedMsiPackageEventArgs detectRelatedMsiPackageEventArgs)
        {
            Log(LogLevel.Verbose, $"Related MsiPackage Detected {detectRelatedMsiPackageEventArgs.PackageId}, {detectRelatedMsiPackageEventArgs.Version}, {detectRelatedMsiPackageEventArgs.Operation}");
            DetectRelatedMsiPackage?.Invoke(sender, detectRelatedMsiPackageEventArgs);
        }

        private static void ApplicationOnDetectCompatiblePackage(object sender, DetectCompatiblePackageEventArgs detectCompatiblePackageEventArgs)
        {
        }

        private void ApplicationOnDetectRelatedBundle(object sender, DetectRelatedBundleEventArgs detectRelatedBundleEventArgs)
        {
            Log(LogLevel.Verbose, $"Related MsiPackage Detected {detectRelatedBundleEventArgs.BundleTag}, {detectRelatedBundleEventArgs.Version}, {detectRelatedBundleEventArgs.Operation}");
            DetectRelatedBundle?.Invoke(sender, detectRelatedBundleEventArgs);
        }

        /// <summary>
        /// The error code is logged in hex, so code 255 appears as 0xFF.
        /// </summary>
        private void OnApplicationOnError(object sender, ErrorEventArgs args)
        {
            Log(LogLevel.Error, $"Error notification : {args.PackageId}, 0x{args.ErrorCode:X}, {args.ErrorMessage}, {args.ErrorType}, {args.UIHint} ");
            WixError?.Invoke(sender, args);
        }

        private void OnApplicationOnPlanComplete(object sender, PlanCompleteEventArgs args)
        {
            Log(LogLevel.Verbose, $"OnPlanComplete : {args.Status}");
            PlanComplete?.Invoke(sender, args);
        }

        private void OnApplicationOnApplyComplete(object sender, ApplyCompleteEventArgs args)
        {
            Log(LogLevel.Verbose, $"OnApplyComplete : {args.Status}");
            ApplyComplete?.Invoke(sender, args);
        }

        private void OnApplicationOnExecuteComplete(object sender, ExecuteCompleteEventArgs args)
        {
            Log(LogLevel.Verbose, $"OnExecuteComplete : {args.Status}");
            ExecuteComplete?.Invoke(sender, args);
        }

        private void OnApplicationOnDetectComplete(object sender, DetectCompleteEventArgs args)
        {
            Log(LogLevel.Verbose, $"OnDetectComplete : {args.Status}");
            DetectComplete?.Invoke(sender, args);
        }

        private void OnApplicationOnDetectPackageComplete(object sender, DetectPackageCompleteEventArgs args)
        {
            // Subscribers receive a copy whose package id has been replaced by a display name.
            DetectPackageComplete?.Invoke(sender, TransformArgs(args));
        }

        /// <summary>
        /// New args are built because the package id changes; status and state are copied
        /// unchanged.
        /// </summary>
        private static DetectPackageCompleteEventArgs TransformArgs(DetectPackageCompleteEventArgs args)
        {
            return new DetectPackageCompleteEventArgs(TransformPackageId(args.PackageId), args.Status, args.State);
        }

        private void OnApplicationOnExecuteProgress(object sender, ExecuteProgressEventArgs args)
        {
            ExecuteProgress?.Invoke(sender, TransformArgs(args));
        }

        private static ExecuteProgressEventArgs TransformArgs(ExecuteProgressEventArgs args)
        {
            return new ExecuteProgressEventArgs(TransformPackageId(args.PackageId), args.ProgressPercentage, args.OverallPercentage);
        }

        /// <summary>
        /// All three engine MSI variants map to the same display name; any id not listed passes
        /// through unchanged.
        /// </summary>
        private static string TransformPackageId(string argsPackageId)
        {
            switch (argsPackageId)
            {
                case "CompareService.msi":
                case "CompareService.X64.msi":
                case "CompareService.X86.msi":
                    return TaldetixCompareServerEngine;
                case "Taldetix.CompareServer.RestAPI.msi":
                    return TaldetixCompareServerApi;
                case "vc140":
                    return "Microsoft Visual C++ Redist 2015";
                case "vc140x64":
                    return "Microsoft Visual C++ Redist 2015 (x64)";
                default:
                    return argsPackageId;
            }
        }

        /// <summary>
        /// Set by CheckLicenceIsValid from the decrypted text, even when the licence has expired.
        /// </summary>
        public string LicenseInfo { get; private set; }

        public void Log(LogLevel logLevel, string s)
        {
            _application.Engine.Log(logLevel, s);
        }

        private string GetStringVariable(string variableName)
        {
            return _application.Engine.StringVariables[variableName];
        }

        /// <summary>
        /// Returns null when the variable is undefined, so callers can tell "unset" apart from 0.
        /// </summary>
        private long? GetIntVariable(string variableName)
        {
            if (!_application.Engine.NumericVariables.Contains(variableName))
                return null;
            return _application.Engine.NumericVariables[variableName];
        }

        /// <summary>
        /// Unlike SetIntVariable, this does not record the value in _overriddenVariables.
        /// </summary>
        private void SetNumericVariable(string variableName, long longVar)
        {
            _application.Engine.NumericVariables[variableName] = longVar;
        }

        private void SetStringVariable(string variableName, string value)
        {
            _overriddenVariables[variableName] = value;
            _application.Engine.StringVariables[variableName] = value;
        }

        /// <summary>
        /// Stores the value as a decimal string in the overrides, which IsPortAvailable compares
        /// against portNumber.ToString().
        /// </summary>
        private void SetIntVariable(string variableName, int value)
        {
            _overriddenVariables[variableName] = value.ToString();
            _application.Engine.NumericVariables[variableName] = value;
        }

        /// <summary>
        /// Detect, Plan and Apply only start engine work; their results arrive later through the
        /// forwarded events.
        /// </summary>
        public void Apply(IntPtr parentWindowHandle)
        {
            _application.Engine.Apply(parentWindowHandle);
        }

        public void Detect()
        {
          _application.Engine.Detect();
        }
        public void Plan(LaunchAction action)
        {
            _application.Engine.Plan(action);
        }

        /// <summary>
        /// Returns true at once when IGNOREPREREQS is nonzero. Otherwise it installs a DISM logging
        /// callback that merges "Feature Name" lines with the following line, then asks DISM
        /// whether every required feature is installed.
        /// </summary>
        public bool CheckForIISComponents()
        {
            int lastPercent;

            if (GetIntVariable(IgnorePrereqsVariableName).GetValueOrDefault() != 0)
                return true;
            lastPercent = 0;
            // Non-blank "Feature Name" lines are held in _pending; the next non-blank line is sent
            // as "<held>; <line>" and clears it. Every line, blank or not, is still logged.
            _dism.SetLogging((a,t) =>
                {
                    if (!string.IsNullOrWhiteSpace(t))
                    {
                        if (t.StartsWith("Feature Name"))
                        {
                            _pending = t;
                        }
                        else
                        {
                            var m = t;
                            if (!string.IsNullOrEmpty(_pending))
                                m = _pending + "; " + t;
                            _pending = null;
                            SendDismProgress(m, ref lastPercent);
                        }
                    }
                    Log(a, t);
                }
            );
            var neededFeatures = GetIISFeatures();
            try
            {
                return _dism.CheckFeaturesInstalled(neededFeatures);
            }
            catch (Exception ex)
            {
                // Any DISM failure is reported through Error whatever the display mode, and counts
                // as not installed.
                Error?.Invoke(this, new UIErrorEventArgs
                {
                    Description = "Checking for installed Windows features failed.",
                    Detail = ex.Message
                });
                return false;
            }
        }

        /// <summary>
        /// Parses the percent from a DISM line. "[=== 45.5% ===]" is cut before '%' to "[=== 45.5",
        /// then from the first digit to "45.5". This sets lastPercent to 45 and the message to
        /// "Installing IIS Features - 45.5%". First throws when no digit precedes the '%'.
        /// </summary>
        private void SendDismProgress(string s, ref int lastPercent)
        {
            if (s.Contains('%'))
            {
                s = s.Substring(0, s.IndexOf('%'));
                var d = s.First(char.IsDigit);
                s = s.Substring(s.IndexOf(d));
                float ff;
                if (float.TryParse(s, out ff))
                {
                    lastPercent = (int) ff;
                    s = $"Installing IIS Features - {ff}%";
                }
            }
            // Lines without '%', or whose number does not parse, are sent with the previous
            // percent so the progress value does not fall back.
            OnDismProgress(new DismProgressEventArgs { Message = s, Percent = lastPercent});
        }

        /// <summary>
        /// Installs the same feature list as CheckForIISComponents; here every non-blank DISM line
        /// is sent as progress without merging feature names.
        /// </summary>
        public bool InstallIISComponents()
        {
            var lastPercent = 0;

            _dism.SetLogging((a, t) =>
            {
                if (!string.IsNullOrWhiteSpace(t))
                    SendDismProgress(t, ref lastPercent);
                Log(a, t);
            }
            );

            var neededFeatures = GetIISFeatures();
            try
            {
                _dism.InstallFeatures(neededFeatures);
                return true;
            }
            catch (Exception ex)
            {
                // The failure is always logged; the detailed UI error listing the features appears
                // only in interactive mode, and false is returned either way.
                Log(LogLevel.Error, "Error from installing windows compontents via DISM - this usually means that you need to put the Windows installation media into the DVD drive.");
                if (InteractiveUI)
                {
                    Error?.Invoke(this, new UIErrorEventArgs
                        {
                            Description = "Installing Windows features failed.",
                            Detail = "Please install the following features manually using the Windows Server Manager or DISM:\r\n\r\n" +
                                     string.Join(", ", GetIISFeatures()) +
                                     "\r\n\r\nThe output of the DISM command that failed was:\r\n\r\n" + ex.Message
                        });
                }
                return false;
            }
        }

      /// <summary>
      /// A new array is returned on each call; the same list is checked, installed, and shown in
      /// the manual-install error text.
      /// </summary>
      private static string[] GetIISFeatures()
        {
            return new string[]
            {
                "IIS-ASPNET45",
                "WCF-HTTP-Activation",
                "WCF-Pipe-Activation45",
                "WCF-TCP-Activation45",
                "WCF-HTTP-Activation45",
                "WAS-WindowsActivationService",
                "WAS-ConfigurationAPI",
                "WAS-ProcessModel",
                "IIS-BasicAuthentication",
                "IIS-CustomLogging",
                "IIS-HttpCompressionDynamic",
                "IIS-HealthAndDiagnostics",
                "IIS-RequestFiltering",
                "IIS-HttpTracing"
            };
        }

        /// <summary>
        /// The licence path is held in the PRODUCTLIC engine variable.
        /// </summary>
        public string GetLicenseFile()
        {
            return GetStringVariable(ProductLicVariableName);
        }

        public void SetLicenseFile(string licenseFilePath)
        {
            SetStringVariable(ProductLicVariableName, licenseFilePath);
        }

        /// <summary>
        /// Writes a batch file that runs this installer from the script's own folder with -passive
        /// and each recorded override as KEY="value". The output looks like
        /// "%batpath%&lt;installer&gt;.exe -passive WEBSITE="Default Web Site" IISPORT="8080"".
        /// Command-line numbers are left out because they were never recorded.
        /// </summary>
        public void SaveScript(string ofdSafeFileName)
        {
            StringBuilder builder = new StringBuilder();
            builder.AppendLine("rem This script assumes that the installer is in the same folder as the script file");
            builder.AppendLine("SET batpath=%~dp0");
            builder.Append("%batpath%"); // Prepend the path to the command-line installer name
            builder.Append(new FileInfo(Process.GetCurrentProcess().MainModule.FileName).Name);
            builder.Append(" -passive");
            foreach (var kv in _overriddenVariables)
            {
                builder.Append($" {kv.Key}=\"{kv.Value}\"");
            }
            // Overwrites any existing file at the chosen path.
            System.IO.File.WriteAllText(ofdSafeFileName, builder.ToString());
        }

        /// <summary>
        /// Opens the URL through the shell, which hands it to the default browser.
        /// </summary>
        public void LaunchAPIEndpoint()
        {
            Process.Start(GetLaunchUrl());
        }

        public string GetLaunchUrl()
        {
            switch (GetStringVariable(ApiSiteInstallModeVariableName))
            {
                case ApiSiteInstallMode.ExistingSite:
                {
                    var siteName = GetStringVariable(ApiExistingWebSiteNameVariableName);
                    var site = _iisControl.GetWebSites(new Logger(this)).First(x => x.Name == siteName);
                    var virtualDirectoryName = GetStringVariable(ApiVirtualDirectoryNameVariableName);
                    return $"{site.Protocol.ToLower()}://{site.HostName ?? "localhost"}:{site.Port}/{virtualDirectoryName}";
                }
                case ApiSiteInstallMode.NewSite:
                {
                    // Reads the numeric port directly from the engine rather than through
                    // GetIntVariable.
                    var newSitePort = _application.Engine.NumericVariables[API_NEW_SITE_PORT];
                    return $"http://localhost:{newSitePort}"; // We'll ignore https for now
                        // as everything in the installer is configured for HTTP
                }

                default:
                    throw new NotImplementedException();
            }
        }

        /// <summary>
        /// The file picker is served under "/Compare" below the API URL.
        /// </summary>
        public void LaunchFilePicker()
        {
            Process.Start($"{GetLaunchUrl()}/Compare");
        }

        /// <summary>
        /// Uses the existing-site name regardless of install mode. "wwwroot" in the site's physical
        /// path is replaced by the picker's index.html relative path, so
        /// "%SystemDrive%\inetpub\wwwroot" becomes that page under "%SystemDrive%\inetpub", with
        /// environment variables then expanded.
        /// </summary>
        public string GetPickerPhysicalPath()
        {
            var siteName = GetStringVariable(ApiExistingWebSiteNameVariableName);
            var site = _iisControl.GetWebSites(new Logger(this)).First(x => x.Name == siteName);
            var path = site.PhysicalPath.Replace("wwwroot", $@"TaldetixCompareApi\Compare\index.html");
            return Environment.ExpandEnvironmentVariables(path);
        }

        /// <summary>
        /// The virtual directory is written only when non-empty, so passing null, as
        /// SetDefaultsIfNotConfigured does, keeps any value set earlier.
        /// </summary>
        public void SetApiInExistingSite(string siteName, string virtualDirectoryName)
        {
            SetStringVariable(ApiSiteInstallModeVariableName, ApiSiteInstallMode.ExistingSite);
            SetStringVariable(ApiExistingWebSiteNameVariableName, siteName);
            if(!string.IsNullOrEmpty(virtualDirectoryName))
                SetStringVariable(ApiVirtualDirectoryNameVariableName, virtualDirectoryName);
        }

        /// <summary>
        /// The site name is stored both as the new site's name and as its site id, alongside the
        /// port and a fixed application name.
        /// </summary>
        public void SetApiInNewSite(string siteName, int port)
        {
            SetStringVariable(ApiSiteInstallModeVariableName, ApiSiteInstallMode.NewSite);
            SetStringVariable(API_NEW_WEB_SITE_NAME, siteName);
            SetStringVariable(API_NEW_SITE_ID, siteName);
            SetIntVariable(API_NEW_SITE_PORT, port);
            SetStringVariable(API_WEB_APPLICATION_NAME, "WhoKnows");
        }

        /// <summary>
        /// Asks the engine to quit with the code, then shuts down the UI dispatcher so the UI
        /// thread's message loop ends.
        /// </summary>
        public void Exit(int exitCode)
        {
            _application.Engine.Quit(exitCode);
            BootstrapperUIApplication.BootstrapperDispatcher.InvokeShutdown();
        }

        /// <summary>
        /// Decrypts the file with RC2 at 128 bits and reads it as ASCII; the text before " :: " is
        /// parsed as an en-US date. Returns (valid, message), where valid means the expiry is later
        /// than now. A missing file throws FileNotFoundException before the try, while any error
        /// inside it becomes (false, generic message).
        /// </summary>
        internal Tuple<bool, string> CheckLicenceIsValid(string filename)
        {
            var cryptService = new RC2CryptoServiceProvider {EffectiveKeySize = 128};

            var key = new byte[16]; // placeholder: licence decryption key
            var iv = new byte[8]; // placeholder: licence decryption IV

            var transform = cryptService.CreateDecryptor(key, iv);

            if (!File.Exists(filename))
            {
                throw new FileNotFoundException("Unable to find licence file", filename);
            }
            try
            {
                using (var file = new FileStream(filename, FileMode.Open, FileAccess.Read))
                using (var cs = new CryptoStream(file, transform, CryptoStreamMode.Read))
                {
                var contents = new byte[file.Length];
                cs.Read(contents, 0, contents.Length);
                var licenceDetails = new ASCIIEncoding();
                var licenseStr = licenceDetails.GetString(contents);
                // Licence text has the form "<date> :: <customer id>"; without the separator the
                // whole text is parsed as the date.
                var expiryDate = licenseStr;
                if (licenseStr.IndexOf(" :: ") != -1)
                    expiryDate = licenseStr.Substring(0, licenseStr.IndexOf(" :: "));
                var enUsCulture = new CultureInfo("en-US", false);
                var expiry = DateTime.Parse(expiryDate, enUsCulture);

                // Strictly later than now: a licence expiring at this exact moment is invalid.
                var isValid = expiry.CompareTo(DateTime.Now) > 0;
                LicenseInfo = licenseStr.Trim('\u0000');
                // Checks for "::" without spaces and appends a placeholder customer id when none
                // is present, so LicenseInfo always contains "::".
                if (LicenseInfo.IndexOf("::") == -1)
                    LicenseInfo += "::<No Customer Id>";
                if (!isValid)
                {
                    Log(LogLevel.Error, "License expired on " + expiry);
                    return Tuple.Create(false,
                                               "Expired on " +
                                               expiry.ToLongDateString());
                }
                return Tuple.Create(true,
                                          "License file is OK. Expires on " +
                                          expiry.ToLongDateString());
                }
            }
            catch (Exception ex)
            {
                Log(LogLevel.Error, "License is not valid : " + ex.Message);
                return Tuple.Create(false,
  "Not a valid Taldetix Compare Server license file.");
            }
        }

        /// <summary>
        /// Only when PRODUCTLIC is empty or points to a missing file, each *.lic file in the
        /// current directory is validated. Every valid one is stored in turn, so the last valid
        /// file found wins.
        /// </summary>
        public void CheckForLocalLicenseFile()
        {
            var licenseFile = GetLicenseFile();
            if (string.IsNullOrEmpty(licenseFile) || !File.Exists(licenseFile))
            {
                var di = new DirectoryInfo(Environment.CurrentDirectory);
                var lics = di.GetFiles("*.lic");
                foreach (var file in lics)
                {
                    // Assume there is only ever 1 or zero
                    var candidate = file.FullName;
                    if (File.Exists(candidate) && CheckLicenceIsValid(candidate).Item1)
                    {
                        Log(LogLevel.Verbose, $"Found license file at {candidate} - using it.");
                        SetLicenseFile(candidate);
                    }
                }
            }
        }

        /// <summary>
        /// Virtual so a subclass can change how DISM progress is raised.
        /// </summary>
        protected virtual void OnDismProgress(DismProgressEventArgs e)
        {
            DismProgress?.Invoke(this, e);
        }

        /// <summary>
        /// Prefers the first started site on port 80, then the site named "Default Web Site", then
        /// the first site listed; returns null when IIS reports no sites.
        /// </summary>
        public WebSite GetDefaultWebSite()
        {
            var webSites = _iisControl.GetWebSites(new Logger(this)).ToList();
            var best = webSites.FirstOrDefault(x => x.State == WebsiteState.Started && x.Port == 80);
            if (best == null)
            {
                best = webSites.FirstOrDefault(x => x.Name == "Default Web Site");
            }
            return best ?? webSites.FirstOrDefault();
        }

        public List<WebSite> GetExistingWebSites()
        {
            return _iisControl.GetWebSites(new Logger(this)).ToList();
        }

        /// <summary>
        /// Defaults the API to the chosen site only when none of the three API variables were
        /// recorded. String values from the command line count, because they pass through
        /// SetStringVariable.
        /// </summary>
        public void SetDefaultsIfNotConfigured()
        {
            var defSite = GetDefaultWebSite();
            if (defSite != null)
            {
                // the 3 api variables mean we want to use IIS for the API
                if(!_overriddenVariables.ContainsKey(ApiSiteInstallModeVariableName) &&
                   !_overriddenVariables.ContainsKey(ApiExistingWebSiteNameVariableName) &&
                   !_overriddenVariables.ContainsKey(ApiVirtualDirectoryNameVariableName))
                {
                    Log(LogLevel.Verbose, $"Setting API to default installtion in {defSite.Name}.");
                    SetApiInExistingSite(defSite.Name, null);
                }
                else
                {
                    Log(LogLevel.Verbose, $"Not setting default API mode as overrides are already configured.");
                }
            }
            else
            {
                Log(LogLevel.Verbose, $"No candidate found for default web site for the API");
            }
        }

        /// <summary>
        /// Port 0 is rejected. With allowSameAsNewSite, a port equal to the recorded
        /// API_NEW_SITE_PORT is accepted without checking listeners. Otherwise the port is free
        /// only if no active TCP listener on any address uses it; a site listening on 80 makes
        /// IsPortAvailable(80) false.
        /// </summary>
        public bool IsPortAvailable(int portNumber, bool allowSameAsNewSite = false)
        {
            if (portNumber == 0)
                return false; // defend against silly stuff too
            if (allowSameAsNewSite && _overriddenVariables.ContainsKey(API_NEW_SITE_PORT) &&
                _overriddenVariables[API_NEW_SITE_PORT] == portNumber.ToString())
                return true; // If portnumber is the same as the explicit new site value, let it be a valid value
            var ipGlobalProperties = IPGlobalProperties.GetIPGlobalProperties();
            var ipEndPoints = ipGlobalProperties.GetActiveTcpListeners();
            return ipEndPoints.All(x => x.Port != portNumber);
        }

        /// <summary>
        /// Hands the condition string to the Burn engine's own evaluator.
        /// </summary>
        public bool EvaluateCondition(string condition)
        {
            return _application.Engine.EvaluateCondition(condition);
        }

        /// <summary>
        /// The launch action requested on the command line, such as install or uninstall.
        /// </summary>
        public LaunchAction Action => _application.Command.Action;

        /// <summary>
        /// _reallyReboot must be set before Exit, because ApplicationOnShutdown reads it when the
        /// engine shuts down and only then requests a restart if RebootRequired is also true.
        /// </summary>
        public void ExitAndReboot()
        {
            _reallyReboot = true;
            Exit(3010);
        }
    }
}
