/*
 * Adapts the ILog interface to a BundleModel by passing each log call's level and message
 * unchanged to the engine it was given.
 */
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using IISTools;

namespace BootstrapperUI {
    public class Logger : ILog {
        private readonly BundleModel _engine;
        public Logger(BundleModel engine) {
            this._engine = engine;
        }

        public void Log(LogLevel level, string message) {
            _engine.Log(level, message);
        }
    }
}
