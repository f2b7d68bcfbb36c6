namespace BootstrapperUI {
    /// <summary>
    /// Values of the API_SITE_INSTALL_MODE variable.
    /// </summary>
    public static class ApiSiteInstallMode {
        public const string ExistingSite = "ExistingSite";
        public const string NewSite = "NewSite";
    }
}
