using System;
using System.ComponentModel;
using System.Windows.Input;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace BootstrapperUI.ViewModel {
    /// <summary>
    /// Holds the pages and moves between them. Install: Splash, EULA, InstallMode, License, Status
    /// (Windows features), [CustomAPI, CustomEngine,] Status (plan and apply), Complete. Modify
    /// starts at InstallMode; uninstall goes Uninstall, Status, Complete. Any failure shows Error.
    /// Without a full UI the pages run on their own and the bundle exits at the end.
    /// </summary>
    public class MainViewModel : INotifyPropertyChanged {
        private readonly BundleModel _model;
        private PageViewModel _pageModel;
        private PageViewModel _nextPage;

        public MainViewModel(BundleModel model) {
            _model = model;
            SplashViewModel = new SplashViewModel(model, this);
            EULAViewModel = new EULAViewModel(model, this);
            InstallModeViewModel = new InstallModeViewModel(model, this);
            LicenseViewModel = new LicenseViewModel(model, this);
            StatusViewModel = new StatusViewModel(model, this);
            CustomAPIViewModel = new CustomAPIViewModel(model, this);
            CustomEngineViewModel = new CustomEngineViewModel(model, this);
            UninstallViewModel = new UninstallViewModel(model, this);
            CompleteViewModel = new CompleteViewModel(model, this);
            ErrorViewModel = new ErrorViewModel(model, this);
            NextCommand = new RelayCommand(Next);
            CloseCommand = new RelayCommand(Close);
            _model.Error += (sender, e) => ShowError(e.Description, e.Detail);
        }

        public SplashViewModel SplashViewModel { get; }
        public EULAViewModel EULAViewModel { get; }
        public InstallModeViewModel InstallModeViewModel { get; }
        public LicenseViewModel LicenseViewModel { get; }
        public StatusViewModel StatusViewModel { get; }
        public CustomAPIViewModel CustomAPIViewModel { get; }
        public CustomEngineViewModel CustomEngineViewModel { get; }
        public UninstallViewModel UninstallViewModel { get; }
        public CompleteViewModel CompleteViewModel { get; }
        public ErrorViewModel ErrorViewModel { get; }

        public ICommand NextCommand { get; }
        public ICommand CloseCommand { get; }

        /// <summary>
        /// What Status plans: Install, Modify when the product is already there, or Uninstall.
        /// </summary>
        public LaunchAction PlannedAction { get; set; } = LaunchAction.Install;

        /// <summary>
        /// Set by detection when the API or the legacy engine is present.
        /// </summary>
        public bool Installed { get; set; }

        /// <summary>
        /// The user chose where the API and the legacy engine go; otherwise the defaults are used.
        /// </summary>
        public bool CustomInstall { get; set; }

        public PageViewModel PageModel {
            get { return _pageModel; }
            private set {
                if (_pageModel != null) _pageModel.PropertyChanged -= PageModelOnPropertyChanged;
                _pageModel = value;
                _pageModel.PropertyChanged += PageModelOnPropertyChanged;
                OnPropertyChanged("PageModel");
                OnBusyChanged();
            }
        }

        public PageViewModel NextPage {
            get { return _nextPage; }
            set {
                _nextPage = value;
                OnPropertyChanged("NextPage");
                OnPropertyChanged("CanGoNext");
            }
        }

        public bool Busy => PageModel?.Busy ?? false;

        public bool CanGoNext => NextPage != null && !Busy;

        public bool CanClose => !Busy;

        public void Initialize() {
            GoTo(SplashViewModel);
        }

        /// <summary>
        /// Shows the page on the UI thread; the page sets NextPage when it loads.
        /// </summary>
        public void GoTo(PageViewModel page) {
            BootstrapperUIApplication.BootstrapperDispatcher.Invoke(new Action(() => {
                NextPage = null;
                PageModel = page;
                page.OnLoaded();
            }));
        }

        /// <summary>
        /// Shows the error page, or without a full UI ends the bundle with a failure.
        /// </summary>
        public void ShowError(string description, string detail) {
            ErrorViewModel.Description = description;
            ErrorViewModel.Detail = detail;
            GoTo(ErrorViewModel);
            if (!_model.InteractiveUI) Exit(1603);
        }

        public void Exit(int exitCode) {
            BootstrapperUIApplication.BootstrapperDispatcher.Invoke(new Action(() => _model.Exit(exitCode)));
        }

        private void Next() {
            var next = NextPage;
            if (next == null || Busy) return;
            PageModel.OnAdvance();
            GoTo(next);
        }

        /// <summary>
        /// 0 after a finished job, 1603 after a failure, 1602 when the user cancels.
        /// </summary>
        private void Close() {
            if (Busy) return;
            Exit(PageModel == CompleteViewModel ? 0 : PageModel == ErrorViewModel ? 1603 : 1602);
        }

        private void PageModelOnPropertyChanged(object sender, PropertyChangedEventArgs e) {
            if (e.PropertyName == "Busy") OnBusyChanged();
        }

        private void OnBusyChanged() {
            OnPropertyChanged("Busy");
            OnPropertyChanged("CanGoNext");
            OnPropertyChanged("CanClose");
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName) {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
