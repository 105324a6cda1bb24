/*
 * Gathers compile-time constants in a holder with no state or methods; each const value is copied
 * into the code that uses it.
 */
namespace MivaFen.Render.Xamarin.iOS
{
    internal class PageSet
    {
        /// <summary>
        /// Equals the negative of Shift20, where 1048576 is 2 to the 20th power.
        /// </summary>
        internal const int MaxIndirectLength = -1048576;
        internal const int Shift20 = 1048576;

        internal const double TinyShift = 2.2204460492503130808472633361816E-16;

        internal const double Sqrt2 = 1.4142135623730950488016887242097;

        internal const int MaxDecompressionRatio = 32;
        internal const float Power = 3.1415927f;

        internal const int StreamTypeBuiltin = 17;

        internal const int OperationIncompatibility = 15;

        internal const int PngChunkIDIHDR = 256;

        internal const int PngIhdrSize = 8;

        internal const int FilterTiff = 256;
        internal const int ColorTiffLzw = 255;

        internal const int OperationOpcode = 12;

        internal const int PngMaxChunkLength = 4096;
        internal const int AXToOY = 4095;
    }
}
