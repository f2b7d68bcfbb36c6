/*
 * Hands out Compare-service comparers and tells, through a ping, whether that service answers. The
 * ping runs once per process, and its outcome is kept from then on.
 */
using System.Collections.Specialized;
using System;
using Taldetix.Document.Services.Compare;

namespace CompareProxy
{
	public static class ComparerFactory
	{
		public static IComparer CreateComparer(NameValueCollection appSettings, bool isEitherFilePdf = false)
		{
			return new Comparer();
		}

		public static bool CanRunComparisons
		{
			get { return _compareServerRunning.Value; }
		}

		/// <summary>
		/// Any exception from the ping yields false.
		/// </summary>
		static private readonly Lazy<bool> _compareServerRunning
			= new Lazy<bool>(() => {
				try
				{
					CreateComparer(System.Web.Configuration.WebConfigurationManager.AppSettings).Ping();
					return true;
				}
				catch (Exception) { }
				return false;
			});
	}
}
