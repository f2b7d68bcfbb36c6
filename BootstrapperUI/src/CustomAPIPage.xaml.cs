/*
 * A WPF page that accepts only digits in the text boxes wired to its PreviewTextInput handler; the
 * constructor only loads the markup through InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using System.Text.RegularExpressions;

namespace BootstrapperUI
{
    /// <summary>
    /// Interaction logic for CustomAPIPage.xaml
    /// </summary>
    public partial class CustomAPIPage : Page
    {
        public CustomAPIPage()
        {
            InitializeComponent();
        }


        private void UIElement_OnPreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            var textbox = sender as TextBox;
            // The input is marked handled, and so dropped, when it holds any character other than
            // 0-9, so "7" passes but "7x" is rejected.
            e.Handled = Regex.IsMatch(e.Text, "[^0-9]+");


        }
    }
}
