/*
 * Holds font header values as plain internal fields with no logic of their own; whatever code
 * reads the data assigns them directly.
 */
namespace MivaFen.Xamarin.Mac
{
    internal class StubContext
    {
        internal ushort version;
        internal ulong size;
        /// <summary>
        /// The only reference-type field; it stays null until assigned, while every numeric field
        /// starts at zero.
        /// </summary>
        internal byte[] copyright;
        internal ushort type;
        internal ushort points;
        internal ushort verticalResolution;
        internal ushort horizontalResolution;
        internal ushort ascent;
        internal ushort internalLeading;
        internal ushort externalLeading;
        internal byte italic;
        internal byte underline;
        internal byte strikeOut;
        internal ushort weight;
        internal byte charSet;
        internal ushort pixelWidth;
        internal ushort pixelHeight;
        internal byte pitchAndFamily;
        internal ushort averageWidth;
        internal ushort maxWidth;
        internal byte firstChar;
        internal byte lastChar;
        internal byte defaultChar;
        internal byte breakChar;
        internal ushort widthBytes;
        internal ulong device;
        internal ulong face;
        internal ulong bitsPointer;
        internal ulong bitsOffset;
        internal ushort sizeFields;
        internal ulong extMetricsOffset;
        internal ulong extentTable;
        internal ulong originTable;
        internal ulong pairKernTable;
        internal ulong trackKernTable;
        internal ulong driverInfo;
        /// <summary>
        /// Leaves every field at its default and validates nothing, so the code that fills the
        /// fields decides what their values mean.
        /// </summary>
        public StubContext()
        {
            // Default constructor.
        }
    }
}
