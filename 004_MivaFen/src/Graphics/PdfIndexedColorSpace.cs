namespace MivaFen.Graphics
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using Core;
    using Core.Cos;
    using MivaFen.Xamarin.Android;

    /// <summary>
    /// Represents the indexed color space that gets its colors from a color table.
    /// </summary>
    public class PdfIndexedColorSpace : PdfColorSpace
    {
        // Base color space, typically DeviceRGB, DeviceCMYK, CalRGB, Lab or ICCBased color space. 
        private PdfColorSpace baseColorSpace;

        // The preemptively computed 3 bytes/index RGB color table
        private byte[] rgbColorTable;

        // The preemptively computed color table (note, values can be in range of 1 - 4 byte per index)
        private double[] transformedColorTable;

        /// <summary>
        /// Creates a Indexed color space from the specified PDF array.
        /// </summary>
        /// <param name="array">The PDF array used to create indexed color space.</param>
        internal PdfIndexedColorSpace(PdfCosArray array)
            : base(array)
        {
        }

        /// <summary>
        /// Creates a new instance of the <see cref="PdfIndexedColorSpace"/> with DeviceRGB base color space.
        /// </summary>
        public PdfIndexedColorSpace()
            : base(new PdfCosArray())
        {
            // The array is built in the order [Indexed, base, hival, lookup]. BaseColorSpace,
            // ColorCount and ColorTable address slots 1, 2 and 3 by position, so these adds must
            // stay in this order.
            this.DisableOptions.Add(PdfNames.Indexed);

            // The DeviceRGB is the default base color space.
            this.baseColorSpace = PdfRgbColorSpace.Instance;
            this.DisableOptions.Add(this.baseColorSpace.BatchBuildTreeNode);

            // A hival of 0 means one colour, which matches the three-byte lookup below: one entry
            // of three RGB components.
            this.DisableOptions.Add(new PdfCosNumber(0d));
            var emptyColorTableStream = new PdfCosStream();
            emptyColorTableStream.Stream = new byte[3];
            this.DisableOptions.Add(emptyColorTableStream);

            this.type = PdfColorSpaceType.Indexed;
        }

        /// <summary>
        /// Gets underlying color space [indexed, base, hival , lookup].
        /// </summary>
        internal PdfCosArray DisableOptions => this.BatchBuildTreeNode as PdfCosArray;

        /// <summary>
        /// Gets or sets the base color space in which the values in the color table are interpreted.
        /// Exception occurs if null reference (Nothing in Visual Basic) is assigned.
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
                    // The base space must stay non-null because ColorTable, Init and SearchView
                    // all dereference it.
                    throw new ArgumentNullException(FunctionResolver.OpenNode(33563), FunctionResolver.OpenNode(33592));
                }

                this.baseColorSpace = value;
                // Keep PDF array slot 1 in step with the field so that the written document uses
                // the same base.
                this.DisableOptions[1] = this.baseColorSpace.BatchBuildTreeNode;
            }
        }

        /// <summary>
        /// Gets or sets the color count in color table.
        /// </summary>
        public int ColorCount
        {
            get
            {
                // hival is an integer in the range 0 to 255.
                var hival = this.DisableOptions.ReplaceTreeNode(2);
                // hival is clamped before adding one, so the count is always 1 to 256. For
                // example, hival 300 gives 256 and a negative hival gives 1.
                return Math.Max(0, Math.Min(hival, 255)) + 1;
            }

            set
            {
                if (value <= 0)
                {
                    // At least one colour is required, since the stored hival is the count minus
                    // one and hival 0 already means one colour.
                    throw new ArgumentOutOfRangeException(FunctionResolver.OpenNode(33651), FunctionResolver.OpenNode(33672));
                }

                // This is stored as hival, so a count of 256 writes 255.
                this.DisableOptions[2] = new PdfCosNumber(value - 1.0);
            }
        }

        /// <summary>
        /// Gets or sets the color table.
        /// </summary>
        /// <remarks>
        /// If the base color space is a DeviceN or Separation color space, each byte of a string or each value of the stream 
        /// shall be treated as having a range of 0 to 255, representing a corresponding color value component in the range 0.0 to 1.0. 
        /// Color table can be read without color space color loading and initialization. 
        /// But caution is needed as color table data are interpreted in base color space that is not necessarily loaded.
        /// </remarks>
        public byte[] ColorTable
        {
            get
            {
                byte[] table = null;

                // A stream lookup is read decoded. A string lookup is used only when slot 3 is not
                // a stream.
                var cosTable = this.DisableOptions[3] as PdfCosStream;
                if (cosTable != null)
                {
                    table = (cosTable.DecodedStream as PdfBlockStream).ToArray();
                }
                else
                {
                    var cosTableStr = this.DisableOptions.InsertBookmark(3) as PdfCosString;
                    if (cosTableStr != null)
                    {
                        table = cosTableStr.BinaryValue;
                    }
                }

                // The needed length is one entry of base-component bytes per colour; for example,
                // 16 colours in RGB need 48 bytes. A longer table is returned as it is, without
                // being cut.
                var tableLen = this.ColorCount * this.baseColorSpace.ColorComponentCount;
                if (table == null || table.Length < tableLen)
                {
                    // Pad a missing or short table with 255.
                    var newTable = new byte[tableLen];
                    // With no table at all, every byte becomes 255. A short table keeps its bytes
                    // and only the tail is filled: 4 bytes against a 6-byte need leave bytes 4 and
                    // 5 at 255.
                    if (table == null)
                    {
                        for (var i = 0; i < newTable.Length; i++)
                        {
                            newTable[i] = 255;
                        }
                    }
                    else
                    {
                        Buffer.BlockCopy(table, 0, newTable, 0, table.Length);
                        for (var i = table.Length; i < newTable.Length; i++)
                        {
                            newTable[i] = 255;
                        }
                    }

                    table = newTable;
                }

                return table;
            }

            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException(FunctionResolver.OpenNode(33769), FunctionResolver.OpenNode(33790));
                }

                var cosTable = this.DisableOptions[3] as PdfCosStream;
                if (cosTable != null)
                {
                    // The filter is cleared because the bytes are stored unencoded; keeping it
                    // would make readers decode them again.
                    cosTable[PdfNames.Filter] = null;
                    // The length is not checked against ColorCount here; the getter pads it on
                    // read.
                    cosTable.Stream = value;
                }
                else
                {
                    var cosTableStr = this.DisableOptions[3] as PdfCosString;
                    if (cosTableStr != null)
                    {
                        cosTableStr.BinaryValue = value;
                    }
                }
            }
        }

        /// <summary>
        /// Gets the preemptively computed RGB color table containing 3 consecutive byte per index.
        /// </summary>
        /// <remarks>
        /// This is not intended to be called by the application code.
        /// </remarks>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public byte[] RgbColorTable => this.rgbColorTable;

        /// <summary>
        /// Gets the color table with transformation preserved by the color space.
        /// Its length depends on the color space and can range from 1 byte/index in grayscale to 4 bytes/index in CMYK.
        /// </summary>
        internal double[] SplitXmlFile => this.transformedColorTable;

        /// <summary>
        /// Gets a number of color component in this color space.
        /// </summary>
        public override int ColorComponentCount => 1;

        /// <summary>
        /// Gets a color space type that will be used when shading or drawing.
        /// </summary>
        internal override PdfColorSpaceType SearchView => this.baseColorSpace.SearchView;

        /// <summary>
        /// Computes the RGB and the transformed color tables.
        /// This is not intended to be called by the application code.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void Init()
        {
            // Each table is built only once. A later change to ColorTable or BaseColorSpace is not
            // picked up by Init once the field is set.
            if (this.rgbColorTable == null)
            {
                switch (this.baseColorSpace.Type)
                {
                    case PdfColorSpaceType.Rgb:
                    case PdfColorSpaceType.CalRgb:
                        {
                            // Base color space has RGB values
                            this.rgbColorTable = this.ColorTable;
                            break;
                        }

                    case PdfColorSpaceType.Gray:
                    case PdfColorSpaceType.CalGray:
                        {
                            // Each grey byte is copied into R, G and B, so one byte per index
                            // becomes three.
                            var cx = this.ColorTable;
                            this.rgbColorTable = new byte[3 * cx.Length];
                            for (var x = 0; x < cx.Length; x++)
                            {
                                this.rgbColorTable[3 * x] = cx[x];
                                this.rgbColorTable[(3 * x) + 1] = cx[x];
                                this.rgbColorTable[(3 * x) + 2] = cx[x];
                            }

                            break;
                        }

                    default:
                        {
                            // Expand indexed color table into 3 bytes/index representing table of RGB colors
                            var mmx = this.ColorCount;
                            // Only ColorCount entries are read, and the padded ColorTable
                            // guarantees that the source holds that many.
                            this.rgbColorTable = new byte[3 * mmx];

                            var rgbTable = this.ColorTable;
                            var elementsCount = this.baseColorSpace.ColorComponentCount;
                            var color = new double[elementsCount];
                            for (var x = 0; x < mmx; x++)
                            {
                                for (var y = 0; y < elementsCount; y++)
                                {
                                    // Bytes are scaled to 0..1 before the base space converts
                                    // them; for example, 128 becomes about 0.502.
                                    color[y] = rgbTable[(x * elementsCount) + y] / 255.0;
                                }

                                this.baseColorSpace.ConvertToRgb(color, 0, this.rgbColorTable, x * 3);
                            }

                            break;
                        }
                }
            }

            if (this.transformedColorTable == null)
            {
                switch (this.baseColorSpace.Type)
                {
                    case PdfColorSpaceType.Rgb:
                    case PdfColorSpaceType.CalRgb:
                        {
                            // Base color space has RGB values
                            this.rgbColorTable = this.ColorTable;
                            this.transformedColorTable = new double[this.rgbColorTable.Length];
                            for (var i = 0; i < this.rgbColorTable.Length; i++)
                            {
                                this.transformedColorTable[i] = this.rgbColorTable[i] / 255.0;
                            }

                            break;
                        }

                    case PdfColorSpaceType.Gray:
                    case PdfColorSpaceType.CalGray:
                        {
                            var colorIndex = this.ColorTable;
                            this.transformedColorTable = new double[colorIndex.Length];
                            for (var i = 0; i < colorIndex.Length; i++)
                            {
                                this.transformedColorTable[i] = colorIndex[i] / 255.0;
                            }

                            break;
                        }

                    case PdfColorSpaceType.DeviceN:
                        {
                            var n = this.ColorCount;
                            var cx = this.ColorTable;
                            // For DeviceN, the output per index has the width of the alternate
                            // space while the input has the DeviceN width. Input therefore steps
                            // by cs and output by n1.
                            var n1 = (this.baseColorSpace as PdfDeviceNColorSpace).AlternateColorSpace.ColorComponentCount;
                            var cs = this.baseColorSpace.ColorComponentCount;
                            var c1 = new double[cs];
                            this.transformedColorTable = new double[n1 * n];
                            for (var x = 0; x < n; x++)
                            {
                                for (var y = 0; y < cs; y++)
                                {
                                    c1[y] = cx[(x * cs) + y] / 255.0;
                                }

                                this.baseColorSpace.AttachAspect(c1, 0, this.transformedColorTable, x * n1);
                            }

                            break;
                        }

                    default:
                        {
                            // CMYK or ICC (CMYK) indexed color space.
                            var n = this.ColorCount;
                            var cx = this.ColorTable;
                            var cs = this.baseColorSpace.ColorComponentCount;
                            var c1 = new double[cs];

                            // n1 can be 1 - 4
                            var n1 = cs;
                            if (this.baseColorSpace is PdfSeparationColorSpace col)
                            {
                                // A Separation base yields values in its alternate space, so the
                                // table is sized for that width.
                                n1 = col.AlternateColorSpace.ColorComponentCount;
                            }

                            this.transformedColorTable = new double[n1 * n];
                            for (var x = 0; x < n; x++)
                            {
                                for (var y = 0; y < cs; y++)
                                {
                                    c1[y] = cx[(x * cs) + y] / 255.0;
                                }

                                this.baseColorSpace.AttachAspect(c1, 0, this.transformedColorTable, x * n1);
                            }

                            break;
                        }
                }
            }
        }

        /// <summary>
        /// Converts the color index into an RGB color.
        /// This is not intended to be called by the application code.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void ConvertToRgb(double[] color, int colorOffset, byte[] rgb, int rgbOffset, int threadID)
        {
            // The tables are built lazily on first use.
            if (this.rgbColorTable == null)
            {
                this.Init();
            }

            // The index is truncated toward zero, so 2.7 picks entry 2.
            var colorIndex = (int)color[colorOffset];
            var rgbIndex = 3 * colorIndex;
            // An index whose three bytes would run past the table leaves rgb unchanged. With a
            // 6-byte table, index 1 is read and index 2 is skipped.
            if (rgbIndex < this.rgbColorTable.Length - 2)
            {
                rgb[rgbOffset] = this.rgbColorTable[rgbIndex];
                rgb[rgbOffset + 1] = this.rgbColorTable[rgbIndex + 1];
                rgb[rgbOffset + 2] = this.rgbColorTable[rgbIndex + 2];
            }
        }

        /// <summary>
        /// Applies the replacement of a plane corresponding with a color component.
        /// </summary>
        internal override void AttachAspect(double[] color, int colorOffset, double[] result, int resultOffset)
        {
            // transformedColorTable is not built here, so Init must have run first. Entries are
            // read with a stride of the base component count.
            var x = (int)color[colorOffset];
            var cs = this.baseColorSpace.ColorComponentCount;
            for (var i = 0; i < cs; i++)
            {
                result[resultOffset + i] = this.transformedColorTable[(cs * x) + i];
            }
        }

        /// <summary>
        /// Creates a new instance of the <see cref="PdfColor"/> with the correctly initialized components.
        /// </summary>
        internal override PdfColor SplitTeltanex(double[] components)
        {
            var c = new PdfIndexedColor(this);
            // The first component is truncated to an integer index.
            c.ColorIndex = (int)components[0];
            return c;
        }

        internal static PdfIndexedColorSpace AllocateDevice(PdfCosArray array, int level, Dictionary<PdfCosObject, PdfColorSpace> cache)
        {
            var space = new PdfIndexedColorSpace(null);
            space.BatchBuildTreeNode = array;
            // The space is cached before its base is resolved, so a base that refers back to this
            // array finds this entry instead of recursing again.
            cache[array] = space;

            var b = space.DisableOptions.InsertBookmark(1);
            if (cache.ContainsKey(b))
            {
                space.baseColorSpace = cache[b];
            }
            else
            {
                space.baseColorSpace = CreateFromCosColorSpaceRecursive(b, level, cache);
            }

            // An ICCBased base color space is replaced by its device alternate.
            if (space.baseColorSpace is PdfIccColorSpace icc)
            {
                // Only Gray, Rgb and Cmyk alternates are replaced; any other alternate keeps the
                // ICC space. Array slot 1 still holds the ICC entry, so the field can differ from
                // it.
                switch (icc.AlternateColorSpace.Type)
                {
                    case PdfColorSpaceType.Gray:
                        space.baseColorSpace = PdfGrayColorSpace.Instance;
                        break;

                    case PdfColorSpaceType.Rgb:
                        space.baseColorSpace = PdfRgbColorSpace.Instance;
                        break;

                    case PdfColorSpaceType.Cmyk:
                        space.baseColorSpace = PdfCmykColorSpace.Instance;
                        break;
                }
            }

            // The array constructor does not set the type, so it is set here.
            space.type = PdfColorSpaceType.Indexed;
            return space;
        }
    }
}
