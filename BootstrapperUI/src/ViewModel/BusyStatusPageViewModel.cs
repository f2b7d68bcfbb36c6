/*
 * Base for pages that show an action, a status line and a progress bar while work runs. Each
 * property raises PropertyChanged only when its value changes, except Busy, which always raises
 * and then drives PercentComplete. A negative percent in turn marks the progress as indeterminate.
 */
using System.Windows;

namespace BootstrapperUI.ViewModel {
    public abstract class BusyStatusPageViewModel : PageViewModel {
        protected BusyStatusPageViewModel(BundleModel model, MainViewModel parent, string xamlPage) : base(model, parent, xamlPage) {
            // Starts at -1 so the bar is indeterminate from the start; the field begins at 0, so
            // this counts as a change, notifies and sets ProgressIndeterminate.
            PercentComplete = -1;
            ShowProgress = Visibility.Visible;
        }

        private string _status;
        private bool _isThinking;
        private string _action;
        private double _percentComplete;
        private bool _progressIndeterminate;
        private Visibility _showProgress;
        public string Action {
            get { return _action; }
            set {
                if (value == _action) return;
                _action = value;
                OnPropertyChanged("Action");
            }
        }
        public string Status {
            get { return _status; }
            set {
                if (value == _status) return;
                _status = value;
                OnPropertyChanged("Status");
            }
        }
        public double PercentComplete {
            get { return _percentComplete; }
            set {
                if (value.Equals(_percentComplete)) return;
                _percentComplete = value;
                OnPropertyChanged("PercentComplete");
                // Derived after notifying: for example, -1 sets it true, while 40 or 100 set it
                // false.
                ProgressIndeterminate = value < 0;
            }
        }
        public override bool Busy {
            get { return _isThinking; }
            set {
                // There is no equality check, so setting Busy to true again while at 40 still
                // raises Busy and resets the percent to -1. Setting it to false always jumps to
                // 100.
                _isThinking = value;
                OnPropertyChanged("Busy");
                if (!value) PercentComplete = 100;
                else {
                    PercentComplete = -1;
                }
            }
        }
        public bool ProgressIndeterminate {
            get { return _progressIndeterminate; }
            set {
                if (value == _progressIndeterminate) return;
                _progressIndeterminate = value;
                OnPropertyChanged("ProgressIndeterminate");
            }
        }
        public Visibility ShowProgress {
            get { return _showProgress; }
            set {
                if (value == _showProgress) return;
                _showProgress = value;
                OnPropertyChanged("ShowProgress");
            }
        }
    }
}
