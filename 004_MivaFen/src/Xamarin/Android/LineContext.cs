/*
 * Holds only integer constants; most are single powers of two, while sessionSet, lastWrapper and
 * lineDisposed each combine several of those bits.
 */
using System.Runtime.CompilerServices;
namespace MivaFen.Xamarin.Android
{
    internal class LineContext {
        internal const int versionCache = 1;
        internal const int currentHandler = 2;

        internal const int activeTimer = 4;

        internal const int optionsCount = 8;
        internal const int sessionSet = 14;
        internal const int nodeCache = 16;
        internal const int lastWrapper = 224;
        internal const int lineDisposed = 65280;
    }
}
