/*
 * Small extension helpers: running an action while discarding its exception, defaulting empty
 * strings, and formatting byte sizes, durations and MD5 digests as strings.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace FPSBase
{
    public static class ExtensionMethods
    {
        /// <summary>
        /// The receiver is not used. Any exception from the action is swallowed, including the one
        /// raised when the action is null.
        /// </summary>
        public static void IgnoreExceptions(this object o, Action action)
        {
            try
            {
                action.Invoke();
            }
            catch (Exception)
            {
            }
        }

        public static string ValueOrDefault(this string self, string defaultValue)
        {
            if (!string.IsNullOrEmpty(self))
            {
                return self;
            }

            return defaultValue;
        }

        public static string ToMb(this long self)
        {
            // Divides by 1024 twice and formats with three decimals in the current culture, so
            // 1572864 gives "1.500".
            return (self / 1024.0 / 1024.0).ToString("F3");
        }

        public static string ToNiceString(this TimeSpan self)
        {
            // Days come from TotalDays and the rest from the Hours and Minutes components, so
            // seconds are dropped: 1 day 2h 30m 45s gives "1 days, 2h, 30m".
            int days = (int) Math.Floor(self.TotalDays);
            var hours = self.Hours;
            var minutes = self.Minutes;

            if (days > 0)
            {
                return $"{days} days, {hours}h, {minutes}m";
            }

            return $"{hours}h, {minutes}m";
        }

        /// <summary>
        /// Create an MD5 hash from a string value
        /// </summary>
        /// <param name="text">The value to create a hash from</param>
        /// <returns>MD5 hash</returns>
        public static string MD5Hash(this string text)
        {
            var hasher = new MD5CryptoServiceProvider();
            byte[] data = hasher.ComputeHash(Encoding.UTF8.GetBytes(text));
            // Returns the 16-byte digest as 24 Base64 characters, not as hex.
            return Convert.ToBase64String(data);
        }
    }
}
