/*
 * Maps single-component palette indices to colors through a lookup table kept in a PDF indexed
 * color space array, whose slots hold the name, the base color space, the highest index and the
 * table bytes. The properties read and write those slots directly, and reading the table pads
 * short data with 255 bytes. Init turns the byte table into two cached tables: RGB bytes used by
 * ConvertToRgb, and normalized doubles in base or alternate components used by ChangeResource.
 * CreateFromCosArray builds instances from parsed arrays and shares a cache, so a color space that
 * is repeated or refers to itself resolves to one object.
 */
using System;
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;
using System.ComponentModel;



namespace MivaFen.Graphics
{
    /// <summary>
    /// <para>Indexed color space provides the ability to use an indexed palette in PDF as a color space.</para>
    /// </summary>
    public class PdfIndexedColorSpace : PdfColorSpace
    {
        /// <summary>
        /// Palette's base color space; the internal constructor leaves it unset until
        /// CreateFromCosArray assigns it, and every table computation reads its type and component
        /// count.
        /// </summary>
        private PdfColorSpace baseColorSpace;
        /// <summary>
        /// Lazily built RGB bytes, three per entry; stays null until Init runs, and ConvertToRgb
        /// triggers Init when it is null.
        /// </summary>
        private byte[] rgbColorTable;
        /// <summary>
        /// Lazily built 0..1 doubles per entry, in base components or in the alternate space's
        /// components for DeviceN and Separation bases; ChangeResource indexes into it but does not
        /// build it.
        /// </summary>
        private double[] colorTableValues;

        /// <summary>
        /// Create <see cref="PdfIndexedColorSpace"/> from Cos object.
        /// </summary>
        /// <param name="cosColorSpace">Cos array color space.</param>
        internal PdfIndexedColorSpace(PdfCosArray cosColorSpace)
            : base(cosColorSpace)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfIndexedColorSpace"/> class.
        /// </summary>
        public PdfIndexedColorSpace()
            : base(new PdfCosArray())
        {
            // Slot 0 of the array; the slot order 0..3 is relied on by every property below.
            CosColorSpaceArray.Add(PdfNames.Indexed);
            baseColorSpace = PdfRgbColorSpace.Instance;
            // Slot 1 holds the base space's own Cos object, so the array serializes with the full
            // base definition.
            CosColorSpaceArray.Add(baseColorSpace.CosColorSpace);
            // Slot 2 is hival, the highest valid index; 0 means a single palette entry.
            CosColorSpaceArray.Add(new PdfCosNumber(0));

            // Slot 3 is the lookup data; a three-byte stream gives exactly one RGB entry, matching
            // hival 0 and the RGB base.
            PdfCosStream cosStream = new PdfCosStream();
            cosStream.Stream = new byte[3];
            CosColorSpaceArray.Add(cosStream);

            // Only this constructor and CreateFromCosArray set the type; the internal constructor
            // alone leaves it unset.
            type = PdfColorSpaceType.Indexed;
        }


        /// <summary>
        /// Returns null when the underlying Cos object is not an array, and every slot access below
        /// then fails.
        /// </summary>
        internal PdfCosArray CosColorSpaceArray
        {
            get { return CosColorSpace as PdfCosArray; }
        }


        /// <summary>
        /// Gets and sets parent color space.
        /// </summary>
        public PdfColorSpace BaseColorSpace
        {
            get
            {
                return baseColorSpace;
            }
            set
            {
                // Rejecting null keeps slot 1 and the component-count lookups in ColorTable and
                // Init from dereferencing null.
                if (value == null)
                {
                    throw new ArgumentNullException(PdfResources.ValueCanNotBeNullExceptionText, "BaseColorSpace");
                }

                baseColorSpace = value;
                // The array slot is kept in step with the field so that the written PDF and the
                // in-memory base agree.
                CosColorSpaceArray[1] = baseColorSpace.CosColorSpace;
            }
        }

        /// <summary>
        /// Gets the number of entries total.
        /// </summary>
        public int ColorCount
        {
            get
            {
                // hival is limited to the range 0..255 by the PDF specification.
                int hival = CosColorSpaceArray.GetInt(2);
                // Clamped, then turned into a count: hival 300 gives 256, hival -5 gives 1, hival
                // 3 gives 4.
                return Math.Max(0, Math.Min(hival, 255)) + 1;
            }
            set
            {
                if (value < 1)
                {
                    throw new ArgumentOutOfRangeException(PdfResources.ArgumentCanNotBeLessThenOneText, "ColorCount");
                }

                // Stored as hival, so setting 256 writes 255; no upper check is made here, but the
                // getter clamps on read.
                CosColorSpaceArray[2] = new PdfCosNumber(value - 1);
            }
        }


