/*
 * Holds one page image's decoded samples together with its PDF stream, color space, bit depth,
 * masks and placement. CopyPartition turns a color into up to four fill bytes that match the
 * image's color space and bit depth. DisposeServer then paints the whole first strip with those
 * bytes, while HideTextFile and SortContext paint a rectangle or a single scanline span, so
 * CopyPartition has to run before any of them for the intended color to be used. Save writes the
 * samples as stored, raw, TIFF or PNG, converting other color spaces to RGB and, for PNG, merging
 * alpha from a soft mask or chroma key. The properties expose these attributes, and ImageCorners
 * also derives the displayed width and height.
 */
using System;
using System.IO;
using System.Linq;
using System.ComponentModel;
using MivaFen.Graphics;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Exceptions;
using MivaFen.Core.Filters;
using MivaFen.Imaging;
using MivaFen.Imaging.Png;
using MivaFen.Imaging.Tiff;
using MivaFen.Xamarin.iOS;


namespace MivaFen.Content
{
    /// <summary>
    /// Represents an image on a document page.
    /// </summary>
    public class PdfVisualImage
    {
        #region Private Fields

        /// <summary>
        /// Source stream dictionary; read for the Interpolate, ImageMask and DecodeParms entries
        /// and decoded again when saving JPEG or JPEG 2000 images in a converted format.
        /// </summary>
        private PdfCosStream cosStream;
        private bool isImageMask;
        private PdfVisualImageFormat imageFormat;
        private int width;
        private int height;
        private double displayWidth;
        private double displayHeight;
        private double dpiX;
        private double dpiY;
        private string imageId;
        /// <summary>
        /// Page-space corners; the ImageCorners setter uses entries 0, 1 and 3 to derive
        /// displayWidth and displayHeight.
        /// </summary>
        private PdfPoint[] imageCorners;
        /// <summary>
        /// Sample data; the fill methods cast it to PdfImageStream and treat Strips[0] as the whole
        /// pixel buffer, rows stored one after another.
        /// </summary>
        private PdfStream imageStream;
        /// <summary>
        /// Optional mask image; SavePngFormat uses its samples as alpha only when its size matches
        /// this image and it has 8 bits per component.
        /// </summary>
        private PdfVisualImage mask;
        /// <summary>
        /// Inclusive per-channel ranges in the order given by the ChromaKeyMask summary;
        /// SavePngFormat uses it only when it has at least six entries.
        /// </summary>
        private int[] chromaKeyMask;
        private int bitsPerComponent;
        private PdfColorSpace colorSpace;
        private byte[] palette;
        /// <summary>
        /// Fill bytes set by CopyPartition and written by DisposeServer and the Fill methods; 1-
        /// and 8-bit layouts use only fillComponent0, 24-bit uses the first three, and 32-bit uses
        /// all four.
        /// </summary>
        private byte fillComponent0;
        private byte fillComponent1;
        private byte fillComponent2;
        private byte fillComponent3;

        #endregion

        #region Constructors

        /// <summary>
        /// Starts with all fill bytes zero, which DisposeServer treats as a plain clear of the
        /// buffer.
        /// </summary>
        internal PdfVisualImage()
        {
            fillComponent0 = fillComponent1 = fillComponent2 = fillComponent3 = 0;
        }

        /// <summary>
        /// The copy constructor.
        /// </summary>
        /// <param name="source">The <b>PdfVisualImage</b> to copy attributes from.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public PdfVisualImage(PdfVisualImage source) : this()
        {
            // References are shared, not copied, for cosStream, imageCorners, chromaKeyMask and
            // colorSpace. Palette and the fill bytes are not taken from the source, so the copy
            // starts with zero fill bytes and a null palette.
            cosStream = source.cosStream;
            isImageMask = source.isImageMask;
            imageFormat = source.imageFormat;
            width = source.width;
            height = source.height;
            displayWidth = source.displayWidth;
            displayHeight = source.displayHeight;
            dpiX = source.dpiX;
            dpiY = source.dpiY;
            imageId = source.imageId;
            imageCorners = source.imageCorners;
            // Only the sample stream is cloned, so source.imageStream must not be null or the copy
            // throws before the mask is handled.
            imageStream = source.imageStream.Clone();
            bitsPerComponent = source.bitsPerComponent;
            chromaKeyMask = source.chromaKeyMask;
            colorSpace = source.colorSpace;

            // The mask is copied through this same constructor, so a chain of masks is copied all
            // the way down.
            if (source.mask != null)
            {
                mask = new PdfVisualImage(source.mask);
            }
        }
        #endregion

