/*
 * Declares numeric constants and an empty constructor, with no logic of its own.
 */
namespace MivaFen.Render.Xamarin.Mac
{
    internal class ActionDesigner
    {
        internal const int FixedPointMin = -1048576;
        internal const int FixedPointMax = 1048576;
        internal const double DoubleEpsilon = 2.220446049250313E-16;
        internal const double SquareRootOfTwo = 1.4142135623730951;
        internal const int BitsPerInt = 32;
        internal const float PiSingle = 3.1415927F;
        internal const int ShiftSeventeen = 17;
        internal const int ShiftFifteen = 15;
        internal const int ByteValueCount = 256;
        internal const int BitsPerByte = 8;
        internal const int ColorLevelCount = 256;
        internal const int MaxByteValue = 255;
        internal const int ShiftTwelve = 12;
        /// <summary>
        /// TableSize equals 1 &lt;&lt; ShiftTwelve, and TableMask is TableSize - 1, so masking an
        /// int with it keeps only its low twelve bits, a value from 0 to 4095.
        /// </summary>
        internal const int TableSize = 4096;
        internal const int TableMask = 4095;

        public ActionDesigner()
        {
        }
    }
}
