/*
 * Turns three flags into the next page: Remove leads to the uninstall confirmation, Typical or
 * Custom leads to the licence page, and none of them leaves Next disabled. Only Custom is carried
 * forward, as Parent.CustomInstall when the user moves on.
 */
namespace BootstrapperUI.ViewModel {
    /// <summary>
    /// Typical puts the API in the default web site; Custom asks where the API and the legacy
    /// engine go; Remove (only when installed) uninstalls.
    /// </summary>
    public class InstallModeViewModel : PageViewModel {
        private bool _typical = true;
        private bool _custom;
        private bool _remove;

        public InstallModeViewModel(BundleModel model, MainViewModel parent) : base(model, parent, "InstallModePage.xaml") {
            Title = "Installation type";
            Subtitle = "Please choose how Taldetix Compare Server will be set up";
        }

        /// <summary>
        /// Passed through from MainViewModel, which detection sets. OnLoaded raises its change
        /// notice because the value may have changed after this page was built.
        /// </summary>
        public bool Installed => Parent.Installed;

        public bool Typical {
            get { return _typical; }
            set { _typical = value; OnPropertyChanged("Typical"); Update(); }
        }

        public bool Custom {
            get { return _custom; }
            set { _custom = value; OnPropertyChanged("Custom"); Update(); }
        }

        public bool Remove {
            get { return _remove; }
            set { _remove = value; OnPropertyChanged("Remove"); Update(); }
        }

        public override void OnLoaded() {
            OnPropertyChanged("Installed");
            Update();
        }

        public override void OnAdvance() {
            Parent.CustomInstall = Custom;
        }

        protected override void Update() {
            // Remove is tested first, so it wins if several flags are true. For example, with
            // Remove false and Custom true the next page is the licence page.
            Parent.NextPage = Remove ? Parent.UninstallViewModel : Typical || Custom ? (PageViewModel) Parent.LicenseViewModel : null;
        }
    }
}
