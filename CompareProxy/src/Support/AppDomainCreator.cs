using System;
using System.IO;
using System.Reflection;

namespace CompareProxy.Support
{
	/// <summary>
	/// Helper class for setting up the application domain for actually doing anything, including:
	///  - Injecting paths to look for assemblies
	///  - Hooking events for missing assemblies
	/// 
	/// This appdomain hosting wouldn't be necessary if we could use .NET4, but .NET4 runtimes have an issue in the HttpApplication
	/// classes that breaks the atipical scenario we use them in.
	/// </summary>
	class AppDomainCreator : MarshalByRefObject
	{
		/// <summary>
		/// The location of the compare service (available as a folder, since that is how it is used here)
		/// </summary>
		public const string compareServicePath = @"C:\Program Files\Taldetix\Compare Service";

		/// <summary>
		/// Localised setup for temporary hosting environment
		/// </summary>
		static AppDomainCreator()
		{
			// Runs once for each AppDomain, so every caller shares one created domain with the
			// service's bin folder as its base.
			Instance = new AppDomainCreator(Path.Combine(compareServicePath, "bin"));
		}

		/// <summary>
		/// Gets the instance.
		/// </summary>
		/// <value>
		/// The singleton instance.
		/// </value>
		public static AppDomainCreator Instance { get; }

		/// <summary>
		/// Prevents a default instance of the <see cref="AppDomainCreator"/> class from being created.
		/// </summary>
		/// <param name="basePath">The path where the Comparer is installed.</param>
		private AppDomainCreator(string basePath)
		{
			AppDomainSetup setupInfo = BuildSetupInfo(basePath);

			// The domain uses the compare service's bin folder as its base, and this assembly's
			// folder as its private probing path.
			this.Domain = AppDomain.CreateDomain("Taldetix API AppDomain", null, setupInfo);

			// This assembly is loaded into the new domain from its raw bytes, so the load does not
			// go through a file path.
			this.Domain.Load(File.ReadAllBytes(AssemblyPath));
		}

		/// <summary>
		/// Builds the application domain setup
		/// </summary>
		/// <param name="basePath">The path where the .WCC files were loaded from</param>
		/// <returns>An appdomain setup structure for the currently running application</returns>
		private static AppDomainSetup BuildSetupInfo(string basePath)
		{
			return new AppDomainSetup
			{
				ApplicationBase = basePath,
				PrivateBinPath = AssemblyDirectory
			};
		}

		/// <summary>
		/// Gets the assembly directory.
		/// </summary>
		/// <value>
		/// The assembly directory.
		/// </value>
		public static string AssemblyDirectory
		{
			get
			{
				// CodeBase is a file URI. Unescaping its path turns sequences such as "%20" back
				// into spaces.
				UriBuilder uri = new UriBuilder(Assembly.GetExecutingAssembly().CodeBase);
				return Path.GetDirectoryName(Uri.UnescapeDataString(uri.Path));
			}
		}

		/// <summary>
		/// Gets the assembly path.
		/// </summary>
		/// <value>
		/// The assembly path.
		/// </value>
		public static string AssemblyPath
		{
			get
			{
				UriBuilder uri = new UriBuilder(Assembly.GetExecutingAssembly().CodeBase);
				return Uri.UnescapeDataString(uri.Path);
			}
		}

		/// <summary>
		/// Gets the domain.
		/// </summary>
		/// <value>
		/// The domain.
		/// </value>
		private AppDomain Domain { get; }

		/// <summary>
		/// Constructs an instance of the supplied type in the managed appdomain
		/// </summary>
		/// <typeparam name="T">The type of the object to construct</typeparam>
		/// <returns>An instance of T</returns>
		public T CreateObject<T>()
		{
            // Location may be empty or point to a file that does not exist. In that case the path
            // taken from CodeBase is used.
            string locationToUse = File.Exists(Assembly.GetExecutingAssembly().Location) ? Assembly.GetExecutingAssembly().Location : AssemblyPath;
            // The object is created inside the managed domain, and T must be a type that can be
            // reached across domains for the unwrapped value to work here.
            return (T)this.Domain.CreateInstanceFromAndUnwrap(locationToUse, typeof(T).FullName);
		}
	}
}
