/*
 * Event data carrying a progress message and a percentage.
 */
using System;

namespace BootstrapperUI {
    public class DismProgressEventArgs : EventArgs {
        public string Message { get; set; }
        public int Percent { get; set; }
    }
}
