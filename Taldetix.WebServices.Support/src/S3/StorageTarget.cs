/*
 * Identifies a host, a port and a choice of HTTP or HTTPS that S3 requests can be redirected to;
 * equality and hashing compare these three values rather than object identity.
 */
using System;

namespace Taldetix.WebServices.Support.S3
{
    public class StorageTarget
    {
        /// <summary>
        /// Any scheme other than exactly "https" counts as plain HTTP; Port is the URI's explicit
        /// port or its scheme's default.
        /// </summary>
        public StorageTarget(Uri uri)
        {
            Port = uri.Port;
            Host = uri.Host;
            Https = uri.Scheme == "https";
        }

        public StorageTarget()
        {
            
        }

        public static StorageTarget Create(string[] bits)
        {
            // Expects at least three items (scheme, host, port), e.g. {"https","h","9443"}; a
            // non-numeric port makes int.Parse throw.
            return new StorageTarget { Https = bits[0] == "https", Host = bits[1], Port = int.Parse(bits[2]) };
        }

        public string Host { get; private set; }
        public bool Https { get; private set; }
        public int Port { get; private set; }

        public override int GetHashCode()
        {
            // Combines the same three fields that Equals compares, so equal targets always produce
            // equal hashes.
            return Port.GetHashCode() ^ Host.GetHashCode() ^ Https.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            if (!(obj is StorageTarget))
            {
                return false;
            }
            var their_target = (StorageTarget) obj;
            return Host == their_target.Host && Port == their_target.Port && Https == their_target.Https;
        }
    }
}
