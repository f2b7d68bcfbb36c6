/*
 * Runs the custom installer UI inside the bootstrapper engine. Run stores the current dispatcher
 * in a shared static and builds the bundle model from the static DISM and IIS controls. It wraps
 * that model in the main view model and window, then pumps the dispatcher until the window closes
 * and quits the engine with code 0. The two control properties can be reassigned before Run to
 * change what the model receives.
 */
using System.Windows.Threading;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using BootstrapperUI.ViewModel;
using LogLevel = Microsoft.Tools.WindowsInstallerXml.Bootstrapper.LogLevel;

namespace BootstrapperUI {
    public class BootstrapperUIApplication : BootstrapperApplication {

        public static Dispatcher BootstrapperDispatcher { get; set; }

        protected override void Run() {
            Engine.Log(LogLevel.Verbose, "Launching custom UX");
            // This dispatcher is used throughout for cross thread marshalling to the UI
            BootstrapperDispatcher = Dispatcher.CurrentDispatcher;
            var cmd = Command;
            Display mode = cmd.Display;
            Engine.Log(LogLevel.Verbose, $"Display mode requested is {mode}");

            var model = new BundleModel(this,DismControl, IISControl);
            var vm = new MainViewModel(model);
            var mainView = new MainView {
                DataContext = vm
            };
            // Shutting the dispatcher down makes Dispatcher.Run return, so Engine.Quit is reached
            // only after the window closes.
            mainView.Closed += (sender, e) => BootstrapperDispatcher.InvokeShutdown();
            mainView.Show();
            Dispatcher.Run();
            Engine.Quit(0);
        }

        public static IIISControl IISControl { get; set; } = new RealIISControl();

        public static IDism DismControl { get; set; } = new RealDismControl();

        public void TestStartup() {
            var a = new StartupEventArgs();
            OnStartup(a);
        }
    }
}
