using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using NUnit.Framework;
using Taldetix.WebServices.Support;

namespace TestCompareProxy
{
    [TestFixture]
    public class UrlContentProviderTests
    {
        /// <summary>
        /// An awsp:// URL is fetched from the server it names (here the S3 stand-in on this
        /// machine), with the signature decrypted by the SecretKey setting; a missing object ends
        /// in the WebException of the last try.
        /// </summary>
        [Test]
        public void TestFetchesAwspFromNamedServer()
        {
            var folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(Path.Combine(folder, "sample-bucket", "docs"));
            File.WriteAllText(Path.Combine(folder, "sample-bucket", "docs", "Original.docx"), "original document");
            var port = FreePort();
            var server = new S3Server.Server(folder, port);
            server.Start();
            try
            {
                var query = "?s3key=AKTEST&s3sign=" + Uri.EscapeDataString(EncryptSignature(new byte[20])) + "&s3expires=" +
                            DateTimeOffset.UtcNow.AddMinutes(5).ToUnixTimeSeconds() + "&https=false&port=" + port + "&bucket=inpath";

                // More fetches than the default two connections per server: each must give its
                // connection back when the caller disposes the stream, or the third one waits.
                var fetches = Task.Run(() =>
                {
                    for (var i = 0; i < 3; i++)
                    {
                        using (var content = new UrlContentProvider("awsp://127.0.0.1/sample-bucket/docs/Original.docx" + query).GetContent())
                        using (var reader = new StreamReader(content))
                        {
                            Assert.AreEqual("original document", reader.ReadToEnd());
                        }
                    }
                });
                Assert.IsTrue(fetches.Wait(TimeSpan.FromSeconds(30)));

                var missing = Assert.Throws<WebException>(() => new UrlContentProvider("awsp://127.0.0.1/sample-bucket/docs/Missing.docx" + query).GetContent());
                Assert.AreEqual(HttpStatusCode.NotFound, ((HttpWebResponse)missing.Response).StatusCode);
            }
            finally
            {
                server.Stop();
                Directory.Delete(folder, true);
            }
        }

        /// <summary>
        /// The form S3Resource decrypts: IV then AES-256-CBC with SHA256(SecretKey), base64url.
        /// </summary>
        private static string EncryptSignature(byte[] signature)
        {
            using (var aes = new AesManaged { KeySize = 256, Padding = PaddingMode.PKCS7 })
            {
                aes.Key = SHA256.Create().ComputeHash(Encoding.ASCII.GetBytes(SignatureHelper.SecretKey));
                aes.GenerateIV();
                using (var encryptor = aes.CreateEncryptor())
                {
                    var encrypted = aes.IV.Concat(encryptor.TransformFinalBlock(signature, 0, signature.Length)).ToArray();
                    return Convert.ToBase64String(encrypted).Replace('+', '-').Replace('/', '_');
                }
            }
        }

        private static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }
    }
}
