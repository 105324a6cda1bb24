/*
 * Defines an internal exception type with no state of its own; each constructor passes its
 * message, inner exception or serialization data straight to the base Exception.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using System.Runtime.Versioning;
using System.Windows;

namespace MivaFen.View.Wpf
{
    internal class ContextTree : Exception
    {
        internal ContextTree()
        {
        }

        internal ContextTree(string message)
            : base(message)
        {
        }

        internal ContextTree(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Restores the exception from serialized data, as formatter-based serialization requires.
        /// </summary>
        protected ContextTree(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

    }
}
