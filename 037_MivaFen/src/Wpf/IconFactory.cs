/*
 * Converts WPF BitmapSource images into PDF image streams (PdfCosStream) and adjusts an image's
 * soft mask. ViewDomain picks one builder per pixel format. Most builders copy pixels into a
 * row-padded buffer with CopyPixels, drop the padding, and compress the packed rows with
 * Filter.Build. The 24-bit path stores JPEG data instead and the 1-bit path stores CCITT data. The
 * 32-bit path splits colour from alpha and attaches the alpha as an SMask only when some pixel is
 * not fully opaque. OrderMemory works on an already built image stream, either creating a uniform
 * soft mask or overwriting the non-zero bytes of its existing one.
 */
namespace MivaFen.Wpf
{
    using System;
    using System.IO;
    using System.Windows.Media;
    using System.Windows.Media.Imaging;
    using MivaFen.Core;
    using MivaFen.Core.Cos;
    using MivaFen.Core.Filters;

    /// <summary>
    /// Represents a .NET BitmapSource to PdfCosStream factory.
    /// </summary>
    class IconFactory
    {
        /// <summary>
        /// optionsCollection is an opacity fraction scaled to a byte as 255 * value + 0.5 and then
        /// truncated, so 0.5 gives 128 and 1.0 gives 255.
        /// </summary>
        internal static void OrderMemory(PdfCosStream valuesEnabled, double optionsCollection)
        {
            // The two integers read here multiply to the byte count of a new mask and also become
            // that mask's Width and Height, so the mask has one byte per pixel of those
            // dimensions.
            int root = valuesEnabled.OpenPlugin(AssemblyDesigner.ViewDomain(24812), 0);
            int items = valuesEnabled.OpenPlugin(AssemblyDesigner.ViewDomain(24825), 0);

            // A missing SMask entry, or one that is not a stream, makes the cast yield null, and a
            // new uniform mask is built in its place.
            PdfCosStream valuesDirty = valuesEnabled[PdfNames.SMask] as PdfCosStream;
            if (valuesDirty == null)
            {
                PdfBlockStream fillOut = new PdfBlockStream();

                // One grey byte is written per pixel, row after row; a 3 by 2 image gets 6 equal
                // bytes.
                for (int i = 0; i < root * items; i++)
                {
                    fillOut.WriteByte((byte)(255 * optionsCollection + 0.5));
                }

                valuesDirty = new PdfCosStream();
                valuesDirty[PdfNames.Width] = new PdfCosNumber(root);
                valuesDirty[PdfNames.Height] = new PdfCosNumber(items);
                valuesDirty[PdfNames.BitsPerComponent] = new PdfCosNumber(8);
                valuesDirty[PdfNames.Filter] = PdfNames.FlateDecode;
                valuesDirty[PdfNames.Subtype] = PdfNames.Image;
                valuesDirty[PdfNames.ColorSpace] = PdfNames.DeviceGray;

                // Filter.Build compresses the bytes to match the FlateDecode filter declared
                // above, and Length is then taken from the compressed result.
                valuesDirty.InternalStream = Filter.Build(fillOut);
                valuesDirty[PdfNames.Length] = new PdfCosNumber(valuesDirty.Stream.Length);
                valuesEnabled[PdfNames.SMask] = valuesDirty;
            }
            else
            {
                // The existing mask is edited in decoded form so that each per-pixel byte can be
                // compared with zero.
                PdfStream removeSchema = valuesDirty.DecodedStream;
                byte keyBin = (byte)(255 * optionsCollection + 0.5);

                // A non-zero byte is written as keyBin and a zero byte is written back as 0, so
                // fully transparent pixels stay transparent while every other pixel takes the
                // single new opacity.
                for (int i = 0; i < removeSchema.Length; i++)
                {
                    if (removeSchema.Peek() != 0)
                    {
                        removeSchema.WriteByte(keyBin);
                    }
                    else
                    {
                        removeSchema.WriteByte(0);
                    }
                }

                // The edited bytes are recompressed, and Length is refreshed because the stored
                // size changes.
                valuesDirty.InternalStream = Filter.Build(removeSchema);
                valuesDirty[PdfNames.Length] = new PdfCosNumber(valuesDirty.Stream.Length);
            }
        }

        /// <summary>
        /// Shorthand for ViewDomain with 0 as the second argument.
        /// </summary>
        internal static PdfCosStream GetCosImage(BitmapSource image)
        {
            return ViewDomain(image, 0);
        }

