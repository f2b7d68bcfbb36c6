using System;
using System.Windows.Input;

namespace BootstrapperUI.ViewModel {
    /// <summary>
    /// A button's command that runs an action; whether the button is enabled is bound separately.
    /// </summary>
    public class RelayCommand : ICommand {
        private readonly Action _execute;

        public RelayCommand(Action execute) {
            _execute = execute;
        }

        public event EventHandler CanExecuteChanged { add { } remove { } }

        public bool CanExecute(object parameter) => true;

        public void Execute(object parameter) => _execute();
    }
}
