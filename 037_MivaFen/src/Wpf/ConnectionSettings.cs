/*
 * Turns WPF bitmaps into PDF image stream objects, and sets the opacity of the soft mask on an
 * existing image stream. OrderProcess picks a converter by pixel format. Each converter copies
 * pixels out with CopyPixels, strips the row padding, fills the image dictionary with size, bits
 * per component, color space and filter, and attaches the encoded data. Data declared FlateDecode
 * passes through Filter.InsertXmlFile, 24-bit images are JPEG-encoded, and 1-bit images are
 * CCITT-encoded. Transparency becomes a separate DeviceGray SMask for 32-bit images and a
 * color-key Mask for indexed ones, and every method except the empty constructor is static and
 * keeps no state between calls.
 */
using System;
using System.IO;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
namespace MivaFen.Wpf
{
    internal class ConnectionSettings
    
    {
        public ConnectionSettings()
        {
        }

        /// <summary>
        /// Applies a uniform opacity to an image stream. When the image has no SMask, a new mask is
        /// built with every pixel set to the opacity byte. When an SMask exists, its decoded bytes
        /// are rewritten in place and then re-encoded.
        /// </summary>
        internal static void FreeVector(PdfCosStream imageObject, double opacity)
        {
            // The two integers read here size the new mask, which gets width * height bytes at one
            // byte per pixel, so they must match the image's pixel grid.
            int width = imageObject.HideForm(GroupAttribute.OrderProcess(24403), 0);
            int height = imageObject.HideForm(GroupAttribute.OrderProcess(24416), 0);
            PdfCosStream softMask = imageObject[PdfNames.SMask] as PdfCosStream;
            if (softMask == null)
            {
                PdfBlockStream maskData = new PdfBlockStream();
                int i = 0;
                while (i < width * height)
                {
                    // Rounds opacity to the nearest byte: 0.5 gives 255 * 0.5 + 0.5 = 128, and 1.0
                    // gives 255.5, which the cast truncates to 255.
                    maskData.WriteByte((byte)(255d * opacity + 0.5));
                    i++;
                }
                softMask = new PdfCosStream();
                softMask[PdfNames.Width] = new PdfCosNumber(width);
                softMask[PdfNames.Height] = new PdfCosNumber(height);
                softMask[PdfNames.BitsPerComponent] = new PdfCosNumber(8);
                softMask[PdfNames.Filter] = PdfNames.FlateDecode;
                softMask[PdfNames.Subtype] = PdfNames.Image;
                softMask[PdfNames.ColorSpace] = PdfNames.DeviceGray;
                // The mask dictionary declares FlateDecode, so the raw bytes pass through
                // Filter.InsertXmlFile before they become the stream.
                softMask.InternalStream = Filter.InsertXmlFile(maskData);
                // Length is set only after the encoded stream exists, because it records the size
                // of the encoded data and not the width * height raw bytes.
                softMask[PdfNames.Length] = new PdfCosNumber(softMask.Stream.Length);
                // The mask is attached to the image only once it is complete, so the early return
                // leaves the image with a finished mask.
                imageObject[PdfNames.SMask] = softMask;
                return;
            }
            // Works on the decoded bytes, because the stored mask stream is still Flate-encoded
            // and its bytes are not per-pixel alpha values.
            PdfStream decodedMask = softMask.DecodedStream;
            byte alpha = (byte)(255d * opacity + 0.5);
            int j = 0;
            // The loop reads each byte with Peek and writes one byte back per step. Any nonzero
            // alpha becomes the single opacity value and zero stays zero, so a mask with levels 0,
            // 64 and 255 at opacity 0.5 ends up as 0, 128 and 128. Fully transparent pixels stay
            // hidden and all other levels collapse to one.
            while (j < decodedMask.Length)
            {
                if (decodedMask.Peek() != 0)
                {
                    decodedMask.WriteByte(alpha);
                }
                else
                {
                    decodedMask.WriteByte(0);
                }
                j++;
            }
            // The rewritten mask is re-encoded and Length is refreshed, because the encoded size
            // usually differs from the old one.
            softMask.InternalStream = Filter.InsertXmlFile(decodedMask);
            softMask[PdfNames.Length] = new PdfCosNumber(softMask.Stream.Length);
        }