        /// <summary>
        /// Gets and sets color table.
        /// </summary>
        /// <remarks>
        /// Color table is a sequence of arrays with length to be equal to number of components in the base color space 
        /// multiplied by number of entries total. These arrays presents values to which the table entries are to be converted according to base color space.
        /// </remarks>
        public byte[] ColorTable
        {
            get
            {
                byte[] colorTable = null;

                // A stream table is read in decoded form, so any filter on it is undone before the
                // bytes are returned.
                PdfCosStream cosStream = CosColorSpaceArray[3] as PdfCosStream;
                if (cosStream != null)
                {
                    colorTable = (cosStream.DecodedStream as PdfBlockStream).ToArray();
                }
                else
                {
                    // Without a stream, the slot is dereferenced and read as a binary string;
                    // anything else leaves the table null.
                    PdfCosString str = CosColorSpaceArray.Dereference(3) as PdfCosString;
                    if (str != null)
                    {
                        colorTable = str.BinaryValue;
                    }
                }

                // Required size is entries times base components, for example 4 entries with an
                // RGB base need 12 bytes.
                int length = ColorCount * baseColorSpace.ColorComponentCount;
                // Only missing or short tables are rebuilt; a longer table is returned unchanged,
                // extra bytes included.
                if ((colorTable == null) || (colorTable.Length < length))
                {
                    byte[] buffer = new byte[length];

                    // With no table at all, every entry is filled with 255 bytes.
                    if (colorTable == null)
                    {
                        for (int i = 0; i < buffer.Length; i++)
                        {
                            buffer[i] = 255;
                        }
                    }
                    else
                    {
                        // Existing bytes are kept and only the tail is padded; a 9-byte table for
                        // 12 needed bytes gets three 255 bytes at positions 9..11.
                        Buffer.BlockCopy(colorTable, 0, buffer, 0, colorTable.Length);
                        for (int i = colorTable.Length; i < buffer.Length; i++)
                        {
                            buffer[i] = 255;
                        }
                    }
                    colorTable = buffer;
                }

                return colorTable;
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException(PdfResources.ValueCanNotBeNullExceptionText, "ColorTable");
                }

                PdfCosStream cosStream = CosColorSpaceArray[3] as PdfCosStream;
                if (cosStream != null)
                {
                    // Removing the Filter entry makes the stream hold the new bytes as they are,
                    // instead of being read as encoded data.
                    cosStream[PdfNames.Filter] = null;
                    cosStream.Stream = value;
                    return;
                }

                // If slot 3 is neither a stream nor a direct string, the value is not stored
                // anywhere.
                PdfCosString str = CosColorSpaceArray[3] as PdfCosString;
                if (str != null)
                {
                    str.BinaryValue = value;
                }
            }
        }

        /// <summary>
        /// Gets the color table in RGB format. (read only)
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public byte[] RgbColorTable
        {
            get
            {
                // Null until Init or ConvertToRgb has run.
                return rgbColorTable;
            }
        }


        internal double[] ColorTableValues
        {
            get { return colorTableValues; }
        }


        /// <summary>
        /// Number of color components in color space.
        /// </summary>
        public override int ColorComponentCount
        {
            // A color in this space is always one value, the palette index.
            get { return 1; }
        }

        internal override PdfColorSpaceType ColorUsage
        {
            // Rendering treats the palette by what its base produces, so usage follows the base
            // space.
            get { return baseColorSpace.ColorUsage; }
        }

