/*
 * Creates every missing directory level of a rooted, backslash-separated path, one prefix at a
 * time.
 */
using System;
using System.Text;
using Alphaleonis.Win32.Filesystem;

namespace FPSBase.Classes
{
    public class Utils
    {
        public static void CreateDirectory(string directoryName)
        {
            if (!Path.IsPathRooted(directoryName))
            {
                throw new InvalidOperationException("path should be rooted, not relative");
            }
            string[] myPathComponents = directoryName.Split('\\');
            StringBuilder myCurrentPath = new StringBuilder();
            bool myIsFirstComponent = true;
            foreach (String myPathComponent in myPathComponents)
            {
                if (!myIsFirstComponent)
                {
                    myCurrentPath.Append('\\');
                }
                myIsFirstComponent = false;
                myCurrentPath.Append(myPathComponent);

                var myCurrentPathString = myCurrentPath.ToString();
                // Skips prefixes at or inside the root: for \\server\share\a the root is
                // \\server\share, so the empty prefix, \, \\server and the root itself are passed
                // over and only \\server\share\a is created; for C:\x the drive C: has no
                // backslash and is skipped.
                if (myCurrentPathString.IndexOf('\\') == -1)
                    continue;
                if (myCurrentPathString.Length <= Path.GetPathRoot(directoryName).Length)
                    continue;
                if (!Directory.Exists(myCurrentPathString))
                {
                    Directory.CreateDirectory(myCurrentPathString);
                }
            }
        }
    }
}
