/*
 * Two exception types for the rendering code. Both are marked serializable and carry only a
 * message.
 */
using System;
using System.Runtime.Serialization;

namespace FPSBase.Classes
{
    [Serializable]
    public class OperationNotImplementedException : Exception
    {
        public OperationNotImplementedException(string message)
            : base(message)
        {
        }
    }

    [Serializable]
    public class OperationPreviouslyFailedException : Exception
    {
        public OperationPreviouslyFailedException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Used when the exception is rebuilt from serialized data.
        /// </summary>
        protected OperationPreviouslyFailedException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
