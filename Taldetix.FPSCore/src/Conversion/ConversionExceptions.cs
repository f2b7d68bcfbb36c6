using System;
using System.Runtime.Serialization;

namespace Taldetix.FPSCore.Classes.Conversion
{
    /// <summary>
    /// No converter handles the source type, or it cannot give the asked format. Serializable, as
    /// failures are kept in the render cache and thrown again from there.
    /// </summary>
    [Serializable]
    public class ConversionNotImplementedException : Exception
    {
        public ConversionNotImplementedException(string message) : base(message)
        {
        }

        protected ConversionNotImplementedException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }

    /// <summary>
    /// A conversion step failed; the inner exception tells why.
    /// </summary>
    [Serializable]
    public class ConversionFailedException : Exception
    {
        public ConversionFailedException(string message, Exception innerException) : base(message, innerException)
        {
        }

        protected ConversionFailedException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }

    /// <summary>
    /// An external tool ended with a non-zero exit code; the message carries its output and error
    /// text.
    /// </summary>
    [Serializable]
    public class ExternalCommandFailedException : Exception
    {
        public ExternalCommandFailedException(int exitCode, string message) : base(message)
        {
        }

        protected ExternalCommandFailedException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
