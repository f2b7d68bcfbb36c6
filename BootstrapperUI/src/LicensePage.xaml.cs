/*
 * Code-behind for the licence page that keeps its text box scrolled to the end of newly inserted
 * text.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace BootstrapperUI {
    /// <summary>
    ///     Interaction logic for LicensePage.xaml
    /// </summary>
    public partial class LicensePage : Page {
        public LicensePage() {
            this.InitializeComponent();
        }

        private void TextBox_OnTextChanged(object sender, TextChangedEventArgs e) {
            // Reacts only to changes that add more than one character, such as setting the whole
            // text, and ignores single keystrokes. The work is queued at Background priority so it
            // runs after the new text is laid out. It then moves the caret to the end and scrolls
            // horizontally to the last character's right edge.
            if (e.Changes.Any(x => x.AddedLength > 1)) {
                Dispatcher.BeginInvoke(DispatcherPriority.Background, new System.Action(() => {
                    TextBox.CaretIndex = TextBox.Text.Length;
                    TextBox.ScrollToEnd();
                    TextBox.ScrollToHorizontalOffset(0);
                    var r = TextBox.GetRectFromCharacterIndex(TextBox.CaretIndex - 1);
                    TextBox.ScrollToHorizontalOffset(r.Right);
                }));
            }
        }
    }
}
