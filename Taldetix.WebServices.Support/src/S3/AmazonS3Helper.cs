/*
 * Downloads an object from Amazon S3 by building its URL, optionally sending the request to
 * another host, and appending an encryption key as a query parameter. When the AWSSecretKey app
 * setting is present, the URL is a presigned URL valid for five minutes, produced by a client
 * created on first use. Without that setting, the URL is a plain unsigned bucket URL. The test
 * bucket and test prefix also depend on whether credentials are configured.
 */
using System;
using System.Net;
using System.Web;
using System.Web.Configuration;
using Amazon;
using Amazon.S3;
using Amazon.S3.Model;
using Taldetix.WebServices.Support;

namespace Taldetix.WebServices.Support.S3
{
    public static class AmazonS3Helper
    {
        public static readonly bool HaveS3Creds = !string.IsNullOrEmpty(WebConfigurationManager.AppSettings["AWSSecretKey"]);

        private static IAmazonS3 _client;
        public static string TestBucket => HaveS3Creds ? "sample-private-bucket" : "sample-public-bucket";

        public static string TestPrefix => HaveS3Creds ? "dev.example" : "";

        /// <summary>
        /// Created on first use from the AWSAccessKey and AWSSecretKey settings, then reused.
        /// </summary>
        private static IAmazonS3 AwsS3Client => _client ?? (_client = AWSClientFactory.CreateAmazonS3Client(WebConfigurationManager.AppSettings["AWSAccessKey"], WebConfigurationManager.AppSettings["AWSSecretKey"]));

        public static WebResponse DownloadFileFromS3(StorageTarget target, string storageName, string storageKey, string encryptionKey)
        {
            string url;

            if (!HaveS3Creds)
            {
                url = $"https://{storageName}.s3.amazonaws.com/{storageKey}";
            }
            else
            {
                var s3Request = new GetPreSignedUrlRequest
                {
                    BucketName = storageName,
                    Key = storageKey,
                    Expires = DateTime.UtcNow + new TimeSpan(0, 5, 0)
                };

                url = AwsS3Client.GetPreSignedURL(s3Request);
            }


            if (target != null)
            {
                url = RewriteUrl(url, target);
            }

            if (!string.IsNullOrEmpty(encryptionKey))
            {
                // Appends with "?" or "&" depending on whether the URL already has a query string,
                // e.g. a presigned URL gains "&encryption_key=...".
                url += $"{(url.IndexOf('?') == -1 ? "?" : "&")}encryption_key={HttpUtility.UrlEncode(encryptionKey)}";
            }
            
            return WebRequest.Create(url).GetResponse();
        }

        private static string RewriteUrl(string url, StorageTarget target)
        {
            var presigned = new Uri(url);
            var scheme = target.Https ? "https" : "http";
            var hostname = target.Host;
            var port = target.Port;
            var key = presigned.Host + presigned.AbsolutePath;
            var query = presigned.Query;

            return $"{scheme}://{hostname}:{port}/{key}{query}";
        }
    }
}
