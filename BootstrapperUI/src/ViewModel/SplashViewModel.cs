/*
 * Starts detection when the page is shown and chooses the route once the engine reports back.
 * Per-package results mark the product as installed when either the API package or the legacy
 * engine package is present. The final result then chooses uninstall, modify or a fresh install
 * and sends MainViewModel to the matching page. Both handlers are attached in the constructor, so
 * they are in place before OnLoaded calls Detect.
 */
using System.IO;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace BootstrapperUI.ViewModel {
    /// <summary>
    /// Detects what is installed, then picks the flow: uninstall, modify or install.
    /// </summary>
    public class SplashViewModel : PageViewModel {
        public SplashViewModel(BundleModel model, MainViewModel parent) : base(model, parent, "SplashPage.xaml") {
            Title = "Taldetix Compare Server";
            Subtitle = "Checking what is installed on this computer";
            Model.DetectPackageComplete += OnDetectPackageComplete;
            Model.DetectComplete += OnDetectComplete;
        }

        public override void OnLoaded() {
            // Busy stays true until OnDetectComplete clears it, which keeps Next and Close
            // disabled on the main window while detection runs.
            Busy = true;
            Model.Detect();
        }

        private void OnDetectPackageComplete(object sender, DetectPackageCompleteEventArgs e) {
            if ((e.PackageId == BundleModel.TaldetixCompareServerApi || e.PackageId == BundleModel.TaldetixCompareServerEngine)
                && e.State == PackageState.Present)
                Parent.Installed = true;
        }

        /// <summary>
        /// Without a full UI the licence file must be given on the command line (PRODUCTLIC) or lie
        /// in the current folder.
        /// </summary>
        private void OnDetectComplete(object sender, DetectCompleteEventArgs e) {
            Busy = false;
            // A negative status is a failure code, shown as eight hex digits; for example,
            // -2147024891 is shown as 0x80070005.
            if (e.Status < 0) {
                Parent.ShowError("Checking the installed components failed.", $"0x{e.Status:X8}");
                return;
            }
            if (Model.Action == LaunchAction.Uninstall) {
                Parent.PlannedAction = LaunchAction.Uninstall;
                Parent.GoTo(Model.InteractiveUI ? (PageViewModel) Parent.UninstallViewModel : Parent.StatusViewModel);
                return;
            }
            if (Model.Action == LaunchAction.Modify) Parent.Installed = true;
            // Modify is planned whenever something is present, even if the engine was launched
            // with Install.
            if (Parent.Installed) Parent.PlannedAction = LaunchAction.Modify;
            if (Model.InteractiveUI) {
                Parent.GoTo(Parent.Installed ? (PageViewModel) Parent.InstallModeViewModel : Parent.EULAViewModel);
                return;
            }
            Model.CheckForLocalLicenseFile();
            var licenseFile = Model.GetLicenseFile();
            if (!File.Exists(licenseFile) || !Model.CheckLicenceIsValid(licenseFile).Item1) {
                Parent.ShowError("No valid licence file was found.", licenseFile);
                return;
            }
            Parent.GoTo(Parent.StatusViewModel);
        }
    }
}
