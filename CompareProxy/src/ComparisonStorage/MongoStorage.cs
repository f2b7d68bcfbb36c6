/*
 * Stores keyed binary items as GridFS files in a MongoDB bucket, using the key as the file name.
 * Each read, existence check, timestamp lookup and delete first finds the file by name and then
 * works on its ObjectId, with ObjectId.Empty meaning no match. A nested cleaner, reached through
 * GetCleaner, removes files by upload time.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using CompareProxy.FPSSupport;
using MongoDB.Bson;
using MongoDB.Driver;
using MongoDB.Driver.GridFS;

namespace CompareProxy.ComparisonStorage
{
    public class MongoStorage : IStorage
    {
        private readonly GridFSBucket _bucket;

        /// <summary>
        /// The string is split on every ';' and must give exactly three parts, so a URL that itself
        /// contains ';' is rejected.
        /// </summary>
        public MongoStorage(string connectionParameters)
        {
            var parameters = connectionParameters.Split(';');
            if (parameters.Length != 3)
                throw new ArgumentException("The connection parameters must be of the form 'URL;DBNAME;BUCKETNAME'");

            var client = new MongoClient(parameters[0]);
            var db = client.GetDatabase(parameters[1]);

            _bucket = new GridFSBucket(db, new GridFSBucketOptions { BucketName = parameters[2] });
        }

        public void Delete(string key)
        {
            _bucket.Delete(FindObjectId(key));
        }

        public Stream Get(string key)
        {
            var objectId = FindObjectId(key);
            if (objectId != ObjectId.Empty)
                return new MemoryStream(_bucket.DownloadAsBytes(objectId));

            // A missing key is reported as FileNotFoundException rather than as a null stream.
            throw new FileNotFoundException(string.Format("The cached item with key {0} was not found", key));
        }

        /// <summary>
        /// Each upload adds a new GridFS file, so storing the same key twice leaves two files with
        /// that name; lookups then take whichever one the query returns first.
        /// </summary>
        public void Store(string key, Stream data)
        {
            _bucket.UploadFromStream(key, data);
        }

        public void Store(string key, Action<Stream> writeDataFunc)
        {
            // The callback writes into the upload stream, which the using block disposes to finish
            // the upload.
            using (var uploadStream = _bucket.OpenUploadStream(key))
            {
                writeDataFunc(uploadStream);
            }
        }

        private GridFSFileInfo GetFileInfo(string cacheKey)
        {
            var filter = Builders<GridFSFileInfo>.Filter.Eq(x => x.Filename, cacheKey);
            // Fetches at most one file even if several share the name; null is returned when none
            // matches.
            var options = new GridFSFindOptions {Limit = 1};
            using (var fileCursor = _bucket.Find(filter, options))
            {
                return fileCursor.ToList().FirstOrDefault();
            }
        }
        private ObjectId FindObjectId(string cacheKey)
        {
            return GetFileInfo(cacheKey)?.Id ?? ObjectId.Empty;
        }

        public bool Exists(string cacheKey)
        {
            return FindObjectId(cacheKey) != ObjectId.Empty;
        }

        public DateTime GetTimestamp(string cacheKey)
        {
            return GetFileInfo(cacheKey).UploadDateTime;
        }

        public IStorageCleaner GetCleaner()
        {
            return new MongoCleaner(this);
        }

        public IEnumerable<string> List(string prefix)
        {
            // Matches names that start with the escaped prefix; for example, prefix "a.b" gives
            // ^a\.b.*$. A null prefix matches every file.
            var filter = Builders<GridFSFileInfo>.Filter.Regex(x => x.Filename, new BsonRegularExpression("^" + Regex.Escape(prefix ?? string.Empty) + ".*$"));
            using (var fileCursor = _bucket.Find(filter))
            {
                // The cursor is drained with ToList before it is disposed, so the returned names
                // stay readable afterwards.
                return fileCursor.ToList().Select(x => x.Filename);
            }
        }

        private class MongoCleaner : IStorageCleaner
        {
            private readonly MongoStorage _mongoStorage;

            public MongoCleaner(MongoStorage mongoStorage)
            {
                _mongoStorage = mongoStorage;
            }

            public void Execute(TimeSpan maxAge)
            {
                // Deletes each file uploaded at or before UtcNow minus maxAge. With a maxAge of
                // one hour, a file uploaded ninety minutes ago is removed and one uploaded thirty
                // minutes ago stays.
                var oldFiles = FindExpiredItems(maxAge);
                foreach (var file in oldFiles)
                {
                    // delete, swallowing errors
                    try
                    {
                        _mongoStorage._bucket.Delete(file.Id);
                    }
                    catch (Exception)
                    {
                        // Fail silently, cache cleaner is not critical to normal functioning
                    }

                }
            }

            private IEnumerable<GridFSFileInfo> FindExpiredItems(TimeSpan maxAge)
            {
                var filter = Builders<GridFSFileInfo>.Filter.Lte(x => x.UploadDateTime, DateTime.UtcNow - maxAge);

                using (var fileCursor = _mongoStorage._bucket.Find(filter))
                {
                    return fileCursor.ToList();
                }
            }
        }
    }
}
