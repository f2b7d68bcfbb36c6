using System;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace BootstrapperUI {
    /// <summary>
    /// Checks and enables Windows features.
    /// </summary>
    public interface IDism {
        void SetLogging(Action<LogLevel, string> logAction);
        bool CheckFeaturesInstalled(string[] features);
        void InstallFeatures(string[] features);
    }
}
