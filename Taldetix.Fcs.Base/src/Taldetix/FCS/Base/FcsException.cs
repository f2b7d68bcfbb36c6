/*
 * ReaderBase wraps consumer and parse failures in this, keeping the cause as the inner exception.
 */
using System;
using System.Runtime.Serialization;

namespace Taldetix.Fcs.Base
{
    [Serializable]
    public class FcsException : Exception
    {
        public FcsException() { }
        public FcsException(string message) : base (message) { }
        public FcsException(string message, Exception innerException) : base (message, innerException) { }

        /// <summary>
        /// Lets runtime serialization rebuild the exception, which the Serializable mark calls for.
        /// </summary>
        protected FcsException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

  }
}
