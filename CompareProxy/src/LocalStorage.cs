/*
 * Stores entries as files under a root folder, reading each key as a relative path. Writes create
 * any missing folders first, and deletes tidy up the folder they leave empty. Listing walks the
 * tree and returns the keys that match a prefix, with / separators.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace CompareProxy
{
    public class LocalStorage : CompareProxy.FPSSupport.IStorage
    {
        private readonly string _rootPath;

        public LocalStorage(string rootPath)
        {
            _rootPath = rootPath;
        }

        public void Delete(string key)
        {
            // Only the file's own folder is removed when it holds no files; folders higher up
            // stay.
            var fi = new FileInfo(GetPathFor(key));
            if (fi.Exists)
                fi.Delete();
            if (fi.Directory != null && !fi.Directory.GetFiles().Any())
                fi.Directory.Delete();
        }

        public Stream Get(string key)
        {
            return File.OpenRead(GetPathFor(key));
        }

        private string GetPathFor(string key)
        {
            // Slashes of either kind in keys become the platform's separator, so "a/b" and "a\\b" map to
            // the file b in the folder a under the root.
            return System.IO.Path.Combine(_rootPath, key.Replace('/', System.IO.Path.DirectorySeparatorChar).Replace('\\', System.IO.Path.DirectorySeparatorChar));
        }

        public void Store(string key, Stream data)
        {
            var path = GetPathFor(key);
            Directory.CreateDirectory(System.IO.Path.GetDirectoryName(path));
            // File.Create replaces an existing entry rather than appending to it.
            using (var writeStream = File.Create(path))
            {
                data.CopyTo(writeStream);
            }
        }
        public void Store(string key, Action<Stream> writeDataFunc)
        {
            var path = GetPathFor(key);
            Directory.CreateDirectory(System.IO.Path.GetDirectoryName(path));
            using (var writeStream = File.Create(path))
            {
                writeDataFunc(writeStream);
            }
        }

        public bool Exists(string cacheKey)
        {
            return File.Exists(GetPathFor(cacheKey));
        }

        public DateTime GetTimestamp(string cacheKey)
        {
            // FileInfo.LastWriteTime is in local time, not UTC.
            return new FileInfo(GetPathFor(cacheKey)).LastWriteTime;
        }
        public CompareProxy.FPSSupport.IStorageCleaner GetCleaner()
        {
            return new LocalStorageCleaner(_rootPath);
        }

        public IEnumerable<string> List(string prefix)
        {
            var di = new DirectoryInfo(_rootPath);
            // A null prefix is treated as empty, which matches every file; results are yielded
            // lazily, so the disk is walked only as the caller enumerates.
            return List(di, "", prefix ?? "");
        }

        //Will return the fqpath, which is the below with a / between
        private IEnumerable<string> List(DirectoryInfo di, string currentPrefix, string searchPrefix)
        {
            // A folder is entered only when its path and the search prefix are on a common line.
            // With prefix "a/b", folder "a" is entered because "a/b" starts with "a", then "a/b"
            // because the two are equal, while "ab" is skipped. The test is plain string matching,
            // so prefix "a" also enters "ab".
            foreach (var child in di.GetDirectories())
            {
                var childPathAndPrefix = Append(currentPrefix, child.Name);
                if (searchPrefix.StartsWith(childPathAndPrefix) || childPathAndPrefix.StartsWith(searchPrefix))
                {
                    foreach (var res in List(child, childPathAndPrefix, searchPrefix))
                    {
                        yield return res;
                    }
                }
                
            }
            foreach (var childfile in di.GetFiles())
            {
                var childPath = Append(currentPrefix, childfile.Name);
                // Files inside an entered folder are still filtered, so with prefix "a/b" the file
                // "a/c.txt" is not returned.
                if (childPath.StartsWith(searchPrefix))
                {
                    yield return childPath;
                }
         
            }
        }

        private static string Append(string baseName, string append)
        {
            // Top-level names get no leading slash, so root files are listed as "x" rather than
            // "/x".
            if (string.IsNullOrEmpty(baseName))
                return append;
            return baseName + "/" + append;
        }
    }
}