        /// <summary>
        /// Returns null for any pixel format not matched below (Pbgra32 or Rgb24, for example), so
        /// callers must handle a null result.
        /// </summary>
        internal static PdfCosStream ViewDomain(BitmapSource valuesEnabled, int optionsCollection)
        {
            PdfCosStream scope = null;

            // Both 32-bit layouts store four bytes per pixel in B, G, R, A order and share one
            // path. The fourth byte is read as alpha only for Bgra32.
            if (valuesEnabled.Format.Equals(PixelFormats.Bgra32) || valuesEnabled.Format.Equals(PixelFormats.Bgr32))
            {
                scope = Get32bppArgbCosImage(valuesEnabled);
            }
            else if (valuesEnabled.Format.Equals(PixelFormats.Bgr24))
            {
                scope = Get24bppRgbCosImage(valuesEnabled);
            }
            else if (valuesEnabled.Format.Equals(PixelFormats.Gray8))
            {
                scope = Get8bppGrayCosImage(valuesEnabled);
            }
            else if (valuesEnabled.Format.Equals(PixelFormats.Indexed8))
            {
                scope = Get8bppIndexedCosImage(valuesEnabled);
            }
            else if (valuesEnabled.Format.Equals(PixelFormats.Indexed4))
            {
                scope = Get4bppIndexedCosImage(valuesEnabled);
            }
            else if (valuesEnabled.Format.Equals(PixelFormats.Indexed1))
            {
                scope = Get1bppIndexedCosImage(valuesEnabled);
            }

            return scope;
        }

        /// <summary>
        /// Grey bytes go straight into a DeviceGray image with one 8-bit sample per pixel.
        /// </summary>
        private static PdfCosStream Get8bppGrayCosImage(BitmapSource image)
        {
            int width = image.PixelWidth;
            int height = image.PixelHeight;
            PdfCosStream cosStream = new PdfCosStream();
            cosStream[PdfNames.Width] = new PdfCosNumber(width);
            cosStream[PdfNames.Height] = new PdfCosNumber(height);
            cosStream[PdfNames.BitsPerComponent] = new PdfCosNumber(8);
            cosStream[PdfNames.Filter] = PdfNames.FlateDecode;
            cosStream[PdfNames.Subtype] = PdfNames.Image;
            cosStream[PdfNames.ColorSpace] = PdfNames.DeviceGray;

            PdfBlockStream memoryStream = new PdfBlockStream();

            // The row length is rounded up to whole bytes and then to a multiple of 4, the stride
            // this code passes to CopyPixels; a 10-pixel 8-bit row takes 10 bytes, padded to 12.
            int stride = (image.PixelWidth * image.Format.BitsPerPixel + 7) / 8;
            stride = ((stride + 3) / 4) * 4;
            byte[] buffer = new byte[height * stride];
            image.CopyPixels(buffer, stride, 0);
            for (int i = 0; i < height; i++)
            {
                // Only the first width bytes of each row are kept, which drops the padding so rows
                // are packed as the Width entry implies.
                memoryStream.Write(buffer, i * stride, width);
            }

            cosStream.InternalStream = Filter.Build(memoryStream);

            return cosStream;
        }

        /// <summary>
        /// The pixels are stored as JPEG, so this path is lossy, unlike the Flate paths.
        /// </summary>
        private static PdfCosStream Get24bppRgbCosImage(BitmapSource image)
        {
            int width = image.PixelWidth;
            int height = image.PixelHeight;

            PdfCosStream cosStream = new PdfCosStream()
            {
                [PdfNames.Width] = new PdfCosNumber(width),
                [PdfNames.Height] = new PdfCosNumber(height),
                [PdfNames.BitsPerComponent] = new PdfCosNumber(8),
                [PdfNames.Subtype] = PdfNames.Image,
                [PdfNames.ColorSpace] = PdfNames.DeviceRGB,
                [PdfNames.Filter] = PdfNames.DCTDecode
            };

            PdfBlockStream memoryStream = new PdfBlockStream();
            JpegBitmapEncoder encoder = new JpegBitmapEncoder
            {
                Frames = { BitmapFrame.Create(image) }
            };
            // Save writes the complete JPEG file into the block stream, which the DCTDecode filter
            // then reads as the image data.
            encoder.Save(memoryStream);

            // No Filter.Build here, because the JPEG bytes are already in the encoded form that
            // DCTDecode expects.
            cosStream.InternalStream = memoryStream;

            return cosStream;
        }

