/*
 * Defines integer constants valued 0 through 8, with two names sharing the value 3.
 */
namespace MivaFen.Xamarin.Android
{
    class ShapingConstants
    {
        internal const int Constant0 = 0;
        internal const int Constant1 = 1;
        internal const int Constant2 = 2;
        internal const int Constant3 = 3;
        /// <summary>
        /// Equal to Constant3, so a switch cannot list both as separate case labels.
        /// </summary>
        internal const int Constant3Alternate = 3;
        internal const int Constant4 = 4;
        internal const int Constant5 = 5;
        internal const int Constant6 = 6;
        internal const int Constant7 = 7;
        internal const int Constant8 = 8;
    }
}
