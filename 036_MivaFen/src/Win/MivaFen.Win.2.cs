/*
 * Turns GDI+ bitmaps into PDF image stream objects and gives alpha opacity to existing PDF images.
 * PageDesigner.ConnectActivity picks a frame and then dispatches on pixel format. Each converter
 * locks the bitmap, copies its rows into a managed buffer and unlocks it. It then writes the pixel
 * data, compressed by Filter.FindComponent or a CCITT encoder, into a PdfCosStream whose
 * dictionary describes width, height, bit depth, colour space and filter. ProcessSerializer holds
 * small numeric helpers: a rounded byte multiply, linear interpolation and a point bounding box.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Graphics;
using MivaFen.IO;
using MivaFen.Resources;
using MivaFen.Resources.ColorManagement;
using MivaFen.Resources.Fonts;
using MivaFen.Resources.Fonts.Emb;
using MivaFen.Resources.Fonts.Type0;
using MivaFen.Resources.Patterns;
using MivaFen.Resources.Shadings;
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Resources;
using System.Runtime.InteropServices;
using System.Security;
using System.Text;

#region WIN: MivaFen.Win.PageDesigner.
namespace MivaFen.Win
{
    /// <summary>
    /// Static helpers that build or change PdfCosStream image objects. None of them keeps state
    /// between calls.
    /// </summary>
    internal class PageDesigner
    {
        /// <summary>
        /// Sets every visible pixel of an image's soft mask to the given opacity. The opacity is
        /// scaled to a byte with rounding, so 0.5 gives (byte)(128.0) = 128. Width and height are
        /// read with keys obtained from ActivatorEditor.ConnectActivity, and default to 0 when
        /// absent.
        /// </summary>
        static internal void InsertMethod(PdfCosStream image, double opacity)
        {
            int width = image.SplitCommand(ActivatorEditor.ConnectActivity(26264), 0);
            int height = image.SplitCommand(ActivatorEditor.ConnectActivity(26277), 0);
            PdfCosStream softMask = image[PdfNames.SMask] as PdfCosStream;
            // With no soft mask, a uniform DeviceGray mask of width*height bytes is built, so the
            // whole image takes the given opacity.
            if (softMask == null)
            {
                PdfBlockStream maskData = new PdfBlockStream();
                for (int index = 0; index < width * height; index++)
                    maskData.WriteByte((byte)(255 * opacity + 0.5));
                softMask = new PdfCosStream();
                softMask[PdfNames.Width] = new PdfCosNumber(width);
                softMask[PdfNames.Height] = new PdfCosNumber(height);
                softMask[PdfNames.BitsPerComponent] = new PdfCosNumber(8);
                softMask[PdfNames.Filter] = PdfNames.FlateDecode;
                softMask[PdfNames.Subtype] = PdfNames.Image;
                softMask[PdfNames.ColorSpace] = PdfNames.DeviceGray;
                // The mask data is compressed before it is stored, which matches the FlateDecode
                // filter declared just above. Length is then taken from the compressed stream.
                softMask.InternalStream = Filter.FindComponent(maskData);
                softMask[PdfNames.Length] = new PdfCosNumber(softMask.Stream.Length);
                image[PdfNames.SMask] = softMask;
                return;
            }
            // With an existing mask, the decoded bytes are changed in place. Peek reads the
            // current byte, WriteByte overwrites it and advances, and fully transparent (zero)
            // bytes are skipped by moving Position by one.
            PdfBlockStream decodedMask = softMask.DecodedStream as PdfBlockStream;
            byte alpha = (byte)(255 * opacity + 0.5);
            for (int i = 0; i < decodedMask.Length; i++)
                if (decodedMask.Peek() != 0)
                    decodedMask.WriteByte(alpha);
                else
                    decodedMask.Position++;
            // The changed mask is compressed again, and Length is refreshed so that the dictionary
            // agrees with the new stream.
            softMask.InternalStream = Filter.FindComponent(decodedMask);
            softMask[PdfNames.Length] = new PdfCosNumber(softMask.Stream.Length);
        }
        /// <summary>
        /// Converts the bitmap's current frame, with no frame selection.
        /// </summary>
        static internal PdfCosStream ConnectActivity(Bitmap bitmap)
        {
            return ConnectActivity(bitmap, 0);
        }
        /// <summary>
        /// Selects the requested frame and converts it according to its pixel format. Any format
        /// not listed in the switch returns null.
        /// </summary>
        static internal PdfCosStream ConnectActivity(Bitmap bitmap, int frameIndex)
        {
            MivaFen.Core.Cos.PdfCosStream image = null;
            Guid[] dimensions = bitmap.FrameDimensionsList;
            FrameDimension dimension = null;
            if (dimensions != null)
            {
                // Frame 0 leaves the active frame as it is. For other indexes, the first frame
                // dimension with more than frameIndex frames is selected. If no dimension has that
                // many frames, the current frame is used.
                if (frameIndex != 0)
                {
                    for (int index = 0; index < dimensions.Length; index++)
                    {
                        dimension = new FrameDimension(dimensions[index]);
                        int frameCount = bitmap.GetFrameCount(dimension);
                        if (frameIndex < frameCount)
                        {
                            bitmap.SelectActiveFrame(dimension, frameIndex);
                            break;
                        }
                    }
                }
            }
            switch (bitmap.PixelFormat)
            {
                // All three 32-bit formats share one converter. Only the two ARGB variants have
                // their alpha byte read for a possible soft mask.
                case PixelFormat.Format32bppRgb: image = SelectSolution(bitmap, false); break;
                case PixelFormat.Format32bppPArgb: image = SelectSolution(bitmap, true); break;
                case PixelFormat.Format32bppArgb: image = SelectSolution(bitmap, true); break;
                case PixelFormat.Format24bppRgb: image = RegisterClient(bitmap); break;
                case PixelFormat.Format8bppIndexed: image = DisconnectMemory(bitmap); break;
                case PixelFormat.Format4bppIndexed: image = GenerateToolbar(bitmap); break;
                case PixelFormat.Format1bppIndexed: image = FindTemplate(bitmap); break;
            }
            return image;
        }
        /// <summary>
        /// Encodes a 24-bit RGB bitmap as JPEG at quality 95 and stores the JPEG bytes unchanged,
        /// under the DCTDecode filter, as the image data.
        /// </summary>
        static private PdfCosStream RegisterClient(Bitmap bitmap)
        {
            int width = bitmap.Width;
            int height = bitmap.Height;
            PdfCosStream image = new PdfCosStream();
            image[PdfNames.Width] = new PdfCosNumber(width);
            image[PdfNames.Height] = new PdfCosNumber(height);
            image[PdfNames.BitsPerComponent] = new PdfCosNumber(8);
            image[PdfNames.Subtype] = PdfNames.Image;
            image[PdfNames.ColorSpace] = PdfNames.DeviceRGB;
            image[PdfNames.Filter] = PdfNames.DCTDecode;
            PdfBlockStream data = new PdfBlockStream();
            // The JPEG codec is found by matching its format GUID against the installed codecs.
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

            {
                EncoderParameters encoderParams = new EncoderParameters(1);
                {
                    EncoderParameter qualityParam = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, 95L);
                    encoderParams.Param[0] = qualityParam;
                    bitmap.Save(data, jpegCodec, encoderParams); image.InternalStream = data;
                    return image;
                }
            }
        }
        /// <summary>
        /// Converts an 8-bit indexed bitmap to 8-bit DeviceGray by replacing each palette index
        /// with the rounded mean of that palette entry's R, G and B. For example, (10, 20, 31)
        /// gives 61/3 + 0.5 = 20.83, which becomes 20. The Decode array comes from a value fetched
        /// from ActivatorEditor.ConnectActivity.
        /// </summary>
        [SecuritySafeCritical]
        static internal PdfCosStream OrderDockingPane(Bitmap bitmap)
        {
            int width = bitmap.Width;
            int height = bitmap.Height;
            PdfCosStream image = new PdfCosStream();
            image[PdfNames.Width] = new PdfCosNumber(width);
            image[PdfNames.Height] = new PdfCosNumber(height);
            image[PdfNames.BitsPerComponent] = new PdfCosNumber(8);
            image[PdfNames.Decode] = new PathStack(ActivatorEditor.ConnectActivity(26292));
            image[PdfNames.Filter] = PdfNames.FlateDecode;
            image[PdfNames.Subtype] = PdfNames.Image;
            image[PdfNames.ColorSpace] = PdfNames.DeviceGray;
            PdfBlockStream data = new PdfBlockStream();
            Rectangle bounds = new Rectangle(0, 0, width, height);
            BitmapData bitmapData = bitmap.LockBits(bounds, ImageLockMode.ReadWrite, bitmap.PixelFormat);
            // Only the stride's magnitude is used as the row pitch. Rows are padded, so only the
            // first width bytes of each row are copied, which drops the padding.
            int stride = bitmapData.Stride < 0 ? -bitmapData.Stride : bitmapData.Stride;
            byte[] pixels = new byte[height * stride];
            Marshal.Copy(bitmapData.Scan0, pixels, 0, pixels.Length);
            bitmap.UnlockBits(bitmapData);
            for (int row = 0; row < height; row++)
            {
                data.Write(pixels, row * stride, width);
            }
            // The stream is rewound so that the loop below can read each index with Peek and
            // overwrite it with its gray value.
            data.Position = 0;
            for (int index = 0; index < data.Length; index++)
            {
                int paletteIndex = data.Peek();
                byte gray = (byte)((bitmap.Palette.Entries[paletteIndex].R +
                    bitmap.Palette.Entries[paletteIndex].G +
                    bitmap.Palette.Entries[paletteIndex].B) / 3d + 0.5);
                data.WriteByte(gray);
            }
            image.InternalStream = Filter.FindComponent(data);
            return image;
        }
        /// <summary>
        /// Splits 32 bits per pixel into packed 8-bit RGB colour data and, when hasAlpha is set, a
        /// separate alpha plane. GDI+ stores these pixels as B, G, R, A bytes in memory, so offsets
        /// 2, 1 and 0 are written in RGB order and offset 3 is the alpha.
        /// </summary>
        [SecuritySafeCritical]
        static private PdfCosStream SelectSolution(Bitmap bitmap, bool hasAlpha)
        {
            int width = bitmap.Width;
            int height = bitmap.Height;
            PdfCosStream image = new PdfCosStream();
            image[PdfNames.Width] = new PdfCosNumber(width);
            image[PdfNames.Height] = new PdfCosNumber(height);
            image[PdfNames.BitsPerComponent] = new PdfCosNumber(8);
            image[PdfNames.Subtype] = PdfNames.Image;
            image[PdfNames.ColorSpace] = PdfNames.DeviceRGB;
            PdfBlockStream colorData = new PdfBlockStream();
            PdfBlockStream alphaData = new PdfBlockStream();
            Rectangle bounds = new Rectangle(0, 0, width, height);
            BitmapData bitmapData = bitmap.LockBits(bounds, ImageLockMode.ReadWrite, bitmap.PixelFormat);
            int stride = bitmapData.Stride < 0 ? -bitmapData.Stride : bitmapData.Stride;
            byte[] pixels = new byte[height * stride];
            Marshal.Copy(bitmapData.Scan0, pixels, 0, pixels.Length);
            for (int row = 0; row < height; row++)
            {
                int rowOffset = row * stride;
                for (int column = 0; column < width; column++)
                {
                    if (hasAlpha)
                        alphaData.WriteByte(pixels[rowOffset + 4 * column + 3]);
                    colorData.WriteByte(pixels[rowOffset + 4 * column + 2]);
                    colorData.WriteByte(pixels[rowOffset + 4 * column + 1]);
                    colorData.WriteByte(pixels[rowOffset + 4 * column]);
                }
            }
            bitmap.UnlockBits(bitmapData);
            image[PdfNames.Filter] = PdfNames.FlateDecode;
            image.InternalStream = Filter.FindComponent(colorData);
            // A soft mask is attached only when at least one alpha byte differs from 255. A fully
            // opaque image gets no SMask entry.
            if (hasAlpha)
            {
                bool isTransparent = false;
                alphaData.Position = 0;
                // The alpha plane is rewound and scanned until the first byte that is not opaque.
                for (int index = 0; index < alphaData.Length; index++)
                {
                    if (alphaData.ReadByte() != 255)
                    {
                        isTransparent = true;
                        break;
                    }
                }
                if (isTransparent)
                {
                    PdfCosStream softMask = new PdfCosStream();
                    softMask[PdfNames.Width] = new PdfCosNumber(width);
                    softMask[PdfNames.Height] = new PdfCosNumber(height);
                    softMask[PdfNames.BitsPerComponent] = new PdfCosNumber(8);
                    softMask[PdfNames.Filter] = PdfNames.FlateDecode;
                    softMask[PdfNames.Subtype] = PdfNames.Image;
                    softMask[PdfNames.ColorSpace] = PdfNames.DeviceGray;
                    softMask.InternalStream = Filter.FindComponent(alphaData);
                    image[PdfNames.SMask] = softMask;
                }
            }
            return image;
        }
        [SecuritySafeCritical]
        static private PdfCosStream DisconnectMemory(Bitmap bitmap)
        {
            int transparentIndex = -1;
            PdfBlockStream palette = new PdfBlockStream();
            for (int index = 0; index < bitmap.Palette.Entries.Length; index++)
            {
                palette.WriteByte(bitmap.Palette.Entries[index].R);
                palette.WriteByte(bitmap.Palette.Entries[index].G);
                palette.WriteByte(bitmap.Palette.Entries[index].B);
                // The first palette entry whose alpha is 0 is kept as the colour-key index. Later
                // entries with alpha 0 are ignored.
                if (bitmap.Palette.Entries[index].A == 0)
                {
                    if (transparentIndex == -1)
                    {
                        transparentIndex = index;
                    }
                }
            }
            PdfCosStream paletteStream = new PdfCosStream();
            paletteStream.InternalStream = Filter.FindComponent(palette);
            paletteStream[PdfNames.Filter] = PdfNames.FlateDecode;
            PdfCosArray colorSpace = new PdfCosArray();
            colorSpace.Add(PdfNames.Indexed);
            colorSpace.Add(PdfNames.DeviceRGB);
            colorSpace.Add(new PdfCosNumber(bitmap.Palette.Entries.Length - 1));
            colorSpace.Add(paletteStream);
            int width = bitmap.Width;
            int height = bitmap.Height;
            PdfCosStream image = new PdfCosStream();
            image[PdfNames.Width] = new PdfCosNumber(width);
            image[PdfNames.Height] = new PdfCosNumber(height);
            image[PdfNames.BitsPerComponent] = new PdfCosNumber(8);
            image[PdfNames.Filter] = PdfNames.FlateDecode;
            image[PdfNames.Subtype] = PdfNames.Image;
            image[PdfNames.ColorSpace] = colorSpace;
            if (transparentIndex != -1)
            {
                // A colour-key Mask of [i i] leaves pixels with palette index i unpainted.
                PdfCosArray mask = new PdfCosArray(new double[] { transparentIndex, transparentIndex });
                image[PdfNames.Mask] = mask;
            }
            PdfBlockStream data = new PdfBlockStream();
            Rectangle bounds = new Rectangle(0, 0, width, height);
            BitmapData bitmapData = bitmap.LockBits(bounds, ImageLockMode.ReadWrite, bitmap.PixelFormat);
            int stride = bitmapData.Stride < 0 ? -bitmapData.Stride : bitmapData.Stride;
            byte[] pixels = new byte[height * stride];
            Marshal.Copy(bitmapData.Scan0, pixels, 0, pixels.Length);
            bitmap.UnlockBits(bitmapData);
            // Each row is copied as width bytes at one byte per index, which drops the stride
            // padding.
            for (int row = 0; row < height; row++)
            {
                data.Write(pixels, row * stride, width);
            }
            image.InternalStream = Filter.FindComponent(data);
            return image;
        }
        [SecuritySafeCritical]
        static private PdfCosStream GenerateToolbar(Bitmap bitmap)
        {
            int transparentIndex = -1;
            PdfBlockStream palette = new PdfBlockStream();
            for (int index = 0; index < bitmap.Palette.Entries.Length; index++)
            {
                palette.WriteByte(bitmap.Palette.Entries[index].R);
                palette.WriteByte(bitmap.Palette.Entries[index].G);
                palette.WriteByte(bitmap.Palette.Entries[index].B);
                if (bitmap.Palette.Entries[index].A == 0)
                {
                    if (transparentIndex == -1)
                    {
                        transparentIndex = index;
                    }
                }
            }
            PdfCosStream paletteStream = new PdfCosStream();
            paletteStream.InternalStream = palette;
            PdfCosArray colorSpace = new PdfCosArray();
            colorSpace.Add(PdfNames.Indexed);
            colorSpace.Add(PdfNames.DeviceRGB);
            colorSpace.Add(new PdfCosNumber(bitmap.Palette.Entries.Length - 1));
            colorSpace.Add(paletteStream);
            int width = bitmap.Width;
            int height = bitmap.Height;
            PdfCosStream image = new PdfCosStream();
            image[PdfNames.Width] = new PdfCosNumber(width);
            image[PdfNames.Height] = new PdfCosNumber(height);
            image[PdfNames.BitsPerComponent] = new PdfCosNumber(4);
            image[PdfNames.Filter] = PdfNames.FlateDecode;
            image[PdfNames.Subtype] = PdfNames.Image;
            image[PdfNames.ColorSpace] = colorSpace;
            if (transparentIndex != -1)
            {
                PdfCosArray mask = new PdfCosArray(new double[] { transparentIndex, transparentIndex });
                image[PdfNames.Mask] = mask;
            }
            // Two pixels fit in each byte, so a row takes (width + 1) / 2 bytes. A width of 5
            // needs 3 bytes, with the last low nibble unused.
            int rowLength = (width + 1) / 2;
            PdfBlockStream data = new PdfBlockStream();
            Rectangle bounds = new Rectangle(0, 0, width, height);
            BitmapData bitmapData = bitmap.LockBits(bounds, ImageLockMode.ReadWrite, bitmap.PixelFormat);
            int stride = bitmapData.Stride < 0 ? -bitmapData.Stride : bitmapData.Stride;
            byte[] pixels = new byte[height * stride];
            Marshal.Copy(bitmapData.Scan0, pixels, 0, pixels.Length);
            bitmap.UnlockBits(bitmapData);
            for (int row = 0; row < height; row++)
            {
                data.Write(pixels, row * stride, rowLength);
            }
            image.InternalStream = Filter.FindComponent(data);
            return image;
        }
        [SecuritySafeCritical]
        static private PdfCosStream FindTemplate(Bitmap bitmap)
        {
            int width = bitmap.Width;
            int height = bitmap.Height;
            // Each row uses one bit per pixel rounded up to whole bytes, so a width of 10 gives
            // (10 + 7) / 8 = 2 bytes.
            int rowLength = (width + 7) / 8;
            byte[] data = new byte[rowLength * height];
            Rectangle bounds = new Rectangle(0, 0, width, height);
            BitmapData bitmapData = bitmap.LockBits(bounds, ImageLockMode.ReadWrite, bitmap.PixelFormat);
            int stride = bitmapData.Stride < 0 ? -bitmapData.Stride : bitmapData.Stride;
            byte[] pixels = new byte[height * stride];
            Marshal.Copy(bitmapData.Scan0, pixels, 0, pixels.Length);
            bitmap.UnlockBits(bitmapData);
            for (int row = 0; row < height; row++)
            {
                Array.Copy(pixels, row * stride, data, row * rowLength, rowLength);
            }
            PdfCosStream image = new PdfCosStream();
            image[PdfNames.Subtype] = PdfNames.Image;
            image[PdfNames.Width] = new PdfCosNumber(width);
            image[PdfNames.Height] = new PdfCosNumber(height);
            image[PdfNames.BitsPerComponent] = new PdfCosNumber(1);
            PdfCosDictionary decodeParms = new PdfCosDictionary();
            decodeParms[PdfNames.Columns] = new PdfCosNumber(width);
            decodeParms[PdfNames.Rows] = new PdfCosNumber(height);
            // K = -1 selects CCITT Group 4 (pure two-dimensional) coding in the decode parameters.
            // The encoder must produce the same scheme.
            decodeParms[PdfNames.K] = new PdfCosNumber(-1);
            // BlackIs1 is added only when palette entry 0 has a red component of 0. Only the red
            // channel of that entry is tested.
            if (bitmap.Palette.Entries[0].R == 0)
            {
                decodeParms[PdfNames.BlackIs1] = new PdfCosBoolean(true);
            }
            PdfCosArray decode = new PdfCosArray(new double[] { 0, 1 });
            image[PdfNames.Decode] = decode;
            image[PdfNames.Filter] = PdfNames.CCITTFaxDecode;
            image[PdfNames.ColorSpace] = PdfNames.DeviceGray;
            image[PdfNames.DecodeParms] = decodeParms;
            MivaFen.Core.Filters.CcittEncoder encoder = new CcittEncoder(width, height, new MemoryStream(data), true);
            image.InternalStream = encoder.Encode();
            return image;
        }
    }
}
#endregion

#region WIN: MivaFen.Win.ProcessSerializer.
namespace MivaFen.Win
{
    /// <summary>
    /// Numeric helpers for colour blending and geometry.
    /// </summary>
    internal class ProcessSerializer
    {
        /// <summary>
        /// Multiplies two byte-range values as if they were fractions of 255, with rounding, using
        /// shifts in place of a division. For 255 and 255: product = 65153, 65153 &gt;&gt; 8 = 254,
        /// and (65153 + 254) &gt;&gt; 8 = 255. For 128 and 255 the result is 128.
        /// </summary>
        static internal int InsertMethod(int value, int factor)
        {
            int product = value * factor + 128;
            return (product + (product >> 8)) >> 8;
        }
        /// <summary>
        /// Linearly maps x from the range [x0, x1] onto [y0, y1]. Results are not clamped, so an x
        /// outside the range extrapolates. For example, x = 5 over [0, 10] onto [0, 100] gives 50.
        /// </summary>
        static internal double ConnectActivity(double x, double x0, double x1, double y0, double y1)
        {
            // Equal x bounds would divide by zero, so y0 is returned whatever x is.
            if (x0 == x1)
            {
                return y0;
            }
            if (y0 == y1)
            {
                return y0;
            }
            return y0 + ((x - x0) * (y1 - y0)) / (x1 - x0);
        }
        /// <summary>
        /// Returns the axis-aligned bounding box of the points as origin plus width and height. An
        /// empty array leaves the starting bounds unchanged, which gives a negative width and
        /// height of -1999999998.
        /// </summary>
        static internal PdfVisualRectangle RegisterClient(PdfPoint[] points)
        {
            double minX = 9.99999999E+08;
            double maxX = -9.99999999E+08;
            double minY = 9.99999999E+08;
            double maxY = -9.99999999E+08;
            for (int i = 0; i < points.Length; i++)
            {
                if (points[i].X < minX)
                {
                    minX = points[i].X;
                }
                if (points[i].X > maxX)
                {
                    maxX = points[i].X;
                }
                if (points[i].Y < minY)
                {
                    minY = points[i].Y;
                }
                if (points[i].Y > maxY)
                {
                    maxY = points[i].Y;
                }
            }
            return new PdfVisualRectangle(minX, minY, maxX - minX, maxY - minY);
        }
    }
}
#endregion
