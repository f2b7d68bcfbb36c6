using System.Collections.Generic;
using IISTools;

namespace BootstrapperUI {
    /// <summary>
    /// Lists the web server's sites.
    /// </summary>
    public interface IIISControl {
        IEnumerable<WebSite> GetWebSites(Logger logger);
    }
}
