/*
 * Exception type whose only member passes a message to Exception.
 */
using System;

namespace MivaFen.Uwp
{
    internal class MethodQueue : Exception
    {
        internal MethodQueue(string message)
            : base(message)
        {
        }
    }
}
