/*
 * Reads IIS configuration through ServerManager into plain WebSite records. GetWebSites visits
 * every site and copies its id, name and root physical path. It maps the site's state by name onto
 * WebsiteState and takes a port from its bindings, preferring any http binding and falling back to
 * https. VirtualDirectoryOrAppExists checks whether a site already has an application or a
 * root-level virtual directory with a given name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using Microsoft.Web.Administration;
using LogLevel = Microsoft.Tools.WindowsInstallerXml.Bootstrapper.LogLevel;

namespace IISTools {

        /// <summary>
        /// Flat copy of the site fields the installer needs; HostName is only filled from an https
        /// binding.
        /// </summary>
        public class WebSite {
            public long Identity { get; set; }
            public string Name { get; set; }
            public WebsiteState State { get; set; }
            public int Port { get; set; }
            public string HostName { get; set; }
            public string Protocol { get; set; }
            public string PhysicalPath { get; set; }
        }

    public class IISTools {

        /// <summary>
        /// The root application is searched by its virtual directory paths and every other
        /// application by its own path, both with slashes trimmed and case ignored. For example,
        /// "api" matches an application at "/api" or a root virtual directory "/api/". Any
        /// exception gives false.
        /// </summary>
        private static bool VirtualDirectoryOrAppExists(WebSite webSite, string virtualDir) {
            var server = new ServerManager();
            try {
                var site = server.Sites[webSite.Name];

                foreach (var app in site.Applications) {
                    if (app.Path.Equals("/",StringComparison.CurrentCultureIgnoreCase)) {
                        if (app.VirtualDirectories.Any(
                            virtDir => virtDir.Path.Trim('/')
                            .Equals(virtualDir,
                                    StringComparison.CurrentCultureIgnoreCase))) return true;
                    } else {
                        if (app.Path.Trim('/')
                            .Equals(virtualDir,
                                    StringComparison.CurrentCultureIgnoreCase)) return true;
                    }
                }
            } catch {
                return false;
            }
            return false;
        }

        public static IEnumerable<WebSite> GetWebSites(ILog log) {
            log.Log(LogLevel.Standard, "GetWebSites: Started.");
            try {
                var server = new ServerManager();
                var sites = new List<WebSite>();
                foreach (var mSes in server.Sites) {
                    try {
                        var ses = new WebSite {
                            Identity = mSes.Id,
                            Name = mSes.Name,
                            PhysicalPath = mSes.Applications["/"].VirtualDirectories["/"].PhysicalPath
                        };

                        try {
                            // Maps by member name, so WebsiteState names must match the IIS state
                            // names; any name that fails to parse becomes Unknown.
                            ses.State = (WebsiteState) Enum.Parse(typeof (WebsiteState), mSes.State.ToString());
                        } catch {
                            ses.State = WebsiteState.Unknown;
                        }

                        log.Log(LogLevel.Debug, $"Examining site {ses.Name}({ses.Identity}), {ses.State}");
                        var found = false;
                        foreach (var binding in mSes.Bindings) {
                            if (binding.Protocol.Equals("http", StringComparison.CurrentCultureIgnoreCase)) {
                                log.Log(LogLevel.Debug, $"Examining binding {binding.Protocol}://{binding.Host}, {binding.BindingInformation}");
                                // Binding information has the form address:port:host. For example,
                                // "*:80:" splits into "*", "80" and "", giving port 80; other
                                // shapes are skipped. When several http bindings qualify, the last
                                // one wins.
                                var bindingInfo = binding.BindingInformation.Split(':');
                                if (bindingInfo.Length == 3) {
                                    ses.Protocol = binding.Protocol;
                                    ses.Port = int.Parse(bindingInfo[1]);
                                    found = true;
                                }
                            }
                        }
                        // The https pass runs only when no usable http binding was found, and it
                        // is the only place HostName is set. A site with neither kind of binding
                        // keeps port 0 and a null protocol.
                        if (!found) {
                            foreach (var binding in mSes.Bindings) {
                                if (binding.Protocol.Equals("https", StringComparison.CurrentCultureIgnoreCase)) {
                                    log.Log(LogLevel.Debug, $"Examining binding {binding.Protocol}://{binding.Host}, {binding.BindingInformation}");
                                    var bindingInfo = binding.BindingInformation.Split(':');
                                    if (bindingInfo.Length == 3) {
                                        ses.Protocol = binding.Protocol;
                                        ses.Port = int.Parse(bindingInfo[1]);
                                        ses.HostName = bindingInfo[2];
                                        found = true;
                                    }
                                }
                            }
                        }

                        sites.Add(ses);
                    } catch (Exception ex){
                        log.Log(LogLevel.Error, $"GetWebSites: Failed to process site. Exception ({ex.GetType()}): '{ex.Message}' \n {ex.StackTrace}");
                        // After logging, the rethrow makes one failing site abort the whole
                        // listing.
                        throw;
                    }
                }
                return sites;
            } finally {
                // Logged whether the listing succeeds or throws.
                log.Log(LogLevel.Standard, "GetWebSites: Finished.");
            }
        
        }
    }

        /// <summary>
        /// The parse above matches by name only; these numeric values play no part in it.
        /// </summary>
        public enum WebsiteState {
            Unknown = 0,
            Starting = 1,
            Started = 2,
            Stopping = 3,
            Stopped = 4,
            Pausing = 5,
            Paused = 6,
            Continuing = 7
        }
}
