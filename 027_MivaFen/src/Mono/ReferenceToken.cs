/*
 * Converts GDI+ bitmaps into PDF image stream objects, and sets the opacity of an existing image's
 * soft mask. The two-argument EditComponent selects a frame and then dispatches on PixelFormat:
 * 32-bit to FormatActivity, 24-bit to ClearPlugin, 8-bit indexed to SearchTemplate, 4-bit indexed
 * to ClearBitmap and 1-bit to FindContext. Any other format yields null. Except for the JPEG path,
 * each encoder locks the bitmap, copies its pixels into a managed array, unlocks it, and writes
 * the rows without stride padding into a PdfBlockStream. OpenPackage separately turns an 8-bit
 * indexed bitmap into grayscale, and SortPane writes a uniform alpha into an image's SMask.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;

namespace MivaFen.Mono
{
    internal class ReferenceToken
    {
        /// <summary>
        /// Sets the opacity of the image dictionary activeUserData, where generatorHandle is
        /// expected to be from 0 to 1. It is scaled to a byte with rounding: 0.5 gives 127.5 + 0.5
        /// = 128, and 1.0 gives 255.5, which truncates to 255.
        /// </summary>
        internal static void SortPane(PdfCosStream activeUserData, double generatorHandle)
        {
            // Width and height come from FreeDisk under keys returned by
            // EmulatorEventArgs.EditComponent, with 0 as the second argument. If either is 0, the
            // new mask gets no pixel bytes.
            int width = activeUserData.FreeDisk(EmulatorEventArgs.EditComponent(25537), 0);
            int height = activeUserData.FreeDisk(EmulatorEventArgs.EditComponent(25550), 0);
            PdfCosStream sMaskObject = activeUserData[PdfNames.SMask] as PdfCosStream;
            // Without an existing soft mask, a new one is built with one identical alpha byte per
            // pixel, so the whole image gets the same opacity.
            if (sMaskObject == null)
            {
                PdfBlockStream bitmapStream = new PdfBlockStream();
                for (int i = 0; i < width * height; ++i)
                {
                    bitmapStream.WriteByte((byte)(generatorHandle * 255.0 + 0.5));
                }
                sMaskObject = new PdfCosStream();
                sMaskObject[PdfNames.Width] = new PdfCosNumber(width);
                sMaskObject[PdfNames.Height] = new PdfCosNumber(height);
                sMaskObject[PdfNames.BitsPerComponent] = new PdfCosNumber(8.0);
                sMaskObject[PdfNames.Filter] = PdfNames.FlateDecode;
                sMaskObject[PdfNames.Subtype] = PdfNames.Image;
                sMaskObject[PdfNames.ColorSpace] = PdfNames.DeviceGray;
                // The raw bytes go through Filter.UpdateTreeNode to match the FlateDecode filter,
                // and Length is taken from the resulting stream, not from width times height.
                sMaskObject.InternalStream = Filter.UpdateTreeNode(bitmapStream);
                sMaskObject[PdfNames.Length] = new PdfCosNumber(sMaskObject.Stream.Length);
                activeUserData[PdfNames.SMask] = sMaskObject;
            }
            else
            {
                // With an existing mask, its decoded bytes are edited in place. Each nonzero byte
                // is replaced by the new alpha and each zero byte is stepped over, so pixels that
                // were fully transparent stay transparent.
                PdfBlockStream bitmapStream = sMaskObject.DecodedStream as PdfBlockStream;
                byte alphaValue = (byte)(generatorHandle * 255.0 + 0.5);
                for (int i = 0; i < bitmapStream.Length; ++i)
                {
                    if (bitmapStream.Peek() != 0)
                    {
                        bitmapStream.WriteByte(alphaValue);
                    }
                    else
                    {
                        bitmapStream.ReadByte();
                    }
                }
                // The edited bytes are filtered again and Length is refreshed, because the
                // compressed size can change after the rewrite.
                sMaskObject.InternalStream = Filter.UpdateTreeNode(bitmapStream);
                sMaskObject[PdfNames.Length] = new PdfCosNumber(sMaskObject.Stream.Length);
            }
        }

        /// <summary>
        /// Converts the bitmap's frame 0; the overload below leaves the active frame untouched when
        /// the index is 0.
        /// </summary>
        internal static PdfCosStream EditComponent(Bitmap activeUserData)
        {
            return EditComponent(activeUserData, 0);
        }

        /// <summary>
        /// generatorHandle is a frame index. If it is nonzero, the frame dimensions are checked in
        /// order, and the frame is selected in the first dimension that has more than
        /// generatorHandle frames. If none qualifies, the current frame is converted.
        /// </summary>
        internal static PdfCosStream EditComponent(Bitmap activeUserData, int generatorHandle)
        {
            PdfCosStream imageObj = null;
            Guid[] timeSpan = activeUserData.FrameDimensionsList;
            FrameDimension fd = null;
            if (timeSpan != null)
            {
                if (generatorHandle != 0)
                {
                    for (int i = 0; i < timeSpan.Length; ++i)
                    {
                        fd = new FrameDimension(timeSpan[i]);
                        int frames = activeUserData.GetFrameCount(fd);
                        if (generatorHandle < frames)
                        {
                            int currentFrame = activeUserData.SelectActiveFrame(fd, generatorHandle);
                            break;
                        }
                    }
                }
            }

            // Only the five listed pixel formats are handled; any other format leaves imageObj
            // null, and callers receive null.
            switch (activeUserData.PixelFormat)
            {
                case PixelFormat.Format32bppRgb:
                case PixelFormat.Format32bppPArgb:
                case PixelFormat.Format32bppArgb:

                    // Format32bppRgb carries no usable alpha, so only the two ARGB formats ask
                    // FormatActivity to collect an alpha channel.
                    imageObj = FormatActivity(activeUserData, activeUserData.PixelFormat != PixelFormat.Format32bppRgb);
                    break;
                case PixelFormat.Format24bppRgb:
                    imageObj = ClearPlugin(activeUserData);
                    break;
                case PixelFormat.Format8bppIndexed:
                    imageObj = SearchTemplate(activeUserData);
                    break;
                case PixelFormat.Format4bppIndexed:
                    imageObj = ClearBitmap(activeUserData);
                    break;
                case PixelFormat.Format1bppIndexed:
                    imageObj = FindContext(activeUserData);
                    break;
            }
            return imageObj;
        }

        /// <summary>
        /// Encodes a 24-bit RGB bitmap as a JPEG at quality 95 and stores the bytes unchanged under
        /// the DCTDecode filter. The JPEG codec is found by matching ImageFormat.Jpeg's GUID among
        /// the decoder list.
        /// </summary>
        private static PdfCosStream ClearPlugin(Bitmap activeUserData)
        {
            int width = activeUserData.Width;
            int height = activeUserData.Height;
            PdfCosStream imageObj = new PdfCosStream();
            imageObj[PdfNames.Width] = new PdfCosNumber(width);
            imageObj[PdfNames.Height] = new PdfCosNumber(height);
            imageObj[PdfNames.BitsPerComponent] = new PdfCosNumber(8.0);
            imageObj[PdfNames.Subtype] = PdfNames.Image;
            imageObj[PdfNames.ColorSpace] = PdfNames.DeviceRGB;
            imageObj[PdfNames.Filter] = PdfNames.DCTDecode;
            PdfBlockStream bitmapStream = new PdfBlockStream();
            ImageCodecInfo[] decoders = ImageCodecInfo.GetImageDecoders();
            ImageCodecInfo jpgCodec = null;
            foreach (ImageCodecInfo codecInfo in decoders)
            {
                if (codecInfo.FormatID == ImageFormat.Jpeg.Guid)
                {
                    jpgCodec = codecInfo;
                    break;
                }
            }

            EncoderParameters encoderParameters = new EncoderParameters(1);
            EncoderParameter quality = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, 95L);
            encoderParameters.Param[0] = quality;

            activeUserData.Save(bitmapStream, jpgCodec, encoderParameters);
            // The JPEG output is assigned directly without Filter.UpdateTreeNode, because
            // DCTDecode data is already the encoded form.
            imageObj.InternalStream = bitmapStream;
            return imageObj;
        }

        [System.Security.SecuritySafeCritical]
        internal static PdfCosStream OpenPackage(Bitmap activeUserData)
        {
            int width = activeUserData.Width;
            int height = activeUserData.Height;
            PdfCosStream imageObj = new PdfCosStream();
            imageObj[PdfNames.Width] = new PdfCosNumber(width);
            imageObj[PdfNames.Height] = new PdfCosNumber(height);
            imageObj[PdfNames.BitsPerComponent] = new PdfCosNumber(8.0);
            imageObj[PdfNames.Decode] = new NodeLayout(EmulatorEventArgs.EditComponent(25565));
            imageObj[PdfNames.Filter] = PdfNames.FlateDecode;
            imageObj[PdfNames.Subtype] = PdfNames.Image;
            imageObj[PdfNames.ColorSpace] = PdfNames.DeviceGray;
            PdfBlockStream bitmapStream = new PdfBlockStream();
            Rectangle rect = new Rectangle(0, 0, width, height);
            BitmapData bitmapData = activeUserData.LockBits(rect, ImageLockMode.ReadWrite, activeUserData.PixelFormat);
            // Stride is negative for bottom-up bitmaps, so its absolute value is used as the row
            // length in the copied buffer.
            int stride = bitmapData.Stride < 0 ? -bitmapData.Stride : bitmapData.Stride;
            byte[] bits = new byte[height * stride];
            Marshal.Copy(bitmapData.Scan0, bits, 0, bits.Length);
            activeUserData.UnlockBits(bitmapData);

            int offset = 0;
            // Only width bytes per row are kept, which drops the padding that rounds each GDI+ row
            // up to a multiple of four bytes.
            for (int i = 0; i < height; ++i)
            {
                bitmapStream.Write(bits, offset, width);
                offset += stride;
            }

            // The stream is rewound so that the loop below can walk the bytes just written and
            // replace each index in place with its gray value.
            bitmapStream.Position = 0;

            for (int i = 0; i < bitmapStream.Length; ++i)
            {
                int paletteIndex = bitmapStream.Peek();
                // Gray is the rounded mean of R, G and B. A palette entry (10, 20, 31) gives 61 /
                // 3 = 20.33, plus 0.5 = 20.83, which truncates to 20.
                byte grayValue = (byte)((activeUserData.Palette.Entries[paletteIndex].R +
                    activeUserData.Palette.Entries[paletteIndex].G +
                    activeUserData.Palette.Entries[paletteIndex].B) / 3.0 + 0.5);
                bitmapStream.WriteByte(grayValue);
            }
            imageObj.InternalStream = Filter.UpdateTreeNode(bitmapStream);
            return imageObj;
        }

        [System.Security.SecuritySafeCritical]
        private static PdfCosStream FormatActivity(Bitmap activeUserData, bool generatorHandle)
        {
            int width = activeUserData.Width;
            int height = activeUserData.Height;
            PdfCosStream imageObj = new PdfCosStream();
            imageObj[PdfNames.Width] = new PdfCosNumber(width);
            imageObj[PdfNames.Height] = new PdfCosNumber(height);
            imageObj[PdfNames.BitsPerComponent] = new PdfCosNumber(8.0);
            imageObj[PdfNames.Subtype] = PdfNames.Image;
            imageObj[PdfNames.ColorSpace] = PdfNames.DeviceRGB;
            PdfBlockStream bitmapStream = new PdfBlockStream();
            PdfBlockStream sMaskStream = new PdfBlockStream();
            Rectangle rect = new Rectangle(0, 0, width, height);
            BitmapData bitmapData = activeUserData.LockBits(rect, ImageLockMode.ReadWrite, activeUserData.PixelFormat);
            int stride = bitmapData.Stride < 0 ? -bitmapData.Stride : bitmapData.Stride;
            byte[] bits = new byte[height * stride];
            Marshal.Copy(bitmapData.Scan0, bits, 0, bits.Length);
            // GDI+ stores 32-bit pixels in memory as B, G, R, A. Reading offsets +2, +1 and +0
            // therefore yields R, G, B order. For row 2, col 3 and stride 40, red is at 80 + 12 +
            // 2 = 94 and alpha is at 95.
            for (int row = 0; row < height; ++row)
            {
                int offset = row * stride;
                for (int col = 0; col < width; ++col)
                {
                    if (generatorHandle)
                    {
                        sMaskStream.WriteByte(bits[offset + (4 * col) + 3]);
                    }
                    bitmapStream.WriteByte(bits[offset + (4 * col) + 2]);
                    bitmapStream.WriteByte(bits[offset + (4 * col) + 1]);
                    bitmapStream.WriteByte(bits[offset + (4 * col)]);
                }
            }
            // The bits were copied before the loop, so the bitmap could be unlocked earlier; here
            // it stays locked until all rows have been read.
            activeUserData.UnlockBits(bitmapData);
            imageObj[PdfNames.Filter] = PdfNames.FlateDecode;
            imageObj.InternalStream = Filter.UpdateTreeNode(bitmapStream);
            // the alpha channel is not needed if it contains 255 bytes only
            if (generatorHandle)
            {
                bool useAlpha = false;
                sMaskStream.Position = 0;
                // The search stops at the first byte that is not 255; an image with no pixels
                // never gets an SMask.
                for (int x = 0; x < sMaskStream.Length; ++x)
                {
                    if (sMaskStream.ReadByte() != 255)
                    {
                        useAlpha = true;
                        break;
                    }
                }

                if (useAlpha)
                {
                    PdfCosStream sMaskObj = new PdfCosStream();
                    sMaskObj[PdfNames.Width] = new PdfCosNumber(width);
                    sMaskObj[PdfNames.Height] = new PdfCosNumber(height);
                    sMaskObj[PdfNames.BitsPerComponent] = new PdfCosNumber(8.0);
                    sMaskObj[PdfNames.Filter] = PdfNames.FlateDecode;
                    sMaskObj[PdfNames.Subtype] = PdfNames.Image;
                    sMaskObj[PdfNames.ColorSpace] = PdfNames.DeviceGray;
                    sMaskObj.InternalStream = Filter.UpdateTreeNode(sMaskStream);
                    imageObj[PdfNames.SMask] = sMaskObj;
                }
            }
            return imageObj;
        }

        [System.Security.SecuritySafeCritical]
        private static PdfCosStream SearchTemplate(Bitmap activeUserData)
        {
            int transparentIndex = -1;
            PdfBlockStream colorPalette = new PdfBlockStream();
            for (int i = 0; i < activeUserData.Palette.Entries.Length; ++i)
            {
                colorPalette.WriteByte(activeUserData.Palette.Entries[i].R);
                colorPalette.WriteByte(activeUserData.Palette.Entries[i].G);
                colorPalette.WriteByte(activeUserData.Palette.Entries[i].B);

                // Only the first entry with alpha 0 counts. Later transparent entries stay opaque,
                // because the Mask range [i i] covers one index.
                if ((activeUserData.Palette.Entries[i].A == 0) && transparentIndex == -1)
                {
                    transparentIndex = i;
                }
            }

            PdfCosStream colorPaletteObject = new PdfCosStream();
            colorPaletteObject.InternalStream = Filter.UpdateTreeNode(colorPalette);
            colorPaletteObject[PdfNames.Filter] = PdfNames.FlateDecode;

            PdfCosArray indexedColorSpace = new PdfCosArray();
            indexedColorSpace.Add(PdfNames.Indexed);
            indexedColorSpace.Add(PdfNames.DeviceRGB);
            // The Indexed colour space takes the highest valid index, so a 256-entry palette gives
            // 255.
            indexedColorSpace.Add(new PdfCosNumber(activeUserData.Palette.Entries.Length - 1));
            indexedColorSpace.Add(colorPaletteObject);

            int width = activeUserData.Width;
            int height = activeUserData.Height;
            PdfCosStream imageObj = new PdfCosStream();
            imageObj[PdfNames.Width] = new PdfCosNumber(width);
            imageObj[PdfNames.Height] = new PdfCosNumber(height);
            imageObj[PdfNames.BitsPerComponent] = new PdfCosNumber(8.0);
            imageObj[PdfNames.Filter] = PdfNames.FlateDecode;
            imageObj[PdfNames.Subtype] = PdfNames.Image;
            imageObj[PdfNames.ColorSpace] = indexedColorSpace;
            if (transparentIndex != -1)
            {
                PdfCosArray maskArray = new PdfCosArray(new double[] { transparentIndex, transparentIndex });
                imageObj[PdfNames.Mask] = maskArray;
            }
            PdfBlockStream bitmapStream = new PdfBlockStream();
            Rectangle rect = new Rectangle(0, 0, width, height);
            BitmapData bitmapData = activeUserData.LockBits(rect, ImageLockMode.ReadWrite, activeUserData.PixelFormat);
            int stride = bitmapData.Stride < 0 ? -bitmapData.Stride : bitmapData.Stride;
            byte[] bits = new byte[height * stride];
            Marshal.Copy(bitmapData.Scan0, bits, 0, bits.Length);
            activeUserData.UnlockBits(bitmapData);

            int offset = 0;
            for (int i = 0; i < height; ++i)
            {
                // An 8-bit index is one byte per pixel, so width bytes per row is the whole scan
                // line.
                bitmapStream.Write(bits, offset, width);
                offset += stride;
            }

            imageObj.InternalStream = Filter.UpdateTreeNode(bitmapStream);
            return imageObj;
        }

        [System.Security.SecuritySafeCritical]
        private static PdfCosStream ClearBitmap(Bitmap activeUserData)
        {
            int transparentIndex = -1;

            PdfBlockStream colorPalette = new PdfBlockStream();
            for (int i = 0; i < activeUserData.Palette.Entries.Length; ++i)
            {
                colorPalette.WriteByte(activeUserData.Palette.Entries[i].R);
                colorPalette.WriteByte(activeUserData.Palette.Entries[i].G);
                colorPalette.WriteByte(activeUserData.Palette.Entries[i].B);

                if (activeUserData.Palette.Entries[i].A == 0 &&
                    transparentIndex == -1)
                {
                    transparentIndex = i;
                }
            }
            PdfCosStream colorPaletteObject = new PdfCosStream();
            colorPaletteObject.InternalStream = colorPalette;

            PdfCosArray indexedColorSpace = new PdfCosArray();
            indexedColorSpace.Add(PdfNames.Indexed);
            indexedColorSpace.Add(PdfNames.DeviceRGB);
            indexedColorSpace.Add(new PdfCosNumber(activeUserData.Palette.Entries.Length - 1));
            indexedColorSpace.Add(colorPaletteObject);
            int width = activeUserData.Width;
            int height = activeUserData.Height;
            PdfCosStream imageObj = new PdfCosStream();
            imageObj[PdfNames.Width] = new PdfCosNumber(width);
            imageObj[PdfNames.Height] = new PdfCosNumber(height);
            imageObj[PdfNames.BitsPerComponent] = new PdfCosNumber(4.0);
            imageObj[PdfNames.Filter] = PdfNames.FlateDecode;
            imageObj[PdfNames.Subtype] = PdfNames.Image;
            imageObj[PdfNames.ColorSpace] = indexedColorSpace;
            if (transparentIndex != -1)
            {
                PdfCosArray maskArray = new PdfCosArray(new double[] { transparentIndex, transparentIndex });
                imageObj[PdfNames.Mask] = maskArray;
            }
            // Two pixels fit in each byte, so a row needs (width + 1) / 2 bytes. Width 5 gives 3
            // bytes, and the low nibble of the last byte is padding.
            int scanLineLength = (width + 1) / 2;
            PdfBlockStream bitmapStream = new PdfBlockStream();
            Rectangle rect = new Rectangle(0, 0, width, height);
            BitmapData bitmapData = activeUserData.LockBits(rect, ImageLockMode.ReadWrite, activeUserData.PixelFormat);
            int stride = bitmapData.Stride < 0 ? -bitmapData.Stride : bitmapData.Stride;
            byte[] bits = new byte[height * stride];
            Marshal.Copy(bitmapData.Scan0, bits, 0, bits.Length);
            activeUserData.UnlockBits(bitmapData);

            int offset = 0;
            for (int i = 0; i < height; ++i)
            {
                bitmapStream.Write(bits, offset, scanLineLength);
                offset += stride;
            }
            imageObj.InternalStream = Filter.UpdateTreeNode(bitmapStream);
            return imageObj;
        }

        [System.Security.SecuritySafeCritical]
        private static PdfCosStream FindContext(Bitmap activeUserData)
        {
            int width = activeUserData.Width;
            int height = activeUserData.Height;
            // Width 10 needs 2 bytes per row; the unused low bits of the last byte carry whatever
            // the source row held.
            int bScanLine = (width + 7) / 8;
            byte[] bits = new byte[bScanLine * height];
            Rectangle rect = new Rectangle(0, 0, width, height);
            BitmapData bitmapData = activeUserData.LockBits(rect, ImageLockMode.ReadWrite, activeUserData.PixelFormat);
            int srcStride = bitmapData.Stride < 0 ? -bitmapData.Stride : bitmapData.Stride;
            byte[] bitmapData0 = new byte[height * srcStride];
            Marshal.Copy(bitmapData.Scan0, bitmapData0, 0, bitmapData0.Length);
            activeUserData.UnlockBits(bitmapData);

            for (int i = 0; i < height; ++i)
            {
                // Each row is copied from its stride-aligned position to a tightly packed one,
                // because the encoder reads rows back to back.
                Array.Copy(bitmapData0, i * srcStride, bits, i * bScanLine, bScanLine);
            }

            PdfCosStream imageObj = new PdfCosStream();
            imageObj[PdfNames.Subtype] = PdfNames.Image;
            imageObj[PdfNames.Width] = new PdfCosNumber(width);
            imageObj[PdfNames.Height] = new PdfCosNumber(height);
            imageObj[PdfNames.BitsPerComponent] = new PdfCosNumber(1.0);
            PdfCosDictionary ccittDecodeParams = new PdfCosDictionary();
            ccittDecodeParams[PdfNames.Columns] = new PdfCosNumber(width);
            ccittDecodeParams[PdfNames.Rows] = new PdfCosNumber(height);
            // Under the PDF CCITTFaxDecode rules, a negative K selects pure two-dimensional Group
            // 4 coding.
            ccittDecodeParams[PdfNames.K] = new PdfCosNumber(-1.0);
            // BlackIs1 is added only when palette entry 0 has a zero red component. Otherwise the
            // decoder's default bit polarity applies.
            if (activeUserData.Palette.Entries[0].R == 0)
            {
                ccittDecodeParams[PdfNames.BlackIs1] = new PdfCosBoolean(true);
            }
            PdfCosArray decode = new PdfCosArray(new double[] { 0, 1 });
            imageObj[PdfNames.Decode] = decode;
            imageObj[PdfNames.Filter] = PdfNames.CCITTFaxDecode;
            imageObj[PdfNames.ColorSpace] = PdfNames.DeviceGray;
            imageObj[PdfNames.DecodeParms] = ccittDecodeParams;
            // The encoder reads the packed bits from a MemoryStream, and its Encode result becomes
            // the image data directly, with no Filter.UpdateTreeNode pass.
            CcittEncoder imageData = new CcittEncoder(width, height, new System.IO.MemoryStream(bits), true);
            imageObj.InternalStream = imageData.Encode();
            return imageObj;
        }
    }
}
