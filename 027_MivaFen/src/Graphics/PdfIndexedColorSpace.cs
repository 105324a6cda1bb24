/*
 * Models an indexed color space whose definition lives in a four-element COS array: the Indexed
 * name, the base color space, the highest valid index, and a lookup table held as a stream or a
 * string. The properties read and write those array slots directly, so slots 1, 2 and 3 must keep
 * their positions. Init turns the byte lookup table into two caches that are built only once: an
 * RGB byte table used by ConvertToRgb and a table of device values used by DisableDevice. Each
 * conversion method calls Init when its own cache is still null. SortBuilder builds an instance
 * from a parsed array and resolves the base space through a dictionary shared across the whole
 * color space parse.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Mono;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Each pixel carries a single component, an index, and the lookup table maps it to a full
    /// color in the base space.
    /// </summary>
    public class PdfIndexedColorSpace : PdfColorSpace
    {
        /// <summary>
        /// Kept separately from COS slot 1; SortBuilder may set it to a device space that differs
        /// from what the array holds.
        /// </summary>
        private PdfColorSpace baseColorSpace;
        /// <summary>
        /// Cache of 3 bytes per palette entry, filled by Init; entry i sits at 3*i.
        /// </summary>
        private byte[] rgbColorTable;
        /// <summary>
        /// Cache of device values per palette entry, filled by Init; each row is as wide as the
        /// base space's alternate component count for DeviceN and Separation bases, otherwise as
        /// wide as the base space's own component count.
        /// </summary>
        private double[] deviceColorTable;

        /// <summary>
        /// Initializes new instance of indexed color space
        /// </summary>
        /// <param name="cosArray">PDF COS object</param>
        internal PdfIndexedColorSpace(PdfCosArray cosArray)
            : base(cosArray)
        {
        }

        /// <summary>
        /// Initializes new instance of indexed color space
        /// </summary>
        public PdfIndexedColorSpace()
            : base(new PdfCosArray())
        {
            // The add order builds slots 0 to 3, which the ColorCount, BaseColorSpace and
            // ColorTable properties address by index.
            this.ClearServer.Add(PdfNames.Indexed);
            this.baseColorSpace = PdfRgbColorSpace.Instance;
            this.ClearServer.Add(this.baseColorSpace.AllocateMethod);
            // A highest index of 0 means one palette entry, so ColorCount starts at 1.
            this.ClearServer.Add(new PdfCosNumber(0d));
            PdfCosStream stream = new PdfCosStream();
            // Three bytes give exactly one RGB entry for the single default color, with all
            // components at 0.
            stream.Stream = new byte[3];
            this.ClearServer.Add(stream);

            // Set here because the base constructor is given a new empty array and the type is
            // only assigned at this point.
            this.type = PdfColorSpaceType.Indexed;
        }

        /// <summary>
        /// The COS array this instance was built from or created; null when AllocateMethod holds
        /// something other than an array.
        /// </summary>
        internal PdfCosArray ClearServer
        {
            get { return AllocateMethod as PdfCosArray; }
        }

        /// <summary>
        /// Gets or sets base color space of this instance
        /// </summary>
        public PdfColorSpace BaseColorSpace
        {
            get { return this.baseColorSpace; }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException(ClientSettings.CloneDirectory(33432), ClientSettings.CloneDirectory(33461));
                }

                this.baseColorSpace = value;
                // Slot 1 is overwritten so the written COS array names the same base space as the
                // field.
                this.ClearServer[1] = this.baseColorSpace.AllocateMethod;
            }
        }

        /// <summary>
        /// Gets or sets a number of colors in the indexed color space. It must be an integer in the range 1 - 256.
        /// </summary>
        public int ColorCount
        {
            get
            {
                // Slot 2 stores the highest index rather than a count, so a stored 255 reads as
                // 256 colors.
                return this.ClearServer.HideQueue(2) + 1;
            }
            set
            {
                // Zero and negative counts are rejected; there is no upper bound check here.
                if (value <= 0)
                {
                    throw new ArgumentOutOfRangeException(ClientSettings.CloneDirectory(33520), ClientSettings.CloneDirectory(33541));
                }

                // Stored as count minus one, for example setting 16 writes 15.
                this.ClearServer[2] = new PdfCosNumber((double)(value - 1));
            }
        }

        /// <summary>
        /// Gets or sets a byte array that shall contain a table of color values in the specified base color space.
        /// </summary>
        public byte[] ColorTable
        {
            get
            {
                byte[] colors = null;

                // Get lookup table from stream.
                PdfCosStream stream = this.ClearServer[3] as PdfCosStream;
                // A stream table is read from its decoded data, so any filter on the stream has
                // already been applied.
                if (stream != null)
                {
                    colors = (stream.DecodedStream as PdfBlockStream).ToArray();
                }
                else // Or from string.
                {
                    // When slot 3 is not a stream, a string holding the raw bytes is used instead.
                    PdfCosString cosString = this.ClearServer.DisconnectToolbar(3) as PdfCosString;
                    if (cosString != null)
                    {
                        colors = cosString.BinaryValue;
                    }
                }

                // COS structure missing, create proper one with default values.
                int validLenght = this.ColorCount * this.baseColorSpace.ColorComponentCount;

                // The result always has at least ColorCount times base component count bytes; for
                // example 4 RGB entries need 12 bytes, and a 9-byte table keeps its 9 bytes with
                // bytes 9 to 11 set to 0xFF. A longer table is returned as is.
                if (colors == null || colors.Length < validLenght)
                {
                    byte[] validColors = new byte[validLenght];

                    if (colors == null)
                    {
                        for (int i = 0; i < validColors.Length; i++)
                        {
                            // A table with no stream or string reads as all 0xFF bytes.
                            validColors[i] = 0xFF;
                        }
                    }
                    else
                    {
                        Buffer.BlockCopy(colors, 0, validColors, 0, colors.Length);

                        for (int i = colors.Length; i < validColors.Length; i++)
                        {
                            validColors[i] = 0xFF;
                        }
                    }

                    colors = validColors;
                }

                return colors;
            }

            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException(ClientSettings.CloneDirectory(33638), ClientSettings.CloneDirectory(33659));
                }

                // The new bytes replace the table in whichever form slot 3 already has; when slot
                // 3 is neither a stream nor a string, nothing is stored.
                PdfCosStream stream = this.ClearServer[3] as PdfCosStream;
                if (stream != null)
                {
                    // The Filter entry is removed so the bytes written here are taken as raw table
                    // data, not as encoded data.
                    stream[PdfNames.Filter] = null;
                    stream.Stream = value;
                    return;
                }

                PdfCosString cosString = this.ClearServer[3] as PdfCosString;
                if (cosString != null)
                {
                    cosString.BinaryValue = value;
                }
            }
        }

        /// <summary>
        /// Gets RGB color table. Internal use only.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public byte[] RgbColorTable
        {
            get { return this.rgbColorTable; }
        }

        /// <summary>
        /// Gets predefined double table. Internal use only.
        /// </summary>
        internal double[] AttachConfig
        {
            // Returns the device value cache built by Init, or null before Init has run.
            get { return this.deviceColorTable; }
        }

        /// <summary>
        /// Gets a number representing the color arrangement.
        /// </summary>
        public override int ColorComponentCount
        {
            // An indexed color is one number, the palette index, whatever the base space needs.
            get { return 1; }
        }

        /// <summary>
        /// Gets type of color space used to create this instance.
        /// </summary>
        internal override PdfColorSpaceType FindPlugin
        {
            // Reports the base space's value, so an indexed space over RGB reports the same as
            // that RGB space.
            get { return this.baseColorSpace.FindPlugin; }
        }

        /// <summary>
        /// Initialize some data structures that are needed for conversion. Internal use only.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void Init()
        {
            // Each cache is built only when null, so repeated calls do no work once both exist.
            if (this.rgbColorTable == null)
            {
                switch (this.baseColorSpace.Type)
                {
                    // RGB-based tables are already 3 bytes per entry and are used directly.
                    case PdfColorSpaceType.Rgb:
                    case PdfColorSpaceType.CalRgb:
                        this.rgbColorTable = this.ColorTable;
                        break;

                    case PdfColorSpaceType.Gray:
                    case PdfColorSpaceType.CalGray:
                        byte[] colors = this.ColorTable;
                        // Each gray byte is repeated into R, G and B; a gray entry 0x80 becomes
                        // 0x80, 0x80, 0x80.
                        this.rgbColorTable = new byte[3 * colors.Length];
                        for (int i = 0; i < colors.Length; i++)
                        {
                            this.rgbColorTable[3 * i] = (byte)colors[i];
                            this.rgbColorTable[(3 * i) + 1] = (byte)colors[i];
                            this.rgbColorTable[(3 * i) + 2] = (byte)colors[i];
                        }
                        break;

                    default:
                        // Other base spaces convert entry by entry: bytes are scaled to 0 to 1 and
                        // passed to the base space's ConvertToRgb. For a 4-component base, entry i
                        // reads bytes 4*i to 4*i+3 and writes RGB at 3*i.
                        int count = this.ColorCount;
                        this.rgbColorTable = new byte[3 * count];
                        byte[] colorTable = this.ColorTable;
                        int colorComponentCount = this.baseColorSpace.ColorComponentCount;
                        double[] color = new double[colorComponentCount];
                        for (int i = 0; i < count; i++)
                        {
                            for (int j = 0; j < colorComponentCount; j++)
                            {
                                color[j] = colorTable[(i * colorComponentCount) + j] / 255.0;
                            }

                            this.baseColorSpace.ConvertToRgb(color, 0, this.rgbColorTable, i * 3);
                        }
                        break;
                }
            }

            if (this.deviceColorTable == null)
            {
                switch (this.baseColorSpace.Type)
                {
                    case PdfColorSpaceType.Rgb:
                    case PdfColorSpaceType.CalRgb:
                        // This also reassigns the RGB cache to the current color table before
                        // scaling each byte to 0 to 1.
                        this.rgbColorTable = this.ColorTable;
                        this.deviceColorTable = new double[this.rgbColorTable.Length];
                        for (int i = 0; i < this.rgbColorTable.Length; i++)
                        {
                            this.deviceColorTable[i] = (this.rgbColorTable[i] / 255.0);
                        }
                        break;

                    case PdfColorSpaceType.Gray:
                    case PdfColorSpaceType.CalGray:
                        byte[] colors = this.ColorTable;
                        this.deviceColorTable = new double[colors.Length];
                        for (int i = 0; i < colors.Length; i++)
                        {
                            // Gray tables scale byte for byte, one device value per entry.
                            this.deviceColorTable[i] = colors[i] / 255.0;
                        }
                        break;

                    case PdfColorSpaceType.DeviceN:
                        int count = this.ColorCount;
                        byte[] colors1 = this.ColorTable;
                        // DeviceN bases produce values in their alternate space, so rows are as
                        // wide as that space, which can differ from the number of source
                        // components read per entry.
                        int deviceNComponents1 = (this.baseColorSpace as PdfDeviceNColorSpace).AlternateColorSpace.ColorComponentCount;
                        int sourceComponents = this.baseColorSpace.ColorComponentCount;
                        double[] color1 = new double[sourceComponents];
                        this.deviceColorTable = new double[deviceNComponents1 * count];
                        for (int i = 0; i < count; i++)
                        {
                            for (int j = 0; j < sourceComponents; j++)
                            {
                                color1[j] = colors1[(i * sourceComponents) + j] / 255.0;
                            }

                            // The base space converts each scaled entry and writes its device
                            // values at the start of row i.
                            this.baseColorSpace.DisableDevice(color1, 0, this.deviceColorTable, i * deviceNComponents1);
                        }
                        break;

                    default:
                        int count1 = this.ColorCount;
                        byte[] colors2 = this.ColorTable;
                        int sourceComponents2 = this.baseColorSpace.ColorComponentCount;
                        double[] color2 = new double[sourceComponents2];
                        int deviceNComponents = sourceComponents2;
                        // Separation bases likewise output in their alternate space; all other
                        // bases keep their own component count as the row width.
                        PdfSeparationColorSpace sep = this.baseColorSpace as PdfSeparationColorSpace;
                        if (sep != null)
                        {
                            deviceNComponents = sep.AlternateColorSpace.ColorComponentCount;
                        }

                        this.deviceColorTable = new double[deviceNComponents * count1];

                        for (int i = 0; i < count1; i++)
                        {
                            for (int j = 0; j < sourceComponents2; j++)
                            {
                                color2[j] = colors2[(i * sourceComponents2) + j] / 255.0;
                            }

                            this.baseColorSpace.DisableDevice(color2, 0, this.deviceColorTable, i * deviceNComponents);
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Convert double color value to RGB. Internal use only.
        /// </summary>
        /// <param name="color">Color as double value.</param>
        /// <param name="colorOffset">Color offset in the color array.</param>
        /// <param name="rgb">RGB color.</param>
        /// <param name="rgbOffset">RGB color offset in the rgb array.</param>
        /// <param name="threadID">ID of rendering thread.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void ConvertToRgb(double[] color, int colorOffset, byte[] rgb, int rgbOffset, int threadID)
        {
            // Only the RGB cache is needed here, so Init is called only when it is missing.
            if (this.rgbColorTable == null)
            {
                this.Init();
            }

            // The incoming value is truncated to an int, so 3.9 selects entry 3.
            int index = (int)color[colorOffset];

            // Indexes outside the cache leave rgb unchanged; with a 768-byte cache the highest
            // accepted index is 255.
            if (index < 0 || index > (this.rgbColorTable.Length - 3) / 3)
            {
                return;
            }

            int pos = 3 * index;

            rgb[rgbOffset] = this.rgbColorTable[pos];
            rgb[rgbOffset + 1] = this.rgbColorTable[pos + 1];
            rgb[rgbOffset + 2] = this.rgbColorTable[pos + 2];
        }

        /// <summary>
        /// Converts a color to device values. Internal use only.
        /// </summary>
        /// <param name="color">Color of color space.</param>
        /// <param name="colorOffset">Offset in color array.</param>
        /// <param name="deviceValue">Converted color.</param>
        /// <param name="deviceValueOffset">Offset in device value array.</param>
        internal override void DisableDevice(double[] color, int colorOffset, double[] deviceValue, int deviceValueOffset)
        {
            // Only the device value cache is needed here, so Init is called only when it is
            // missing.
            if (this.deviceColorTable == null)
            {
                this.Init();
            }

            int comp = (int)color[colorOffset];
            PdfDeviceNColorSpace deviceN = this.baseColorSpace as PdfDeviceNColorSpace;
            PdfSeparationColorSpace separation = this.baseColorSpace as PdfSeparationColorSpace;
            // This row width matches the one Init used for the same base space, so index comp
            // starts at count*comp.
            int count = deviceN != null ? deviceN.AlternateColorSpace.ColorComponentCount
                : separation != null ? separation.AlternateColorSpace.ColorComponentCount
                : this.baseColorSpace.ColorComponentCount;

            // The product is computed in long so a huge index cannot wrap around; for count 4 and
            // comp 2 the row needs 12 values. Out-of-range requests leave deviceValue unchanged.
            if (comp < 0 || count <= 0 || (long)count * (comp + 1L) > this.deviceColorTable.Length)
            {
                return;
            }

            for (int i = 0; i < count; i++)
            {
                deviceValue[deviceValueOffset + i] = this.deviceColorTable[(count * comp) + i];
            }
        }

        /// <summary>
        /// Creates PDF color. Internal use only.
        /// </summary>
        /// <param name="color">Color as double value.</param>
        /// <returns>PDF color.</returns>
        internal override PdfColor NavigateLine(double[] color)
        {
            // Only the first element is read and truncated to an int to become the palette index.
            return new PdfIndexedColor(this) { ColorIndex = (int)color[0] };
        }

        /// <summary>
        /// Creates instance of indexed color space from COS.
        /// </summary>
        /// <param name="cosArray">Source COS array.</param>
        /// <param name="recursiveDepth">Depth of recursion.</param>
        /// <param name="processedColorSpaces">A collection of color spaces that were already processed.</param>
        /// <returns>Instance of indexed color space.</returns>
        internal static PdfIndexedColorSpace SortBuilder(PdfCosArray cosArray, int recursiveDepth, Dictionary<PdfCosObject, PdfColorSpace> processedColorSpaces)
        {
            // The instance is built with a null array and then pointed at the parsed array, so
            // ClearServer reads the caller's COS data.
            PdfIndexedColorSpace idxcs = new PdfIndexedColorSpace(null);
            idxcs.AllocateMethod = cosArray;
            // Registering before the base is resolved lets a base that refers back to this array
            // find the same instance instead of recursing again.
            processedColorSpaces[cosArray] = idxcs;

            PdfCosObject obj = idxcs.ClearServer.DisconnectToolbar(1);
            // A base array already parsed elsewhere in the same pass reuses its instance.
            if (processedColorSpaces.ContainsKey(obj))
            {
                idxcs.baseColorSpace = processedColorSpaces[obj];
            }
            else
            {
                idxcs.baseColorSpace = PdfColorSpace.CreateFromCosColorSpaceRecursive(obj, recursiveDepth, processedColorSpaces);
            }

            // ICC bases with a Gray, RGB or CMYK alternate are replaced by the matching device
            // space; any other alternate keeps the ICC space as the base.
            PdfIccColorSpace icc = idxcs.baseColorSpace as PdfIccColorSpace;
            if (icc != null)
            {
                switch (icc.AlternateColorSpace.Type)
                {
                    case PdfColorSpaceType.Gray:
                        idxcs.baseColorSpace = PdfGrayColorSpace.Instance;
                        break;

                    case PdfColorSpaceType.Rgb:
                        idxcs.baseColorSpace = PdfRgbColorSpace.Instance;
                        break;

                    case PdfColorSpaceType.Cmyk:
                        idxcs.baseColorSpace = PdfCmykColorSpace.Instance;
                        break;
                }
            }

            // Set here because the internal constructor does not assign a type.
            idxcs.type = PdfColorSpaceType.Indexed;
            return idxcs;
        }
    }
}
