/*
 * An exception type with the usual parameterless, message, inner-exception and serialization
 * constructors, each passing straight to Exception; it adds no members of its own.
 */
using System;
using System.Runtime.Serialization;

namespace MivaFen.View.Wpf
{
    class QueueManager : Exception
    {
        internal QueueManager()
            : base()
        {
        }

        internal QueueManager(String message)
            : base(message)
        {
        }

        internal QueueManager(String message, Exception exception)
            : base(message, exception)
        {
        }

        protected QueueManager(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
