/*
 * Holds the PFM file header exactly as ReadHeader reads it, field by field in file order. Only a
 * few fields are used afterwards. These are the three offsets locating the extended metrics, the
 * width table and the driver info name, plus the firstChar..lastChar range. Ascent,
 * pitchAndFamily, averageWidth and maximumWidth feed the derived metrics.
 */
using System;

namespace MivaFen.Wpf
{
	/// <exclude/>
    class MethodAttribute
    {
        internal UInt16 version;
        internal UInt64 size;
        internal byte[] copyright;
        internal UInt16 type;
        internal UInt16 points;
        internal UInt16 verticalResolution;
        internal UInt16 horizontalResolution;
        internal UInt16 ascent;
        internal UInt16 internalLeading;
        internal UInt16 externalLeading;
        internal byte italic;
        internal byte underline;
        internal byte strikeOut;
        internal UInt16 weight;
        internal byte charSet;

        internal UInt16 pixelWidth;
        internal UInt16 pixelHeight;
        internal byte pitchAndFamily;
        internal UInt16 averageWidth;
        internal UInt16 maximumWidth;
        /// <summary>
        /// These bound the inclusive code range covered by the width table and size the array in
        /// ReadWidths.
        /// </summary>
        internal byte firstChar;
        internal byte lastChar;
        internal byte defaultChar;
        internal byte breakChar;

        internal UInt16 widthBytes;

        internal UInt64 deviceOffset;
        internal UInt64 faceOffset;
        internal UInt64 bitsPointer;
        internal UInt64 bitsOffset;
        internal UInt16 sizeFields;
        internal UInt64 extendedMetricsOffset;
        internal UInt64 extentTableOffset;
        internal UInt64 originTableOffset;
        internal UInt64 pairKernTableOffset;
        internal UInt64 trackKernTableOffset;
        internal UInt64 driverInfoOffset;
    }
}
