/*
 * Computes a Base64 HMAC-SHA1 signature over two file names and an expiry, keyed by the SecretKey
 * app setting. SignatureValidator recomputes this signature on each request and compares it when
 * RequireSignature is set.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using System.Web.Configuration;

namespace CompareProxy
{
    public static class SignatureHelper
    {
        public static string SecretKey = (string) WebConfigurationManager.AppSettings["SecretKey"];
        public static readonly bool RequireSignature = Convert.ToBoolean(WebConfigurationManager.AppSettings["RequireSignature"]);

        public static string Sign(string file1, string file2, Int64 expires)
        {
            // The parts are joined as "file1;file2;expires", so a signer elsewhere must build the
            // identical string; a null file name formats as empty text.
            return SignatureHelper.Sign(String.Format("{0};{1};{2}", file1, file2, expires));
        }

        static string Sign(string textToSign)
        {
            Encoding encoding = new UTF8Encoding();
            HMACSHA1 HMACSHA1 = new HMACSHA1();
            HMACSHA1.Key = encoding.GetBytes(SecretKey);
            Byte[] textBytes = encoding.GetBytes(textToSign);
            return Convert.ToBase64String(HMACSHA1.ComputeHash(textBytes));
        }
    }
}