        /// <summary>
        /// Writes width bytes per row, so the source must carry one byte per pixel; for a wider
        /// format only the leading bytes of each row would be kept.
        /// </summary>
        internal static PdfCosStream GetSoftMaskCosImage(BitmapSource image)
        {
            int width = image.PixelWidth;
            int height = image.PixelHeight;
            PdfCosStream cosStream = new PdfCosStream();
            cosStream[PdfNames.Width] = new PdfCosNumber(width);
            cosStream[PdfNames.Height] = new PdfCosNumber(height);
            cosStream[PdfNames.BitsPerComponent] = new PdfCosNumber(8);
            // Decode, taken from a value read through AssemblyDesigner.ViewDomain, sets how each
            // mask sample maps onto the 0 to 1 range.
            cosStream[PdfNames.Decode] = new QueueHelper(AssemblyDesigner.ViewDomain(24840));
            cosStream[PdfNames.Filter] = PdfNames.FlateDecode;
            cosStream[PdfNames.Subtype] = PdfNames.Image;
            cosStream[PdfNames.ColorSpace] = PdfNames.DeviceGray;

            PdfBlockStream memoryStream = new PdfBlockStream();

            int stride = (image.PixelWidth * image.Format.BitsPerPixel + 7) / 8;
            stride = ((stride + 3) / 4) * 4;
            byte[] buffer = new byte[height * stride];
            image.CopyPixels(buffer, stride, 0);
            for (int i = 0; i < height; i++)
            {
                memoryStream.Write(buffer, i * stride, width);
            }
            buffer = null;

            cosStream.InternalStream = Filter.Build(memoryStream);

            return cosStream;
        }

        /// <summary>
        /// No Filter or Length is set on the colour stream until the pixel loop has finished.
        /// </summary>
        private static PdfCosStream Get32bppArgbCosImage(BitmapSource image)
        {
            int width = image.PixelWidth;
            int height = image.PixelHeight;
            PdfCosStream cosStream = new PdfCosStream();
            cosStream[PdfNames.Width] = new PdfCosNumber(width);
            cosStream[PdfNames.Height] = new PdfCosNumber(height);
            cosStream[PdfNames.BitsPerComponent] = new PdfCosNumber(8);
            cosStream[PdfNames.Subtype] = PdfNames.Image;
            cosStream[PdfNames.ColorSpace] = PdfNames.DeviceRGB;

            PdfBlockStream colorStream = new PdfBlockStream();
            PdfBlockStream alphaStream = new PdfBlockStream();

            // Four bytes per pixel already makes each row a multiple of 4, so no extra padding
            // step is needed.
            int stride = image.PixelWidth * 4;
            int column;
            byte[] buffer = new byte[height * stride];
            image.CopyPixels(buffer, stride, 0);
            bool isBgr32 = image.Format.Equals(PixelFormats.Bgr32);
            for (int i = 0; i < height; i++)
            {
                // column is the byte offset where row i starts; on a 5-pixel-wide image the stride
                // is 20, so row 2 starts at 40 and its pixel 3 at 52.
                column = i * stride;
                for (int j = 0; j < width; j++)
                {
                    byte b = buffer[column + 4 * j + 0]; // B
                    byte g = buffer[column + 4 * j + 1]; // G
                    byte r = buffer[column + 4 * j + 2]; // R
                    // Bgr32 has no alpha, so its fourth byte is ignored and every pixel counts as
                    // opaque.
                    byte a = isBgr32 ? (byte)255 : buffer[column + 4 * j + 3]; // A
                    // Alpha gets one byte per pixel, and colour gets three bytes in R, G, B order,
                    // as DeviceRGB requires, reversing WPF's B, G, R order.
                    alphaStream.WriteByte(a);
                    colorStream.WriteByte(r);
                    colorStream.WriteByte(g);
                    colorStream.WriteByte(b);
                }
            }

            cosStream[PdfNames.Filter] = PdfNames.FlateDecode;
            cosStream.InternalStream = Filter.Build(colorStream);

            bool isNotEmpty = false;
            // The alpha stream is rewound before it is read back, and the scan stops at the first
            // byte that is not 255.
            alphaStream.Position = 0;
            for (int i = 0; i < alphaStream.Length; i++)
            {
                if (alphaStream.ReadByte() != 255)
                {
                    isNotEmpty = true;
                    break;
                }
            }

            // A fully opaque image gets no SMask at all, which covers every Bgr32 image.
            if (isNotEmpty)
            {
                PdfCosStream alphaCosStream = new PdfCosStream();
                alphaCosStream[PdfNames.Width] = new PdfCosNumber(width);
                alphaCosStream[PdfNames.Height] = new PdfCosNumber(height);
                alphaCosStream[PdfNames.BitsPerComponent] = new PdfCosNumber(8);
                alphaCosStream[PdfNames.Filter] = PdfNames.FlateDecode;
                alphaCosStream[PdfNames.Subtype] = PdfNames.Image;
                alphaCosStream[PdfNames.ColorSpace] = PdfNames.DeviceGray;
                alphaCosStream.InternalStream = Filter.Build(alphaStream);

                cosStream[PdfNames.SMask] = alphaCosStream;
            }

            return cosStream;
        }

