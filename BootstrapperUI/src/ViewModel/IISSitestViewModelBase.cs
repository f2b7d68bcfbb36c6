/*
 * Holds the shared state for pages that place a component either as a virtual directory under an
 * existing IIS site or as a new site on a port. Subclasses fill ExistingSites when their page
 * loads, and they read these properties in their own Update and OnAdvance. Every setter goes
 * through Changed, which raises the change notice and then checks the choice again. Which flag
 * counts when both UseExistingSite and CreateNewSite are set is left to the subclass.
 */
using System.Collections.ObjectModel;
using IISTools;

namespace BootstrapperUI.ViewModel {
    /// <summary>
    /// A choice between an existing IIS site (plus a virtual directory) and a new site on a port.
    /// Every change on the page being shown re-checks the choice through Update.
    /// </summary>
    public abstract class IISSitestViewModelBase : PageViewModel {
        private bool _useExistingSite;
        private bool _existingSitesExist;
        private bool _createNewSite;
        private string _newSiteName;
        private string _vDirName;
        private int _newSitePort;
        private WebSite _selectedSite;

        protected IISSitestViewModelBase(BundleModel model, MainViewModel parent, string xamlPage) : base(model, parent, xamlPage) {
        }

        /// <summary>
        /// Getter-only, so bindings always see the same collection; subclasses clear it and refill
        /// it rather than replace it.
        /// </summary>
        public ObservableCollection<WebSite> ExistingSites { get; } = new ObservableCollection<WebSite>();

        public bool UseExistingSite {
            get { return _useExistingSite; }
            set { _useExistingSite = value; Changed("UseExistingSite"); }
        }

        public bool ExistingSitesExist {
            get { return _existingSitesExist; }
            set { _existingSitesExist = value; Changed("ExistingSitesExist"); }
        }

        public bool CreateNewSite {
            get { return _createNewSite; }
            set { _createNewSite = value; Changed("CreateNewSite"); }
        }

        public string NewSiteName {
            get { return _newSiteName; }
            set { _newSiteName = value; Changed("NewSiteName"); }
        }

        public string VDirName {
            get { return _vDirName; }
            set { _vDirName = value; Changed("VDirName"); }
        }

        public int NewSitePort {
            get { return _newSitePort; }
            set { _newSitePort = value; Changed("NewSitePort"); }
        }

        public WebSite SelectedSite {
            get { return _selectedSite; }
            set { _selectedSite = value; Changed("SelectedSite"); }
        }

        /// <summary>
        /// Update runs only while this page is the one shown. Without this check, setters called
        /// from a subclass constructor, or while another page is current, would overwrite
        /// Parent.NextPage for the wrong page.
        /// </summary>
        protected void Changed(string propertyName) {
            OnPropertyChanged(propertyName);
            if (Parent.PageModel == this) Update();
        }
    }
}
