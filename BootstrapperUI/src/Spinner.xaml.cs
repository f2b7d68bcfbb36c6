using System.Windows.Controls;

namespace BootstrapperUI {
    /// <summary>
    ///     Interaction logic for Spinner.xaml
    /// </summary>
    public partial class Spinner : UserControl {
        /// <summary>
        /// No code-behind logic; appearance is defined entirely in XAML.
        /// </summary>
        public Spinner() {
            this.InitializeComponent();
        }

    }
}
