/*
 * Tracks a chosen licence path and whether BundleModel accepts it. Every assignment to
 * LicenseFile, whether from OnLoaded, Browse or the page, runs Check. Check validates the file,
 * sets Message and re-runs Update, so Next leads to the status page only for a valid file.
 * OnAdvance hands the path back to BundleModel.
 */
using System.IO;
using System.Windows.Input;
using Microsoft.Win32;

namespace BootstrapperUI.ViewModel {
    /// <summary>
    /// The product licence file: the user moves on only when BundleModel finds it valid.
    /// </summary>
    public class LicenseViewModel : PageViewModel {
        private string _licenseFile;
        private string _message;
        private bool _isValid;

        public LicenseViewModel(BundleModel model, MainViewModel parent) : base(model, parent, "LicensePage.xaml") {
            Title = "Licence";
            Subtitle = "Please choose your Taldetix Compare Server licence file";
            BrowseCommand = new RelayCommand(Browse);
        }

        public ICommand BrowseCommand { get; }

        public string LicenseFile {
            get { return _licenseFile; }
            set { _licenseFile = value; OnPropertyChanged("LicenseFile"); Check(); }
        }

        public string Message {
            get { return _message; }
            private set { _message = value; OnPropertyChanged("Message"); }
        }

        /// <summary>
        /// Null while the file is not valid, so no details show for a rejected or missing licence.
        /// Check raises its change notice after each new result.
        /// </summary>
        public string LicenseInfo => _isValid ? Model.LicenseInfo : null;

        public override void OnLoaded() {
            // Runs before GetLicenseFile, the same order the unattended path in SplashViewModel
            // uses.
            Model.CheckForLocalLicenseFile();
            LicenseFile = Model.GetLicenseFile();
        }

        public override void OnAdvance() {
            Model.SetLicenseFile(LicenseFile);
        }

        protected override void Update() {
            Parent.NextPage = _isValid ? Parent.StatusViewModel : null;
        }

        private void Check() {
            // A null, empty or missing path skips the model check, so the page stays blocked and
            // shows a prompt.
            if (File.Exists(LicenseFile)) {
                var result = Model.CheckLicenceIsValid(LicenseFile);
                _isValid = result.Item1;
                Message = result.Item2;
            } else {
                _isValid = false;
                Message = "Please choose a licence file.";
            }
            OnPropertyChanged("LicenseInfo");
            Update();
        }

        private void Browse() {
            var dialog = new OpenFileDialog { Filter = "Licence files (*.lic)|*.lic" };
            if (dialog.ShowDialog() == true) LicenseFile = dialog.FileName;
        }
    }
}
