/*
 * Defines the exception that the XML consumer helpers throw for unexpected attribute text or
 * undispatched output, with the usual four constructors including the serialization one.
 */
using System;
using System.Runtime.Serialization;

namespace Taldetix.Fcs.DocXReader
{
    [Serializable]
    internal class DocXReadException : Exception
    {
        public DocXReadException()
        { }

        public DocXReadException(string message) : base(message)
        { }

        public DocXReadException(string message, Exception innerException) : base(message, innerException)
        { }

        public DocXReadException(SerializationInfo info, StreamingContext context) : base(info, context)
        { }
    }
}
