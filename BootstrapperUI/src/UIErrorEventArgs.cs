/*
 * Event data pairing a short error description with longer detail text.
 */
using System;

namespace BootstrapperUI {
    public class UIErrorEventArgs : EventArgs {
        public string Description { get; set; }
        public string Detail { get; set; }
    }
}
