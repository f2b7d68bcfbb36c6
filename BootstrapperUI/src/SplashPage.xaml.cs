/*
 * A WPF page whose code only loads its markup-defined content through InitializeComponent and adds
 * no behaviour of its own.
 */
using System.Windows;
using System.Windows.Controls;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace BootstrapperUI
{
    /// <summary>
    /// Interaction logic for SplashPage.xaml
    /// </summary>
    public partial class SplashPage : Page
    {
        public SplashPage()
        {
            InitializeComponent();
        }
    }
}
