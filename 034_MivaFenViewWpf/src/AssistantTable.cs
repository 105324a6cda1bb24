/*
 * An internal exception type whose constructors only pass an optional message and inner exception
 * on to System.Exception.
 */
using System;

namespace MivaFen.View.Wpf
{
    using System.Runtime.Serialization;

    internal class AssistantTable : Exception
    {
        internal AssistantTable()
        {
        }

        internal AssistantTable(string message)
            : base(message)
        {
        }

        internal AssistantTable(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Serialization constructor; the base class restores everything, since this type adds no
        /// fields.
        /// </summary>
        protected AssistantTable(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
