using System;
using System.ComponentModel;

namespace BootstrapperUI.ViewModel {
    /// <summary>
    /// One page of the wizard: MainView's frame shows XamlPage with this as its DataContext.
    /// </summary>
    public abstract class PageViewModel : INotifyPropertyChanged {
        private string _title;
        private string _subtitle;
        private bool _busy;

        protected PageViewModel(BundleModel model, MainViewModel parent, string xamlPage) {
            Model = model;
            Parent = parent;
            XamlPage = new Uri(xamlPage, UriKind.Relative);
        }

        protected BundleModel Model { get; }
        protected MainViewModel Parent { get; }
        public Uri XamlPage { get; }

        public string Title {
            get { return _title; }
            set { _title = value; OnPropertyChanged("Title"); }
        }

        public string Subtitle {
            get { return _subtitle; }
            set { _subtitle = value; OnPropertyChanged("Subtitle"); }
        }

        public virtual bool Busy {
            get { return _busy; }
            set { _busy = value; OnPropertyChanged("Busy"); }
        }

        /// <summary>
        /// Called when the page is shown.
        /// </summary>
        public virtual void OnLoaded() {
            Update();
        }

        /// <summary>
        /// Called when the user moves on to Parent.NextPage.
        /// </summary>
        public virtual void OnAdvance() {
        }

        /// <summary>
        /// Sets Parent.NextPage from the page's state; null keeps the user here.
        /// </summary>
        protected virtual void Update() {
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName) {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
