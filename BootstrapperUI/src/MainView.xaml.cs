/*
 * Main window hosting a frame of pages over MainViewModel. On load it initializes the view model
 * and watches its property changes, greying or re-enabling the Close item of the system menu
 * according to the view model's Busy flag. Closing is cancelled while the current page model
 * reports busy. Frame navigation clears the outgoing page's DataContext and gives an incoming page
 * that has none the current PageModel.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using BootstrapperUI.ViewModel;

namespace BootstrapperUI {
    /// <summary>
    ///     Interaction logic for MainView.xaml
    /// </summary>
    public partial class MainView : Window {

        public MainView() {
            this.InitializeComponent();
        }

        private void MainView_OnLoaded(object sender, RoutedEventArgs e) {
            var viewModel = (MainViewModel) DataContext;
            viewModel.Initialize();
            viewModel.PropertyChanged += MainViewModelOnPropertyChanged;
        }

        private void MainViewModelOnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs propertyChangedEventArgs) {
            // Queued to the window's dispatcher so the handle and menu are touched on the UI
            // thread even if PropertyChanged is raised elsewhere; any property change re-applies
            // the Busy state.
            this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(() => {
                var busy = ((MainViewModel)sender).Busy;
                WindowInteropHelper wih = new WindowInteropHelper(this);
                IntPtr hWnd = wih.Handle;
                // With bRevert false this returns the window's current system menu; a zero handle
                // means there is none, and nothing is changed.
                IntPtr hMenu = GetSystemMenu(hWnd, false);
                if (hMenu != IntPtr.Zero) {
                    // MF_BYCOMMAND makes SC_CLOSE a command id rather than a position; MF_GRAYED
                    // greys the item and MF_ENABLED (0) restores it.
                    EnableMenuItem(hMenu, SC_CLOSE, MF_BYCOMMAND | (busy ? MF_GRAYED : MF_ENABLED));
                }
            }));
        }

        private void Frame_OnNavigated(object sender, System.Windows.Navigation.NavigationEventArgs e) {
            Page p;
            if ((p = frame.Content as Page) != null) {
                if (p.DataContext == null) {
                    p.DataContext = ((MainViewModel) DataContext).PageModel;
                }
            }
        }

        private void MainView_OnClosing(object sender, System.ComponentModel.CancelEventArgs e) {
            var viewModel = (MainViewModel) DataContext;
            // A null PageModel counts as not busy.
            if (viewModel.PageModel?.Busy ?? false) {
                e.Cancel = true;
            }
        }

        private void Frame_OnNavigating(object sender, System.Windows.Navigation.NavigatingCancelEventArgs e) {
            Page p;
            if ((p = frame.Content as Page) != null) {
                // Navigated only assigns a DataContext that is null, so clearing it here lets a
                // page shown again pick up whatever PageModel is current at that time.
                p.DataContext = null;
            }
        }

        [System.Runtime.InteropServices.DllImport("user32.dll")]
        private static extern IntPtr GetSystemMenu(IntPtr hWnd, bool bRevert);

        [System.Runtime.InteropServices.DllImport("user32.dll")]
        private static extern bool EnableMenuItem(IntPtr hMenu, uint uIDEnableItem, uint uEnable);

        private const uint MF_BYCOMMAND = 0x0;
        private const uint MF_GRAYED = 0x1;
        private const uint MF_ENABLED = 0x0;
        private const uint SC_CLOSE = 0xF060;
        private const int WM_SHOWWINDOW = 0x00000018;
        private const int WM_CLOSE = 0x10;
    }
}
