/*
 * Asks the user to confirm removal. Next always leads to the status page, and moving on sets the
 * planned action to Uninstall.
 */
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace BootstrapperUI.ViewModel {
    /// <summary>
    /// Asks before removing the product.
    /// </summary>
    public class UninstallViewModel : PageViewModel {
        public UninstallViewModel(BundleModel model, MainViewModel parent) : base(model, parent, "Uninstall.xaml") {
            Title = "Remove Taldetix Compare Server";
            Subtitle = "Taldetix Compare Server will be removed from this computer";
        }

        public override void OnAdvance() {
            Parent.PlannedAction = LaunchAction.Uninstall;
        }

        /// <summary>
        /// There is no state to check, so Next is enabled as soon as the base OnLoaded calls this
        /// method.
        /// </summary>
        protected override void Update() {
            Parent.NextPage = Parent.StatusViewModel;
        }
    }
}
