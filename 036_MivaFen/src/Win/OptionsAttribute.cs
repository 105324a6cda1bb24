/*
 * Exception type that only passes its message to Exception.
 */
using System;

namespace MivaFen.Win
{
    internal class OptionsAttribute : Exception
    {
        internal OptionsAttribute(string message)
            : base(message)
        {
        }
    }
}
