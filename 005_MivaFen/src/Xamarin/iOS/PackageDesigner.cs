/*
 * Named integer constants covering the values 0 to 8.
 */
namespace MivaFen.Xamarin.iOS
{
    internal class PackageDesigner
    {
        internal const int nodeInitialized = 0;
        internal const int nextData = 1;
        internal const int childId = 2;
        internal const int sessionLength = 3;
        /// <summary>
        /// Shares the value 3 with sessionLength, so the two names cannot be told apart at run
        /// time.
        /// </summary>
        internal const int containerSet = 3;
        internal const int syncObjectSet = 4;
        internal const int userDataHeader = 5;
        internal const int valuesEnabled = 6;
        internal const int parentCancel = 7;
        internal const int parentAddress = 8;
    }
}
