using System.Windows;
using System.Windows.Controls;

namespace BootstrapperUI {
    /// <summary>
    ///     Interaction logic for InstallModePage.xaml
    /// </summary>
    public partial class InstallModePage : Page {
        /// <summary>
        /// No code-behind logic; MainView sets the DataContext on navigation.
        /// </summary>
        public InstallModePage() {
            InitializeComponent();
        }
    }
}
