using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Web.Configuration;
using System.Web.Http;
using System.Web.Http.Description;
using Swagger.Net.Annotations;
using Taldetix.Document.Services.Compare;
using Taldetix.WebServices.Support;

namespace CompareProxy.Controllers.API
{
	[ApiExplorerSettings(IgnoreApi = true)]
	public class VersionController : ApiController
	{
		/// <summary>
		/// This lock guards both cache fields. The slow lookup runs outside it, so callers are not
		/// blocked while the Compare Server is contacted.
		/// </summary>
		private static readonly object oLock = new object();
		private static ServerVersionInfo _cachedVersionInfo;
		private static DateTime _dateTimeViCalculated;

		private static ServerVersionInfo GetServerVersionInfo()
		{
			lock (oLock)
			{
				// A value computed at time t is served until t plus one hour. While
				// _cachedVersionInfo is still null, concurrent callers each compute their own
				// value.
				if (_cachedVersionInfo != null && (DateTime.UtcNow - _dateTimeViCalculated).TotalHours < 1)
				{
					return _cachedVersionInfo;
				}

				// Mark that we are calculating the version info
				_dateTimeViCalculated = DateTime.UtcNow;
			}

			// Set the new version info to be the most recent
			var versionInfo = DetermineServerVersionInfo();

			// If several callers computed at once, the last one to store its value wins.
			lock (oLock)
			{
				_cachedVersionInfo = versionInfo;

				return _cachedVersionInfo;
			}
		}

		private static ServerVersionInfo DetermineServerVersionInfo()
		{
			var ret = new ServerVersionInfo
			{
				CompareProxyVersion = Assembly.GetExecutingAssembly().FullName,
				LoadedModules = AppDomain.CurrentDomain.GetAssemblies().Select(x => x.FullName).ToArray()
			};

			// Each probe has its own try, so a Compare Server failure still leaves the PPT version
			// filled, and the reverse. On failure, CompareServerVersion stays null.
			try
			{
				var comparer = ComparerFactory.CreateComparer(WebConfigurationManager.AppSettings, false);

				ret.CompositorVersion = ((IComparerInfo)comparer).GetCompositorVersion();

				ret.CompareServerVersion = ((IComparerInfo)comparer).GetVersion();
			}
			catch (Exception)
			{
				ret.CompositorVersion = "Failed to contact Compare Server";
			}

			try
			{
				// A missing setting gives null. GetVersionInfo then throws, and the catch below
				// handles it.
				var PPTAppFileName = WebConfigurationManager.AppSettings["PPTCompareApp"];

				ret.PPTCompareVersion = System.Diagnostics.FileVersionInfo.GetVersionInfo(PPTAppFileName).FileVersion;
			}
			catch (Exception)
			{
				ret.PPTCompareVersion = "Error checking PPT Compare version";
			}

			return ret;
		}

		/// <summary>
		/// Get version information for the DocumentCompareServer service. Useful for diagnosing issues that
		/// customers may be encountering in production.
		/// </summary>
		[SwaggerResponseContentType("text/plain", Exclusive = true)]
		public HttpResponseMessage Get()
		{
			// Build up the version information to include in the response
			var additionalData = GetServerVersionInfo().ToDictionary();

			return VersionCheck.GetResponse(Request, Assembly.GetExecutingAssembly(), additionalData);
		}
	}

	/// <summary>
	/// used as the response for a version check
	/// </summary>
	public class ServerVersionInfo
	{
		/// <summary>
		/// The version of the network tier
		/// </summary>
		public string CompareProxyVersion { get; set; }

		/// <summary>
		/// The list of assemblies that were loaded
		/// </summary>
		public string[] LoadedModules { get; set; }
		/// <summary>
		/// Version of the Compositor document dependency
		/// </summary>
		public string CompositorVersion { get; set; }

		/// <summary>
		/// Version of the PPT Compare document dependency
		/// </summary>
		public string PPTCompareVersion { get; set; }

		/// <summary>
		/// Version of the Compare Server document dependency
		/// </summary>
		public string CompareServerVersion { get; set; }
		/// <summary>
		/// Only these two values are handed to the response as additional data.
		/// </summary>
		public Dictionary<string, string> ToDictionary()
		{
			return new Dictionary<string, string>
			{
				{ "CompositorVersion", this.CompositorVersion },
				{ "CompareServerVersion", this.CompareServerVersion }
			};
		}
	}
}
