/*
 * Shows the licence agreement page. Its only state is Accepted, and each change to it re-runs
 * Update, so Next leads to the install-mode page only while the agreement is accepted.
 */
using System.IO;

namespace BootstrapperUI.ViewModel {
    /// <summary>
    /// The licence agreement, read from EULA.rtf beside this assembly (a payload of the bundle).
    /// </summary>
    public class EULAViewModel : PageViewModel {
        private bool _accepted;

        public EULAViewModel(BundleModel model, MainViewModel parent) : base(model, parent, "EULAPage.xaml") {
            Title = "Licence agreement";
            Subtitle = "Please read and accept the licence agreement";
        }

        /// <summary>
        /// The path is built from the folder this assembly was loaded from, not from the current
        /// directory, so EULA.rtf must sit beside the assembly.
        /// </summary>
        public string EulaFile => Path.Combine(Path.GetDirectoryName(typeof(EULAViewModel).Assembly.Location), "EULA.rtf");

        public bool Accepted {
            get { return _accepted; }
            set { _accepted = value; OnPropertyChanged("Accepted"); Update(); }
        }

        protected override void Update() {
            Parent.NextPage = Accepted ? Parent.InstallModeViewModel : null;
        }
    }
}
