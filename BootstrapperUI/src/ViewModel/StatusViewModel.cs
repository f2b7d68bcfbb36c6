/*
 * Runs twice during an install. First it checks the Windows features on a worker thread and
 * enables them if needed; then it plans and applies the bundle action through the engine's events.
 * _featuresReady remembers that the first pass finished, so returning from the custom site pages
 * goes straight to Plan, and an uninstall skips the feature step. The engine's last error text is
 * kept in _lastError and is preferred over the bare status code when applying fails.
 */
using System;
using System.Diagnostics;
using System.Threading.Tasks;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace BootstrapperUI.ViewModel {
    /// <summary>
    /// First shown to check and enable the Windows features (not for uninstall), then to plan and
    /// apply the chosen action. After the features a custom install goes to the site pages and
    /// comes back here; a typical one takes the default web site.
    /// </summary>
    public class StatusViewModel : BusyStatusPageViewModel {
        private bool _featuresReady;
        private IntPtr _windowHandle;
        private string _lastError;

        public StatusViewModel(BundleModel model, MainViewModel parent) : base(model, parent, "StatusPage.xaml") {
            Model.DismProgress += (sender, e) => {
                Status = e.Message;
                PercentComplete = e.Percent;
            };
            Model.PlanComplete += OnPlanComplete;
            Model.ExecuteProgress += OnExecuteProgress;
            Model.ApplyComplete += OnApplyComplete;
            Model.WixError += (sender, e) => _lastError = e.ErrorMessage;
        }

        public override void OnLoaded() {
            Busy = true;
            // Taken when the page loads and passed later to Apply as its parent window handle.
            _windowHandle = Process.GetCurrentProcess().MainWindowHandle;
            if (_featuresReady || Parent.PlannedAction == LaunchAction.Uninstall) {
                Plan();
                return;
            }
            Title = "Windows features";
            Action = "Checking the Windows features the server needs";
            Task.Run(() => {
                var ready = Model.CheckForIISComponents();
                // Each PageModel check stops the work if another page took over in the meantime,
                // such as the error page raised through Model.Error.
                if (!ready && Parent.PageModel == this) {
                    Action = "Enabling the Windows features the server needs";
                    ready = Model.InstallIISComponents();
                }
                // Model.Error has already shown the error page.
                if (Parent.PageModel != this) return;
                if (!ready) {
                    Parent.ShowError("Installing Windows features failed.", "See the setup log.");
                    return;
                }
                _featuresReady = true;
                // Busy is cleared before leaving so that the site pages can go forward. A typical
                // or unattended install instead fills in the default settings and plans at once.
                if (Model.InteractiveUI && Parent.CustomInstall) {
                    Busy = false;
                    Parent.GoTo(Parent.CustomAPIViewModel);
                    return;
                }
                Model.SetDefaultsIfNotConfigured();
                Plan();
            });
        }

        private void Plan() {
            Title = Parent.PlannedAction == LaunchAction.Uninstall ? "Removing" : "Installing";
            Action = $"{Title} Taldetix Compare Server";
            Status = null;
            Model.Plan(Parent.PlannedAction);
        }

        private void OnPlanComplete(object sender, PlanCompleteEventArgs e) {
            if (e.Status < 0) {
                Busy = false;
                Parent.ShowError("Planning the installation failed.", $"0x{e.Status:X8}");
                return;
            }
            Model.Apply(_windowHandle);
        }

        private void OnExecuteProgress(object sender, ExecuteProgressEventArgs e) {
            // For example, package X at 40% with 65% done overall shows "X: 40%" and moves the bar
            // to 65.
            Status = $"{e.PackageId}: {e.ProgressPercentage}%";
            PercentComplete = e.OverallPercentage;
        }

        private void OnApplyComplete(object sender, ApplyCompleteEventArgs e) {
            Busy = false;
            if (e.Status < 0) {
                // When the engine sent an error message, it replaces the hex status in the detail.
                Parent.ShowError("The installation failed.", _lastError ?? $"0x{e.Status:X8}");
                return;
            }
            Parent.GoTo(Parent.CompleteViewModel);
        }
    }
}
