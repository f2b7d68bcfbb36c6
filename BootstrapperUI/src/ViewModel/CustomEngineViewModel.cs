using System;
using System.Linq;
using System.Windows.Input;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using Microsoft.Win32;

namespace BootstrapperUI.ViewModel {
    /// <summary>
    /// The legacy SOAP engine: not installed (the default), a Windows service on two ports, a
    /// virtual directory in an existing IIS site, or a new IIS site. The last choice before plan
    /// and apply, so it also offers to save every setting as a script for a passive install.
    /// </summary>
    public class CustomEngineViewModel : IISSitestViewModelBase {
        private bool _noLegacyApi = true;
        private bool _asWindowsService;
        private int _httpPort;
        private int _tcpPort;

        public CustomEngineViewModel(BundleModel model, MainViewModel parent)
            : base(model, parent, "CustomEnginePage.xaml") {
            NewSiteName = "TaldetixCompareService";
            NewSitePort = 8081;
            VDirName = "TaldetixCompareService";
            HttpPort = 8090;
            TcpPort = 8091;
            Title = BundleModel.TaldetixCompareServerEngine;
            Subtitle = "Please choose whether and how the legacy SOAP API will be installed";
            SaveScriptCommand = new RelayCommand(SaveScript);
        }

        public ICommand SaveScriptCommand { get; }

        public bool NoLegacyApi {
            get { return _noLegacyApi; }
            set { _noLegacyApi = value; Changed("NoLegacyApi"); }
        }

        public bool AsWindowsService {
            get { return _asWindowsService; }
            set { _asWindowsService = value; Changed("AsWindowsService"); }
        }

        public int HttpPort {
            get { return _httpPort; }
            set { _httpPort = value; Changed("HttpPort"); }
        }

        public int TcpPort {
            get { return _tcpPort; }
            set { _tcpPort = value; Changed("TcpPort"); }
        }

        public override void OnLoaded() {
            ExistingSites.Clear();
            foreach (var site in Model.GetExistingWebSites())
                ExistingSites.Add(site);
            ExistingSitesExist = ExistingSites.Any();
            SelectedSite = ExistingSites.FirstOrDefault();
            Update();
        }

        public override void OnAdvance() {
            if (NoLegacyApi) Model.SetNoLegacyAPI();
            if (AsWindowsService) Model.SetEngineAsWindowsService(HttpPort, TcpPort);
            if (UseExistingSite) Model.SetEngineVDirInExistingSite(SelectedSite.Name, VDirName, SelectedSite.Port);
            if (CreateNewSite) Model.SetEngineCreateSite(NewSiteName, NewSitePort);
        }

        protected override void Update() {
            Parent.NextPage = IsConfigValid() ? Parent.StatusViewModel : null;
        }

        private bool IsConfigValid() {
            if (NoLegacyApi) return true;
            if (AsWindowsService)
                return HttpPort != TcpPort && Model.IsPortAvailable(HttpPort) && Model.IsPortAvailable(TcpPort);
            if (UseExistingSite) return !string.IsNullOrEmpty(SelectedSite?.Name) && !string.IsNullOrEmpty(VDirName);
            if (CreateNewSite) return !string.IsNullOrEmpty(NewSiteName) && Model.IsPortAvailable(NewSitePort);
            return false;
        }

        /// <summary>
        /// Applies this page's choice, so that the script holds every setting, then writes it to
        /// the chosen path (SaveScript writes to the path it is given, so the full FileName).
        /// </summary>
        private void SaveScript() {
            var dialog = new SaveFileDialog { Filter = "Batch files (*.bat)|*.bat", FileName = "install.bat" };
            if (!IsConfigValid() || dialog.ShowDialog() != true) return;
            OnAdvance();
            try {
                Model.SaveScript(dialog.FileName);
            } catch (Exception ex) {
                Model.Log(LogLevel.Error, $"The script was not saved: {ex.Message}");
            }
        }
    }
}