        /// <summary>
        /// Initialize color space.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public override void Init()
        {
            // Each cache is built only once; later changes to ColorTable or BaseColorSpace do not
            // rebuild an existing table here.
            if (rgbColorTable == null)
            {
                PdfColorSpaceType colorSpaceType = baseColorSpace.Type;

                switch (colorSpaceType)
                {
                    case PdfColorSpaceType.Rgb:
                    case PdfColorSpaceType.CalRgb:
                    {
                        // With an RGB base, the table bytes already are RGB triples and are used
                        // as returned by ColorTable.
                        rgbColorTable = ColorTable;
                    }
                        break;
                    case PdfColorSpaceType.Gray:
                    case PdfColorSpaceType.CalGray:
                    {
                        byte[] grayColorTable = ColorTable;
                        // One gray byte per entry becomes three equal bytes, so gray 128 yields
                        // 128,128,128.
                        rgbColorTable = new byte[3 * grayColorTable.Length];

                        for (int i = 0; i < grayColorTable.Length; i++)
                        {
                            rgbColorTable[3 * i] = grayColorTable[i];
                            rgbColorTable[3 * i + 1] = grayColorTable[i];
                            rgbColorTable[3 * i + 2] = grayColorTable[i];
                        }
                    }
                        break;
                    default:
                    {
                        int colorCount = ColorCount;

                        rgbColorTable = new byte[3 * colorCount];
                        // Any other base: each entry's bytes are scaled to 0..1 and converted by
                        // the base; for a four-component base, entry 2 reads bytes 8..11 and
                        // writes RGB at 6..8.
                        byte[] colors = ColorTable;

                        int baseColorSpaceCompCount = baseColorSpace.ColorComponentCount;

                        double[] values = new double[baseColorSpaceCompCount];

                        for (int i = 0; i < colorCount; i++)
                        {
                            for (int j = 0; j < baseColorSpaceCompCount; j++)
                            {
                                values[j] = colors[i * baseColorSpaceCompCount + j] / 255.0;
                            }

                            baseColorSpace.ConvertToRgb(values, 0, rgbColorTable, i * 3);
                        }
                    }
                        break;
                }
            }

            // Independent of the RGB cache above; it can be built even when rgbColorTable already
            // exists.
            if (colorTableValues == null)
            {
                PdfColorSpaceType colorSpaceType = baseColorSpace.Type;

                switch (colorSpaceType)
                {
                    case PdfColorSpaceType.Rgb:
                    case PdfColorSpaceType.CalRgb:
                    {
                        // The RGB table is reassigned from ColorTable here too, and its bytes are
                        // then scaled by 1/255, so 255 becomes 1.0.
                        rgbColorTable = ColorTable;
                        colorTableValues = new double[rgbColorTable.Length];

                        for (int i = 0; i < rgbColorTable.Length; i++)
                        {
                            colorTableValues[i] = rgbColorTable[i] / 255.0;
                        }
                    }
                        break;
                    case PdfColorSpaceType.Gray:
                    case PdfColorSpaceType.CalGray:
                    {
                        byte[] grayColorTable = ColorTable;
                        colorTableValues = new double[grayColorTable.Length];

                        for (int i = 0; i < grayColorTable.Length; i++)
                        {
                            colorTableValues[i] = grayColorTable[i] / 255.0;
                        }
                    }
                        break;
                    case PdfColorSpaceType.DeviceN:
                    {
                        int colorCount = ColorCount;
                        byte[] colors = ColorTable;

                        // DeviceN entries are resolved into the alternate space, so each output
                        // block is as wide as the alternate's components, not the base's inputs.
                        int altInputComponentCount = (baseColorSpace as PdfDeviceNColorSpace).AlternateColorSpace.ColorComponentCount;
                        int baseInputComponentCount = baseColorSpace.ColorComponentCount;

                        double[] values = new double[baseInputComponentCount];

                        colorTableValues = new double[altInputComponentCount * colorCount];

                        for (int i = 0; i < colorCount; i++)
                        {
                            for (int j = 0; j < baseInputComponentCount; j++)
                            {
                                values[j] = colors[i * baseInputComponentCount + j] / 255.0;
                            }

                            // The base writes entry i at i times the alternate width;
                            // ChangeResource later reads with the same width.
                            baseColorSpace.ChangeResource(values, 0, colorTableValues, i * altInputComponentCount);
                        }
                    }
                        break;
                    default:
                    {
                        int colorCount = ColorCount;
                        byte[] colors = ColorTable;

                        int colorSpaceCompCount = baseColorSpace.ColorComponentCount;

                        double[] values = new double[colorSpaceCompCount];

                        int altInputComponentCount = colorSpaceCompCount;

                        // A Separation base is also resolved into its alternate, so its block
                        // width follows the alternate; other bases keep their own width.
                        PdfSeparationColorSpace separationCS = baseColorSpace as PdfSeparationColorSpace;
                        if (separationCS != null)
                        {
                            altInputComponentCount = separationCS.AlternateColorSpace.ColorComponentCount;
                        }

                        colorTableValues = new double[altInputComponentCount * colorCount];

                        for (int i = 0; i < colorCount; i++)
                        {
                            for (int j = 0; j < colorSpaceCompCount; j++)
                            {
                                values[j] = colors[i * colorSpaceCompCount + j] / 255.0;
                            }

                            baseColorSpace.ChangeResource(values, 0, colorTableValues, i * altInputComponentCount);
                        }
                    }
                        break;
                }
            }
        }

