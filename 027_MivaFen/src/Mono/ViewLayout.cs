/*
 * Converts System.Drawing bitmaps into PDF image streams and gives an existing image a constant
 * opacity through its soft mask. CloneDirectory optionally selects a frame, then dispatches on
 * PixelFormat: 32bpp goes to AddOutline (Flate RGB plus an optional alpha SMask), 24bpp to
 * Register (JPEG under DCTDecode), 8bpp and 4bpp indexed to ListPage and DisconnectFile (Indexed
 * DeviceRGB with a colour-key Mask), and 1bpp to DisposeMethod (CCITT fax). Every path except the
 * JPEG one locks the bitmap, copies all rows into a managed array and unlocks it before repacking
 * rows without stride padding. Flate data goes through Filter.UncheckNode and the fax data through
 * CcittEncoder.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using System.Runtime.InteropServices;
using System.Security;
using System.IO;
namespace MivaFen.Mono
{
    class ViewLayout
    {
        /// <summary>
        /// Gives the image in syncObjectHandle a uniform opacity firstNode, a fraction turned into
        /// a byte as 255*firstNode+0.5 truncated; for example, 0.3 gives 76.5+0.5=77. Without an
        /// SMask it builds a DeviceGray mask filled with that value. With one, it rewrites every
        /// nonzero mask byte to that value.
        /// </summary>
        internal static void BatchBuildTeltanex(PdfCosStream syncObjectHandle, double firstNode)
        {
            // The two integers read here size the new mask; their product is the number of
            // one-byte gray samples written, one per pixel.
            int imageWidth = syncObjectHandle.ChangeConnection(ClientSettings.CloneDirectory(25537), 0);
            int imageHeight = syncObjectHandle.ChangeConnection(ClientSettings.CloneDirectory(25550), 0);
            PdfCosStream maskStream = syncObjectHandle[PdfNames.SMask] as PdfCosStream;
            if (maskStream == null)
            {
                PdfBlockStream stream = new PdfBlockStream();
                for (int i = 0; i < imageWidth * imageHeight; i++)
                {
                    stream.WriteByte((byte)(255 * firstNode + 0.5));
                }
                maskStream = new PdfCosStream();
                maskStream[PdfNames.Width] = new PdfCosNumber(imageWidth);
                maskStream[PdfNames.Height] = new PdfCosNumber(imageHeight);
                maskStream[PdfNames.BitsPerComponent] = new PdfCosNumber(8);
                maskStream[PdfNames.Filter] = PdfNames.FlateDecode;
                maskStream[PdfNames.Subtype] = PdfNames.Image;
                maskStream[PdfNames.ColorSpace] = PdfNames.DeviceGray;
                // The mask bytes are compressed through Filter.UncheckNode to match the
                // FlateDecode entry set above, and Length is read only after this assignment so it
                // reflects the compressed data.
                maskStream.InternalStream = Filter.UncheckNode(stream);
                maskStream[PdfNames.Length] = new PdfCosNumber(maskStream.Stream.Length);
                syncObjectHandle[PdfNames.SMask] = maskStream;
            }
            else
            {
                // Works on the decoded mask bytes; each iteration advances the position once,
                // either by skipping or by WriteByte.
                PdfBlockStream stream = ((object)maskStream.DecodedStream) as PdfBlockStream;
                byte val = (byte)(255 * firstNode + 0.5);
                for (int i = 0; i < stream.Length; i++)
                {
                    // Zero samples stay zero so fully transparent areas remain transparent; only
                    // partly or fully visible samples receive the new alpha.
                    if (stream.Peek() == 0)
                    {
                        stream.Position++;
                        continue;
                    }
                    stream.WriteByte(val);
                }
                // Recompresses the edited bytes and refreshes Length, because the compressed size
                // changes with the new values.
                maskStream.InternalStream = Filter.UncheckNode(stream);
                maskStream[PdfNames.Length] = new PdfCosNumber(maskStream.Stream.Length);
            }
        }
        /// <summary>
        /// Converts whichever frame is currently active, since frame index 0 skips frame selection
        /// in the overload below.
        /// </summary>
        internal static PdfCosStream CloneDirectory(Bitmap syncObjectHandle)
        {
            return CloneDirectory(syncObjectHandle, 0);
        }
        /// <summary>
        /// A nonzero firstNode selects that frame in the first frame dimension that has more than
        /// firstNode frames; if none has enough, the active frame stays as it was. Returns null for
        /// any pixel format not listed in the switch, such as 16bpp or 48bpp, because ret has no
        /// default assignment.
        /// </summary>
        internal static PdfCosStream CloneDirectory(Bitmap syncObjectHandle, int firstNode)
        {
            PdfCosStream ret = null;
            Guid[] guids = syncObjectHandle.FrameDimensionsList;
            FrameDimension frinfo = null;
            if (guids != null && firstNode != 0)
            {
                for (int i = 0; i < guids.Length; i++)
                {
                    frinfo = new FrameDimension(guids[i]);
                    int frames = syncObjectHandle.GetFrameCount(frinfo);
                    if (firstNode < frames)
                    {
                        // Selecting the frame changes what PixelFormat, LockBits and Save see in
                        // the conversion below.
                        int ret2 = syncObjectHandle.SelectActiveFrame(frinfo, firstNode);
                        break;
                    }
                }
            }
            switch (syncObjectHandle.PixelFormat)
            {
                case PixelFormat.Format32bppRgb:
                case PixelFormat.Format32bppPArgb:
                case PixelFormat.Format32bppArgb:
                    // Format32bppRgb carries no meaningful alpha byte, so it passes false and
                    // never gets an SMask; both ARGB formats pass true.
                    ret = AddOutline(syncObjectHandle, syncObjectHandle.PixelFormat != PixelFormat.Format32bppRgb);
                    break;
                case PixelFormat.Format24bppRgb:
                    ret = Register(syncObjectHandle);
                    break;
                case PixelFormat.Format8bppIndexed:
                    ret = ListPage(syncObjectHandle);
                    break;
                case PixelFormat.Format4bppIndexed:
                    ret = DisconnectFile(syncObjectHandle);
                    break;
                case PixelFormat.Format1bppIndexed:
                    ret = DisposeMethod(syncObjectHandle);
                    break;
            }
            return ret;
        }
        /// <summary>
        /// Saves the 24bpp bitmap as JPEG at quality 95 and stores those bytes unchanged under
        /// DCTDecode, so no Flate pass is applied to this image.
        /// </summary>
        private static PdfCosStream Register(Bitmap syncObjectHandle)
        {
            int width = syncObjectHandle.Width;
            int height = syncObjectHandle.Height;
            PdfCosStream imgStream = new PdfCosStream();
            imgStream[PdfNames.Width] = new PdfCosNumber(width);
            imgStream[PdfNames.Height] = new PdfCosNumber(height);
            imgStream[PdfNames.BitsPerComponent] = new PdfCosNumber(8);
            imgStream[PdfNames.Subtype] = PdfNames.Image;
            imgStream[PdfNames.ColorSpace] = PdfNames.DeviceRGB;
            imgStream[PdfNames.Filter] = PdfNames.DCTDecode;
            PdfBlockStream ms = new PdfBlockStream();
            ImageCodecInfo[] codecInfo = ImageCodecInfo.GetImageDecoders();
            ImageCodecInfo jpegCodecInfo = null;
            // Takes the first codec whose FormatID equals the JPEG format GUID; if none matches,
            // jpegCodecInfo is still null when passed to Save.
            foreach (var item in codecInfo)
            {
                if (item.FormatID == ImageFormat.Jpeg.Guid)
                {
                    jpegCodecInfo = item;
                    break;
                }
            }
            EncoderParameters eps = new EncoderParameters(1);
            EncoderParameter ep = new EncoderParameter(Encoder.Quality, 95L);
            eps.Param[0] = ep;
            syncObjectHandle.Save(ms, jpegCodecInfo, eps);
            imgStream.InternalStream = ms;
            return imgStream;
        }
        /// <summary>
        /// Turns an indexed bitmap into 8-bit DeviceGray by averaging each palette entry's R, G and
        /// B, with the Decode array built from a settings value. It treats every pixel as one index
        /// byte, copying width bytes per row.
        /// </summary>
        [SecuritySafeCritical]
        internal static PdfCosStream DeployDatabase(Bitmap syncObjectHandle)
        {
            int width = syncObjectHandle.Width;
            int height = syncObjectHandle.Height;
            PdfCosStream imgStream = new PdfCosStream();
            imgStream[PdfNames.Width] = new PdfCosNumber(width);
            imgStream[PdfNames.Height] = new PdfCosNumber(height);
            imgStream[PdfNames.BitsPerComponent] = new PdfCosNumber(8);
            imgStream[PdfNames.Decode] = new DialogStack(ClientSettings.CloneDirectory(25565));
            imgStream[PdfNames.Filter] = PdfNames.FlateDecode;
            imgStream[PdfNames.Subtype] = PdfNames.Image;
            imgStream[PdfNames.ColorSpace] = PdfNames.DeviceGray;
            PdfBlockStream stream = new PdfBlockStream();
            Rectangle rect = new Rectangle(0, 0, width, height);
            BitmapData bd_src = syncObjectHandle.LockBits(rect, ImageLockMode.ReadWrite, syncObjectHandle.PixelFormat);
            // The absolute stride is the byte pitch of one row, which includes padding beyond the
            // visible width.
            int stride = (bd_src.Stride < 0) ? -bd_src.Stride : bd_src.Stride;
            byte[] src_pixels = new byte[height * stride];
            Marshal.Copy(bd_src.Scan0, src_pixels, 0, src_pixels.Length);
            syncObjectHandle.UnlockBits(bd_src);
            for (int y = 0; y < height; y++)
            {
                // Copies only the first width bytes of each row, so padding is dropped; for
                // example, width 10 with stride 12 discards 2 bytes per row.
                stream.Write(src_pixels, y * stride, width);
            }
            stream.Position = 0;
            // Each index byte is replaced in place by its gray level: Peek reads the index at the
            // current position and WriteByte puts the gray byte there. For example, R=10, G=20 and
            // B=31 give 61/3=20.33, plus 0.5 is 20.83, truncated to 20.
            for (int i = 0; i < stream.Length; i++)
            {
                int palIndex = stream.Peek();
                byte p = (byte)((syncObjectHandle.Palette.Entries[palIndex].R +
                                syncObjectHandle.Palette.Entries[palIndex].G +
                                syncObjectHandle.Palette.Entries[palIndex].B) /
                                3.0 + 0.5);
                stream.WriteByte(p);
            }
            imgStream.InternalStream = Filter.UncheckNode(stream);
            return imgStream;
        }
        /// <summary>
        /// Splits 32bpp pixels into an 8-bit RGB stream and, when firstNode is true, a parallel
        /// alpha stream. GDI+ stores each pixel as B, G, R, A bytes, so offsets +2, +1 and +0 give
        /// R, G and B, and +3 gives alpha; for example, bytes 10,20,30,255 become RGB 30,20,10 with
        /// alpha 255.
        /// </summary>
        [SecuritySafeCritical]
        private static PdfCosStream AddOutline(Bitmap syncObjectHandle, bool firstNode)
        {
            int width = syncObjectHandle.Width;
            int height = syncObjectHandle.Height;
            PdfCosStream imgStream = new PdfCosStream();
            imgStream[PdfNames.Width] = new PdfCosNumber(width);
            imgStream[PdfNames.Height] = new PdfCosNumber(height);
            imgStream[PdfNames.BitsPerComponent] = new PdfCosNumber(8);
            imgStream[PdfNames.Subtype] = PdfNames.Image;
            imgStream[PdfNames.ColorSpace] = PdfNames.DeviceRGB;
            PdfBlockStream stream = new PdfBlockStream();
            PdfBlockStream alpha = new PdfBlockStream();
            Rectangle rect = new Rectangle(0, 0, width, height);
            BitmapData bd_src = syncObjectHandle.LockBits(rect, ImageLockMode.ReadWrite, syncObjectHandle.PixelFormat);
            int stride = (bd_src.Stride < 0) ? -bd_src.Stride : bd_src.Stride;
            byte[] src_pixels = new byte[height * stride];
            Marshal.Copy(bd_src.Scan0, src_pixels, 0, src_pixels.Length);
            for (int y = 0; y < height; y++)
            {
                int offset = y * stride;
                for (int x = 0; x < width; x++)
                {
                    if (firstNode)
                    {
                        alpha.WriteByte(src_pixels[offset + x * 4 + 3]);
                    }
                    stream.WriteByte(src_pixels[offset + x * 4 + 2]);
                    stream.WriteByte(src_pixels[offset + x * 4 + 1]);
                    stream.WriteByte(src_pixels[offset + x * 4]);
                }
            }
            syncObjectHandle.UnlockBits(bd_src);
            imgStream[PdfNames.Filter] = PdfNames.FlateDecode;
            imgStream.InternalStream = Filter.UncheckNode(stream);
            if (firstNode)
            {
                // The SMask is attached only when at least one alpha byte differs from 255; the
                // scan stops at the first such byte, and a fully opaque image gets no mask.
                bool useMask = false;
                // Rewinds alpha because writing left its position at the end, where ReadByte would
                // find no data.
                alpha.Position = 0;
                for (int i = 0; i < alpha.Length; i++)
                {
                    if (alpha.ReadByte() != 255)
                    {
                        useMask = true;
                        break;
                    }
                }
                if (useMask)
                {
                    PdfCosStream imgAlpha = new PdfCosStream();
                    imgAlpha[PdfNames.Width] = new PdfCosNumber(width);
                    imgAlpha[PdfNames.Height] = new PdfCosNumber(height);
                    imgAlpha[PdfNames.BitsPerComponent] = new PdfCosNumber(8);
                    imgAlpha[PdfNames.Filter] = PdfNames.FlateDecode;
                    imgAlpha[PdfNames.Subtype] = PdfNames.Image;
                    imgAlpha[PdfNames.ColorSpace] = PdfNames.DeviceGray;
                    imgAlpha.InternalStream = Filter.UncheckNode(alpha);
                    imgStream[PdfNames.SMask] = imgAlpha;
                }
            }
            return imgStream;
        }
        /// <summary>
        /// Emits an 8bpp indexed bitmap under an Indexed DeviceRGB colour space. The palette
        /// becomes a Flate-compressed stream of R,G,B triples, and the high index is the entry
        /// count minus one, for example 255 for a 256-entry palette. Pixel bytes are copied as
        /// palette indices without conversion.
        /// </summary>
        [SecuritySafeCritical]
        private static PdfCosStream ListPage(Bitmap syncObjectHandle)
        {
            int transparentColorIndex = -1;
            PdfBlockStream stream = new PdfBlockStream();
            for (int i = 0; i < syncObjectHandle.Palette.Entries.Length; i++)
            {
                stream.WriteByte(syncObjectHandle.Palette.Entries[i].R);
                stream.WriteByte(syncObjectHandle.Palette.Entries[i].G);
                stream.WriteByte(syncObjectHandle.Palette.Entries[i].B);
                // Only the first palette entry with alpha 0 is recorded; later transparent entries
                // are ignored, because the colour-key mask below covers a single index.
                if (syncObjectHandle.Palette.Entries[i].A == 0)
                {
                    if (transparentColorIndex == -1)
                    {
                        transparentColorIndex = i;
                    }
                }
            }
            PdfCosStream pcs = new PdfCosStream();
            pcs.InternalStream = Filter.UncheckNode(stream);
            pcs[PdfNames.Filter] = PdfNames.FlateDecode;
            PdfCosArray cs = new PdfCosArray();
            cs.Add(PdfNames.Indexed);
            cs.Add(PdfNames.DeviceRGB);
            cs.Add(new PdfCosNumber(syncObjectHandle.Palette.Entries.Length - 1));
            cs.Add(pcs);
            int width = syncObjectHandle.Width;
            int height = syncObjectHandle.Height;
            PdfCosStream imgStream = new PdfCosStream();
            imgStream[PdfNames.Width] = new PdfCosNumber(width);
            imgStream[PdfNames.Height] = new PdfCosNumber(height);
            imgStream[PdfNames.BitsPerComponent] = new PdfCosNumber(8);
            imgStream[PdfNames.Filter] = PdfNames.FlateDecode;
            imgStream[PdfNames.Subtype] = PdfNames.Image;
            imgStream[PdfNames.ColorSpace] = cs;
            if (transparentColorIndex != -1)
            {
                // A Mask of [i i] hides every pixel whose index equals the recorded transparent
                // entry.
                PdfCosArray mask = new PdfCosArray(new double[] { transparentColorIndex, transparentColorIndex });
                imgStream[PdfNames.Mask] = mask;
            }
            PdfBlockStream stream2 = new PdfBlockStream();
            Rectangle rect = new Rectangle(0, 0, width, height);
            BitmapData bd_src = syncObjectHandle.LockBits(rect, ImageLockMode.ReadWrite, syncObjectHandle.PixelFormat);
            int stride = (bd_src.Stride < 0) ? -bd_src.Stride : bd_src.Stride;
            byte[] src_pixels = new byte[height * stride];
            Marshal.Copy(bd_src.Scan0, src_pixels, 0, src_pixels.Length);
            syncObjectHandle.UnlockBits(bd_src);
            for (int y = 0; y < height; y++)
            {
                // Rows are written width bytes each, dropping the bitmap's stride padding.
                stream2.Write(src_pixels, y * stride, width);
            }
            imgStream.InternalStream = Filter.UncheckNode(stream2);
            return imgStream;
        }
        /// <summary>
        /// Follows the 8bpp path but with 4 bits per component, so two pixels share a byte and a
        /// row needs (width+1)/2 bytes. For example, width 5 gives 3 bytes, and the last low nibble
        /// is padding. Here the palette stream is stored uncompressed, with no Filter entry.
        /// </summary>
        [SecuritySafeCritical]
        private static PdfCosStream DisconnectFile(Bitmap syncObjectHandle)
        {
            int transparentColorIndex = -1;
            PdfBlockStream stream = new PdfBlockStream();
            for (int i = 0; i < syncObjectHandle.Palette.Entries.Length; i++)
            {
                stream.WriteByte(syncObjectHandle.Palette.Entries[i].R);
                stream.WriteByte(syncObjectHandle.Palette.Entries[i].G);
                stream.WriteByte(syncObjectHandle.Palette.Entries[i].B);
                if (syncObjectHandle.Palette.Entries[i].A == 0)
                {
                    if (transparentColorIndex == -1)
                    {
                        transparentColorIndex = i;
                    }
                }
            }
            PdfCosStream pcs = new PdfCosStream();
            pcs.InternalStream = stream;
            PdfCosArray cs = new PdfCosArray();
            cs.Add(PdfNames.Indexed);
            cs.Add(PdfNames.DeviceRGB);
            cs.Add(new PdfCosNumber(syncObjectHandle.Palette.Entries.Length - 1));
            cs.Add(pcs);
            int width = syncObjectHandle.Width;
            int height = syncObjectHandle.Height;
            PdfCosStream imgStream = new PdfCosStream();
            imgStream[PdfNames.Width] = new PdfCosNumber(width);
            imgStream[PdfNames.Height] = new PdfCosNumber(height);
            imgStream[PdfNames.BitsPerComponent] = new PdfCosNumber(4);
            imgStream[PdfNames.Filter] = PdfNames.FlateDecode;
            imgStream[PdfNames.Subtype] = PdfNames.Image;
            imgStream[PdfNames.ColorSpace] = cs;
            if (transparentColorIndex != -1)
            {
                PdfCosArray mask = new PdfCosArray(new double[] { transparentColorIndex, transparentColorIndex });
                imgStream[PdfNames.Mask] = mask;
            }
            int stride = (width + 1) / 2;
            PdfBlockStream stream2 = new PdfBlockStream();
            Rectangle rect = new Rectangle(0, 0, width, height);
            BitmapData bd_src = syncObjectHandle.LockBits(rect, ImageLockMode.ReadWrite, syncObjectHandle.PixelFormat);
            int bitmapStride = (bd_src.Stride < 0) ? -bd_src.Stride : bd_src.Stride;
            byte[] src_pixels = new byte[height * bitmapStride];
            Marshal.Copy(bd_src.Scan0, src_pixels, 0, src_pixels.Length);
            syncObjectHandle.UnlockBits(bd_src);
            for (int y = 0; y < height; y++)
            {
                // Copies (width+1)/2 packed bytes from each bitmap row, whose pitch bitmapStride
                // can be larger.
                stream2.Write(src_pixels, y * bitmapStride, stride);
            }
            imgStream.InternalStream = Filter.UncheckNode(stream2);
            return imgStream;
        }
        /// <summary>
        /// Encodes a 1bpp bitmap with CCITT fax compression, where K = -1 selects Group 4, purely
        /// two-dimensional coding. Rows are first packed at (width+7)/8 bytes each; for example,
        /// width 10 gives 2 bytes with 6 unused bits. The packed rows are then passed to
        /// CcittEncoder.
        /// </summary>
        [SecuritySafeCritical]
        private static PdfCosStream DisposeMethod(Bitmap syncObjectHandle)
        {
            int width = syncObjectHandle.Width;
            int height = syncObjectHandle.Height;
            int stride = (width + 7) / 8;
            byte[] buffer = new byte[stride * height];
            Rectangle rect = new Rectangle(0, 0, width, height);
            BitmapData bd_src = syncObjectHandle.LockBits(rect, ImageLockMode.ReadWrite, syncObjectHandle.PixelFormat);
            int astride = (bd_src.Stride < 0) ? -bd_src.Stride : bd_src.Stride;
            byte[] src_pixels = new byte[height * astride];
            Marshal.Copy(bd_src.Scan0, src_pixels, 0, src_pixels.Length);
            syncObjectHandle.UnlockBits(bd_src);
            for (int y = 0; y < height; y++)
            {
                // Copies each row's packed bits into the tight buffer, leaving out the bitmap's
                // padding up to astride.
                Array.Copy(src_pixels, y * astride, buffer, y * stride, stride);
            }
            // create image stream
            PdfCosStream imgStream = new PdfCosStream();
            imgStream[PdfNames.Subtype] = PdfNames.Image;

            imgStream[PdfNames.Width] = new PdfCosNumber(width);
            imgStream[PdfNames.Height] = new PdfCosNumber(height);

            imgStream[PdfNames.BitsPerComponent] = new PdfCosNumber(1);

            // create filter parameters
            PdfCosDictionary parameters = new PdfCosDictionary();

            parameters[PdfNames.Columns] = new PdfCosNumber(width);
            parameters[PdfNames.Rows] = new PdfCosNumber(height);

            parameters[PdfNames.K] = new PdfCosNumber(-1);
            // Only the red channel of palette entry 0 is tested to decide whether BlackIs1 is
            // added to the decode parameters.
            if (syncObjectHandle.Palette.Entries[0].R == 0)
            {
                // if we need to switch bits
                parameters[PdfNames.BlackIs1] = new PdfCosBoolean(true);
            }

            // Decode [0 1] maps a zero bit to 0 and a one bit to 1 in DeviceGray, with no
            // inversion.
            PdfCosArray decode = new PdfCosArray(new double[] { 0, 1 });
            imgStream[PdfNames.Decode] = decode;

            imgStream[PdfNames.Filter] = PdfNames.CCITTFaxDecode;
            imgStream[PdfNames.ColorSpace] = PdfNames.DeviceGray;
            imgStream[PdfNames.DecodeParms] = parameters;

            // The Columns and Rows values set above must match the width and height given to the
            // encoder, or a reader would decode the fax data with the wrong geometry.
            CcittEncoder encoder = new CcittEncoder(width, height, new MemoryStream(buffer), true);
            imgStream.InternalStream = encoder.Encode();

            return imgStream;
        }
    }
}
