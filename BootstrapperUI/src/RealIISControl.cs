/*
 * Implements IIISControl by returning whatever IISTools.IISTools.GetWebSites yields for the given
 * logger.
 */
using System.Collections.Generic;
using IISTools;

namespace BootstrapperUI
{
    public class RealIISControl : IIISControl
    {
        public IEnumerable<WebSite> GetWebSites(Logger logger)
        {
            return IISTools.IISTools.GetWebSites(logger);
        }

    }
}
