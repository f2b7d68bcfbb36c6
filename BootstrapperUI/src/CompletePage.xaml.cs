/*
 * Code-behind for the completion page; clicking its hyperlink starts a process on the text shown
 * in apiUrl.
 */
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;

namespace BootstrapperUI {
    /// <summary>
    ///     Interaction logic for CompletePage.xaml
    /// </summary>
    public partial class CompletePage : Page {
        public CompletePage() {
            this.InitializeComponent();
        }
        
        private void Hyperlink_OnClick(object sender, RoutedEventArgs e) {
            Process.Start(apiUrl.Text);
        }
    }
}
