/*
 * Integer constants with no behavior of their own; firstFilter and activeUrl both equal 15, and
 * three members are negative.
 */
namespace MivaFen.Xamarin.Mac
{
    internal static class AspectTree
    {
        internal const int firstFilter = 15;

        internal const int activeUrl = 15;

        internal const int variableSet = 0;

        internal const int valuesInitialized = 1;

        internal const int propStoreList = 2;

        internal const int namesPosition = -2;

        internal const int rootReason = -3;

        internal const int pathCollection = -5;

        /// <summary>
        /// 0x4000 and 0x400 each set a single, different bit, so they can be combined with | and
        /// tested apart with &amp;.
        /// </summary>
        internal const int firstSession = 0x00004000;

        internal const int userDataInitialized = 0x00000400;
    }
}
