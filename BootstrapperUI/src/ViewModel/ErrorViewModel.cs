namespace BootstrapperUI.ViewModel {
    /// <summary>
    /// What failed (from BundleModel.Error or a failed engine step) and its detail.
    /// </summary>
    public class ErrorViewModel : PageViewModel {
        private string _description;
        private string _detail;

        public ErrorViewModel(BundleModel model, MainViewModel parent) : base(model, parent, "ErrorPage.xaml") {
            Title = "Setup failed";
        }

        public string Description {
            get { return _description; }
            set { _description = value; OnPropertyChanged("Description"); }
        }

        public string Detail {
            get { return _detail; }
            set { _detail = value; OnPropertyChanged("Detail"); }
        }
    }
}