        /// <summary>
        /// The palette becomes an Indexed colour space over DeviceRGB, and each pixel byte is a
        /// palette index.
        /// </summary>
        private static PdfCosStream Get8bppIndexedCosImage(BitmapSource image)
        {
            int index = -1;
            PdfBlockStream memoryStream = new PdfBlockStream();
            for (int i = 0; i < image.Palette.Colors.Count; i++)
            {
                memoryStream.WriteByte(image.Palette.Colors[i].R);
                memoryStream.WriteByte(image.Palette.Colors[i].G);
                memoryStream.WriteByte(image.Palette.Colors[i].B);
                // Only the first palette entry with alpha 0 is recorded; later transparent entries
                // are left out of the mask.
                if (image.Palette.Colors[i].A == 0)
                {
                    if (index == -1)
                    {
                        index = i;
                    }
                }
            }

            PdfCosStream cosStream = new PdfCosStream();
            cosStream.InternalStream = Filter.Build(memoryStream);
            cosStream[PdfNames.Filter] = PdfNames.FlateDecode;

            PdfCosArray cosArray = new PdfCosArray();
            cosArray.Add(PdfNames.Indexed);
            cosArray.Add(PdfNames.DeviceRGB);
            // This is the highest index of the palette. The lookup table holds 3 bytes
            // (R, G, B) per palette entry.
            cosArray.Add(new PdfCosNumber(image.Palette.Colors.Count - 1));
            cosArray.Add(cosStream);

            int width = image.PixelWidth;
            int height = image.PixelHeight;
            PdfCosStream resultCosStream = new PdfCosStream();
            resultCosStream[PdfNames.Width] = new PdfCosNumber(width);
            resultCosStream[PdfNames.Height] = new PdfCosNumber(height);
            resultCosStream[PdfNames.BitsPerComponent] = new PdfCosNumber(8);
            resultCosStream[PdfNames.Filter] = PdfNames.FlateDecode;
            resultCosStream[PdfNames.Subtype] = PdfNames.Image;
            resultCosStream[PdfNames.ColorSpace] = cosArray;

            if (index != -1)
            {
                // A Mask array of [index index] is a colour-key mask, so pixels whose index equals
                // the transparent entry are not painted.
                PdfCosArray maskCosArray = new PdfCosArray(new double[] { index, index });
                resultCosStream[PdfNames.Mask] = maskCosArray;
            }

            memoryStream = new PdfBlockStream();
            // Rows are padded to a multiple of 4 for CopyPixels, and width bytes per row are kept,
            // one byte per pixel.
            int stride = (image.PixelWidth * image.Format.BitsPerPixel + 7) / 8;
            stride = ((stride + 3) / 4) * 4;
            byte[] buffer = new byte[height * stride];
            image.CopyPixels(buffer, stride, 0);
            for (int i = 0; i < height; i++)
            {
                memoryStream.Write(buffer, i * stride, width);
            }
            resultCosStream.InternalStream = Filter.Build(memoryStream);

            return resultCosStream;
        }

