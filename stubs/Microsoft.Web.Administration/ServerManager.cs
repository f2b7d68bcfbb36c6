// Stand-in for Microsoft.Web.Administration (IIS's configuration API): reads the sites from IIS's applicationHost.config.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Microsoft.Web.Administration
{
    public enum ObjectState { Starting, Started, Stopping, Stopped, Unknown }

    /// <summary>
    /// A list whose items can also be found by name or path, ignoring case; a missing one gives null.
    /// </summary>
    public class ElementCollection<T> : List<T>
    {
        private readonly Func<T, string> _key;

        internal ElementCollection(IEnumerable<T> items, Func<T, string> key) : base(items)
        {
            _key = key;
        }

        public T this[string key] => this.FirstOrDefault(x => string.Equals(_key(x), key, StringComparison.OrdinalIgnoreCase));
    }

    public class ServerManager
    {
        private readonly string _configPath =
            Environment.ExpandEnvironmentVariables(@"%windir%\System32\inetsrv\config\applicationHost.config");

        /// <summary>
        /// Read from the file on each call; a machine without IIS has no file, so this throws.
        /// </summary>
        public ElementCollection<Site> Sites =>
            new ElementCollection<Site>(
                XDocument.Load(_configPath).Descendants("sites").Elements("site").Select(x => new Site(x)),
                x => x.Name);
    }

    public class Site
    {
        internal Site(XElement site)
        {
            Name = (string)site.Attribute("name");
            Id = (long?)site.Attribute("id") ?? 0;
            // The file holds no run-time state: a site that does not start with the server counts as stopped.
            State = (string)site.Attribute("serverAutoStart") == "false" ? ObjectState.Stopped : ObjectState.Started;
            Applications = new ElementCollection<Application>(site.Elements("application").Select(x => new Application(x)), x => x.Path);
            Bindings = site.Elements("bindings").Elements("binding").Select(x => new Binding(x)).ToList();
        }

        public long Id { get; }
        public string Name { get; }
        public ObjectState State { get; }
        public ElementCollection<Application> Applications { get; }
        public List<Binding> Bindings { get; }
    }

    public class Application
    {
        internal Application(XElement app)
        {
            Path = (string)app.Attribute("path");
            VirtualDirectories = new ElementCollection<VirtualDirectory>(app.Elements("virtualDirectory").Select(x => new VirtualDirectory(x)), x => x.Path);
        }

        public string Path { get; }
        public ElementCollection<VirtualDirectory> VirtualDirectories { get; }
    }

    public class VirtualDirectory
    {
        internal VirtualDirectory(XElement dir)
        {
            Path = (string)dir.Attribute("path");
            PhysicalPath = (string)dir.Attribute("physicalPath");
        }

        public string Path { get; }
        public string PhysicalPath { get; }
    }

    public class Binding
    {
        internal Binding(XElement binding)
        {
            Protocol = (string)binding.Attribute("protocol");
            BindingInformation = (string)binding.Attribute("bindingInformation");
        }

        public string Protocol { get; }
        public string BindingInformation { get; }

        /// <summary>
        /// The host name is the part after the last ':' of "ip:port:host".
        /// </summary>
        public string Host => BindingInformation?.Substring(BindingInformation.LastIndexOf(':') + 1);
    }
}
