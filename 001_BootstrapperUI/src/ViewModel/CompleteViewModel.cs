using System;
using System.Windows.Input;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace BootstrapperUI.ViewModel {
    /// <summary>
    /// Shows where the API answers and offers a restart when one is needed. Without a full UI the
    /// bundle exits here, with 3010 when a restart is needed.
    /// </summary>
    public class CompleteViewModel : PageViewModel {
        public CompleteViewModel(BundleModel model, MainViewModel parent) : base(model, parent, "CompletePage.xaml") {
            Title = "Finished";
            RestartCommand = new RelayCommand(Model.ExitAndReboot);
        }

        public string ApiUrl { get; private set; }

        public bool ShowApiUrl => ApiUrl != null;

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
                } catch (Exception ex) {
                    Model.Log(LogLevel.Error, $"No API address to show: {ex.Message}");
                }
            }
            OnPropertyChanged("ApiUrl");
            OnPropertyChanged("ShowApiUrl");
            OnPropertyChanged("RebootRequired");
        }
    }
}
