namespace MivaFen.NetCore
{
	internal class PfmHeader
	{
		internal ushort version;
		internal ulong size;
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
		internal ushort maximumWidth;
		internal byte firstChar;
		internal byte lastChar;
		internal byte defaultChar;
		internal byte breakChar;
		internal ushort widthBytes;
		internal ulong deviceOffset;
		internal ulong faceOffset;
		internal ulong bitsPointer;
		internal ulong bitsOffset;
		internal ushort sizeFields;
		internal ulong extMetricsOffset;
		internal ulong extentTableOffset;
		internal ulong originTableOffset;
		internal ulong pairKernTableOffset;
		internal ulong trackKernTableOffset;
		internal ulong driverInfoOffset;
	}
}
