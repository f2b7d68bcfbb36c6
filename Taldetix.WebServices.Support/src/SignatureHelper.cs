/*
 * Produces base64-encoded HMAC-SHA1 signatures over two file names and an expiry, keyed by the
 * SecretKey app setting, which S3Resource also uses to derive its decryption key.
 */
using System;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text;
using System.Web.Configuration;

namespace Taldetix.WebServices.Support
{
    public static class SignatureHelper
    {
        public static string SecretKey = WebConfigurationManager.AppSettings["SecretKey"];
        public static readonly bool RequireSignature = Convert.ToBoolean(WebConfigurationManager.AppSettings["RequireSignature"]);

        public static string Sign(string file1, string file2, long expires)
        {
            // The parts are joined with ";", e.g. a.pdf, b.pdf and 1700 sign the text
            // "a.pdf;b.pdf;1700".
            return Sign(string.Join(";", file1, file2, expires));
        }

        private static string Sign(string textToSign)
        {
            Encoding encoding = new UTF8Encoding();
            HMACSHA1 signature = new HMACSHA1();
            // The key is the UTF-8 bytes of SecretKey as it is set at the time of the call.
            signature.Key = encoding.GetBytes(SecretKey);
            byte[] messageBytes = encoding.GetBytes(textToSign);
            return Convert.ToBase64String(signature.ComputeHash(messageBytes));
        }
    }
}
