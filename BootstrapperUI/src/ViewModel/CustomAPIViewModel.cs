/*
 * Page model for choosing where the API is installed: as a virtual directory in an existing IIS
 * site, or in a new site on a chosen port. OnLoaded fills the site list, selects the first site
 * and picks existing-site mode when any site exists, otherwise new-site mode. Update then enables
 * the next page only for a valid choice, and OnAdvance passes that choice to the model.
 */
using System.Linq;

namespace BootstrapperUI.ViewModel {
    public class CustomAPIViewModel : IISSitestViewModelBase {
        public CustomAPIViewModel(BundleModel model, MainViewModel parent)
            : base(model, parent, "CustomAPIPage.xaml") {
            UseExistingSite = false;
            ExistingSitesExist = true;
            CreateNewSite = false;
            NewSiteName = "TaldetixCompareApi";
            NewSitePort = 8080;
            VDirName = "TaldetixCompareApi";
            Title = "Taldetix Compare Server API";
            Subtitle = "Please choose how the Compare Server API will be installed";
        }
              public override void OnLoaded() {
            var sites = Model.GetExistingWebSites();

            ExistingSites.Clear();
            foreach (var site in sites)
                ExistingSites.Add(site);
            ExistingSitesExist = sites.Any();
            SelectedSite = sites.FirstOrDefault();

            if (ExistingSitesExist) {
                UseExistingSite = true;
                CreateNewSite = false;
            } else {
                UseExistingSite = false;
                CreateNewSite = true;
            }
            Update();
        }

        public override void OnAdvance() {
            if (UseExistingSite) Model.SetApiInExistingSite(SelectedSite.Name, VDirName);
            if (CreateNewSite) Model.SetApiInNewSite(NewSiteName, NewSitePort);
        }

        protected override void Update() {
            // An invalid configuration clears NextPage instead of pointing it at the engine page.
            Parent.NextPage = IsConfigValid() ? Parent.CustomEngineViewModel : null;
        }

        protected bool IsConfigValid() {
            if (UseExistingSite) {
                // Existing-site mode needs a selected site with a name and a non-empty virtual
                // directory name.
                return !string.IsNullOrEmpty(SelectedSite?.Name) && !string.IsNullOrEmpty(VDirName); 
            }
            if (CreateNewSite) {
                // New-site mode also asks the model whether the port is available; the default
                // 8080 fails if the model reports it taken.
                return !string.IsNullOrEmpty(NewSiteName) && Model.IsPortAvailable(NewSitePort, false);
            }
            // With neither mode selected the configuration is invalid.
            return false;
        }        
    }
}
