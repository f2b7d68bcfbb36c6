using System;
using System.IO;
using System.Windows.Input;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace BootstrapperUI.ViewModel {
    /// <summary>
    /// Shows where the API answers, the file picker page ({API URL}/Compare) when its file is there,
    /// the installation id, and offers a restart when one is needed. Without a full UI the
    /// bundle exits here, with 3010 when a restart is needed.
    /// </summary>
    public class CompleteViewModel : PageViewModel {
        public CompleteViewModel(BundleModel model, MainViewModel parent) : base(model, parent, "CompletePage.xaml") {
            Title = "Finished";
            RestartCommand = new RelayCommand(Model.ExitAndReboot);
            FilePickerCommand = new RelayCommand(Model.LaunchFilePicker);
        }

        public string ApiUrl { get; private set; }

        public bool ShowApiUrl => ApiUrl != null;

        public bool ShowFilePicker { get; private set; }

        public ICommand FilePickerCommand { get; }

        public string InstallationId => Model.InstallationId;

        public bool RebootRequired => Model.RebootRequired;

        public ICommand RestartCommand { get; }

        public override void OnLoaded() {
            var removed = Parent.PlannedAction == LaunchAction.Uninstall;
            Subtitle = removed ? "Taldetix Compare Server has been removed." : "Taldetix Compare Server has been set up.";
            if (!Model.InteractiveUI) {
                Parent.Exit(Model.RebootRequired ? 3010 : 0);
                return;
            }
            if (!removed) {
                try {
                    ApiUrl = Model.GetLaunchUrl();
                    ShowFilePicker = File.Exists(Model.GetPickerPhysicalPath());
                } catch (Exception ex) {
                    Model.Log(LogLevel.Error, $"No API address or file picker to show: {ex.Message}");
                }
            }
            OnPropertyChanged("ApiUrl");
            OnPropertyChanged("ShowApiUrl");
            OnPropertyChanged("ShowFilePicker");
            OnPropertyChanged("InstallationId");
            OnPropertyChanged("RebootRequired");
        }
    }
}
