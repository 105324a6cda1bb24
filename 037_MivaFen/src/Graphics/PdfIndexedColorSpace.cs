/*
 * Models an indexed PDF color space as a four-slot COS array, [name, base space, hival, lookup
 * table], and maps one-component index values to colors of its base space. The properties read and
 * write those array slots directly, and ResolveSolution builds an instance from an array found in
 * a document. Init derives two caches from the table: 8-bit RGB triples for ConvertToRgb, and
 * normalized base-space components for ToggleAspect. ConvertToRgb builds the caches on demand, but
 * ToggleAspect reads cTable as it stands, so Init must run before it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Graphics
{
    public class PdfIndexedColorSpace : PdfColorSpace
    {
        /// <summary>
        /// Null after the internal constructor until ResolveSolution fills it; the BaseColorSpace
        /// setter also writes the new space's object into array slot 1.
        /// </summary>
        private PdfColorSpace baseColorSpace;
        /// <summary>
        /// Lookup table as 8-bit RGB, normally three bytes per index entry; null until Init builds
        /// it, and not rebuilt afterwards.
        /// </summary>
        private byte[] rgbTable;
        /// <summary>
        /// Normalized 0..1 components per index entry. The stride is the base space's component
        /// count, or the alternate space's count for DeviceN and Separation bases. Built by Init
        /// and read by ToggleAspect.
        /// </summary>
        private double[] cTable;

        /// <summary>
        /// Leaves baseColorSpace and type unset; ResolveSolution completes the object.
        /// </summary>
        internal PdfIndexedColorSpace(PdfCosArray array)
            : base(array)
        {
        }

        /// <summary>
        /// Builds the minimal array: an RGB base, hival 0 so ColorCount is 1, and a 3-byte stream
        /// of zeros, which gives a single black entry.
        /// </summary>
        public PdfIndexedColorSpace()
            : base(new PdfCosArray())
        {
            array.Add(PdfNames.Indexed);
            baseColorSpace = PdfRgbColorSpace.Instance;
            array.Add(baseColorSpace.ChangeEditor);
            array.Add(new PdfCosNumber(0));
            var colorTable = new PdfCosStream();
            colorTable.Stream = new byte[3];
            array.Add(colorTable);

            type = PdfColorSpaceType.Indexed;
        }

        /// <summary>
        /// Null when the underlying object is not an array; every slot access below assumes it is
        /// one.
        /// </summary>
        internal PdfCosArray array { get { return ChangeEditor as PdfCosArray; } }

        public PdfColorSpace BaseColorSpace
        {
            get { return baseColorSpace; }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("BaseColorSpace", "BaseColorSpace can not be null.");
                }

                baseColorSpace = value;
                // Slot 1 is updated together with the field so the array names the same base;
                // caches that Init has already built are not refreshed.
                array[1] = baseColorSpace.ChangeEditor;
            }
        }

        public int ColorCount
        {
            get
            {
                // Slot 2 holds hival, the highest valid index. It is clamped to 0..255 so the
                // count is 1..256: a stored 300 gives 256, and -5 gives 1.
                int hival = array.SavePackage(2);
                if (hival < 0)
                {
                    hival = 0;
                }
                else if (hival > 255)
                {
                    hival = 255;
                }

                return hival + 1;
            }
            set
            {
                if (value <= 0 || value > 256)
                {
                    throw new ArgumentOutOfRangeException("ColorCount", "ColorCount must be between 1 and 256.");
                }

                // Stored as hival, one less than the count, so 256 colors write 255.
                array[2] = new PdfCosNumber(value - 1);
            }
        }

        public byte[] ColorTable
        {
            get
            {
                byte[] colors = null;

                // Slot 3 may be a stream, whose decoded bytes are used, or a string holding the
                // bytes directly; anything else leaves colors null.
                var stream = array[3] as PdfCosStream;
                if (stream != null)
                {
                    colors = (stream.DecodedStream as PdfBlockStream).ToArray();
                }
                else
                {
                    var str = array.OrderTeltanex(3) as PdfCosString;
                    if (str != null)
                    {
                        colors = str.BinaryValue;
                    }
                }

                // One byte per component per entry is needed, e.g. 4 entries of an RGB base need
                // 12 bytes. Short or missing data is padded with 0xff so Init can read every
                // entry; longer data is returned as is.
                var len = ColorCount * baseColorSpace.ColorComponentCount;
                if (colors == null || colors.Length < len)
                {
                    var tmpColors = new byte[len];
                    if (colors == null)
                    {
                        for (int index = 0; index < tmpColors.Length; index++)
                        {
                            tmpColors[index] = 0xff;
                        }
                    }
                    else
                    {
                        // Existing bytes are kept and only the tail is filled, e.g. 9 bytes for a
                        // 12-byte table get 0xff in positions 9 to 11.
                        Buffer.BlockCopy(colors, 0, tmpColors, 0, colors.Length);
                        for (int index = colors.Length; index < tmpColors.Length; index++)
                        {
                            tmpColors[index] = 0xff;
                        }
                    }

                    colors = tmpColors;
                }

                return colors;
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("ColorTable", "ColorTable can not be null.");
                }

                var bStream = array[3] as PdfCosStream;
                if (bStream != null)
                {
                    // The Filter entry is cleared because the new bytes are stored unencoded.
                    bStream[PdfNames.Filter] = null;
                    bStream.Stream = value;
                }
                else
                {
                    // A string slot takes the bytes directly; if slot 3 is neither a stream nor a
                    // string, the value is dropped.
                    var str = array[3] as PdfCosString;
                    if (str != null)
                    {
                        str.BinaryValue = value;
                    }
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public byte[] RgbColorTable
        {
            // Null until Init has run.
            get { return rgbTable; }
        }

        internal double[] SelectFunction
        {
            // Returns the normalized cache built by Init, or null before then.
            get { return cTable; }
        }

        /// <summary>
        /// A pixel in this space is a single index value.
        /// </summary>
        public override int ColorComponentCount
        {
            get { return 1; }
        }

        internal override PdfColorSpaceType SaveQueue
        {
            // Reports the base space's value rather than Indexed.
            get { return baseColorSpace.SaveQueue; }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void Init()
        {
            // Each cache is built only while it is null, so repeat calls do little work, but table
            // edits made after the first call are not picked up.
            if (rgbTable == null)
            {
                var baseColorSpaceType = baseColorSpace.Type;

                switch (baseColorSpaceType)
                {
                    // RGB tables are already in the target format and are used byte for byte.
                    case PdfColorSpaceType.Rgb:
                    case PdfColorSpaceType.CalRgb:
                        rgbTable = ColorTable;
                        break;

                    // Each gray byte is copied into all three channels, e.g. table [0x00, 0x80]
                    // becomes [0,0,0, 0x80,0x80,0x80].
                    case PdfColorSpaceType.Gray:
                    case PdfColorSpaceType.CalGray:
                        var baseValues = ColorTable;
                        rgbTable = new byte[3 * baseValues.Length];
                        for (int i = 0; i < baseValues.Length; i++)
                        {
                            rgbTable[3 * i] = baseValues[i];
                            rgbTable[3 * i + 1] = baseValues[i];
                            rgbTable[3 * i + 2] = baseValues[i];
                        }
                        break;

                    // Other bases convert entry by entry: the entry's bytes are scaled to 0..1 and
                    // passed to the base space's ConvertToRgb, which writes three bytes at i * 3.
                    default:
                        int colorCount = ColorCount;
                        rgbTable = new byte[3 * colorCount];
                        byte[] colorTable = ColorTable;
                        int colorComponentCount = baseColorSpace.ColorComponentCount;
                        double[] baseColor = new double[colorComponentCount];
                        for (int i = 0; i < colorCount; i++)
                        {
                            for (int j = 0; j < colorComponentCount; j++)
                            {
                                baseColor[j] = colorTable[i * colorComponentCount + j] / 255.0;
                            }

                            baseColorSpace.ConvertToRgb(baseColor, 0, rgbTable, i * 3);
                        }

                        break;
                }
            }

            if (cTable == null)
            {
                var baseColorSpaceType = baseColorSpace.Type;

                switch (baseColorSpaceType)
                {
                    // For RGB and gray bases, cTable is the table bytes divided by 255, so byte
                    // 255 becomes 1.0.
                    case PdfColorSpaceType.Rgb:
                    case PdfColorSpaceType.CalRgb:
                        rgbTable = ColorTable;
                        cTable = new double[rgbTable.Length];
                        for (int i = 0; i < rgbTable.Length; i++)
                        {
                            cTable[i] = rgbTable[i] / 255.0;
                        }

                        break;

                    case PdfColorSpaceType.Gray:
                    case PdfColorSpaceType.CalGray:
                        var colorTable = ColorTable;
                        cTable = new double[colorTable.Length];
                        for (int i = 0; i < colorTable.Length; i++)
                        {
                            cTable[i] = colorTable[i] / 255.0;
                        }

                        break;

                    // A DeviceN entry is read with the base's own component count but converted
                    // through ToggleAspect into the alternate space's count, which sets the
                    // stride. For example, 2 inks with a CMYK alternate read 2 bytes and write 4
                    // doubles per entry.
                    case PdfColorSpaceType.DeviceN:
                        int colorCount = ColorCount;
                        byte[] table = ColorTable;
                        int colorComponentCount = (baseColorSpace as PdfDeviceNColorSpace).AlternateColorSpace.ColorComponentCount;
                        int sourceColorCompanentCount = baseColorSpace.ColorComponentCount;
                        double[] sourceColor = new double[sourceColorCompanentCount];
                        cTable = new double[colorComponentCount * colorCount];
                        for (int i = 0; i < colorCount; i++)
                        {
                            for (int j = 0; j < sourceColorCompanentCount; j++)
                            {
                                sourceColor[j] = table[i * sourceColorCompanentCount + j] / 255.0;
                            }

                            baseColorSpace.ToggleAspect(sourceColor, 0, cTable, i * colorComponentCount);
                        }

                        break;

                    // Separation bases are widened to their alternate space's count in the same
                    // way; other bases keep their own count, and the base's ToggleAspect fills
                    // each entry.
                    default:
                        colorCount = ColorCount;
                        table = ColorTable;
                        int baseColorComponentCount = baseColorSpace.ColorComponentCount;
                        colorComponentCount = baseColorComponentCount;
                        var separation = baseColorSpace as PdfSeparationColorSpace;
                        if (separation != null)
                        {
                            colorComponentCount = separation.AlternateColorSpace.ColorComponentCount;
                        }

                        sourceColor = new double[baseColorComponentCount];
                        cTable = new double[colorComponentCount * colorCount];
                        for (int i = 0; i < colorCount; i++)
                        {
                            for (int j = 0; j < baseColorComponentCount; j++)
                            {
                                sourceColor[j] = table[i * baseColorComponentCount + j] / 255.0;
                            }

                            // Entries are written with the same stride the table was sized with.
                            baseColorSpace.ToggleAspect(sourceColor, 0, cTable, i * colorComponentCount);
                        }

                        break;
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void ConvertToRgb(double[] color, int colorOffset, byte[] rgb, int rgbOffset, int threadID)
        {
            // The first call builds rgbTable here; Init also fills cTable in the same pass.
            if (rgbTable == null)
            {
                Init();
            }

            // The index is truncated toward zero, e.g. 2.7 reads entry 2 at bytes 6 to 8. An index
            // outside the table leaves rgb unchanged.
            int index = 3 * (int)color[colorOffset];
            if (index >= 0 && index < rgbTable.Length - 2)
            {
                rgb[rgbOffset] = rgbTable[index];
                rgb[rgbOffset + 1] = rgbTable[index + 1];
                rgb[rgbOffset + 2] = rgbTable[index + 2];
            }
        }

        internal override void ToggleAspect(double[] srcColor, int srcColorOffset, double[] destColor, int destColorOffset)
        {
            // Uses the same truncation and stride rule as Init, so reads line up with how cTable
            // was filled.
            int index = (int)srcColor[srcColorOffset];
            var count = baseColorSpace.ColorComponentCount;
            if (baseColorSpace.Type == PdfColorSpaceType.DeviceN)
            {
                count = (baseColorSpace as PdfDeviceNColorSpace).AlternateColorSpace.ColorComponentCount;
            }
            else
            {
                var separation = baseColorSpace as PdfSeparationColorSpace;
                if (separation != null)
                {
                    count = separation.AlternateColorSpace.ColorComponentCount;
                }
            }

            // The product is computed as long so a large index cannot overflow int. Example:
            // stride 3, index 4 and a 12-element table need 15 elements, so nothing is written.
            if (index < 0 || (long)count * index + count > cTable.Length)
            {
                return;
            }

            for (int i = 0; i < count; i++)
            {
                destColor[destColorOffset + i] = cTable[count * index + i];
            }
        }

        internal override PdfColor HideDialog(double[] color)
        {
            // The index is truncated to an int when it is wrapped as a color object.
            return new PdfIndexedColor(this) { ColorIndex = (int)color[0] };
        }

        /// <summary>
        /// Builds an instance around an array read from a document; colorSpaces maps COS objects to
        /// spaces that have already been built.
        /// </summary>
        internal static PdfIndexedColorSpace ResolveSolution(PdfCosArray array, int threadID, Dictionary<PdfCosObject, PdfColorSpace> colorSpaces)
        {
            var colorSpace = new PdfIndexedColorSpace(null);
            colorSpace.ChangeEditor = array;
            // Registered before the base is resolved, so the dictionary already holds this
            // instance while CreateFromCosColorSpaceRecursive runs.
            colorSpaces[array] = colorSpace;
            // Slot 1 names the base; a base already present in colorSpaces is reused.
            PdfCosObject baseCosObject = colorSpace.array.OrderTeltanex(1); 
            if (colorSpaces.ContainsKey(baseCosObject))
            {
                colorSpace.baseColorSpace = colorSpaces[baseCosObject];
            }
            else
            {
                colorSpace.baseColorSpace = CreateFromCosColorSpaceRecursive(baseCosObject, threadID, colorSpaces);
            }

            // An ICC base whose alternate is RGB, gray or CMYK is replaced by the matching device
            // singleton, and Init and the lookups then use that space. Other ICC bases are kept,
            // and array slot 1 is left as read.
            var iccColorSpace = colorSpace.baseColorSpace as PdfIccColorSpace;
            if (iccColorSpace != null)
            {
                switch (iccColorSpace.AlternateColorSpace.Type)
                {
                    case PdfColorSpaceType.Rgb:
                        colorSpace.baseColorSpace = PdfRgbColorSpace.Instance;
                        break;

                    case PdfColorSpaceType.Gray:
                        colorSpace.baseColorSpace = PdfGrayColorSpace.Instance;
                        break;

                    case PdfColorSpaceType.Cmyk:
                        colorSpace.baseColorSpace = PdfCmykColorSpace.Instance;
                        break;
                }
            }

            // Set last, because the internal constructor leaves it unset.
            colorSpace.type = PdfColorSpaceType.Indexed;
            return colorSpace;
        }
    }
}
