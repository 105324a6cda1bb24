/*
 * Converts GDI+ bitmaps into PDF image streams and changes the opacity of existing ones. JoinLine
 * first selects a frame, then picks a path by pixel format. 32-bit formats become raw RGB plus an
 * optional alpha soft mask. 24-bit RGB is re-encoded as JPEG, 8- and 4-bit indexed bitmaps keep
 * their palette as an Indexed color space, and 1-bit images are CCITT encoded. Each path locks the
 * bitmap, copies its pixels out in one block, unlocks it, and repacks the rows without stride
 * padding. AttachEditor works on an existing image dictionary instead, and CloneStore builds a
 * gray image from palette indices.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.IO;
using System.Security;
using System.Drawing;

namespace MivaFen.Win
{
internal class EditorList {

        /// <summary>
        /// Gives an image a soft mask at the given opacity. Width and height are read from the
        /// image dictionary with a default of 0, so a dictionary without them gets an empty mask.
        /// Opacity is scaled to a byte with rounding: 0.5 gives 127.5 + 0.5 = 128, and 1.0 gives
        /// 255. The scaling assumes an opacity between 0 and 1.
        /// </summary>
        internal static void AttachEditor(PdfCosStream image, double opacity)
        {
            int width = image.ConnectFile(ProcessAttribute.JoinLine(26264), 0);
            int height = image.ConnectFile(ProcessAttribute.JoinLine(26277), 0);
            PdfCosStream softMask = image[PdfNames.SMask] as PdfCosStream;
            // With no existing mask, a new uniform one is built, holding one gray byte per pixel,
            // every byte equal to the scaled opacity.
            if (softMask == null)
            {
                PdfBlockStream maskData = new PdfBlockStream();
                for (int index = 0; index < (width * height); index++)
                {
                    maskData.WriteByte((byte)((255.0 * opacity) + 0.5));
                }

                softMask = new PdfCosStream();
                softMask[PdfNames.Width] = new PdfCosNumber((double)width);
                softMask[PdfNames.Height] = new PdfCosNumber((double)height);
                softMask[PdfNames.BitsPerComponent] = new PdfCosNumber((double)8.0);
                softMask[PdfNames.Filter] = PdfNames.FlateDecode;
                softMask[PdfNames.Subtype] = PdfNames.Image;
                softMask[PdfNames.ColorSpace] = PdfNames.DeviceGray;
                softMask.InternalStream = Filter.ReplaceEmulator(maskData);
                // Length is read back from the stream after it has been assigned, so it matches
                // the bytes actually stored rather than width times height.
                softMask[PdfNames.Length] = new PdfCosNumber((double)softMask.Stream.Length);
                image[PdfNames.SMask] = softMask;
            }
            else
            {
                PdfBlockStream maskData = softMask.DecodedStream as PdfBlockStream;
                byte alpha = (byte)((255.0 * opacity) + 0.5);
                // An existing mask keeps its shape. Each nonzero byte becomes the new alpha, and
                // zero bytes stay zero, so pixels that were fully masked out stay hidden.
                for (int index = 0; index < maskData.Length; index++)
                {
                    if (maskData.Peek() != 0)
                    {
                        maskData.WriteByte(alpha);
                    }
                    else
                    {
                        maskData.WriteByte(0);
                    }
                }

                // The rewritten bytes replace the mask body, and Length is refreshed to match
                // them.
                softMask.InternalStream = Filter.ReplaceEmulator(maskData);
                softMask[PdfNames.Length] = new PdfCosNumber((double)softMask.Stream.Length);
            }

        }

        /// <summary>
        /// Converts without any frame selection, because a frame index of 0 skips the frame search.
        /// </summary>
        internal static PdfCosStream JoinLine(Bitmap bitmap)
        {
            return JoinLine(bitmap, 0);
        }

        /// <summary>
        /// A frameIndex of 0 keeps the bitmap's current active frame. Otherwise the frame
        /// dimensions are tried in order, and the first one with more than frameIndex frames has
        /// that frame selected. If none has enough frames, the current frame is converted. The
        /// selection changes the passed bitmap itself, not a copy.
        /// </summary>
        internal static PdfCosStream JoinLine(Bitmap bitmap, int frameIndex)
        {
            PdfCosStream imageStream = null;
            Guid[] frameDimensions = bitmap.FrameDimensionsList;
            FrameDimension dimension = null;
            if ((frameDimensions != null) && (frameIndex != 0))
            {
                for (int index = 0; index < frameDimensions.Length; index++)
                {
                    dimension = new FrameDimension(frameDimensions[index]);
                    int frameCount = bitmap.GetFrameCount(dimension);
                    if (frameIndex < frameCount)
                    {
                        bitmap.SelectActiveFrame(dimension, frameIndex);
                        break;
                    }
                }
            }

            PixelFormat pixelFormat = bitmap.PixelFormat;
            switch (pixelFormat)
            {
                case PixelFormat.Format32bppRgb:
                case PixelFormat.Format32bppPArgb:
                case PixelFormat.Format32bppArgb:
                    {
                        // Only Format32bppRgb is treated as opaque. The two ARGB variants pass
                        // hasAlpha so that their fourth byte can become a soft mask.
                        imageStream = CreateRgbImage(bitmap, pixelFormat != PixelFormat.Format32bppRgb);
                        break;
                    }
                case PixelFormat.Format24bppRgb:
                    {
                        imageStream = CreateJpegImage(bitmap);
                        break;
                    }
                case PixelFormat.Format8bppIndexed:
                    {
                        imageStream = CreateIndexed8Image(bitmap);
                        break;
                    }
                case PixelFormat.Format4bppIndexed:
                    {
                        imageStream = CreateIndexed4Image(bitmap);
                        break;
                    }
                case PixelFormat.Format1bppIndexed:
                    {
                        imageStream = CreateCcittImage(bitmap);
                        break;
                    }

                // Any format not listed here, for example 16-bit or 48-bit ones, returns null, so
                // callers receive no stream for it.
                default:
                    break;
            }

            return imageStream;
        }

        /// <summary>
        /// Stores the bitmap as JPEG bytes under DCTDecode, so a PDF reader decodes the JPEG
        /// directly. The Width and Height written here come from the bitmap and must agree with the
        /// encoded JPEG.
        /// </summary>
        private static PdfCosStream CreateJpegImage(Bitmap bitmap)
        {
            int width = bitmap.Width;
            int height = bitmap.Height;
            PdfCosStream imageStream = new PdfCosStream();
            imageStream[PdfNames.Width] = new PdfCosNumber((double)width);
            imageStream[PdfNames.Height] = new PdfCosNumber((double)height);
            imageStream[PdfNames.BitsPerComponent] = new PdfCosNumber((double)8.0);
            imageStream[PdfNames.Subtype] = PdfNames.Image;
            imageStream[PdfNames.ColorSpace] = PdfNames.DeviceRGB;
            imageStream[PdfNames.Filter] = PdfNames.DCTDecode;
            PdfBlockStream jpegData = new PdfBlockStream();
            // The codec is found by matching the JPEG format GUID in the list. Quality 95 is
            // passed as the only encoder parameter.
            ImageCodecInfo[] codecs = ImageCodecInfo.GetImageDecoders();
            ImageCodecInfo jpegCodec = null;
            foreach (ImageCodecInfo codec in codecs)
            {
                if (codec.FormatID == ImageFormat.Jpeg.Guid)
                {
                    jpegCodec = codec;
                    break;
                }
            }

            EncoderParameters encoderParameters = new EncoderParameters(1);
            EncoderParameter qualityParameter = new EncoderParameter(Encoder.Quality, 95L);
            encoderParameters.Param[0] = qualityParameter;
            // Save writes the JPEG bytes into the block stream, which then becomes the image body
            // without further filtering.
            bitmap.Save(jpegData, jpegCodec, encoderParameters);
            imageStream.InternalStream = jpegData;
            return imageStream;
        }

        /// <summary>
        /// Builds an 8-bit DeviceGray image by taking one byte per pixel as a palette index. Each
        /// index is replaced by the rounded mean of that palette entry's red, green and blue.
        /// </summary>
        [SecuritySafeCritical]
        internal static PdfCosStream CloneStore(Bitmap bitmap)
        {
            int width = bitmap.Width;
            int height = bitmap.Height;
            PdfCosStream imageStream = new PdfCosStream();
            imageStream[PdfNames.Width] = new PdfCosNumber((double)width);
            imageStream[PdfNames.Height] = new PdfCosNumber((double)height);
            imageStream[PdfNames.BitsPerComponent] = new PdfCosNumber((double)8.0);
            imageStream[PdfNames.Decode] = new ActivityService(ProcessAttribute.JoinLine(26292));
            imageStream[PdfNames.Filter] = PdfNames.FlateDecode;
            imageStream[PdfNames.Subtype] = PdfNames.Image;
            imageStream[PdfNames.ColorSpace] = PdfNames.DeviceGray;
            PdfBlockStream pixelData = new PdfBlockStream();
            Rectangle bounds = new Rectangle(0, 0, width, height);
            BitmapData bitmapData = bitmap.LockBits(bounds, ImageLockMode.ReadWrite, bitmap.PixelFormat);
            // Stride is negative for bottom-up bitmaps. Its magnitude is the padded row length
            // used for every row offset below.
            int stride = (bitmapData.Stride < 0) ? -bitmapData.Stride : bitmapData.Stride;
            byte[] buffer = new byte[height * stride];
            // The whole locked area is copied into managed memory before UnlockBits, so the later
            // loops work on that copy.
            Marshal.Copy(bitmapData.Scan0, buffer, 0, buffer.Length);
            bitmap.UnlockBits(bitmapData);
            // Only the first width bytes of each row are kept, dropping the padding. For example,
            // with width 10 and stride 12, two bytes per row are skipped.
            for (int row = 0; row < height; row++)
            {
                pixelData.Write(buffer, row * stride, width);
            }

            // Rewinding is needed because writing the rows left the position at the end of the
            // data.
            pixelData.Position = 0;
            for (int index = 0; index < pixelData.Length; index++)
            {
                int paletteIndex = pixelData.Peek();
                // Example: R 200, G 100 and B 50 give 350 / 3 = 116.67, and adding 0.5 then
                // truncating gives 117.
                byte gray = (byte)((((((double)bitmap.Palette.Entries[paletteIndex].R) + ((double)bitmap.Palette.Entries[paletteIndex].G)) + ((double)bitmap.Palette.Entries[paletteIndex].B)) / ((double)3.0)) + 0.5);
                pixelData.WriteByte(gray);
            }

            imageStream.InternalStream = Filter.ReplaceEmulator(pixelData);
            return imageStream;
        }

        /// <summary>
        /// Splits 32-bit pixels into a three-byte RGB stream and, when hasAlpha is set, a parallel
        /// one-byte-per-pixel alpha stream. The two streams have the same width and height.
        /// </summary>
        [SecuritySafeCritical]
        private static PdfCosStream CreateRgbImage(Bitmap bitmap, bool hasAlpha)
        {
            int width = bitmap.Width;
            int height = bitmap.Height;
            PdfCosStream imageStream = new PdfCosStream();
            imageStream[PdfNames.Width] = new PdfCosNumber((double)width);
            imageStream[PdfNames.Height] = new PdfCosNumber((double)height);
            imageStream[PdfNames.BitsPerComponent] = new PdfCosNumber((double)8.0);
            imageStream[PdfNames.Subtype] = PdfNames.Image;
            imageStream[PdfNames.ColorSpace] = PdfNames.DeviceRGB;
            PdfBlockStream colorData = new PdfBlockStream();
            PdfBlockStream alphaData = new PdfBlockStream();
            Rectangle bounds = new Rectangle(0, 0, width, height);
            BitmapData bitmapData = bitmap.LockBits(bounds, ImageLockMode.ReadWrite, bitmap.PixelFormat);
            int stride = (bitmapData.Stride < 0) ? -bitmapData.Stride : bitmapData.Stride;
            byte[] buffer = new byte[height * stride];
            Marshal.Copy(bitmapData.Scan0, buffer, 0, buffer.Length);
            for (int row = 0; row < height; row++)
            {
                int rowOffset = row * stride;
                for (int column = 0; column < width; column++)
                {
                    // GDI+ keeps 32-bit pixels in memory in the order B, G, R, A. Offset 3 is
                    // therefore alpha, and offsets 2, 1 and 0 give the R, G, B order that
                    // DeviceRGB expects.
                    if (hasAlpha)
                    {
                        alphaData.WriteByte(buffer[rowOffset + (4 * column) + 3]);
                    }

                    colorData.WriteByte(buffer[(rowOffset + (4 * column)) + 2]);
                    colorData.WriteByte(buffer[(rowOffset + (4 * column)) + 1]);
                    colorData.WriteByte(buffer[rowOffset + (4 * column)]);
                }
            }

            bitmap.UnlockBits(bitmapData);
            imageStream[PdfNames.Filter] = PdfNames.FlateDecode;
            imageStream.InternalStream = Filter.ReplaceEmulator(colorData);
            // The soft mask is attached only if some alpha byte differs from 255, so a fully
            // opaque ARGB image gets no SMask. The rewind before the scan is needed because
            // writing left the position at the end.
            if (hasAlpha)
            {
                bool isTransparent = false;
                alphaData.Position = 0;
                for (int index = 0; index < alphaData.Length; index++)
                {
                    if (alphaData.ReadByte() != 0xff)
                    {
                        isTransparent = true;
                        break;
                    }
                }

                if (isTransparent)
                {
                    PdfCosStream softMask = new PdfCosStream();
                    softMask[PdfNames.Width] = new PdfCosNumber((double)width);
                    softMask[PdfNames.Height] = new PdfCosNumber((double)height);
                    softMask[PdfNames.BitsPerComponent] = new PdfCosNumber((double)8.0);
                    softMask[PdfNames.Filter] = PdfNames.FlateDecode;
                    softMask[PdfNames.Subtype] = PdfNames.Image;
                    softMask[PdfNames.ColorSpace] = PdfNames.DeviceGray;
                    softMask.InternalStream = Filter.ReplaceEmulator(alphaData);
                    imageStream[PdfNames.SMask] = softMask;
                }
            }

            return imageStream;
        }

        /// <summary>
        /// Writes each palette entry as an R, G, B triple into the lookup table. The first entry
        /// whose alpha is 0 is remembered as the transparent index, with -1 meaning none.
        /// </summary>
        [SecuritySafeCritical]
        private static PdfCosStream CreateIndexed8Image(Bitmap bitmap)
        {
            int transparentIndex = -1;
            PdfBlockStream paletteData = new PdfBlockStream();
            int index = 0;
            while (index < bitmap.Palette.Entries.Length)
            {
                paletteData.WriteByte(bitmap.Palette.Entries[index].R);
                paletteData.WriteByte(bitmap.Palette.Entries[index].G);
                paletteData.WriteByte(bitmap.Palette.Entries[index].B);
                if ((bitmap.Palette.Entries[index].A == 0) && (transparentIndex == -1))
                {
                    transparentIndex = index;
                }

                index++;
            }

            PdfCosStream paletteStream = new PdfCosStream();
            paletteStream.InternalStream = Filter.ReplaceEmulator(paletteData);
            paletteStream[PdfNames.Filter] = PdfNames.FlateDecode;
            PdfCosArray colorSpace = new PdfCosArray();
            colorSpace.Add(PdfNames.Indexed);
            colorSpace.Add(PdfNames.DeviceRGB);
            // The high value is the largest valid index, so a 256-entry palette gives 255.
            colorSpace.Add(new PdfCosNumber((double)(bitmap.Palette.Entries.Length - 1)));
            colorSpace.Add(paletteStream);
            int width = bitmap.Width;
            int height = bitmap.Height;
            PdfCosStream imageStream = new PdfCosStream();
            imageStream[PdfNames.Width] = new PdfCosNumber((double)width);
            imageStream[PdfNames.Height] = new PdfCosNumber((double)height);
            imageStream[PdfNames.BitsPerComponent] = new PdfCosNumber((double)8.0);
            imageStream[PdfNames.Filter] = PdfNames.FlateDecode;
            imageStream[PdfNames.Subtype] = PdfNames.Image;
            imageStream[PdfNames.ColorSpace] = colorSpace;
            // A Mask array of [i i] is a color key mask: pixels whose index equals i are not
            // painted. Only the first fully transparent entry is masked, and later transparent
            // entries are painted with their RGB values.
            if (transparentIndex != -1)
            {
                PdfCosArray mask = new PdfCosArray(new double[]
                    {
                        (double)transparentIndex, (double)transparentIndex
                    });
                imageStream[PdfNames.Mask] = mask;
            }

            PdfBlockStream pixelData = new PdfBlockStream();
            Rectangle bounds = new Rectangle(0, 0, width, height);
            BitmapData bitmapData = bitmap.LockBits(bounds, ImageLockMode.ReadWrite, bitmap.PixelFormat);
            int stride = (bitmapData.Stride < 0) ? -bitmapData.Stride : bitmapData.Stride;
            byte[] buffer = new byte[height * stride];
            Marshal.Copy(bitmapData.Scan0, buffer, 0, buffer.Length);
            bitmap.UnlockBits(bitmapData);
            for (int row = 0; row < height; row++)
            {
                // Each row contributes width bytes, one palette index per pixel.
                pixelData.Write(buffer, row * stride, width);
            }

            imageStream.InternalStream = Filter.ReplaceEmulator(pixelData);
            return imageStream;
        }

        /// <summary>
        /// Uses the same palette and color key handling as the 8-bit path, but with 4 bits per
        /// component. Here the lookup table is assigned as written, and its dictionary carries no
        /// Filter.
        /// </summary>
        [SecuritySafeCritical]
        private static PdfCosStream CreateIndexed4Image(Bitmap bitmap)
        {
            int transparentIndex = -1;
            PdfBlockStream paletteData = new PdfBlockStream();
            int index = 0;
            while (index < bitmap.Palette.Entries.Length)
            {
                paletteData.WriteByte(bitmap.Palette.Entries[index].R);
                paletteData.WriteByte(bitmap.Palette.Entries[index].G);
                paletteData.WriteByte(bitmap.Palette.Entries[index].B);
                if (bitmap.Palette.Entries[index].A == 0)
                {
                    if (transparentIndex == -1)
                    {
                        transparentIndex = index;
                    }
                }

                index++;
            }

            PdfCosStream paletteStream = new PdfCosStream();
            paletteStream.InternalStream = paletteData;
            PdfCosArray colorSpace = new PdfCosArray();
            colorSpace.Add(PdfNames.Indexed);
            colorSpace.Add(PdfNames.DeviceRGB);
            colorSpace.Add(new PdfCosNumber((double)(bitmap.Palette.Entries.Length - 1)));
            colorSpace.Add(paletteStream);
            int width = bitmap.Width;
            int height = bitmap.Height;
            PdfCosStream imageStream = new PdfCosStream();
            imageStream[PdfNames.Width] = new PdfCosNumber((double)width);
            imageStream[PdfNames.Height] = new PdfCosNumber((double)height);
            imageStream[PdfNames.BitsPerComponent] = new PdfCosNumber((double)4.0);
            imageStream[PdfNames.Filter] = PdfNames.FlateDecode;
            imageStream[PdfNames.Subtype] = PdfNames.Image;
            imageStream[PdfNames.ColorSpace] = colorSpace;
            if (transparentIndex != -1)
            {
                PdfCosArray mask = new PdfCosArray(new double[]
                    {
                        (double)transparentIndex, (double)transparentIndex
                    });
                imageStream[PdfNames.Mask] = mask;
            }

            // Two pixels share each byte, rounded up, so width 5 gives 3 bytes per row. GDI+ and
            // PDF both put the first pixel in the high nibble, so the bytes are copied unchanged.
            int rowLength = (width + 1) / 2;
            PdfBlockStream pixelData = new PdfBlockStream();
            Rectangle bounds = new Rectangle(0, 0, width, height);
            BitmapData bitmapData = bitmap.LockBits(bounds, ImageLockMode.ReadWrite, bitmap.PixelFormat);
            int stride = (bitmapData.Stride < 0) ? -bitmapData.Stride : bitmapData.Stride;
            byte[] buffer = new byte[height * stride];
            Marshal.Copy(bitmapData.Scan0, buffer, 0, buffer.Length);
            bitmap.UnlockBits(bitmapData);
            for (int row = 0; row < height; row++)
            {
                pixelData.Write(buffer, row * stride, rowLength);
            }

            imageStream.InternalStream = Filter.ReplaceEmulator(pixelData);
            return imageStream;
        }

        /// <summary>
        /// Packs 1-bit rows tightly, encodes them with CcittEncoder, and describes the result as a
        /// CCITTFaxDecode DeviceGray image.
        /// </summary>
        [SecuritySafeCritical]
        private static PdfCosStream CreateCcittImage(Bitmap bitmap)
        {
            int width = bitmap.Width;
            int height = bitmap.Height;
            // Eight pixels share each byte, rounded up, so width 10 gives 2 bytes per row. Any
            // further stride bytes in each row are dropped by the copy below.
            int rowLength = (width + 7) / 8;
            byte[] packedData = new byte[rowLength * height];
            Rectangle bounds = new Rectangle(0, 0, width, height);
            BitmapData bitmapData = bitmap.LockBits(bounds, ImageLockMode.ReadWrite, bitmap.PixelFormat);
            int stride = (bitmapData.Stride < 0) ? -bitmapData.Stride : bitmapData.Stride;
            byte[] buffer = new byte[height * stride];
            Marshal.Copy(bitmapData.Scan0, buffer, 0, buffer.Length);
            bitmap.UnlockBits(bitmapData);
            for (int row = 0; row < height; row++)
            {
                Array.Copy(buffer, row * stride, packedData, row * rowLength, rowLength);
            }

            PdfCosStream imageStream = new PdfCosStream();
            imageStream[PdfNames.Subtype] = PdfNames.Image;
            imageStream[PdfNames.Width] = new PdfCosNumber((double)width);
            imageStream[PdfNames.Height] = new PdfCosNumber((double)height);
            imageStream[PdfNames.BitsPerComponent] = new PdfCosNumber((double)1.0);
            PdfCosDictionary decodeParms = new PdfCosDictionary();
            decodeParms[PdfNames.Columns] = new PdfCosNumber((double)width);
            decodeParms[PdfNames.Rows] = new PdfCosNumber((double)height);
            // Under the PDF CCITTFaxDecode parameters, a K of -1 selects pure two-dimensional
            // Group 4 coding.
            decodeParms[PdfNames.K] = new PdfCosNumber(-1.0);
            // BlackIs1 is set only when palette entry 0 has a red value of 0; otherwise the
            // parameter is left out. Only the red channel is checked.
            if (bitmap.Palette.Entries[0].R == 0)
            {
                decodeParms[PdfNames.BlackIs1] = new PdfCosBoolean(true);
            }

            PdfCosArray decode = new PdfCosArray(new double[]
                {
                    (double)0.0, (double)1.0
                });
            imageStream[PdfNames.Decode] = decode;
            imageStream[PdfNames.Filter] = PdfNames.CCITTFaxDecode;
            imageStream[PdfNames.ColorSpace] = PdfNames.DeviceGray;
            imageStream[PdfNames.DecodeParms] = decodeParms;
            // The encoder receives the tightly packed rows with the same width and height written
            // to Columns and Rows. Those values must stay in step with what the encoder was given.
            CcittEncoder encoder = new CcittEncoder(width, height, new MemoryStream(packedData), true);
            imageStream.InternalStream = encoder.Encode();
            return imageStream;
        }
    }
}
