/*
 * Treats a color as one index into a lookup table stored in a COS array laid out as name, base
 * color space, highest index, table. The constructors either read that array or build a one-entry
 * default, and the properties read or overwrite its elements in place. Init must run before
 * ConvertToRgb or ConvertComponents. It fills two cached tables from ColorTable: RGB bytes, and
 * normalized components in the base's output space. The conversion methods then only index into
 * those caches by the truncated color value.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Represents PDF indexed color space.
    /// </summary>
    public class PdfIndexedColorSpace : PdfColorSpace
    {
        /// <summary>
        /// Storage for <see cref="PdfIndexedColorSpace.BaseColorSpace"/> property.
        /// </summary>
        private PdfColorSpace baseColorSpace;

        /// <summary>
        /// Storage for <see cref="PdfIndexedColorSpace.RgbColorTable"/> property.
        /// </summary>
        private byte[] rgbColorTable;

        /// <summary>
        /// Storage for <see cref="PdfIndexedColorSpace.ColorTableComponents"/> property.
        /// </summary>
        private double[] colorsForIndex;

        /// <summary>
        /// Initializes instance from native COS array object.
        /// </summary>
        /// <param name="array">Native COS array object.</param>
        internal PdfIndexedColorSpace(PdfCosArray array) : base(array)
        {
            // Element 1 is read through GetElement rather than the indexer, and the base color
            // space is built from whatever object that call returns.
            PdfCosObject cosBaseCS = this.CosArray.GetElement(1);

            this.baseColorSpace = CreateFromCosColorSpace(cosBaseCS);

            PdfIccColorSpace iccColorSpace = this.baseColorSpace as PdfIccColorSpace;

            // An ICC base whose alternate is Gray, Rgb or Cmyk is swapped for a plain device space
            // of that kind, so table entries are converted without the ICC wrapper. Any other
            // alternate type keeps the ICC space as the base.
            if (iccColorSpace != null)
            {
                switch (iccColorSpace.AlternateColorSpace.Type)
                {
                    case PdfColorSpaceType.Gray:
                        this.baseColorSpace = new PdfGrayColorSpace();
                        break;

                    case PdfColorSpaceType.Rgb:
                        this.baseColorSpace = new PdfRgbColorSpace();
                        break;

                    case PdfColorSpaceType.Cmyk:
                        this.baseColorSpace = new PdfCmykColorSpace();
                        break;
                }
            }

            type = PdfColorSpaceType.Indexed;
        }

        /// <summary>
        /// Initializes instance.
        /// </summary>
        public PdfIndexedColorSpace() : base(new PdfCosArray())
        {
            // The default array is name, RGB base, highest index 0 and a three-byte table, so it
            // holds exactly one RGB entry.
            this.CosArray.Add(PdfNames.Indexed);

            this.baseColorSpace = new PdfRgbColorSpace();
            this.CosArray.Add(this.baseColorSpace.InternalCosObject);

            this.CosArray.Add(new PdfCosNumber(0));

            PdfCosStream colorTable = new PdfCosStream();
            colorTable.Stream = new byte[] { 0, 0, 0 };
            this.CosArray.Add(colorTable);

            type = PdfColorSpaceType.Indexed;
        }

        /// <summary>
        /// Gets the COS color space object.
        /// </summary>
        internal PdfCosArray CosArray
        {
            get
            {
                return this.InternalCosObject as PdfCosArray;
            }
        }

        /// <summary>
        /// Gets or sets background color space.
        /// </summary>
        public PdfColorSpace BaseColorSpace
        {
            get
            {
                return this.baseColorSpace;
            }
            set
            {
                if (value == null)
                {
                    throw new System.ArgumentNullException("BaseColorSpace", "BaseColorSpace cannot be null");
                }

                this.baseColorSpace = value;
                // Only the base slot in the COS array changes here. Init fills its caches only
                // while they are null, so tables it built earlier stay in place after this setter
                // runs.
                this.CosArray[1] = this.baseColorSpace.InternalCosObject;
            }
        }
        
        /// <summary>
        /// Gets or sets color count in this indexed color space.
        /// </summary>
        public int ColorCount
        {
            get
            {
                // hival is limited to the range 0 to 255 by the PDF specification
                int hival = this.CosArray.GetElementAsInteger(2);
                // The stored highest index is clamped before adding one, so the count is always
                // between 1 and 256. For example, 300 reads as 256, and -5 reads as 1.
                return Math.Min(Math.Max(hival, 0), 255) + 1;
            }
            set
            {
                // There is no upper bound here. A value of 1000 stores 999, but the getter still
                // reports 256 because of its clamp.
                if (value <= 0)
                {
                    throw new ArgumentOutOfRangeException("ColorCount", "ColorCount cannot be less than or equal to zero.");
                }

                this.CosArray[2] = new PdfCosNumber(value - 1);
            }
        }

        /// <summary>
        /// Gets or sets indexed color table. This property is part of native document color space object.
        /// </summary>
        public byte[] ColorTable
        {
            get
            {
                byte[] colorTable = null;

                PdfCosStream cosColorTable = this.CosArray[3] as PdfCosStream;

                if (cosColorTable != null)
                {
                    // A stream table is read in decoded form, so any filter on the stream is
                    // undone before the bytes are used.
                    colorTable = (cosColorTable.DecodedStream as PdfBlockStream).ToArray();
                }
                else
                {
                    // This fallback accepts a string table. The string is read through GetElement,
                    // while the stream check above uses the indexer.
                    PdfCosString cosStringColorTable = this.CosArray.GetElement(3) as PdfCosString;
                    if (cosStringColorTable != null)
                    {
                        colorTable = cosStringColorTable.BinaryValue;
                    }
                }

                // The required size is one run of base components per color. For example, 4 colors
                // over an RGB base need 4 × 3 = 12 bytes.
                int expectedLength = this.ColorCount * this.baseColorSpace.ColorComponentCount;

                // Missing or short tables are padded with 255 up to the required size. A 9-byte
                // table where 12 are required gets its last three bytes set to 255. Tables longer
                // than required are returned unchanged, not truncated.
                if (colorTable == null || colorTable.Length < expectedLength)
                {
                    byte[] resultColorTable = new byte[expectedLength];

                    if (colorTable == null)
                    {
                        for (int i = 0; i < resultColorTable.Length; i++)
                        {
                            resultColorTable[i] = 255;
                        }
                    }
                    else
                    {
                        System.Buffer.BlockCopy(colorTable, 0, resultColorTable, 0, colorTable.Length);

                        for (int i = colorTable.Length; i < resultColorTable.Length; i++)
                        {
                            resultColorTable[i] = 255;
                        }
                    }

                    colorTable = resultColorTable;
                }

                return colorTable;
            }
            set
            {
                if (value == null)
                {
                    throw new System.ArgumentNullException("ColorTable", "ColorTable cannot be null");
                }

                PdfCosStream cosColorTable = this.CosArray[3] as PdfCosStream;

                if (cosColorTable != null)
                {
                    // The filter entry is removed before the raw bytes are stored, so the new
                    // table is not later read back through a decoder meant for the old data.
                    cosColorTable[PdfNames.Filter] = null;
                    cosColorTable.Stream = value;
                    return;
                }

                // When slot 3 holds neither a stream nor a string, the setter returns without
                // storing anything.
                PdfCosString cosStringColorTable = this.CosArray[3] as PdfCosString;

                if (cosStringColorTable != null)
                {
                    cosStringColorTable.BinaryValue = value;
                    return;
                }
            }
        }
        
        /// <summary>
        /// Gets RGB color conversions for derived color spaces.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public byte[] RgbColorTable
        {
            get
            {
                // This stays null until Init runs. After that it holds three bytes per color.
                return this.rgbColorTable;
            }
        }

        /// <summary>
        /// Store for color converion for derived colorspaces.
        /// </summary>
        internal double[] ColorTableComponents
        {
            get
            {
                // This stays null until Init runs. Its stride is the component count of the space
                // the base converts into, which is not always the base's own count.
                return this.colorsForIndex;
            }
        }

        /// <summary>
        /// Returns 1 - color components count in this color space.
        /// </summary>
        public override int ColorComponentCount
        {
            get
            {
                return 1;
            }
        }

        /// <summary>
        /// Gets the actual native color space type of the color space.
        /// </summary>
        internal override PdfColorSpaceType InternalType
        {
            get
            {
                return this.baseColorSpace.InternalType;
            }
        }

        /// <summary>
        /// Calculates derived color components for the enhanced color spaces or pre-calculates RGB values for most color spaces.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override void Init()
        {
            PdfColorSpaceType baseType;

            // if color table does not exist
            if (this.rgbColorTable == null)
            {
                // calculate it
                baseType = this.baseColorSpace.Type;

                switch (baseType)
                {
                    case PdfColorSpaceType.Rgb:
                    case PdfColorSpaceType.CalRgb:
                        {
                            // RGB tables are already in the output layout, so the padded
                            // ColorTable bytes are used directly.
                            this.rgbColorTable = this.ColorTable;
                            break;
                        }

                    case PdfColorSpaceType.Gray:
                    case PdfColorSpaceType.CalGray:
                        {
                            // A gray table has one byte per color. Each byte is copied into R, G
                            // and B, so gray 128 becomes 128, 128, 128.
                            byte[] colorTable = this.ColorTable;
                            this.rgbColorTable = new byte[3 * colorTable.Length];

                            for (int i = 0; i < colorTable.Length; i++)
                            {
                                this.rgbColorTable[3 * i] = colorTable[i];
                                this.rgbColorTable[3 * i + 1] = colorTable[i];
                                this.rgbColorTable[3 * i + 2] = colorTable[i];
                            }

                            break;
                        }

                    default:
                        {
                            // For any other base, the RGB table is sized from ColorCount rather
                            // than from the table length. Each entry's bytes are normalized to the
                            // range 0 to 1 and converted one color at a time.
                            int colorCount = this.ColorCount;
                            this.rgbColorTable = new byte[3 * colorCount];
                            byte[] cmykTable = this.ColorTable;
                            int cmykComponentCount = this.baseColorSpace.ColorComponentCount;
                            double[] nativeColor = new double[cmykComponentCount];

                            for (int i = 0; i < colorCount; i++)
                            {
                                for (int j = 0; j < cmykComponentCount; j++)
                                {
                                    // The divisor 255.0 maps a table byte into the range 0 to 1
                                    // that the base space's ConvertToRgb works on. For example, 51
                                    // becomes 0.2.
                                    nativeColor[j] = cmykTable[i * cmykComponentCount + j] / 255.0;
                                }

                                // Each color's RGB triple is written at offset i × 3. This matches
                                // the stride ConvertToRgb uses when it reads the table back.
                                this.baseColorSpace.ConvertToRgb(nativeColor, 0, this.rgbColorTable, i * 3);
                            }

                            break;
                        }
                }
            }

            // if we need color tables for derived colorspaces
            // and not calculated yet
            if (this.colorsForIndex == null)
            {
                baseType = this.baseColorSpace.Type;

                switch (baseType)
                {
                    case PdfColorSpaceType.Rgb:
                    case PdfColorSpaceType.CalRgb:
                        {
                            // The RGB table is assigned again here from ColorTable. The RGB entry
                            // of the component cache therefore always matches the bytes it is
                            // derived from.
                            this.rgbColorTable = this.ColorTable;
                            this.colorsForIndex = new double[this.rgbColorTable.Length];
                            for (int i = 0; i < this.rgbColorTable.Length; i++)
                            {
                                this.colorsForIndex[i] = this.rgbColorTable[i] / 255.0;
                            }

                            break;
                        }

                    case PdfColorSpaceType.Gray:
                    case PdfColorSpaceType.CalGray:
                        {
                            byte[] colorTable = this.ColorTable;
                            this.colorsForIndex = new double[colorTable.Length];
                            for (int i = 0; i < colorTable.Length; i++)
                            {
                                this.colorsForIndex[i] = colorTable[i] / 255.0;
                            }

                            break;
                        }

                    case PdfColorSpaceType.DeviceN:
                        {
                            int colorCount = this.ColorCount;
                            byte[] colorTable = this.ColorTable;
                            // A DeviceN base outputs components of its alternate space through its
                            // tint transform. The cache stride therefore comes from the alternate
                            // space's component count, not from the number of colorants.
                            int destinationComponentCount = (this.baseColorSpace as PdfDeviceNColorSpace).AlternateColorSpace.ColorComponentCount;
                            int nativeComponentCount = this.baseColorSpace.ColorComponentCount;
                            double[] color = new double[nativeComponentCount];
                            this.colorsForIndex = new double[destinationComponentCount * colorCount];

                            for (int i = 0; i < colorCount; i++)
                            {
                                for (int j = 0; j < nativeComponentCount; j++)
                                {
                                    // Input bytes are read at the native stride, with
                                    // nativeComponentCount bytes per color, while output is
                                    // written at the destination stride.
                                    color[j] = colorTable[i * nativeComponentCount + j] / 255.0;
                                }

                                // The DeviceN ConvertComponents call passes the whole color array
                                // to its tint transform, so the array length must equal the
                                // colorant count. That holds because the array is sized from
                                // ColorComponentCount.
                                this.baseColorSpace.ConvertComponents(color, 0, this.colorsForIndex, i * destinationComponentCount);
                            }

                            break;
                        }

                    default:
                        {
                            int colorCount = this.ColorCount;
                            byte[] colorTable = this.ColorTable;
                            int nativeComponentCount = this.baseColorSpace.ColorComponentCount;
                            double[] color = new double[nativeComponentCount];
                            int destinationComponentCount = nativeComponentCount;
                            // A Separation base is handled like DeviceN, with its output width
                            // taken from its alternate space. Other bases keep their own component
                            // count as the stride.
                            PdfSeparationColorSpace separationColorSpace = this.baseColorSpace as PdfSeparationColorSpace;

                            if (separationColorSpace != null)
                            {
                                destinationComponentCount = separationColorSpace.AlternateColorSpace.ColorComponentCount;
                            }

                            this.colorsForIndex = new double[destinationComponentCount * colorCount];

                            for (int i = 0; i < colorCount; i++)
                            {
                                for (int j = 0; j < nativeComponentCount; j++)
                                {
                                    color[j] = colorTable[i * nativeComponentCount + j] / 255.0;
                                }

                                // Each entry is written at a stride of destinationComponentCount,
                                // matching the buffer size.
                                this.baseColorSpace.ConvertComponents(color, 0, this.colorsForIndex, i * destinationComponentCount);
                            }

                            break;
                        }
                }
            }
        }

        /// <summary>
        /// Converts specific color in this color space to RGB.
        /// </summary>
        /// <param name="color">Color components.</param>
        /// <param name="colorOffset">Color components starting position.</param>
        /// <param name="rgb">Result RGB value.</param>
        /// <param name="rgbOffset">RGB value starting position.</param>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override void ConvertToRgb(double[] color, int colorOffset, byte[] rgb, int rgbOffset)
        {
            // The cast applies before the multiplication, so the index value is truncated first. A
            // value of 2.7 becomes 2 and then offset 6.
            int index = (int)color[colorOffset] * 3;
            // The check keeps all three reads inside the table. An out-of-range index leaves the
            // rgb bytes as they were. Init must have run, because the RGB table is null before
            // that.
            if (index >= 0 && index < rgbColorTable.Length - 2)
            {
                rgb[rgbOffset] = this.rgbColorTable[index];
                rgb[rgbOffset + 1] = this.rgbColorTable[index + 1];
                rgb[rgbOffset + 2] = this.rgbColorTable[index + 2];
            }
        }

        /// <summary>
        /// Converts color to alternate color space color components.
        /// </summary>
        /// <param name="color">Source color components.</param>
        /// <param name="colorOffset">Color components starting offset.</param>
        /// <param name="alternateColor">Alternate color space color components.</param>
        /// <param name="alternateColorOffset">Alternate color components starting offset.</param>
        internal override void ConvertComponents(double[] color, int colorOffset, double[] alternateColor, int alternateColorOffset)
        {
            int colorIndex = (int)color[colorOffset];
            // The stride chosen here must equal the stride Init used to fill colorsForIndex.
            // DeviceN and Separation bases use their alternate space's count, and every other base
            // uses its own count.
            int componentCount = this.baseColorSpace.ColorComponentCount;
            PdfDeviceNColorSpace deviceNColorSpace = this.baseColorSpace as PdfDeviceNColorSpace;
            PdfSeparationColorSpace separationColorSpace = this.baseColorSpace as PdfSeparationColorSpace;

            if (deviceNColorSpace != null)
            {
                componentCount = deviceNColorSpace.AlternateColorSpace.ColorComponentCount;
            }
            else if (separationColorSpace != null)
            {
                componentCount = separationColorSpace.AlternateColorSpace.ColorComponentCount;
            }

            // The bounds check uses long arithmetic, so a large index cannot overflow the product.
            // With 4 components, index 2 needs at least 12 cached values; otherwise the output is
            // left unchanged.
            if (colorIndex < 0 || (long)componentCount * ((long)colorIndex + 1) > this.colorsForIndex.Length)
            {
                return;
            }

            // The loop copies componentCount values starting at componentCount × colorIndex. For
            // example, with 3 components, index 5 copies cached values 15, 16 and 17.
            for (int i = componentCount, j = 0; j < i; j++)
            {
                // Lookups stride by the stored component count, so each index reads its own run of
                // values from colorsForIndex.
                alternateColor[alternateColorOffset + j] = this.colorsForIndex[i * colorIndex + j];
            }
        }

        /// <summary>
        /// Converts color components to color.
        /// </summary>
        /// <param name="colorComponents">Color components.</param>
        internal override PdfColor CreateColor(double[] colorComponents)
        {
            // The first component is truncated to an int. The ColorIndex setter then throws if the
            // result falls outside 0 to ColorCount − 1.
            return new PdfIndexedColor(this) { ColorIndex = (int)colorComponents[0] };
        }
    }
}
