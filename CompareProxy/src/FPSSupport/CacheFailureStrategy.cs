/*
 * Turns an exception into a three-line text record and back, so a cache can store a failure as a
 * string and rethrow it later. The record holds the type name, the message, and the Base64 of the
 * exception's BinaryFormatter form. Deserialize and ThrowFor both rebuild the exception through
 * the shared Deserializer. Deserializer restores only through a binder that admits
 * Exception-derived types, arrays of them, and the dictionary type behind Exception.Data; any
 * other type aborts with a SerializationException.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using FPSBase.Interfaces;

namespace CompareProxy.FPSSupport
{
    public class CacheFailureStrategy : ICacheFailureStrategy
    {
        public string SerializeException(Exception exception)
        {
            var formatter = new BinaryFormatter();
            var buffer = new MemoryStream();
            // The whole exception, including inner exceptions and Data, goes into the buffer, so
            // the Base64 line can be far longer than the two readable lines.
            formatter.Serialize(buffer, exception);

            var sb = new StringBuilder();
            sb.AppendLine(exception.GetType().Name);
            sb.AppendLine(exception.Message);
            sb.AppendLine(Convert.ToBase64String(buffer.ToArray()));

            return sb.ToString();
        }

        public Exception Deserialize(string serializedException)
        {
            return Deserializer(serializedException);
        }

        /// <summary>
        /// The cache key is not used; the stored reason alone decides which exception is thrown.
        /// </summary>
        public void ThrowFor(string cacheKey, string negativeCacheReason)
        {
            throw Deserializer(negativeCacheReason);
        }

        private static Exception Deserializer(string serializedException)
        {
            // Only the last non-empty line is decoded, so a message containing line breaks cannot
            // shift it. For example, "IOException\nDisk\nfull\n<base64>" yields "<base64>".
            var buffer = new MemoryStream(Convert.FromBase64String(serializedException.Split(new[] {'\r', '\n'},
                    StringSplitOptions.RemoveEmptyEntries)
                .Last()));
            var formatter = new BinaryFormatter { Binder = new ExceptionOnlyBinder() };
            return (Exception) formatter.Deserialize(buffer);
        }

        private sealed class ExceptionOnlyBinder : SerializationBinder
        {
            private static readonly Type DataDictionaryType =
                typeof(Exception).Assembly.GetType("System.Collections.ListDictionaryInternal");

            public override Type BindToType(string assemblyName, string typeName)
            {
                // With throwOnError false, an unknown type gives null and falls through to the
                // SerializationException below.
                var type = Type.GetType($"{typeName}, {assemblyName}", false);
                // Arrays are judged by their element type, so Exception[] is allowed while
                // object[] is not.
                var elementType = type != null && type.IsArray ? type.GetElementType() : type;
                if (elementType != null && (typeof(Exception).IsAssignableFrom(elementType) || elementType == DataDictionaryType))
                {
                    return type;
                }
                throw new SerializationException($"Type '{typeName}' is not allowed in a cached failure");
            }
        }
    }
}
