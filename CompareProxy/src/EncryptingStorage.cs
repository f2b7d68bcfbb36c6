/*
 * Wraps another IStorage so that stored bytes are AES-encrypted on the way in and decrypted on the
 * way out, while delete, exists, timestamp, list and cleaner calls pass straight through. Each
 * entry's key and IV are derived from its own storage key with PBKDF2 and the shared salt. The
 * same key string always produces the same cipher settings, so nothing extra needs to be stored
 * beside the bytes.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using CompareProxy.FPSSupport;

namespace CompareProxy
{
    public class EncryptingStorage : IStorage
    {
        private readonly IStorage _storageImplementation;
        private readonly byte[] _salt;

        public EncryptingStorage(IStorage storageImplementation, string salt)
        {
            _storageImplementation = storageImplementation;
            // Rfc2898DeriveBytes rejects salts under eight bytes, so a shorter salt makes every
            // store and get throw.
            _salt = Encoding.UTF8.GetBytes(salt);
        }

        public void Delete(string key)
        {
            _storageImplementation.Delete(key);
        }

        public Stream Get(string key)
        {
            try
            { 
                // The whole plaintext is read into memory before returning, so decryption errors
                // surface here rather than while the caller reads.
                return Decrypt(key, _storageImplementation.Get(key));
            }
            catch (CryptographicException e)
            {
                throw new UnauthorizedAccessException("Incorrect encryption key", e);
            }
        }

        public void Store(string key, Stream data)
        {
            // The read-mode CryptoStream encrypts lazily, producing bytes only as the inner
            // storage reads from it.
            Stream encryptor = CreateEncryptorStream(key, data);
            _storageImplementation.Store(key, encryptor);
        }

        public void Store(string key, Action<Stream> writeDataFunc)
        {
            _storageImplementation.Store(key, dest =>
            {
                // Disposing the CryptoStream writes the final cipher block; without the using, the
                // stored data could be cut short.
                using (var encryptor = new CryptoStream(dest, CreateEncryptTransform(key), CryptoStreamMode.Write))
                {
                    writeDataFunc(encryptor);
                }
            });
        }

        public bool Exists(string cacheKey)
        {
            return _storageImplementation.Exists(cacheKey);
        }

        public DateTime GetTimestamp(string cacheKey)
        {
            return _storageImplementation.GetTimestamp(cacheKey);
        }

        private Stream CreateEncryptorStream(string cacheKey, Stream source)
        {
            return new CryptoStream(source, CreateEncryptTransform(cacheKey), CryptoStreamMode.Read);
        }

        private Stream Decrypt(string cacheKey, Stream encryptedFileStream)
        {
            var dest = new MemoryStream();
            using (var decryptor = new CryptoStream(encryptedFileStream, CreateDecryptTransform(cacheKey), CryptoStreamMode.Read))
            {
                decryptor.CopyTo(dest);
            }
               
            // Rewound so callers read from the start.
            dest.Position = 0;
            return dest;
        }

        private ICryptoTransform CreateEncryptTransform(string cacheKey)
        {
            return CreateAlgorithm(cacheKey).CreateEncryptor();
        }

        private ICryptoTransform CreateDecryptTransform(string cacheKey)
        {
            return CreateAlgorithm(cacheKey).CreateDecryptor();
        }

        private SymmetricAlgorithm CreateAlgorithm(string cacheKey)
        {
            var alg = new AesCryptoServiceProvider();
            alg.Mode = CipherMode.CFB;
            alg.KeySize = 128;
            alg.Key = CreateKey(cacheKey);
            alg.IV = CreateIV(cacheKey);
            return alg;
        }

        private byte[] CreateIV(string cacheKey)
        {
            // A different iteration count from CreateKey keeps the IV distinct from the key,
            // although both come from the same password and salt; 128/8 gives the 16 bytes AES
            // expects.
            var derivedBytes = new Rfc2898DeriveBytes(cacheKey, _salt) { IterationCount = 2 };
            return derivedBytes.GetBytes(128/8);
        }

        private byte[] CreateKey(string cacheKey)
        {
            var derivedBytes = new Rfc2898DeriveBytes(cacheKey, _salt) { IterationCount = 1 };
            return derivedBytes.GetBytes(128/8);
        }

        public IStorageCleaner GetCleaner()
        {
            return _storageImplementation.GetCleaner();
        }

        public System.Collections.Generic.IEnumerable<string> List(string prefix)
        {
            return _storageImplementation.List(prefix);
        }
    }
}
