using BootstrapperUI;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

// Burn's managed host loads this assembly (named in BootstrapperCore.config) and creates this class.
[assembly: BootstrapperApplication(typeof(BootstrapperUIApplication))]