        /// <summary>
        /// Builds the same palette and colour-key mask as the 8-bit path, but packs two pixels into
        /// each byte.
        /// </summary>
        private static PdfCosStream Get4bppIndexedCosImage(BitmapSource image)
        {
            int index = -1;
            PdfBlockStream memoryStream = new PdfBlockStream();
            for (int i = 0; i < image.Palette.Colors.Count; i++)
            {
                memoryStream.WriteByte(image.Palette.Colors[i].R);
                memoryStream.WriteByte(image.Palette.Colors[i].G);
                memoryStream.WriteByte(image.Palette.Colors[i].B);
                if (image.Palette.Colors[i].A == 0)
                {
                    if (index == -1)
                    {
                        index = i;
                    }
                }
            }

            PdfCosStream cosStream = new PdfCosStream();
            // Here the lookup table is stored without a filter, unlike the 8-bit path, which
            // compresses it.
            cosStream.InternalStream = memoryStream;
            PdfCosArray cosArray = new PdfCosArray();
            cosArray.Add(PdfNames.Indexed);
            cosArray.Add(PdfNames.DeviceRGB);
            // This is the highest index of the palette; a 4-bit palette allows up to 16 entries.
            cosArray.Add(new PdfCosNumber(image.Palette.Colors.Count - 1));
            cosArray.Add(cosStream);

            int width = image.PixelWidth;
            int height = image.PixelHeight;
            PdfCosStream resultCosStream = new PdfCosStream();
            resultCosStream[PdfNames.Width] = new PdfCosNumber(width);
            resultCosStream[PdfNames.Height] = new PdfCosNumber(height);
            // Four bits per component means each byte holds two palette indices.
            resultCosStream[PdfNames.BitsPerComponent] = new PdfCosNumber(4);
            resultCosStream[PdfNames.Filter] = PdfNames.FlateDecode;
            resultCosStream[PdfNames.Subtype] = PdfNames.Image;
            resultCosStream[PdfNames.ColorSpace] = cosArray;

            if (index != -1)
            {
                PdfCosArray maskCosArray = new PdfCosArray(new double[] { index, index });
                resultCosStream[PdfNames.Mask] = maskCosArray;
            }

            // stride is the packed byte count per row, rounding an odd width up; a 5-pixel row
            // needs 3 bytes, and its last low nibble is padding.
            int stride = (width + 1) / 2;
            memoryStream = new PdfBlockStream();
            // stre is the padded CopyPixels row length, while stride is how many bytes of each
            // padded row are copied into the output.
            int stre = (image.PixelWidth * image.Format.BitsPerPixel + 7) / 8;
            stre = ((stre + 3) / 4) * 4;
            byte[] buffer = new byte[height * stre];
            image.CopyPixels(buffer, stre, 0);
            for (int i = 0; i < height; i++)
            {
                memoryStream.Write(buffer, i * stre, stride);
            }
            resultCosStream.InternalStream = Filter.Build(memoryStream);

            return resultCosStream;
        }

        /// <summary>
        /// Packs 1-bit pixels and compresses them with CCITT fax encoding; K of -1 selects pure
        /// two-dimensional (Group 4) coding in PDF.
        /// </summary>
        private static PdfCosStream Get1bppIndexedCosImage(BitmapSource image)
        {
            int width = image.PixelWidth;
            int height = image.PixelHeight;
            // stride1 is the packed row length with no padding; a 10-pixel row needs 2 bytes.
            int stride1 = (width + 7) / 8;
            byte[] data = new byte[stride1 * height];

            int stride = (image.PixelWidth * image.Format.BitsPerPixel + 7) / 8;
            stride = ((stride + 3) / 4) * 4;
            byte[] buffer = new byte[height * stride];
            image.CopyPixels(buffer, stride, 0);
            for (int i = 0; i < height; i++)
            {
                // Each padded source row is copied into the tightly packed data array, dropping
                // the padding after stride1 bytes.
                Array.Copy(buffer, i * stride, data, i * stride1, stride1);
            }

            PdfCosStream cs = new PdfCosStream();
            cs[PdfNames.Subtype] = PdfNames.Image;
            cs[PdfNames.Width] = new PdfCosNumber(width);
            cs[PdfNames.Height] = new PdfCosNumber(height);
            cs[PdfNames.BitsPerComponent] = new PdfCosNumber(1);
            PdfCosDictionary parms = new PdfCosDictionary();
            parms[PdfNames.Columns] = new PdfCosNumber(width);
            parms[PdfNames.Rows] = new PdfCosNumber(height);
            parms[PdfNames.K] = new PdfCosNumber(-1);

            // Through ViewDomain the format is always Indexed1, so the else branch is reached only
            // by other callers.
            if (image.Format.Equals(PixelFormats.Indexed1))
            {
                // Only the red channel of palette entry 0 is tested: red 0 sets BlackIs1 to true,
                // and any other value sets it to false.
                if (image.Palette.Colors[0].R == 0)
                {
                    parms[PdfNames.BlackIs1] = new PdfCosBoolean(true);
                }
                else
                {
                    parms[PdfNames.BlackIs1] = new PdfCosBoolean(false);
                }
            }
            else
            {
                parms[PdfNames.BlackIs1] = new PdfCosBoolean(false);
            }
            cs[PdfNames.Decode] = new PdfCosArray(new double[] { 0d, 1d });
            cs[PdfNames.Filter] = PdfNames.CCITTFaxDecode;
            cs[PdfNames.ColorSpace] = PdfNames.DeviceGray;
            cs[PdfNames.DecodeParms] = parms;

            // The encoder reads the packed rows from a MemoryStream over data, using the same
            // width and height recorded in the dictionary.
            CcittEncoder encoder = new CcittEncoder(width, height, new MemoryStream(data), true);
            cs.InternalStream = encoder.Encode();

            return cs;
        }
    }
}
