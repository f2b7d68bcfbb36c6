using System;
using System.Reflection;

using System.Collections.Generic;
using Microsoft.Win32;
using System.IO;

namespace Taldetix.Fcs.Base
{
    /// <summary>
    /// Lists the folders searched for implementation assemblies. InstanceFactory takes the first
    /// match it finds, so the order of this list matters.
    /// </summary>
    public class AssemblyLocation
    {
        private enum LoadMethod
        {
            Load,
            LoadFrom,
            LoadFile
        }

        // We need this class to tell us where to look for FCS Implementation modules,
        // because if we don't tell CLR to look for them in the right place, it won't find
        // them!
        //
        // The key here is to follow the same rules as CLR for finding modules.

        public static string[] FindInstalledFileLocations()
        {
            // Order is: registry (machine, then user), app base, relative search paths, this
            // assembly's folder, then the current directory. Entries may repeat or be empty;
            // callers skip empty ones.
            var locations = new List<string>();

            // Look in the local machine/current user registry location for our addition depending on the OS
            locations.AddRange(AssemblySearchPathInRegistry().Split(';'));

            // Look in our app domain directory
            locations.Add(AppDomain.CurrentDomain.BaseDirectory);

            // Check search paths for CLR
            if (AppDomain.CurrentDomain.RelativeSearchPath != null)
            {
                locations.AddRange(AppDomain.CurrentDomain.RelativeSearchPath.Split(';'));
            }

            // Check other standard locations (Location, CurrentDirectory)
            locations.Add((Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location)));
            locations.Add((Directory.GetCurrentDirectory()));

            return locations.ToArray();
        }

        private static string AssemblySearchPathInRegistry()
        {
            //Added Null to avoid an error warning.
            string locations = null;

            // Check for local machine path
            try
            {
                // GetValue returns the "" default when the value is absent, and null when the key
                // itself is absent.
                locations = (string)Registry.GetValue(@"HKEY_LOCAL_MACHINE\Software\Taldetix\ProtectEnterprise", @"AssemblySearchPath", "");
            }
            catch (System.Security.SecurityException)
            {
                // ignore exceptions here - this may not be an org admin/an error in
                // this value will have no effect on how we find things.
            }
            catch (IOException)
            {
            }
            catch (ArgumentException) // Raised if HKLM is accessed - unclear reason
            {
            }

            // Add the (current user) location as well if it exists
            try
            {
                // Appending to a null string treats it as empty, so a missing machine value still
                // yields a usable string here.
                locations += @";";
                locations += (string)Registry.GetValue(@"HKEY_CURRENT_USER\Software\Taldetix\ProtectEnterprise", @"AssemblySearchPath", "");
            }
            catch (System.Security.SecurityException)
            {
                // ignore exceptions here - this may not be an org admin/an error in
                // this value will have no effect on how we find things.
            }
            catch (IOException)
            {
            }
            catch (ArgumentException)
            {
            }

            // Replace the ;; and trim left and right
            locations = locations.Replace(@";;", ";");
            locations = locations.Trim(';');

            return locations;
        }

        /// <summary>
        /// Returns the registered path for an action assembly. When the value is absent, it falls
        /// back to the bare assembly name.
        /// </summary>
        public static string GetPathForActionAssembly(string assemblyName)
        {
            var path = (string)Registry.GetValue(@"HKEY_LOCAL_MACHINE\Software\Taldetix\ProtectEnterprise\Actions", assemblyName, assemblyName);
            if (path != null)
                return path;

            return assemblyName;
        }
    }
}