        /// <summary>
        /// Convert from current color space to RGB color space.
        /// </summary>
        /// <param name="color">Color in color space.</param>
        /// <param name="colorOffset">Color offset in color array.</param>
        /// <param name="rgb">Destination array.</param>
        /// <param name="rgbOffset">Offset in rgb array.</param>
        /// <param name="threadID">Unused.</param>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public override void ConvertToRgb(double[] color, int colorOffset, byte[] rgb, int rgbOffset, int threadID)
        {
            // Lazy build on first use, so callers need not call Init before converting.
            if (rgbColorTable == null)
            {
                Init();
            }

            // The index is truncated toward zero and scaled to a byte offset: index 2.7 gives
            // offset 6.
            int colorIndex = 3 * (int)color[colorOffset];
            // The check makes sure all three bytes exist: with 2 entries (6 bytes), index 1 gives
            // offset 3 and passes, index 2 gives 6 and fails; failures leave rgb untouched.
            if ((colorIndex >= 0) && (colorIndex < (rgbColorTable.Length - 2)))
            {
                rgb[rgbOffset] = rgbColorTable[colorIndex];
                rgb[rgbOffset + 1] = rgbColorTable[colorIndex + 1];
                rgb[rgbOffset + 2] = rgbColorTable[colorIndex + 2];
            }
        }

        /// <summary>
        /// Requires colorTableValues built by Init beforehand; unlike ConvertToRgb, this method
        /// does not call Init.
        /// </summary>
        internal override void ChangeResource(double[] color, int colorOffset, double[] rgb, int rgbOffset)
        {
            int colorIndex = (int)color[colorOffset];

            int colorComponentCount = baseColorSpace.ColorComponentCount;
            // Chooses the same per-entry width as Init used when it filled colorTableValues, so
            // entries line up.
            if (baseColorSpace.Type == PdfColorSpaceType.DeviceN)
            {
                colorComponentCount = (baseColorSpace as PdfDeviceNColorSpace).AlternateColorSpace.ColorComponentCount;
            }
            else if (baseColorSpace is PdfSeparationColorSpace)
            {
                colorComponentCount = ((PdfSeparationColorSpace)baseColorSpace).AlternateColorSpace.ColorComponentCount;
            }

            // The long arithmetic keeps large indices from overflowing: with width 3 and 6 values,
            // index 1 needs 6 and passes, index 2 needs 9 and returns without writing.
            if ((colorIndex < 0) || ((long)colorComponentCount * (colorIndex + 1L) > colorTableValues.Length))
            {
                return;
            }

            for (int i = 0; i < colorComponentCount; i++)
            {
                // The block width here is the per-entry width used by Init, so entry i starts at
                // colorComponentCount * i.
                rgb[rgbOffset + i] = colorTableValues[colorComponentCount * colorIndex + i];
            }
        }

        /// <summary>
        /// The first value is truncated to an integer index; further values are ignored.
        /// </summary>
        internal override PdfColor CreateColor(double[] values)
        {
            return new PdfIndexedColor(this) { ColorIndex = (int)values[0] };
        }

        internal static PdfIndexedColorSpace CreateFromCosArray(PdfCosArray cosColorSpaceArray, int searchDepth, Dictionary<PdfCosObject, PdfColorSpace> colorSpacesCache)
        {
            // Created with no array, then given the parsed array; the base is resolved below.
            PdfIndexedColorSpace colorSpace = new PdfIndexedColorSpace(null);
            colorSpace.CosColorSpace = cosColorSpaceArray;

            // Registered before the base is resolved, so a base that leads back to this same array
            // finds this instance instead of recursing further.
            colorSpacesCache[cosColorSpaceArray] = colorSpace;

            PdfCosObject cosBaseColorSpace = colorSpace.CosColorSpaceArray.Dereference(1);

            // A base already built elsewhere is reused from the cache, keeping one object per Cos
            // object.
            if (colorSpacesCache.ContainsKey(cosBaseColorSpace))
            {
                colorSpace.baseColorSpace = colorSpacesCache[cosBaseColorSpace];
            }
            else
            {
                colorSpace.baseColorSpace = CreateFromCosColorSpaceRecursive(cosBaseColorSpace, searchDepth, colorSpacesCache);
            }

            // An ICC base whose alternate is gray, RGB or CMYK is replaced by that device
            // singleton, so the table code above handles it with plain device components; other
            // alternates keep the ICC base.
            PdfIccColorSpace iccColorSpace = colorSpace.baseColorSpace as PdfIccColorSpace;
            if (iccColorSpace != null)
            {
                PdfColorSpace alternateColorSpace = iccColorSpace.AlternateColorSpace;
                switch (alternateColorSpace.Type)
                {
                    case PdfColorSpaceType.Gray:
                        colorSpace.baseColorSpace = PdfGrayColorSpace.Instance;
                        break;
                    case PdfColorSpaceType.Rgb:
                        colorSpace.baseColorSpace = PdfRgbColorSpace.Instance;
                        break;
                    case PdfColorSpaceType.Cmyk:
                        colorSpace.baseColorSpace = PdfCmykColorSpace.Instance;
                        break;
                    default:
                        break;
                }
            }

            // Set last, since the internal constructor leaves the type unset.
            colorSpace.type = PdfColorSpaceType.Indexed;

            return colorSpace;
        }
    }
}
