/*
 * Exception type that carries only a message and adds no state of its own.
 */
using System;

namespace MivaFen.Mono
{
    internal class AddinInvoker : System.Exception
    {
        internal AddinInvoker(string message) : base(message)
        {
            
        }
    }
}
