/*
 * Reports build information for an assembly as plain-text key=value lines. The lines give the
 * title, version, build time read from the PE file header, build number, and a commit id taken
 * from the informational version. Any extra pairs supplied by the caller follow.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Reflection;
using System.Text;

namespace Taldetix.WebServices.Support
{
    public static class VersionCheck
    {
        public static HttpResponseMessage GetResponse(HttpRequestMessage request, Assembly assembly, Dictionary<string, string> toDictionary)
        {
            var version = assembly.GetName().Version;
            var versionAttribute = assembly.GetCustomAttribute<AssemblyInformationalVersionAttribute>();
            var titleAttribute = assembly.GetCustomAttribute<AssemblyTitleAttribute>();
            // Splitting on parentheses puts the text inside the first pair at parts[1], e.g.
            // "1.2.3 (abc123)" gives "abc123"; without parentheses the commit is reported as
            // Unknown.
            var parts = versionAttribute.InformationalVersion.Split('(', ')');

            var sb = new StringBuilder();

            sb.AppendFormat("Application Name={0}\r\n", titleAttribute.Title);
            sb.AppendFormat("Application Version={0}\r\n", version);
            sb.AppendFormat("Build Time={0}\r\n", RetrieveLinkerTimestamp(assembly));
            sb.AppendFormat("Build Number={0}\r\n", version.Revision > 0 ? version.Revision : version.Build);
            sb.AppendFormat("Git commit={0}\r\n", parts.Length > 1 ? parts[1] : "Unknown");

            foreach (var pair in toDictionary)
            {
                sb.AppendFormat("{0}={1}\r\n", pair.Key, pair.Value);
            }

            var response = request.CreateResponse(HttpStatusCode.OK);
            response.Content = new StringContent(sb.ToString(), Encoding.UTF8);
            return response;
        }

        private static DateTime RetrieveLinkerTimestamp(Assembly ass)
        {
            string filePath = ass.Location;
            // Only the first 2048 bytes are read, and the PE header has to lie within them for the
            // offsets below to fall inside the buffer.
            byte[] buffer = new byte[2048];
            Stream stream = null;
            try
            {
                stream = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.Read);
                stream.Read(buffer, 0, 2048);
            }
            finally
            {
                if (stream != null)
                    stream.Close();
            }

            // In the PE format, offset 0x3c holds the position of the PE signature. The timestamp
            // sits 8 bytes past it, after the 4-byte signature, the machine field and the section
            // count, and counts seconds since the Unix epoch.
            int offset = BitConverter.ToInt32(buffer, 0x3c);
            int pl_offset = BitConverter.ToInt32(buffer, offset + 8);
            DateTime driftTime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            driftTime = driftTime.AddSeconds(pl_offset);
            // Converted to the server's local time zone before it is reported.
            driftTime = driftTime.ToLocalTime();
            return driftTime;
        }
    }
}
