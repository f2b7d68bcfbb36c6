using System;
using System.IO;
using System.Reflection;
using System.Text;
using CompareProxy.Support;
using NUnit.Framework;

namespace TestCompareProxy
{
    public class TestCompareBase
    {
        protected static string ReadFromStream(Stream respStream, int count)
        {
            byte[] buf = new byte[count];
            // ReSharper disable once MustUseReturnValue
            respStream.Read(buf, 0, count);
            return Encoding.ASCII.GetString(buf);
        }

        protected static AttachedFileInfo GetFile(string relativePath, string description, string overrideFileName = null)
        {
            // When no override is given the attached file name is the last segment of
            // relativePath, such as Original.rtf. Paths are written with '\', which is turned into
            // the platform's separator.
            relativePath = relativePath.Replace('\\', Path.DirectorySeparatorChar);
            return new AttachedFileInfo(new MemoryStream(File.ReadAllBytes(Path.Combine(Path.Combine(AssemblyDirectory, "..", "..", "..", "Test Documents"), relativePath))),
                overrideFileName ?? new FileInfo(relativePath).Name, description);
        }

        public static string AssemblyDirectory
        {
            get
            {
                UriBuilder uri = new UriBuilder(Assembly.GetExecutingAssembly().CodeBase);
                // CodeBase is a file URI with escaped characters such as %20, so it is unescaped
                // before turning it into a directory path.
                string path = Uri.UnescapeDataString(uri.Path);
                return Path.GetDirectoryName(path);
            }
        }
    }
}
