using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace IISTools {
    /// <summary>
    /// Where IISTools writes what it finds.
    /// </summary>
    public interface ILog {
        void Log(LogLevel level, string message);
    }
}
