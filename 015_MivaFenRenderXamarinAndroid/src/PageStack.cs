/*
 * Groups named integer, float and double constants in a class that has no other members.
 */
using System.Runtime;

namespace MivaFen.Render.Xamarin.Android
{
    internal class PageStack
    {
        /// <summary>
        /// handlerID is the negation of wrapperHandle; activeReason is one less than
        /// handlerAvailable, and childReason is one less than keywordsSet, which equals
        /// filterToken.
        /// </summary>
        internal const int handlerID = -0x100000;
        internal const int wrapperHandle = 0x100000;
        internal const double previousReason = 2.2204460492503131E-16;
        internal const double fontHeader = 1.4142135623730951;
        internal const int pathCount = 32;
        internal const float idPosition = 3.1415927f;
        internal const int activeOptions = 17;
        internal const int sessionDisposed = 15;
        internal const int keywordsSet = 256;
        internal const int dataList = 8;
        internal const int filterToken = 256;
        internal const int childReason = 255;
        internal const int versionSet = 12;
        internal const int handlerAvailable = 4096;
        internal const int activeReason = 4095;
    }
}
