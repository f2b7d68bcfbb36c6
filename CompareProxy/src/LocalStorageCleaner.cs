/*
 * Removes files under a root folder whose creation time is older than a given age, then removes
 * any folder left with no files or subfolders, the root included. Failures to delete are ignored.
 */
using System;
using System.IO;

namespace CompareProxy
{
	internal class LocalStorageCleaner : CompareProxy.FPSSupport.IStorageCleaner
	{
		private readonly string _rootPath;
	    private DateTime _now;

		public LocalStorageCleaner(string rootPath)
		{
			_rootPath = rootPath;
		    // Age is measured from this moment, not from when Execute runs, so a cleaner kept for
		    // later judges files against its creation time.
		    _now = DateTime.UtcNow;
		}

		public void Execute(TimeSpan maxAge)
		{
			if (!Directory.Exists(_rootPath))
				return;

			var rootDir = new DirectoryInfo(_rootPath);

			RecurseDelete(rootDir, maxAge);
		}

	    private void RecurseDelete(DirectoryInfo di, TimeSpan maxAge)
	    {
            foreach (var file in di.GetFiles())
            {
                if (_now - file.CreationTimeUtc > maxAge)
                    file.TryDelete();
            }

            foreach (var child in di.GetDirectories())
            {
                RecurseDelete(child, maxAge);
            }

            // Checked after recursing, so folders emptied by the child calls are removed too.
            if (di.GetFiles().Length == 0 && di.GetDirectories().Length == 0)
            {
                di.TryDelete();
            }
	    }
	}

	public static class IOExtenstions
	{
		public static void TryDelete(this FileInfo fi)
		{
			try
			{
				fi.Delete();
			}
			catch (Exception)
			{
				//do nothing - non-critical for now
			}
		}

		public static void TryDelete(this DirectoryInfo di)
		{
			try
			{
				di.Delete(true);
			}
			catch (Exception)
			{
				//do nothing - non-critical for now
			}
		}
	}
}
