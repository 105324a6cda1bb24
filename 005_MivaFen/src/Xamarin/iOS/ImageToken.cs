/*
 * An exception type that only forwards its message string to Exception.
 */
using System;

namespace MivaFen.Xamarin.iOS
{
    internal class ImageToken : Exception
    {
        internal ImageToken(String sessionCount) : base(sessionCount)
        {
        }
    }
}
