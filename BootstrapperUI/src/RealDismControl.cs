/*
 * Implements IDism by passing each call straight to the static DismWrapper and returning its
 * result, so code written against IDism can be given this implementation or another one.
 */
using System;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace BootstrapperUI
{
    public class RealDismControl : IDism
    {
        public void SetLogging(Action<LogLevel, string> logAction)
        {
            DismWrapper.SetLogging(logAction);
        }
        public bool CheckFeaturesInstalled(string[] features)
        {
            return DismWrapper.CheckFeaturesInstalled(features);
        }
        public void InstallFeatures(string[] features)
        {
            DismWrapper.InstallFeatures(features);
        }
    }
}
