/*
 * Exposes a document stored inside a WDF compound file as an RTF file provider. GetContent walks
 * two levels of storage indexes to locate the embedded stream, inflates it once into _buffer, and
 * afterwards hands out a fresh MemoryStream over that buffer on every call. Cache key and file
 * name derive from the wrapped provider with a redline.rtf suffix.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using FPSBase.Interfaces;
using OpenMcdf;
using Taldetix.FPSCore.Classes.StorageProviders;

namespace Taldetix.FPSCore.Classes.Conversion
{
    [KeyResolver(typeof(RedlineStorageKeyResolver))]
    class RedlineExtractingFileProvider : IStorageFileProvider
    {
        private readonly IStorageFileProvider _wdfProvider;
        private byte[] _buffer;

        public RedlineExtractingFileProvider(IStorageFileProvider wdfProvider)
        {
            _wdfProvider = wdfProvider;
        }

        public void Dispose()
        {
        }

        public Stream GetContent()
        {
            if (_buffer == null)
            {
                // Order matters: the root index gives the id of the CompositeDoc storage, and that
                // storage's own index gives the id of the BookmarkedFile stream.
                RootStorage wdfFile = RootStorage.Open(_wdfProvider.GetContent(), StorageModeFlags.None);
                var rootStorage = wdfFile;
                var compositeDocStorageId = GetStorageId(ReadStorageIndex(rootStorage), "CompositeDoc");
                var compDocStorage = rootStorage.OpenStorage(compositeDocStorageId);
                var bookmarkedFileStorageId = GetStorageId(ReadStorageIndex(compDocStorage), "BookmarkedFile");
                var bookmarkStream = compDocStorage.OpenStream(bookmarkedFileStorageId);
                // The first six bytes are skipped, then the rest is decoded as raw deflate data.
                var docStream = new DeflateStream(new MemoryStream(GetData(bookmarkStream)) { Position = 6 }, CompressionMode.Decompress);
                var outStream = new MemoryStream();
                docStream.CopyTo(outStream);
                _buffer = outStream.ToArray();
                wdfFile.Dispose();
            }

            return new MemoryStream(_buffer);
        }

        /// <summary>
        /// Each name in the index is followed by its id, so the token after name is returned; a
        /// missing name throws, and a name that is the last token makes the indexer throw.
        /// </summary>
        private static string GetStorageId(List<string> bits, string name)
        {
            var index = bits.IndexOf(name);
            if (index == -1)
                throw new InvalidOperationException("Cannot find CompositeDoc Storage ID in WDF");

            return bits[index + 1];
        }

        private static byte[] GetData(Stream stream)
        {
            using (stream)
            using (var ms = new MemoryStream())
            {
                stream.CopyTo(ms);
                return ms.ToArray();
            }
        }

        private static List<string> ReadStorageIndex(Storage rootStorage)
        {
            var stream = rootStorage.OpenStream("StorageIndex");
            var bytes = GetData(stream);
            var sb = new StringBuilder();
            foreach (var b in bytes)
            {
                if (b >= 32 && b < 128)
                    sb.Append((char) b);
                else
                    sb.Append(' ');
            }
            // Bytes 32 to 127 are kept as characters and all others become spaces; only tokens
            // longer than four characters survive, e.g. the bytes 'ab', 0, 'CompositeDoc', 1,
            // 'X12345' yield CompositeDoc and X12345.
            return sb.ToString().Split(' ').Where(x => x.Length > 4).ToList();
        }

        #region IStorageFileProvider
        public string Extension => ".rtf";

        public string CacheKey => _wdfProvider.CacheKey + ".redline.rtf";

        public string ShortFilename => "redline.rtf";

        public Stream GetContentDirect()
        {
            throw new System.NotImplementedException();
        }

        public bool CanProvideUri { get { return false; } }

        public string GetUri()
        {
            throw new System.NotImplementedException();
        }
        #endregion
    }
}
