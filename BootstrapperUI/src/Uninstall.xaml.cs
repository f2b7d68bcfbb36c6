using System.Windows.Controls;

namespace BootstrapperUI {
    /// <summary>
    /// Interaction logic for Uninstall.xaml
    /// </summary>
    public partial class Uninstall : Page {
        /// <summary>
        /// No code-behind logic; MainView sets the DataContext on navigation.
        /// </summary>
        public Uninstall() {
            InitializeComponent();
        }
    }
}
