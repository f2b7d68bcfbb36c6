// log4net reads its configuration from the exe's .config file, and re-reads it when it changes.
[assembly: log4net.Config.XmlConfigurator(Watch = true)]
