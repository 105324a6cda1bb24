/*
 * Integer constants: two equal to 15, small signed values between -5 and 2, and two powers of two.
 */
namespace MivaFen.Xamarin.Mac
{
    internal static class DockingPaneInfo
    {
        internal const int firstGenerator = 15;
        internal const int childData = 15;

        internal const int addressDisposed = 0;
        internal const int sessionList = 1;
        internal const int nextOptions = 2;
        internal const int currentNames = -2;
        internal const int childManager = -3;
        internal const int rootMessage = -5;

        /// <summary>
        /// 1 &lt;&lt; 14 is 16384; 1 &lt;&lt; 10 is 1024.
        /// </summary>
        internal const int nextVariable = 1 << 14;
        internal const int captionID = 1 << 10;
    }
}
