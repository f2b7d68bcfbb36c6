/*
 * Builds and caches, once per process, the property sets attached to analytics events. These are
 * product identity (install id, licence code, version, bitness, machine name), system details
 * (culture, OS caption, time zone) and numbered network adapter MAC addresses. A single lazily
 * created instance holds the caches; BasicProperties exposes the product set and
 * ExtendedProperties the merge of all three. Each set is built on first access and kept, including
 * empty or partial results from failed lookups. Both getters hand out fresh copies, so callers can
 * add or overwrite keys without touching the cache.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Management;
using System.Reflection;

namespace Taldetix.Document.Services.Compare
{
    internal class DefaultEventProperties
    {
        private static readonly object _extendedPropertiesLock = new object();
        private static readonly object __productPropertiesLock = new object();
        /// <summary>
        /// Lazy's default mode is thread-safe, so concurrent first calls to Instance still create
        /// only one object.
        /// </summary>
        private static readonly Lazy<DefaultEventProperties> _Lazy = new Lazy<DefaultEventProperties>(() => new DefaultEventProperties());

        private Dictionary<string, object> _extendedProperties;
        private Dictionary<string, object> _systemProperties;
        private Dictionary<string, object> _productProperties;
        private Dictionary<string, object> _macAdresses;

        private DefaultEventProperties()
        {
        }

        public static DefaultEventProperties Instance => _Lazy.Value;

        internal Dictionary<string, object> ExtendedProperties
        {
            get
            {
                lock (_extendedPropertiesLock)
                {
                    if (_extendedProperties == null)
                    {
                        _extendedProperties = new Dictionary<string, object>();
                        // On a duplicate key the first source wins, in the order product, system,
                        // MAC; e.g. a machine_name key in SystemProperties would give way to the
                        // product value.
                        _extendedProperties = ProductProperties.Concat(SystemProperties).Concat(MacAdresses)
                            .GroupBy(d => d.Key)
                            .ToDictionary(d => d.Key, d => d.First().Value);
                    }
                }
                // A copy is returned so callers such as SendEventStatistic cannot change the
                // cached set.
                return new Dictionary<string, object>(_extendedProperties);
            }
        }


        internal Dictionary<string, object> BasicProperties => new Dictionary<string, object>(ProductProperties);

        /// <summary>
        /// Filled once; it is only reached from ExtendedProperties while _extendedPropertiesLock is
        /// held.
        /// </summary>
        private Dictionary<string, object> SystemProperties =>
            _systemProperties ?? (_systemProperties = new Dictionary<string, object>
            {
                {"MachineLocale", CultureInfo.CurrentCulture.Name},
                {"OSVersion", GetOSDisplayNameWithSP()},
                {"TimeLocale", TimeZone.CurrentTimeZone.StandardName},
            });

        private Dictionary<string, object> ProductProperties
        {
            get
            {
                lock (__productPropertiesLock)
                {
                    if (_productProperties == null)
                    {
                        // The same install id is used for both distinct_id and UserId.
                        var userId = GetOrCreateUserId();
                        _productProperties = new Dictionary<string, object>
                        {
                            {"distinct_id", userId},
                            {"LicenceAuthCode", GetLicenceInfo()},
                            {"ProductName", "Taldetix Compare Server"},
                            {"ProductVersion", GetVersion()},
                            {"ProductBitness", Environment.Is64BitProcess ?  "64" :  "32"},
                            {"UserId", userId},
                            {"machine_name", Environment.MachineName}
                        };
                    }
                }
                return _productProperties;
            }
        }

        private static string GetLicenceInfo()
        {
            // Takes the first item of the licence info tuple built from the app settings.
            return CompositorHelper.GetLicenseInfo(ConfigurationManager.AppSettings).Item1;
        }

        private static string GetVersion()
        {
            return Assembly.GetExecutingAssembly().GetName().Version.ToString();
        }

        private static string GetOSDisplayNameWithSP()
        {
            try
            {
                using (var fetcher = new ManagementObjectSearcher("SELECT * FROM Win32_OperatingSystem"))
                {
                    // Joins the caption of the first Win32_OperatingSystem WMI result with the
                    // service pack string, which may be empty.
                    return fetcher.Get().OfType<ManagementObject>().Select(x => x.GetPropertyValue("Caption")).First() + Environment.OSVersion.ServicePack;
                }
            }
            catch (Exception) { }
            // Any WMI failure gives an empty OS name instead of an exception.
            return string.Empty;
        }

        private Dictionary<string, object> MacAdresses
        {
            get
            {
                if (_macAdresses == null)
                {
                    // The dictionary is assigned before the query, so a failure leaves it empty or
                    // partly filled, and the query is not run again.
                    _macAdresses = new Dictionary<string, object>();
                    try
                    {
                        using (var fetcher = new ManagementObjectSearcher("SELECT * FROM Win32_NetworkAdapter"))
                        {
                            // Numbering counts only adapters with a non-empty MAC, so keys stay
                            // contiguous: adapters with no MAC, then "A", then "B" give Adapter-1
                            // = A and Adapter-2 = B.
                            int i = 1;
                            foreach (var x in fetcher.Get().OfType<ManagementObject>())
                            {
                                var mac = x["MACAddress"] as String;
                                if (!String.IsNullOrEmpty(mac))
                                {
                                    _macAdresses[$"Adapter-{i}"] = mac;
                                    i += 1;
                                }
                            }
                        }
                    }
                    catch (Exception) { }
                }
                return _macAdresses;
            }
        }

        /// <summary>
        /// Reads the install id from Taldetix\CompareServer\InstallId.txt under the common
        /// application data folder. It does not create the file and returns an empty string when
        /// the file is missing or unreadable.
        /// </summary>
        public static string GetOrCreateUserId()
        {
            try
            {
                string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) ,
                    "Taldetix",  "CompareServer", "InstallId.txt");
                if( File.Exists(path) )
                    return File.ReadAllText(path);
            }
            catch(Exception)
            {

            }
            return string.Empty;
        }
    }
}