        #region Internal Methods

        /// <summary>
        /// Chooses fill bytes for the given color based on the image's color space and bit depth.
        /// Bytes the chosen case does not set stay zero, and with a null color, or no color space
        /// on an image that is not a mask, all four stay zero.
        /// </summary>
        internal void CopyPartition(PdfColor color)
        {
            // Cleared first so that bytes left over from an earlier color never leak into the
            // fill.
            fillComponent0 = fillComponent1 = fillComponent2 = fillComponent3 = 0;

            PdfColorSpace space = colorSpace;

            // An image mask with no color space is treated as one gray component.
            if (space == null)
            {
                if (isImageMask)
                {
                    space = PdfGrayColorSpace.Instance;
                }
            }

            if (color != null && space != null)
            {
                // The color is always reduced to RGB first; the gray, RGB and indexed cases all
                // compare or average its R, G and B bytes.
                PdfRgbColor grayColor = color.ToRgbColor();
                double[] components;
                PdfIndexedColorSpace indexedSpace;

                switch (space.Type)
                {
                    case PdfColorSpaceType.Rgb:
                    case PdfColorSpaceType.CalRgb:
                        fillComponent0 = grayColor.R;
                        fillComponent1 = grayColor.G;
                        fillComponent2 = grayColor.B;
                        break;

                    case PdfColorSpaceType.Gray:
                    case PdfColorSpaceType.CalGray:
                        // Integer average of the three channels; for example, RGB (30, 60, 90)
                        // gives 180 / 3 = 60.
                        fillComponent0 = (byte)((grayColor.R + grayColor.G + grayColor.B) / 3);

                        if (isImageMask)
                        {
                            // For image masks the value is turned into 0 or 255, inverted: black
                            // (0) becomes 255, and any nonzero gray becomes 0.
                            fillComponent0 = (byte)(fillComponent0 == 0 ? 255 : 0);
                        }
                        break;

                    case PdfColorSpaceType.Cmyk:
                        // Only a color that is itself CMYK sets the fill bytes; any other color
                        // leaves all four at zero.
                        if (color.ColorSpace.Type == PdfColorSpaceType.Cmyk)
                        {
                            PdfCmykColor cmykColor = (PdfCmykColor)color;

                            // Each component is scaled from 0..1 to a byte with rounding; for
                            // example, C = 0.5 gives 127.5 + 0.5 = 128.
                            fillComponent0 = (byte)(cmykColor.C * 255 + 0.5);
                            fillComponent1 = (byte)(cmykColor.M * 255 + 0.5);
                            fillComponent2 = (byte)(cmykColor.Y * 255 + 0.5);
                            fillComponent3 = (byte)(cmykColor.K * 255 + 0.5);
                        }
                        break;

                    case PdfColorSpaceType.Indexed:
                        components = new double[1];
                        indexedSpace = (PdfIndexedColorSpace)space;
                        // Init is called before NavigateForm or RgbColorTable is read from the
                        // indexed space.
                        indexedSpace.Init();

                        switch (bitsPerComponent)
                        {
                            // For 1-bit indexed images the fill is 0 when the color matches
                            // palette entry 0, and 255 when it matches entry 1. With 255 every bit
                            // is set and FillBits ORs it in; a color matching neither entry leaves
                            // 0.
                            case 1:
                                components[0] = 0;
                                PdfRgbColor rgbColor0 = indexedSpace.NavigateForm(components);
                                components[0] = 1;
                                PdfRgbColor rgbColor1 = indexedSpace.NavigateForm(components);

                                if (rgbColor0.Equals(grayColor))
                                {
                                    fillComponent0 = 0;
                                }
                                else if (rgbColor1.Equals(grayColor))
                                {
                                    fillComponent0 = 255;
                                }
                                break;

                            // For 8-bit indexed images a linear search finds the first palette
                            // entry whose R, G and B all equal the color, and its index becomes
                            // the fill byte. With no match the fill stays 0, which is palette
                            // entry 0.
                            case 8:
                                byte[] rgbTable = indexedSpace.RgbColorTable;
                                int count = rgbTable.Length / 3;

                                for (int i = 0; i < count; i++)
                                {
                                    if (rgbTable[3 * i] == grayColor.R)
                                    {
                                        if (rgbTable[3 * i + 1] == grayColor.G && rgbTable[3 * i + 2] == grayColor.B)
                                        {
                                            fillComponent0 = (byte)i;
                                            break;
                                        }
                                    }
                                }
                                break;
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Paints every pixel of the first strip with the current fill bytes; the bits-per-pixel
        /// value picks the pattern.
        /// </summary>
        internal void DisposeServer()
        {
            byte[] imageBuffer = ((PdfImageStream)imageStream).Strips[0];

            // All-zero fill bytes give a zeroed buffer in any layout, so the per-layout work is
            // skipped.
            if (fillComponent0 == 0 && fillComponent1 == 0 && fillComponent2 == 0 && fillComponent3 == 0)
            {
                Array.Clear(imageBuffer, 0, imageBuffer.Length);
                return;
            }

            // Bits per pixel: 1 for masks or images with no color space, otherwise bits per
            // component times component count. For example, 8-bit RGB gives 24 and 8-bit CMYK
            // gives 32.
            switch (this.isImageMask || this.colorSpace == null ? 1 : this.bitsPerComponent * this.colorSpace.ColorComponentCount)
            {
                case 1:
                    // Any nonzero fill byte sets every bit in 1-bit data.
                    byte value = (byte)(fillComponent0 == 0 ? 0 : 255);
                    for (int i = 0; i < imageBuffer.Length; i++)
                    {
                        imageBuffer[i] = value;
                    }
                    break;

                case 8:
                    for (int i = 0; i < imageBuffer.Length; i++)
                    {
                        imageBuffer[i] = fillComponent0;
                    }
                    break;

                case 24:
                    byte[] rgbBytes = new byte[] { fillComponent0, fillComponent1, fillComponent2 };

                    // The pattern is repeated Length / 3 times, so any trailing bytes that do not
                    // form a whole pixel stay unchanged.
                    for (int i = 0; i < imageBuffer.Length / 3; i++)
                    {
                        Buffer.BlockCopy(rgbBytes, 0, imageBuffer, 3 * i, 3);
                    }
                    break;

                case 32:
                    byte[] cmykBytes = new byte[] { fillComponent0, fillComponent1, fillComponent2, fillComponent3 };

                    for (int i = 0; i < imageBuffer.Length / 4; i++)
                    {
                        Buffer.BlockCopy(cmykBytes, 0, imageBuffer, 4 * i, 4);
                    }
                    break;

                // Other pixel sizes are zeroed here, whereas SortContext throws for them.
                default:
                    Array.Clear(imageBuffer, 0, imageBuffer.Length);
                    break;
            }
        }

        /// <summary>
        /// Fills an inclusive rectangle by calling SortContext once per row, from rowStart to
        /// rowEnd, with the column range as the pixel span. For example, columns 2..5 and rows
        /// 10..12 give three calls of four pixels each.
        /// </summary>
        internal void HideTextFile(int columnStart, int rowStart, int columnEnd, int rowEnd)
        {
            for (int i = rowStart; i <= rowEnd; i++)
            {
                SortContext(columnStart, columnEnd, i);
            }
        }

        /// <summary>
        /// Fills one span of a single scanline. The first two arguments are the first and last
        /// pixel along the row, and the third is the row index.
        /// </summary>
        internal void SortContext(int rowStart, int rowEnd, int columnStart)
        {
            // An end of -1 means an empty span, so nothing is written.
            if (rowEnd == -1)
            {
                return;
            }

            // Reversed bounds are swapped, so (7, 3) fills pixels 3 through 7.
            if (rowEnd < rowStart)
            {
                int temp = rowEnd;
                rowEnd = rowStart;
                rowStart = temp;
            }

            // Bits per pixel, worked out the same way as in DisposeServer.
            int stride = 1;

            if (!this.isImageMask && this.colorSpace != null)
            {
                stride = this.BitsPerComponent * this.colorSpace.ColorComponentCount;
            }

            switch (stride)
            {
                case 1:
                    FillBits(rowStart, rowEnd, columnStart);
                    break;

                case 8:
                    Fill8Bit(rowStart, rowEnd, columnStart);
                    break;

                case 24:
                    Fill24Bit(rowStart, rowEnd, columnStart);
                    break;

                case 32:
                    Fill32Bit(rowStart, rowEnd, columnStart);
                    break;

                default:
                    // Pixel sizes other than 1, 8, 24 and 32, such as 16-bit gray, cannot be
                    // filled here and raise PdfUnsupportedDataException.
                    throw new PdfUnsupportedDataException(SelectionResolver.NavigateProcess(622614));
            }
        }

        /// <summary>
        /// Sets or clears a run of bits in a 1-bit row: first a partial leading byte, then whole
        /// bytes, then a partial trailing byte, with pixel 0 in the most significant bit.
        /// </summary>
        private void FillBits(int rowStart, int rowEnd, int columnStart)
        {
            PdfImageStream bitmapStream = this.imageStream as PdfImageStream;
            int pixelCount = rowEnd - rowStart + 1;
            // Rows are padded to whole bytes. For width 20 a row holds (20 + 7) / 8 = 3 bytes, so
            // row 2, pixel 11 starts at byte 3 * 2 + 1 = 7, bit 3.
            int startIndex = ((this.width + 7) / 8) * columnStart + (rowStart / 8);
            int startBitPosition = rowStart % 8;
            byte b = bitmapStream.Strips[0][startIndex];
            int bitCount = Math.Min(pixelCount, 8 - startBitPosition);
            // The first byte is masked from the start bit through at most the rest of that byte;
            // for start bit 3 and 2 pixels the mask is 0x03 shifted left by 3, giving 0x18 once
            // cast to byte.
            int mask = 0xFF >> (8 - bitCount);
            mask <<= 8 - (startBitPosition + bitCount);

            // A zero fill clears the masked bits, and any other value sets them.
            if (this.fillComponent0 == 0)
            {
                mask = ~mask;
                b = (byte)(b & mask);
            }
            else
            {
                b = (byte)(b | mask);
            }

            bitmapStream.Strips[0][startIndex] = b;
            startIndex++;
            pixelCount -= bitCount;

            // Whole bytes take fillComponent0 unchanged, while the partial bytes only test whether
            // it is zero.
            while (pixelCount >= 8)
            {
                bitmapStream.Strips[0][startIndex] = this.fillComponent0;
                startIndex++;
                pixelCount -= 8;
            }

            if (pixelCount > 0)
            {
                b = bitmapStream.Strips[0][startIndex];
                // The trailing mask keeps the top pixelCount bits; 2 remaining pixels give 0xFF <<
                // 6, which becomes 0xC0 once cast to byte.
                mask = 0xFF << (8 - pixelCount);

                if (this.fillComponent0 == 0)
                {
                    mask = ~mask;
                    b = (byte)(b & mask);
                }
                else
                {
                    b = (byte)(b | mask);
                }

                bitmapStream.Strips[0][startIndex] = b;
            }
        }

        /// <summary>
        /// One byte per pixel, with no row padding assumed, so pixel x of row r is at width * r +
        /// x.
        /// </summary>
        private void Fill8Bit(int rowStart, int rowEnd, int columnStart)
        {
            PdfImageStream bitmapStream = this.imageStream as PdfImageStream;
            int index = width * columnStart + rowStart;

            for (int i = rowStart; i <= rowEnd; i++)
            {
                bitmapStream.Strips[0][index++] = fillComponent0;
            }
        }

        private void Fill24Bit(int rowStart, int rowEnd, int columnStart)
        {
            PdfImageStream bitmapStream = this.imageStream as PdfImageStream;
            // Three bytes per pixel; for width 10, row 2 and pixel 4 the first byte is 60 + 12 =
            // 72.
            int index = this.width * 3 * columnStart + 3 * rowStart;

            for (int i = rowStart; i <= rowEnd; i++)
            {
                bitmapStream.Strips[0][index++] = this.fillComponent0;
                bitmapStream.Strips[0][index++] = this.fillComponent1;
                bitmapStream.Strips[0][index++] = this.fillComponent2;
            }
        }

        private void Fill32Bit(int rowStart, int rowEnd, int columnStart)
        {
            PdfImageStream bitmapStream = this.imageStream as PdfImageStream;
            // Four bytes per pixel in the order of the fill bytes, which CopyPartition sets from
            // C, M, Y and K.
            int index = this.width * 4 * columnStart + 4 * rowStart;

            for (int i = rowStart; i <= rowEnd; i++)
            {
                bitmapStream.Strips[0][index++] = this.fillComponent0;
                bitmapStream.Strips[0][index++] = this.fillComponent1;
                bitmapStream.Strips[0][index++] = this.fillComponent2;
                bitmapStream.Strips[0][index++] = this.fillComponent3;
            }
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Saves image to the specified output stream using the specified <see cref="PdfVisualImageSaveFormat"/>.
        /// </summary>
        /// <param name="stream">The output stream.</param>
        /// <param name="imageSaveFormat">The <b>PdfVisualImageSaveFormat</b> to use.</param>
        /// <exception cref="System.InvalidOperationException">If the image has no image data.</exception>
        public void Save(Stream stream, PdfVisualImageSaveFormat imageSaveFormat)
        {
            // Throws InvalidOperationException when there is no sample stream.
            if (this.imageStream == null)
            {
                throw new InvalidOperationException(SelectionResolver.NavigateProcess(622515));
            }

            // Native writes the image stream exactly as held, without any conversion.
            if (imageSaveFormat == PdfVisualImageSaveFormat.Native)
            {
                this.imageStream.WriteTo(stream);
            }
            else
            {
                PdfStream stm = this.imageStream;

                // For JPEG and JPEG 2000 images, the samples come from a new PdfVisualImage that
                // PdfImageDecoder.BatchBuildLine builds from cosStream, instead of from
                // imageStream.
                if (imageFormat == PdfVisualImageFormat.Jpeg || imageFormat == PdfVisualImageFormat.Jpeg2000)
                {
                    PdfVisualImage img = PdfImageDecoder.BatchBuildLine(cosStream);
                    stm = img.ImageStream;
                }

                switch (imageSaveFormat)
                {
                    case PdfVisualImageSaveFormat.Raw:
                        stm.WriteTo(stream);
                        break;

                    case PdfVisualImageSaveFormat.Tiff:
                    case PdfVisualImageSaveFormat.TiffZipCompressed:
                    case PdfVisualImageSaveFormat.TiffLzwCompressed:
                        // The three TIFF save formats pass their enum value as the compression
                        // argument, so the enum's numeric values matter to the encoder.
                        this.SaveTiffFormat(stm, stream, (int)imageSaveFormat);
                        break;

                    case PdfVisualImageSaveFormat.Png:
                        this.SavePngFormat(stm, stream);
                        break;
                }
            }

            // imageStream is rewound after any save so later reads start at its beginning; a
            // stream obtained from the JPEG decoding path is not rewound here.
            this.imageStream.Position = 0;
        }

        /// <summary>
        /// Writes the samples as one TIFF frame. 1-bit gray data is CCITT-encoded, and other data
        /// goes out in its own layout or is converted to RGB.
        /// </summary>
        private void SaveTiffFormat(PdfStream imageData, Stream outputStream, int compressed)
        {
            // A missing color space counts as gray, and an ICC-based space counts as its
            // alternate, but only for choosing the 1-bit path.
            PdfColorSpaceType colorSpaceType = PdfColorSpaceType.Gray;

            if (this.colorSpace != null)
            {
                colorSpaceType = colorSpace.Type;
            }

            if (colorSpaceType == PdfColorSpaceType.IccBased)
            {
                colorSpaceType = ((PdfIccColorSpace)colorSpace).AlternateColorSpace.Type;
            }

            if (bitsPerComponent == 1 && colorSpaceType == PdfColorSpaceType.Gray)
            {
                CcittEncoder encoder = new CcittEncoder(width, height, imageData, true);
                PdfStream encodedImageData = encoder.Encode();
                short photometricInterpretation = 1;

                // PhotometricInterpretation starts at 1 and becomes 0 when a boolean entry, read
                // from the stream dictionary for image masks or from DecodeParms otherwise, is
                // true; a missing entry counts as false.
                if (this.cosStream[PdfNames.ImageMask] != null)
                {
                    photometricInterpretation = (short)(this.cosStream.ResolveAssistant(SelectionResolver.NavigateProcess(454087), false) ? 0 : 1);
                }
                else
                {
                    var decodeParms = this.cosStream[PdfNames.DecodeParms] as PdfCosDictionary;

                    if (decodeParms != null)
                    {
                        photometricInterpretation = (short)(decodeParms.ResolveAssistant(SelectionResolver.NavigateProcess(451450), false) ? 0 : 1);
                    }
                }

                TiffEncoder tiffEncoder = new TiffEncoder(width, height, encodedImageData);
                tiffEncoder.BitsPerComponent = bitsPerComponent;
                tiffEncoder.PhotometricInterpretation = photometricInterpretation;
                tiffEncoder.EncodeFrame(outputStream, 3, compressed, 0);
            }
            else
            {
                TiffEncoder tiffEncoder = new TiffEncoder(width, height, imageData);
                tiffEncoder.BitsPerComponent = bitsPerComponent;

                // This switch uses the actual color space type, so ICC-based and other spaces fall
                // to the default case and are converted to RGB. The TIFF PhotometricInterpretation
                // values set here are 2 for RGB, 3 for palette and 5 for separated (CMYK) data.
                switch (colorSpace.Type)
                {
                    case PdfColorSpaceType.Rgb:
                    case PdfColorSpaceType.CalRgb:
                        tiffEncoder.PhotometricInterpretation = 2;
                        break;

                    case PdfColorSpaceType.Gray:
                    case PdfColorSpaceType.CalGray:
                        tiffEncoder.PhotometricInterpretation = 0;
                        break;

                    // Init is called before RgbColorTable is read, and the table becomes the TIFF
                    // palette.
                    case PdfColorSpaceType.Indexed:
                        tiffEncoder.PhotometricInterpretation = 3;
                        ((PdfIndexedColorSpace)colorSpace).Init();
                        tiffEncoder.Palette = ((PdfIndexedColorSpace)colorSpace).RgbColorTable;
                        break;

                    case PdfColorSpaceType.Cmyk:
                        tiffEncoder.PhotometricInterpretation = 5;
                        break;

                    // Converts each pixel to 8-bit RGB through the color space. It reads one byte
                    // per component, so this path expects 8 bits per component, and the output
                    // replaces the encoder input.
                    default:
                        PdfBlockStream blockStream = new PdfBlockStream();
                        byte[] rgbBytes = new byte[3];
                        byte[] srcBytes = new byte[colorSpace.ColorComponentCount];
                        double[] components = new double[colorSpace.ColorComponentCount];

                        for (int i = 0; i < height; i++)
                        {
                            for (int j = 0; j < width; j++)
                            {
                                int r = imageData.Read(srcBytes, 0, srcBytes.Length);

                                for (int k = 0; k < components.Length; k++)
                                {
                                    // Each byte is scaled to 0..1 for ConvertToRgb; for example,
                                    // 128 becomes about 0.502.
                                    components[k] = srcBytes[k] / 255.0;
                                }

                                colorSpace.ConvertToRgb(components, 0, rgbBytes, 0);
                                blockStream.Write(rgbBytes, 0, 3);
                            }
                        }

                        // The converted stream is rewound so the encoder reads it from the start.
                        blockStream.Position = 0;
                        tiffEncoder.Input = blockStream;
                        tiffEncoder.PhotometricInterpretation = 2;
                        break;
                }

                tiffEncoder.EncodeFrame(outputStream, 3, compressed, 0);
            }
        }

        /// <summary>
        /// Writes a PNG, adding an alpha channel from the soft mask or chroma key where the layout
        /// allows it.
        /// </summary>
        private void SavePngFormat(PdfStream imageData, Stream outputStream)
        {
            bool porterDuff = false;
            PdfStream SMask = null;

            // The mask is used as alpha only when it has the same width and height and 8 bits per
            // component; its stream is rewound first so alpha bytes line up with pixel 0.
            if (this.mask != null)
            {
                if (this.mask.width == this.Width)
                {
                    if (this.mask.Height == this.Height && this.mask.BitsPerComponent == 8)
                    {
                        SMask = this.mask.imageStream;
                        SMask.Position = 0;
                        porterDuff = true;
                    }
                }
            }

            // A chroma key with fewer than six entries is ignored.
            if (this.chromaKeyMask != null && this.chromaKeyMask.Length >= 6)
            {
                porterDuff = true;
            }

            // As in SaveTiffFormat, a null space counts as gray and an ICC-based space counts as
            // its alternate, so only these spaces take the direct encoding path.
            PdfColorSpaceType colorSpaceType = PdfColorSpaceType.Gray;

            if (this.colorSpace != null)
            {
                colorSpaceType = colorSpace.Type;
            }

            if (colorSpaceType == PdfColorSpaceType.IccBased)
            {
                colorSpaceType = ((PdfIccColorSpace)colorSpace).AlternateColorSpace.Type;
            }

            if ((colorSpaceType == PdfColorSpaceType.Rgb || colorSpaceType == PdfColorSpaceType.CalRgb || colorSpaceType == PdfColorSpaceType.Gray
                || colorSpaceType == PdfColorSpaceType.CalGray || colorSpaceType == PdfColorSpaceType.Indexed))
            {
                // Alpha is merged only when the actual space is RGB or CalRgb, so gray or indexed
                // images with a mask or chroma key are encoded without alpha.
                if ((this.colorSpace != null) && porterDuff)
                {
                    if (this.colorSpace.Type == PdfColorSpaceType.Rgb || this.colorSpace.Type == PdfColorSpaceType.CalRgb)
                    {
                        byte[] rgbaBytes = new byte[4];
                        imageData.Position = 0;
                        PdfBlockStream mergedStream = new PdfBlockStream();

                        // Builds interleaved RGBA: three sample bytes per pixel, then an alpha
                        // byte taken from the soft mask when there is one, otherwise from the
                        // chroma key.
                        for (int i = 0; i < this.width * this.height; i++)
                        {
                            imageData.Read(rgbaBytes, 0, 3);

                            if (SMask != null)
                            {
                                rgbaBytes[3] = (byte)SMask.ReadByte();
                            }
                            else
                            {
                                byte alpha = 255;

                                // A pixel becomes fully transparent only when all three channels
                                // fall inside their inclusive ranges. For example, ranges
                                // [250..255] on every channel make (252, 253, 255) transparent and
                                // (249, 253, 255) opaque.
                                if (rgbaBytes[0] >= chromaKeyMask[0] && rgbaBytes[0] <= chromaKeyMask[1])
                                {
                                    if (rgbaBytes[1] >= chromaKeyMask[2] && rgbaBytes[1] <= chromaKeyMask[3])
                                    {
                                        if (rgbaBytes[2] >= chromaKeyMask[4] && rgbaBytes[2] <= chromaKeyMask[5])
                                        {
                                            alpha = 0;
                                        }
                                    }
                                }

                                rgbaBytes[3] = alpha;
                            }

                            mergedStream.Write(rgbaBytes, 0, rgbaBytes.Length);
                        }

                        // The merged RGBA stream is rewound and replaces the input handed to the
                        // encoder.
                        mergedStream.Position = 0;
                        imageData = mergedStream;
                    }
                }

                PngEncoder pngEncoder = new PngEncoder(this.width, this.height, imageData);
                pngEncoder.BitsPerComponent = this.bitsPerComponent;

                if (this.colorSpace == null)
                {
                    pngEncoder.ColorSpaceType = PdfColorSpaceType.Gray;
                }
                else
                {
                    pngEncoder.ColorSpaceType = colorSpace.Type;

                    // Indexed images give the encoder the RGB palette table after Init.
                    if (colorSpace.Type == PdfColorSpaceType.Indexed)
                    {
                        ((PdfIndexedColorSpace)colorSpace).Init();
                        pngEncoder.DisconnectPartition = ((PdfIndexedColorSpace)colorSpace).RgbColorTable;
                    }
                }

                pngEncoder.Encode(outputStream);
            }
            else
            {
                // Other spaces are converted pixel by pixel to RGB, with the mask's alpha byte
                // appended when there is one. The chroma key is not applied on this path, and
                // colorSpace cannot be null here because a null space counts as gray.
                PdfBlockStream blockStream = new PdfBlockStream();
                int stride = 3;

                // One more byte per pixel when alpha comes from the mask, giving 4-byte RGBA
                // instead of 3-byte RGB.
                if (SMask != null)
                {
                    stride++;
                }

                byte[] rgbBytes = new byte[stride];
                byte[] srcBytes = new byte[colorSpace.ColorComponentCount];
                double[] components = new double[colorSpace.ColorComponentCount];

                for (int i = 0; i < height; i++)
                {
                    for (int j = 0; j < width; j++)
                    {
                        int r = imageData.Read(srcBytes, 0, srcBytes.Length);

                        for (int k = 0; k < components.Length; k++)
                        {
                            components[k] = srcBytes[k] / 255.0;
                        }

                        // ConvertToRgb writes the RGB bytes at the start of the buffer, leaving
                        // index 3 free for alpha.
                        colorSpace.ConvertToRgb(components, 0, rgbBytes, 0);

                        if (SMask != null)
                        {
                            rgbBytes[3] = (byte)SMask.ReadByte();
                        }

                        blockStream.Write(rgbBytes, 0, rgbBytes.Length);
                    }
                }

                blockStream.Position = 0;
                PngEncoder pngEncoder = new PngEncoder(width, height, (PdfStream)blockStream);
                pngEncoder.BitsPerComponent = bitsPerComponent;
                pngEncoder.Encode(outputStream);
            }
            // The mask stream is rewound so the mask image can be read again from its start.
            if (SMask != null)
            {
                SMask.Position = 0;
            }
        }
        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the underlying <see cref="PdfCosStream"/>.
        /// </summary>
        public PdfCosStream CosStream
        {
            get { return this.cosStream; }
            internal set { this.cosStream = value; }
        }

        /// <summary>
        /// Gets a value indicating whether the image is image mask.
        /// </summary>
        public bool IsImageMask
        {
            get { return this.isImageMask; }
            internal set
            {
                this.isImageMask = value;
            }
        }
        /// <summary>
        /// Gets a value indicating whether image must be interpolated when rendering.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool Interpolate
        {
            // True only when the stream dictionary has an Interpolate entry that is a boolean set
            // to true; a missing or non-boolean entry gives false.
            get
            {
                bool interpolate = false;
                PdfCosBoolean interpolateBool = this.cosStream[PdfNames.Interpolate] as PdfCosBoolean;

                if (interpolateBool != null)
                {
                    interpolate = interpolateBool.Value;
                }
                return interpolate;
            }
        }

        /// <summary>
        /// Gets the format of compressed image data.
        /// </summary>
        public PdfVisualImageFormat ImageFormat
        {
            get { return this.imageFormat; }
            internal set
            {
                this.imageFormat = value;
            }
        }

        /// <summary>
        /// Gets the image width.
        /// </summary>
        public int Width
        {
            get { return this.width; }
            internal set
            {
                this.width = value;
            }
        }

        /// <summary>
        /// Gets the image height.
        /// </summary>
        public int Height
        {
            get { return this.height; }
            internal set
            {
                this.height = value;
            }
        }

        /// <summary>
        /// Gets the image width when rendered.
        /// </summary>
        public double DisplayWidth
        {
            get { return displayWidth; }
            internal set
            {
                displayWidth = value;
            }
        }

        /// <summary>
        /// Gets the image height when rendered.
        /// </summary>
        public double DisplayHeight
        {
            get { return displayHeight; }
            internal set
            {
                displayHeight = value;
            }
        }

        /// <summary>
        /// Gets the image DPI resolution along the x-axis.
        /// </summary>
        public double DpiX
        {
            get { return dpiX; }
            internal set
            {
                dpiX = value;
            }
        }
        /// <summary>
        /// Gets the image DPI resolution along the y-axis.
        /// </summary>
        public double DpiY
        {
            get { return dpiY; }
            internal set
            {
                dpiY = value;
            }
        }

        /// <summary>
        /// Gets the image identifier.
        /// </summary>
        public string ImageID
        {
            get { return imageId; }
            internal set
            {
                imageId = value;
            }
        }

        /// <summary>
        /// Gets the image page corner points.
        /// </summary>
        public PdfPoint[] ImageCorners
        {
            get { return imageCorners; }
            internal set
            {
                imageCorners = value;

                // Display width is the distance from corner 0 to corner 1, and display height is
                // the distance from corner 0 to corner 3. For example, (0, 0), (30, 40) and corner
                // 3 at (-6, 8) give 50 by 10. The array needs at least four points, and setting
                // null throws here.
                displayWidth = Math.Sqrt((this.imageCorners[0].X - this.imageCorners[1].X) * (this.imageCorners[0].X - this.imageCorners[1].X) +
                    (this.imageCorners[0].Y - imageCorners[1].Y) * (this.imageCorners[0].Y - this.imageCorners[1].Y));

                displayHeight = Math.Sqrt(((this.imageCorners[0].X - this.imageCorners[3].X) * (this.imageCorners[0].X - this.imageCorners[3].X)) +
                    ((this.imageCorners[0].Y - this.imageCorners[3].Y) * (this.imageCorners[0].Y - this.imageCorners[3].Y)));
            }
        }

        /// <summary>
        /// Gets or sets the <see cref="PdfStream"/>.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public PdfStream ImageStream
        {
            get { return this.imageStream; }
            set { this.imageStream = value; }
        }

        /// <summary>
        /// Gets the image mask.
        /// </summary>
        public PdfVisualImage Mask
        {
            get { return this.mask; }
            internal set
            {
                this.mask = value;
            }
        }

        /// <summary>
        /// Gets the [min-r, max-r, min-g, max-g, min-b, max-b]
        /// </summary>
        public int[] ChromaKeyMask
        {
            get { return this.chromaKeyMask; }
            internal set
            {
                this.chromaKeyMask = value;
            }
        }

        /// <summary>
        /// Gets the number of bits used to represent the color components of the image.
        /// </summary>
        public int BitsPerComponent
        {
            get { return this.bitsPerComponent; }
            internal set
            {
                this.bitsPerComponent = value;
            }
        }

        /// <summary>
        /// Gets the image color space.
        /// </summary>
        public PdfColorSpace ColorSpace
        {
            get { return this.colorSpace; }
            internal set { this.colorSpace = value; }
        }

        /// <summary>
        /// Gets the image palette.
        /// </summary>
        public byte[] Palette
        {
            get { return this.palette; }
            internal set
            {
                this.palette = value;
            }
        }
        #endregion
    }
}
