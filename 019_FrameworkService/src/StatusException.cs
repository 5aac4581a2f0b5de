/*
 * An exception with a message and an optional inner exception, plus the serialization constructor
 * so instances can be serialized and restored.
 */
using System;
using System.Runtime.Serialization;

namespace Framework.Service
{
    [Serializable()]
    public class StatusException : Exception
    {
        public StatusException(string message) : base(message) { }
        public StatusException(string message, Exception innerException) : base(message, innerException) { }
        public StatusException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
