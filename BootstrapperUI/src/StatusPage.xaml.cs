using System.Windows.Controls;

namespace BootstrapperUI {
    /// <summary>
    ///     Interaction logic for StatusPage.xaml
    /// </summary>
    public partial class StatusPage : Page {
        /// <summary>
        /// No code-behind logic; MainView sets the DataContext on navigation.
        /// </summary>
        public StatusPage() {
            InitializeComponent();
        }
    }
}