        /// <summary>
        /// Converts with options 0. Like OrderProcess, it returns null for pixel formats that have
        /// no converter.
        /// </summary>
        internal static PdfCosStream GetImageObject(BitmapSource image)
        {
            return OrderProcess(image, 0);
        }

        /// <summary>
        /// Dispatches on pixel format; any format not listed here yields null, so callers must
        /// handle a null result. Bgr32 goes through the alpha path, where its padding byte is
        /// replaced by opaque alpha.
        /// </summary>
        internal static PdfCosStream OrderProcess(BitmapSource image, int options)
        {
            PdfCosStream imageObject = null;
            PixelFormat format = image.Format;
            if (format.Equals(PixelFormats.Bgra32))
            {
                imageObject = Get32bppArgbImageObject(image);
            }
            else
            {
                format = image.Format;
                if (format.Equals(PixelFormats.Bgr32))
                {
                    imageObject = Get32bppArgbImageObject(image);
                }
                else
                {
                    format = image.Format;
                    if (format.Equals(PixelFormats.Bgr24))
                    {
                        imageObject = Get24bppRgbImageObject(image);
                    }
                    else
                    {
                        format = image.Format;
                        if (format.Equals(PixelFormats.Gray8))
                        {
                            imageObject = Get8bppGrayImageObject(image);
                        }
                        else
                        {
                            format = image.Format;
                            if (format.Equals(PixelFormats.Indexed8))
                            {
                                imageObject = Get8bppIndexedImageObject(image);
                            }
                            else
                            {
                                format = image.Format;
                                if (format.Equals(PixelFormats.Indexed4))
                                {
                                    imageObject = Get4bppIndexedImageObject(image);
                                }
                                else
                                {
                                    format = image.Format;
                                    if (format.Equals(PixelFormats.Indexed1))
                                    {
                                        imageObject = Get1bppIndexedImageObject(image);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return imageObject;
        }

        private static PdfCosStream Get8bppGrayImageObject(BitmapSource image)
        {
            int width = image.PixelWidth;
            int height = image.PixelHeight;
            PdfCosStream imageObject = new PdfCosStream();
            imageObject[PdfNames.Width] = new PdfCosNumber(width);
            imageObject[PdfNames.Height] = new PdfCosNumber(height);
            imageObject[PdfNames.BitsPerComponent] = new PdfCosNumber(8);
            imageObject[PdfNames.Filter] = PdfNames.FlateDecode;
            imageObject[PdfNames.Subtype] = PdfNames.Image;
            imageObject[PdfNames.ColorSpace] = PdfNames.DeviceGray;
            PdfBlockStream imageData = new PdfBlockStream();
            int pixelWidth = image.PixelWidth;
            PixelFormat format = image.Format;
            // Recomputes the padded row size that CopyPixels is given. For a width of 10 at 8
            // bits, (80 + 7) / 8 = 10 bytes, and rounding up to a multiple of 4 gives 12.
            int stride = (pixelWidth * format.BitsPerPixel + 7) / 8;
            stride = (stride + 3) / 4 * 4;
            byte[] pixels = new byte[height * stride];
            // The pixel buffer holds height rows of stride bytes each. A stride smaller than one
            // row of pixels would make CopyPixels fail.
            image.CopyPixels(pixels, stride, 0);
            int row = 0;
            while (row < height)
            {
                // Copies only the first width bytes of each padded row, one byte per gray pixel,
                // so the PDF data has no row padding. With a stride of 12, bytes 10 and 11 of
                // every row are dropped.
                imageData.Write(pixels, row * stride, width);
                row++;
            }
            imageObject.InternalStream = Filter.InsertXmlFile(imageData);
            return imageObject;
        }

        /// <summary>
        /// Encodes the bitmap as JPEG and marks it DCTDecode, so this path is lossy. The encoder
        /// output is stored directly, without Filter.InsertXmlFile.
        /// </summary>
        private static PdfCosStream Get24bppRgbImageObject(BitmapSource image)
        {
            int width = image.PixelWidth;
            int height = image.PixelHeight;
            PdfCosStream imageObject = new PdfCosStream();
            imageObject[PdfNames.Width] = new PdfCosNumber(width);
            imageObject[PdfNames.Height] = new PdfCosNumber(height);
            imageObject[PdfNames.BitsPerComponent] = new PdfCosNumber(8);
            imageObject[PdfNames.Subtype] = PdfNames.Image;
            imageObject[PdfNames.ColorSpace] = PdfNames.DeviceRGB;
            imageObject[PdfNames.Filter] = PdfNames.DCTDecode;
            PdfBlockStream imageData = new PdfBlockStream();
            JpegBitmapEncoder encoder = new JpegBitmapEncoder();
            encoder.Frames.Add(BitmapFrame.Create(image));
            encoder.Save(imageData);
            imageObject.InternalStream = imageData;
            return imageObject;
        }

        /// <summary>
        /// Builds an 8-bit DeviceGray image from the bitmap, with an explicit Decode array. It
        /// takes the first width bytes of each padded row as one byte per pixel, so the source must
        /// hold one byte per pixel for the rows to line up.
        /// </summary>
        internal static PdfCosStream GetSoftMaskImageObject(BitmapSource image)
        {
            int width = image.PixelWidth;
            int height = image.PixelHeight;
            PdfCosStream imageObject = new PdfCosStream();
            imageObject[PdfNames.Width] = new PdfCosNumber(width);
            imageObject[PdfNames.Height] = new PdfCosNumber(height);
            imageObject[PdfNames.BitsPerComponent] = new PdfCosNumber(8);
            imageObject[PdfNames.Decode] = new DomainConverter(GroupAttribute.OrderProcess(24431));
            imageObject[PdfNames.Filter] = PdfNames.FlateDecode;
            imageObject[PdfNames.Subtype] = PdfNames.Image;
            imageObject[PdfNames.ColorSpace] = PdfNames.DeviceGray;
            PdfBlockStream imageData = new PdfBlockStream();
            int pixelWidth = image.PixelWidth;
            PixelFormat format = image.Format;
            int stride = (pixelWidth * format.BitsPerPixel + 7) / 8;
            stride = (stride + 3) / 4 * 4;
            byte[] pixels = new byte[height * stride];
            image.CopyPixels(pixels, stride, 0);
            int row = 0;
            while (row < height)
            {
                imageData.Write(pixels, row * stride, width);
                row++;
            }
            pixels = null;
            imageObject.InternalStream = Filter.InsertXmlFile(imageData);
            return imageObject;
        }

        /// <summary>
        /// Splits 4-byte pixels into a 3-byte RGB stream and a separate alpha stream. An SMask is
        /// attached only when some alpha byte is below 255.
        /// </summary>
        private static PdfCosStream Get32bppArgbImageObject(BitmapSource image)
        {
            int width = image.PixelWidth;
            int height = image.PixelHeight;
            PdfCosStream imageObject = new PdfCosStream();
            imageObject[PdfNames.Width] = new PdfCosNumber(width);
            imageObject[PdfNames.Height] = new PdfCosNumber(height);
            imageObject[PdfNames.BitsPerComponent] = new PdfCosNumber(8);
            imageObject[PdfNames.Subtype] = PdfNames.Image;
            imageObject[PdfNames.ColorSpace] = PdfNames.DeviceRGB;
            PdfBlockStream colorData = new PdfBlockStream();
            PdfBlockStream alphaData = new PdfBlockStream();
            // Needs no padding rounding: 4 bytes per pixel always makes width * 4 a multiple of 4.
            int stride = image.PixelWidth * 4;
            byte[] pixels = new byte[height * stride];
            image.CopyPixels(pixels, stride, 0);
            bool isBgr32 = image.Format.Equals(PixelFormats.Bgr32);
            int row = 0;
            while (row < height)
            {
                int rowOffset = row * stride;
                int column = 0;
                while (column < width)
                {
                    // In memory a pixel is stored as B, G, R, A, so alpha is at offset 3. For
                    // Bgr32 that fourth byte is padding, so it is replaced by 255 (opaque).
                    alphaData.WriteByte(isBgr32 ? (byte)255 : pixels[rowOffset + 4 * column + 3]);
                    // The bytes are written in the order R (offset 2), G (offset 1), B (offset 0),
                    // because DeviceRGB expects red first.
                    colorData.WriteByte(pixels[rowOffset + 4 * column + 2]);
                    colorData.WriteByte(pixels[rowOffset + 4 * column + 1]);
                    colorData.WriteByte(pixels[rowOffset + 4 * column]);
                    column++;
                }
                row++;
            }
            imageObject[PdfNames.Filter] = PdfNames.FlateDecode;
            imageObject.InternalStream = Filter.InsertXmlFile(colorData);
            // The writes left the alpha stream positioned at its end. It is rewound so that
            // ReadByte scans from the first pixel.
            alphaData.Position = 0L;
            bool hasTransparency = false;
            int index = 0;
            // Stops at the first alpha byte that is not 255. For a 2x1 image with alphas 255 and
            // 128, the scan stops at index 1 and a mask is built. A fully opaque image, including
            // every Bgr32 image, gets no SMask, and its alpha data is discarded.
            while (index < alphaData.Length)
            {
                if (alphaData.ReadByte() != 255)
                {
                    hasTransparency = true;
                    break;
                }
                index++;
            }
            if (hasTransparency)
            {
                PdfCosStream softMask = new PdfCosStream();
                softMask[PdfNames.Width] = new PdfCosNumber(width);
                softMask[PdfNames.Height] = new PdfCosNumber(height);
                softMask[PdfNames.BitsPerComponent] = new PdfCosNumber(8);
                softMask[PdfNames.Filter] = PdfNames.FlateDecode;
                softMask[PdfNames.Subtype] = PdfNames.Image;
                softMask[PdfNames.ColorSpace] = PdfNames.DeviceGray;
                // The alpha stream, which the scan has already read, is passed whole to
                // Filter.InsertXmlFile as the mask data. It has width * height bytes, matching the
                // mask's declared size.
                softMask.InternalStream = Filter.InsertXmlFile(alphaData);
                imageObject[PdfNames.SMask] = softMask;
            }
            return imageObject;
        }

        /// <summary>
        /// Builds an Indexed DeviceRGB color space from the palette and stores the 8-bit indices as
        /// the pixel data. The first fully transparent palette entry becomes a color-key Mask.
        /// </summary>
        private static PdfCosStream Get8bppIndexedImageObject(BitmapSource image)
        {
            int transparentIndex = -1;
            PdfBlockStream palette = new PdfBlockStream();
            int colorIndex = 0;
            while (colorIndex < image.Palette.Colors.Count)
            {
                // Each palette entry adds 3 bytes in R, G, B order, so the lookup table is 3 *
                // Colors.Count bytes long. The alpha channel is not stored.
                palette.WriteByte(image.Palette.Colors[colorIndex].R);
                palette.WriteByte(image.Palette.Colors[colorIndex].G);
                palette.WriteByte(image.Palette.Colors[colorIndex].B);
                // Only the first entry with alpha 0 is kept: for palette alphas 255, 0, 0,
                // transparentIndex becomes 1, and index 2 is painted opaque.
                if (image.Palette.Colors[colorIndex].A == 0 && transparentIndex == -1)
                {
                    transparentIndex = colorIndex;
                }
                colorIndex++;
            }
            PdfCosStream paletteObject = new PdfCosStream();
            paletteObject.InternalStream = Filter.InsertXmlFile(palette);
            // The lookup table is Flate-encoded by Filter.InsertXmlFile, and its Filter entry is
            // set to match.
            paletteObject[PdfNames.Filter] = PdfNames.FlateDecode;
            PdfCosArray colorSpace = new PdfCosArray();
            colorSpace.Add(PdfNames.Indexed);
            colorSpace.Add(PdfNames.DeviceRGB);
            // The highest index is fixed at 255, whatever the number of colors the palette
            // actually holds.
            colorSpace.Add(new PdfCosNumber(255));
            colorSpace.Add(paletteObject);
            int width = image.PixelWidth;
            int height = image.PixelHeight;
            PdfCosStream imageObject = new PdfCosStream();
            imageObject[PdfNames.Width] = new PdfCosNumber(width);
            imageObject[PdfNames.Height] = new PdfCosNumber(height);
            imageObject[PdfNames.BitsPerComponent] = new PdfCosNumber(8);
            imageObject[PdfNames.Filter] = PdfNames.FlateDecode;
            imageObject[PdfNames.Subtype] = PdfNames.Image;
            imageObject[PdfNames.ColorSpace] = colorSpace;
            if (transparentIndex != -1)
            {
                // A color-key mask with the range [i, i]: pixels whose index equals i are not
                // painted, and all others are.
                PdfCosArray mask = new PdfCosArray(new double[] { transparentIndex, transparentIndex });
                imageObject[PdfNames.Mask] = mask;
            }
            PdfBlockStream imageData = new PdfBlockStream();
            int pixelWidth = image.PixelWidth;
            PixelFormat format = image.Format;
            // Computes the padded stride as in the gray path. For a width of 10 this is 12, and
            // the first 10 bytes of each row are the indices.
            int stride = (pixelWidth * format.BitsPerPixel + 7) / 8;
            stride = (stride + 3) / 4 * 4;
            byte[] pixels = new byte[height * stride];
            image.CopyPixels(pixels, stride, 0);
            int row = 0;
            while (row < height)
            {
                imageData.Write(pixels, row * stride, width);
                row++;
            }
            imageObject.InternalStream = Filter.InsertXmlFile(imageData);
            return imageObject;
        }

        /// <summary>
        /// Works like the 8-bit indexed path, but for pixels packed two per byte and with a highest
        /// index of 15.
        /// </summary>
        private static PdfCosStream Get4bppIndexedImageObject(BitmapSource image)
        {
            int transparentIndex = -1;
            PdfBlockStream palette = new PdfBlockStream();
            int colorIndex = 0;
            while (colorIndex < image.Palette.Colors.Count)
            {
                palette.WriteByte(image.Palette.Colors[colorIndex].R);
                palette.WriteByte(image.Palette.Colors[colorIndex].G);
                palette.WriteByte(image.Palette.Colors[colorIndex].B);
                if (image.Palette.Colors[colorIndex].A == 0 && transparentIndex == -1)
                {
                    transparentIndex = colorIndex;
                }
                colorIndex++;
            }
            PdfCosStream paletteObject = new PdfCosStream();
            // Unlike the 8-bit path, the lookup table is stored raw, without Filter.InsertXmlFile
            // and without a Filter entry.
            paletteObject.InternalStream = palette;
            PdfCosArray colorSpace = new PdfCosArray();
            colorSpace.Add(PdfNames.Indexed);
            colorSpace.Add(PdfNames.DeviceRGB);
            colorSpace.Add(new PdfCosNumber(15));
            colorSpace.Add(paletteObject);
            int width = image.PixelWidth;
            int height = image.PixelHeight;
            PdfCosStream imageObject = new PdfCosStream();
            imageObject[PdfNames.Width] = new PdfCosNumber(width);
            imageObject[PdfNames.Height] = new PdfCosNumber(height);
            imageObject[PdfNames.BitsPerComponent] = new PdfCosNumber(4);
            imageObject[PdfNames.Filter] = PdfNames.FlateDecode;
            imageObject[PdfNames.Subtype] = PdfNames.Image;
            imageObject[PdfNames.ColorSpace] = colorSpace;
            if (transparentIndex != -1)
            {
                PdfCosArray mask = new PdfCosArray(new double[] { transparentIndex, transparentIndex });
                imageObject[PdfNames.Mask] = mask;
            }
            // At two pixels per byte, a row of width 5 needs (5 + 1) / 2 = 3 bytes. The low half
            // of the last byte is then padding, while the stride pads the row further to 4 bytes.
            int rowLength = (width + 1) / 2;
            PdfBlockStream imageData = new PdfBlockStream();
            int pixelWidth = image.PixelWidth;
            PixelFormat format = image.Format;
            int stride = (pixelWidth * format.BitsPerPixel + 7) / 8;
            stride = (stride + 3) / 4 * 4;
            byte[] pixels = new byte[height * stride];
            image.CopyPixels(pixels, stride, 0);
            int row = 0;
            while (row < height)
            {
                // Copies rowLength bytes per row instead of width, because the data keeps its
                // 4-bit packing.
                imageData.Write(pixels, row * stride, rowLength);
                row++;
            }
            imageObject.InternalStream = Filter.InsertXmlFile(imageData);
            return imageObject;
        }

        /// <summary>
        /// Packs 1-bit rows tightly and encodes them with the CCITT encoder. The decode parameters
        /// describe the same width, height and bit sense.
        /// </summary>
        private static PdfCosStream Get1bppIndexedImageObject(BitmapSource image)
        {
            int width = image.PixelWidth;
            int height = image.PixelHeight;
            // One row of width 10 takes (10 + 7) / 8 = 2 bytes. Its stride pads that to 4, so 2
            // padding bytes per row are dropped in the copy below.
            int rowLength = (width + 7) / 8;
            byte[] bitmapData = new byte[rowLength * height];
            int pixelWidth = image.PixelWidth;
            PixelFormat format = image.Format;
            int stride = (pixelWidth * format.BitsPerPixel + 7) / 8;
            stride = (stride + 3) / 4 * 4;
            byte[] pixels = new byte[height * stride];
            image.CopyPixels(pixels, stride, 0);
            int row = 0;
            while (row < height)
            {
                // Builds an unpadded buffer of rowLength * height bytes, so the encoder sees
                // consecutive rows with no gaps.
                Array.Copy(pixels, row * stride, bitmapData, row * rowLength, rowLength);
                row++;
            }
            PdfCosStream imageObject = new PdfCosStream();
            imageObject[PdfNames.Subtype] = PdfNames.Image;
            imageObject[PdfNames.Width] = new PdfCosNumber(width);
            imageObject[PdfNames.Height] = new PdfCosNumber(height);
            imageObject[PdfNames.BitsPerComponent] = new PdfCosNumber(1);
            PdfCosDictionary decodeParams = new PdfCosDictionary();
            decodeParams[PdfNames.Columns] = new PdfCosNumber(width);
            decodeParams[PdfNames.Rows] = new PdfCosNumber(height);
            // K = -1 selects pure two-dimensional (Group 4) CCITT coding in the PDF decode
            // parameters. This value must agree with how CcittEncoder encodes the data.
            decodeParams[PdfNames.K] = new PdfCosNumber(-1);
            // Only the red component of palette entry 0 is checked: if it is 0, BlackIs1 is true,
            // and otherwise it is false.
            if (image.Format.Equals(PixelFormats.Indexed1) && image.Palette.Colors[0].R == 0)
            {
                decodeParams[PdfNames.BlackIs1] = new PdfCosBoolean(true);
            }
            else
            {
                decodeParams[PdfNames.BlackIs1] = new PdfCosBoolean(false);
            }
            // An explicit Decode array of 0 and 1 maps sample values straight onto the DeviceGray
            // range, with no inversion.
            PdfCosArray decode = new PdfCosArray(new double[2]
			                                       	{
			                                       		0,
			                                       		1
			                                       	});
            imageObject[PdfNames.Decode] = decode;
            imageObject[PdfNames.Filter] = PdfNames.CCITTFaxDecode;
            imageObject[PdfNames.ColorSpace] = PdfNames.DeviceGray;
            imageObject[PdfNames.DecodeParms] = decodeParams;
            // The encoder gets the packed buffer and the same width and height that are written
            // into DecodeParms. Its output becomes the stream as is.
            CcittEncoder encoder = new CcittEncoder(width, height, new MemoryStream(bitmapData), true);
            imageObject.InternalStream = encoder.Encode();
            return imageObject;
        }
    }
}
