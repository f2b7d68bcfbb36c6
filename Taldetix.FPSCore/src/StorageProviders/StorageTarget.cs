/*
 * Identifies a storage endpoint by host, port and whether it uses https. Equality compares those
 * three fields, so a target can serve as a dictionary key.
 */
using System;

namespace Taldetix.FPSCore.Classes.StorageProviders
{
    public class StorageTarget
    {
        public StorageTarget(Uri uri)
        {
            Port = uri.Port;
            Host = uri.Host;
            Https = uri.Scheme == "https";
        }

        public StorageTarget()
        {
        }

        /// <summary>
        /// Expects scheme, host and port in the first three elements, for example {"https", "host",
        /// "443"}. A non-numeric port makes int.Parse throw.
        /// </summary>
        public static StorageTarget Create(string[] bits)
        {
            return new StorageTarget
            {
                Https = bits[0] == "https",
                Host = bits[1],
                Port = int.Parse(bits[2])
            };
        }

        public string Host { get; set; }

        public bool Https { get; set; }

        public int Port { get; set; }

        /// <summary>
        /// The hash combines the same three fields that Equals compares, so equal targets hash
        /// alike.
        /// </summary>
        public override int GetHashCode()
        {
            return Port.GetHashCode() ^ Host.GetHashCode() ^ Https.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            if (!(obj is StorageTarget))
            {
                return false;
            }
            StorageTarget other = (StorageTarget)obj;
            return Host == other.Host && Port == other.Port && Https == other.Https;
        }
    }
}
