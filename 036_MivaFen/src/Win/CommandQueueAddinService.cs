/*
 * Turns System.Drawing bitmaps into PDF image XObject streams, and sets image opacity through soft
 * masks. EditPlugin first picks a frame of a multi-frame bitmap, then dispatches on pixel format:
 * 32-bit ARGB becomes Flate RGB plus an optional gray SMask, 24-bit RGB becomes JPEG data, 8- and
 * 4-bit indexed become Indexed color spaces with an optional color-key Mask, and 1-bit becomes
 * CCITT fax data. Apart from the JPEG path, each converter locks the bitmap, copies its rows into
 * a managed array, unlocks it, and writes only the pixel bytes of each row, dropping stride
 * padding. OpenClient works on an image stream that already exists and rewrites or creates its
 * SMask.
 */
using System;
using System.Text;
using MivaFen.Core.Cos;
using MivaFen.Core;
using System.Drawing;
using System.Drawing.Imaging;
using MivaFen.Core.Filters;
using System.Runtime.InteropServices;
using System.IO;
namespace MivaFen.Win
{
    internal class CommandQueueAddinService
    {
        public CommandQueueAddinService()
        {
        }
        /// <summary>
        /// Applies a constant opacity keywordsCollection, expected in 0..1, to an image stream
        /// through its SMask. The byte value is 255*keywordsCollection rounded half up, so 0.25
        /// gives 63.75+0.5 = 64.25, cast to 64, and 1.0 gives 255.
        /// </summary>
        internal static void OpenClient(PdfCosStream uriHeader, double keywordsCollection)
        {
            // Width and height are read as integer entries of the stream dictionary, under names
            // from VectorSiteAddinService.EditPlugin, with 0 as the default; a 0 result makes a
            // newly built mask empty.
            int width = uriHeader.EditCommand(VectorSiteAddinService.EditPlugin(4846), 0);
            int height = uriHeader.EditCommand(VectorSiteAddinService.EditPlugin(4859), 0);
            PdfCosStream softMask = uriHeader[PdfNames.SMask] as PdfCosStream;
            // Without a mask, a uniform gray mask is built: for 4 by 2 pixels at opacity 0.25 it
            // holds eight bytes of value 64.
            if (softMask == null)
            {
                TreeNodeLoaderAddinService outputStream = new TreeNodeLoaderAddinService();
                for (int i = 0; i < width * height; i++)
                {
                    outputStream.WriteByte((byte)(255 * keywordsCollection + 0.5));
                }
                softMask = new PdfCosStream();
                softMask[PdfNames.Width] = new PdfCosNumber(width);
                softMask[PdfNames.Height] = new PdfCosNumber(height);
                softMask[PdfNames.BitsPerComponent] = new PdfCosNumber(8);
                softMask[PdfNames.Filter] = PdfNames.FlateDecode;
                softMask[PdfNames.Subtype] = PdfNames.Image;
                softMask[PdfNames.ColorSpace] = PdfNames.DeviceGray;
                softMask.InternalStream = TextFileStackAddinService.EditNetwork(outputStream);
                // Length is read from softMask.Stream after InternalStream is assigned, so these
                // two steps must stay in this order.
                softMask[PdfNames.Length] = new PdfCosNumber(softMask.Stream.Length);
                uriHeader[PdfNames.SMask] = softMask;
            }
            else
            {
                // With an existing mask, its decoded bytes are rewritten: every nonzero sample
                // becomes the new alpha and zero samples stay 0. Fully hidden pixels stay hidden,
                // and all others take one common opacity.
                TreeNodeLoaderAddinService stream = softMask.DecodedStream as TreeNodeLoaderAddinService;
                byte alpha = (byte)(255 * keywordsCollection + 0.5);
                for (int i = 0; i < stream.Length; i++)
                {
                    if (stream.Peek() != 0)
                    {
                        stream.WriteByte(alpha);
                    }
                    else
                    {
                        stream.WriteByte(0);
                    }
                }
                softMask.InternalStream = TextFileStackAddinService.EditNetwork(stream);
                softMask[PdfNames.Length] = new PdfCosNumber(softMask.Stream.Length);
            }
        }
        /// <summary>
        /// Converts the bitmap's current frame; frame index 0 never calls SelectActiveFrame.
        /// </summary>
        internal static PdfCosStream EditPlugin(Bitmap uriHeader)
        {
            return EditPlugin(uriHeader, 0);
        }
        /// <summary>
        /// keywordsCollection is a frame index. For a nonzero index, the frame dimensions are tried
        /// in order, and the first one whose frame count exceeds the index has that frame made
        /// active. If none does, the active frame stays as it is. For example, index 2 of a
        /// three-page image selects the third page.
        /// </summary>
        internal static PdfCosStream EditPlugin(Bitmap uriHeader, int keywordsCollection)
        {
            PdfCosStream imageStream = null;
            Guid[] frameDimensions = uriHeader.FrameDimensionsList;
            FrameDimension dimension = null;
            if (frameDimensions != null)
            {
                if (keywordsCollection != 0)
                {
                    for (int i = 0; i < frameDimensions.Length; i++)
                    {
                        dimension = new FrameDimension(frameDimensions[i]);
                        int numFrames = uriHeader.GetFrameCount(dimension);
                        if (keywordsCollection < numFrames)
                        {
                            int result = uriHeader.SelectActiveFrame(dimension, keywordsCollection);
                            break;
                        }
                    }
                }
            }
            // Pixel formats other than the five listed leave imageStream null, so callers get null
            // for them.
            switch (uriHeader.PixelFormat)
            {
                case PixelFormat.Format32bppPArgb:
                case PixelFormat.Format32bppArgb:
                    imageStream = AddAddin(uriHeader);
                    break;
                case PixelFormat.Format24bppRgb:
                    imageStream = QuoteMenu(uriHeader);
                    break;
                case PixelFormat.Format8bppIndexed:
                    imageStream = ConnectPane(uriHeader);
                    break;
                case PixelFormat.Format4bppIndexed:
                    imageStream = FormatConfig(uriHeader);
                    break;
                case PixelFormat.Format1bppIndexed:
                    imageStream = EditNetwork(uriHeader);
                    break;
            }
            return imageStream;
        }
        /// <summary>
        /// Encodes a 24-bit RGB bitmap as JPEG at quality 95 and stores the JPEG bytes directly as
        /// a DCTDecode stream, with no Flate step, since DCTDecode is the only filter declared.
        /// </summary>
        private static PdfCosStream QuoteMenu(Bitmap uriHeader)
        {
            int width = uriHeader.Width;
            int height = uriHeader.Height;
            PdfCosStream imageStream = new PdfCosStream();
            imageStream[PdfNames.Width] = new PdfCosNumber(width);
            imageStream[PdfNames.Height] = new PdfCosNumber(height);
            imageStream[PdfNames.BitsPerComponent] = new PdfCosNumber(8);
            imageStream[PdfNames.Subtype] = PdfNames.Image;
            imageStream[PdfNames.ColorSpace] = PdfNames.DeviceRGB;
            imageStream[PdfNames.Filter] = PdfNames.DCTDecode;
            TreeNodeLoaderAddinService outputStream = new TreeNodeLoaderAddinService();
            ImageCodecInfo[] encoders = ImageCodecInfo.GetImageDecoders();
            ImageCodecInfo jgpInfo = null;
            // The codec is chosen by matching FormatID against the JPEG format GUID.
            foreach (ImageCodecInfo info in encoders)
            {
                if (info.FormatID == ImageFormat.Jpeg.Guid)
                {
                    jgpInfo = info;
                    break;
                }
            }
            EncoderParameters parameters = new EncoderParameters(1);
            EncoderParameter quality = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, 95L);
            parameters.Param[0] = quality;
            uriHeader.Save(outputStream, jgpInfo, parameters);
            imageStream.InternalStream = outputStream;
            return imageStream;
        }
        /// <summary>
        /// Converts an 8-bit indexed bitmap to 8-bit gray. Index bytes are copied row by row, then
        /// each is replaced by the rounded mean of its palette entry's R, G and B. A palette color
        /// (200, 100, 30) gives 330/3 + 0.5 = 110.5, stored as 110.
        /// </summary>
        internal static PdfCosStream DisconnectForm(Bitmap uriHeader)
        {
            int width = uriHeader.Width;
            int height = uriHeader.Height;
            PdfCosStream imageStream = new PdfCosStream();
            imageStream[PdfNames.Width] = new PdfCosNumber(width);
            imageStream[PdfNames.Height] = new PdfCosNumber(height);
            imageStream[PdfNames.BitsPerComponent] = new PdfCosNumber(8);
            imageStream[PdfNames.Decode] = new ToolbarListAddinService(VectorSiteAddinService.EditPlugin(267907));
            imageStream[PdfNames.Filter] = PdfNames.FlateDecode;
            imageStream[PdfNames.Subtype] = PdfNames.Image;
            imageStream[PdfNames.ColorSpace] = PdfNames.DeviceGray;
            TreeNodeLoaderAddinService outputStream = new TreeNodeLoaderAddinService();
            Rectangle bmpRect = new Rectangle(0, 0, width, height);
            BitmapData bmpData = uriHeader.LockBits(bmpRect, ImageLockMode.ReadWrite, uriHeader.PixelFormat);
            // Stride is negative for bottom-up bitmaps; its magnitude is the padded row length in
            // bytes, used for the copy size and the row offsets.
            int lineStep = (bmpData.Stride < 0) ? -bmpData.Stride : bmpData.Stride;
            byte[] bmpBytes = new byte[height * lineStep];
            System.Runtime.InteropServices.Marshal.Copy(bmpData.Scan0, bmpBytes, 0, bmpBytes.Length);
            uriHeader.UnlockBits(bmpData);
            for (int i = 0; i < height; i++)
            {
                // Only width bytes per row are kept, one index byte per pixel, so a width of 5
                // with a stride of 8 drops 3 padding bytes per row.
                outputStream.Write(bmpBytes, i * lineStep, width);
            }
            // Position goes back to 0 so that the second pass starts at the first pixel; the loop
            // runs Length times, with one Peek and one WriteByte per byte.
            outputStream.Position = 0;
            for (int i = 0; i < outputStream.Length; i++)
            {
                int index = outputStream.Peek();
                byte pix = (byte)((uriHeader.Palette.Entries[index].R + uriHeader.Palette.Entries[index].G + uriHeader.Palette.Entries[index].B) / 3.0 + 0.5);
                outputStream.WriteByte(pix);
            }
            imageStream.InternalStream = TextFileStackAddinService.EditNetwork(outputStream);
            return imageStream;
        }
        /// <summary>
        /// Splits a 32-bit ARGB bitmap into an RGB stream and a separate alpha stream, each a
        /// single plane of width*height samples with no row padding.
        /// </summary>
        private static PdfCosStream AddAddin(Bitmap uriHeader)
        {
            int width = uriHeader.Width;
            int height = uriHeader.Height;
            PdfCosStream imageStream = new PdfCosStream();
            imageStream[PdfNames.Width] = new PdfCosNumber(width);
            imageStream[PdfNames.Height] = new PdfCosNumber(height);
            imageStream[PdfNames.BitsPerComponent] = new PdfCosNumber(8);
            imageStream[PdfNames.Subtype] = PdfNames.Image;
            imageStream[PdfNames.ColorSpace] = PdfNames.DeviceRGB;
            TreeNodeLoaderAddinService outputStream = new TreeNodeLoaderAddinService();
            TreeNodeLoaderAddinService alphaOS = new TreeNodeLoaderAddinService();
            Rectangle bmpRect = new Rectangle(0, 0, width, height);
            BitmapData bmpData = uriHeader.LockBits(bmpRect, ImageLockMode.ReadWrite, uriHeader.PixelFormat);
            int lineStep = (bmpData.Stride < 0) ? -bmpData.Stride : bmpData.Stride;
            byte[] bmpBytes = new byte[height * lineStep];
            System.Runtime.InteropServices.Marshal.Copy(bmpData.Scan0, bmpBytes, 0, bmpBytes.Length);
            for (int ym = 0; ym < height; ym++)
            {
                int ypos = ym * lineStep;
                // In memory each 32-bit pixel is stored as B, G, R, A, so offsets 2, 1 and 0 give
                // R, G and B in PDF order, and offset 3 is alpha. PArgb bitmaps go through the
                // same path, so their color bytes are written as stored.
                for (int xm = 0; xm < width; xm++)
                {
                    alphaOS.WriteByte(bmpBytes[ypos + 4 * xm + 3]);
                    outputStream.WriteByte(bmpBytes[ypos + 4 * xm + 2]);
                    outputStream.WriteByte(bmpBytes[ypos + 4 * xm + 1]);
                    outputStream.WriteByte(bmpBytes[ypos + 4 * xm]);
                }
            }
            uriHeader.UnlockBits(bmpData);
            imageStream[PdfNames.Filter] = PdfNames.FlateDecode;
            imageStream.InternalStream = TextFileStackAddinService.EditNetwork(outputStream);
            // The SMask is added only when some alpha byte differs from 255; a fully opaque image
            // gets no mask.
            bool containAlpha = false;
            // The writes left alphaOS positioned at its end, so it is rewound before the scan.
            alphaOS.Position = 0;
            for (int i = 0; i < alphaOS.Length; i++)
            {
                if (alphaOS.ReadByte() != 255)
                {
                    containAlpha = true;
                    break;
                }
            }
            if (containAlpha)
            {
                PdfCosStream alphaStream = new PdfCosStream();
                alphaStream[PdfNames.Width] = new PdfCosNumber(width);
                alphaStream[PdfNames.Height] = new PdfCosNumber(height);
                alphaStream[PdfNames.BitsPerComponent] = new PdfCosNumber(8);
                alphaStream[PdfNames.Filter] = PdfNames.FlateDecode;
                alphaStream[PdfNames.Subtype] = PdfNames.Image;
                alphaStream[PdfNames.ColorSpace] = PdfNames.DeviceGray;
                alphaStream.InternalStream = TextFileStackAddinService.EditNetwork(alphaOS);
                imageStream[PdfNames.SMask] = alphaStream;
            }

            return imageStream;
        }
        /// <summary>
        /// Converts an 8-bit indexed bitmap to an Indexed DeviceRGB image. The palette becomes an
        /// RGB lookup stream of three bytes per entry, and pixel indices are copied unchanged.
        /// </summary>
        private static PdfCosStream ConnectPane(Bitmap uriHeader)
        {
            int black = -1;
            TreeNodeLoaderAddinService outputStrem = new TreeNodeLoaderAddinService();
            for (int i = 0; i < uriHeader.Palette.Entries.Length; i++)
            {
                outputStrem.WriteByte(uriHeader.Palette.Entries[i].R);
                outputStrem.WriteByte(uriHeader.Palette.Entries[i].G);
                outputStrem.WriteByte(uriHeader.Palette.Entries[i].B);
                // The first fully transparent palette entry becomes a color-key mask: with entry 3
                // transparent, Mask is [3 3] and every pixel with index 3 is left unpainted. Later
                // transparent entries are not masked.
                if (uriHeader.Palette.Entries[i].A == 0 && black == -1)
                {
                    black = i;
                }
            }
            PdfCosStream paletteStream = new PdfCosStream();
            paletteStream.InternalStream = TextFileStackAddinService.EditNetwork(outputStrem);
            paletteStream[PdfNames.Filter] = PdfNames.FlateDecode;
            PdfCosArray colorSpace = new PdfCosArray();
            colorSpace.Add(PdfNames.Indexed);
            colorSpace.Add(PdfNames.DeviceRGB);
            // 255 is the highest index allowed in the lookup table.
            colorSpace.Add(new PdfCosNumber(255));
            colorSpace.Add(paletteStream);
            int width = uriHeader.Width;
            int height = uriHeader.Height;
            PdfCosStream imageStream = new PdfCosStream();
            imageStream[PdfNames.Width] = new PdfCosNumber(width);
            imageStream[PdfNames.Height] = new PdfCosNumber(height);
            imageStream[PdfNames.BitsPerComponent] = new PdfCosNumber(8);
            imageStream[PdfNames.Filter] = PdfNames.FlateDecode;
            imageStream[PdfNames.Subtype] = PdfNames.Image;
            imageStream[PdfNames.ColorSpace] = colorSpace;
            if (black != -1)
            {
                PdfCosArray Mask = new PdfCosArray(new double[] { black, black });
                imageStream[PdfNames.Mask] = Mask;
            }
            TreeNodeLoaderAddinService outputStream = new TreeNodeLoaderAddinService();
            Rectangle bmpRect = new Rectangle(0, 0, width, height);
            BitmapData bmpData = uriHeader.LockBits(bmpRect, ImageLockMode.ReadWrite, uriHeader.PixelFormat);
            int lineStep = (bmpData.Stride < 0) ? -bmpData.Stride : bmpData.Stride;
            byte[] bmpBytes = new byte[height * lineStep];
            System.Runtime.InteropServices.Marshal.Copy(bmpData.Scan0, bmpBytes, 0, bmpBytes.Length);
            uriHeader.UnlockBits(bmpData);
            for (int i = 0; i < height; i++)
            {
                outputStream.Write(bmpBytes, i * lineStep, width);
            }
            imageStream.InternalStream = TextFileStackAddinService.EditNetwork(outputStream);
            return imageStream;
        }
        /// <summary>
        /// Performs the same conversion for 4-bit indexed bitmaps, with a highest index of 15 and
        /// two pixels per byte. Here the palette stream is stored without a Filter entry and
        /// without the EditNetwork step.
        /// </summary>
        private static PdfCosStream FormatConfig(Bitmap uriHeader)
        {
            int black = -1;
            TreeNodeLoaderAddinService outputStrem = new TreeNodeLoaderAddinService();
            for (int i = 0; i < uriHeader.Palette.Entries.Length; i++)
            {
                outputStrem.WriteByte(uriHeader.Palette.Entries[i].R);
                outputStrem.WriteByte(uriHeader.Palette.Entries[i].G);
                outputStrem.WriteByte(uriHeader.Palette.Entries[i].B);
                if (uriHeader.Palette.Entries[i].A == 0)
                {
                    if (black == -1)
                    {
                        black = i;
                    }
                }
            }
            PdfCosStream paletteStream = new PdfCosStream();
            paletteStream.InternalStream = outputStrem;
            PdfCosArray colorSpace = new PdfCosArray();
            colorSpace.Add(PdfNames.Indexed);
            colorSpace.Add(PdfNames.DeviceRGB);
            colorSpace.Add(new PdfCosNumber(15));
            colorSpace.Add(paletteStream);
            int width = uriHeader.Width;
            int height = uriHeader.Height;
            PdfCosStream imageStream = new PdfCosStream();
            imageStream[PdfNames.Width] = new PdfCosNumber(width);
            imageStream[PdfNames.Height] = new PdfCosNumber(height);
            imageStream[PdfNames.BitsPerComponent] = new PdfCosNumber(4);
            imageStream[PdfNames.Filter] = PdfNames.FlateDecode;
            imageStream[PdfNames.Subtype] = PdfNames.Image;
            imageStream[PdfNames.ColorSpace] = colorSpace;
            if (black != -1)
            {
                PdfCosArray Mask = new PdfCosArray(new double[] { black, black });
                imageStream[PdfNames.Mask] = Mask;
            }
            // Each PDF row must start on a byte boundary, so a row needs (width+1)/2 bytes: a
            // width of 5 gives 3 bytes, and the low nibble of the last byte is padding.
            int lineWidth = (width + 1) / 2;
            TreeNodeLoaderAddinService outputStream = new TreeNodeLoaderAddinService();
            Rectangle bmpRect = new Rectangle(0, 0, width, height);
            BitmapData bmpData = uriHeader.LockBits(bmpRect, ImageLockMode.ReadWrite, uriHeader.PixelFormat);
            int lineStep = (bmpData.Stride < 0) ? -bmpData.Stride : bmpData.Stride;
            byte[] bmpBytes = new byte[height * lineStep];
            System.Runtime.InteropServices.Marshal.Copy(bmpData.Scan0, bmpBytes, 0, bmpBytes.Length);
            uriHeader.UnlockBits(bmpData);
            for (int i = 0; i < height; i++)
            {
                outputStream.Write(bmpBytes, i * lineStep, lineWidth);
            }
            imageStream.InternalStream = TextFileStackAddinService.EditNetwork(outputStream);
            return imageStream;
        }
        /// <summary>
        /// Converts a 1-bit bitmap to a CCITTFaxDecode stream. Rows are packed into a buffer
        /// without stride padding and passed to CcittEncoder. The DecodeParms give the reader the
        /// columns, the rows and a K of -1, which selects pure two-dimensional Group 4 coding.
        /// </summary>
        private static PdfCosStream EditNetwork(Bitmap uriHeader)
        {
            int width = uriHeader.Width;
            int height = uriHeader.Height;
            // Bytes per packed row: a width of 10 needs (10+7)/8 = 2 bytes, with 6 unused bits at
            // the end.
            int scaleWidth = (width + 7) / 8;
            byte[] data = new byte[scaleWidth * height];
            Rectangle bmpRect = new Rectangle(0, 0, width, height);
            BitmapData bmpData = uriHeader.LockBits(bmpRect, ImageLockMode.ReadWrite, uriHeader.PixelFormat);
            int lineStep = (bmpData.Stride < 0) ? -bmpData.Stride : bmpData.Stride;
            byte[] bmpBytes = new byte[height * lineStep];
            System.Runtime.InteropServices.Marshal.Copy(bmpData.Scan0, bmpBytes, 0, bmpBytes.Length);
            uriHeader.UnlockBits(bmpData);
            for (int i = 0; i < height; i++)
            {
                Array.Copy(bmpBytes, i * lineStep, data, i * scaleWidth, scaleWidth);
            }
            PdfCosStream imageStream = new PdfCosStream();
            imageStream[PdfNames.Subtype] = PdfNames.Image;
            imageStream[PdfNames.Width] = new PdfCosNumber(width);
            imageStream[PdfNames.Height] = new PdfCosNumber(height);
            imageStream[PdfNames.BitsPerComponent] = new PdfCosNumber(1);
            PdfCosDictionary decodeParams = new PdfCosDictionary();
            decodeParams[PdfNames.Columns] = new PdfCosNumber(width);
            decodeParams[PdfNames.Rows] = new PdfCosNumber(height);
            decodeParams[PdfNames.K] = new PdfCosNumber(-1);
            // BlackIs1 is added only when palette entry 0 has a red value of 0; otherwise the
            // reader's default for that key applies.
            if (uriHeader.Palette.Entries[0].R == 0)
            {
                decodeParams[PdfNames.BlackIs1] = new PdfCosBoolean(true);
            }
            PdfCosArray newDecode = new PdfCosArray(new double[] { 0, 1 });
            imageStream[PdfNames.Decode] = newDecode;
            imageStream[PdfNames.Filter] = PdfNames.CCITTFaxDecode;
            imageStream[PdfNames.ColorSpace] = PdfNames.DeviceGray;
            imageStream[PdfNames.DecodeParms] = decodeParams;
            // The encoder reads the packed rows from a MemoryStream over data, and its output
            // becomes the stream data.
            CcittEncoder encoder = new CcittEncoder(width, height, new MemoryStream(data));
            imageStream.InternalStream = encoder.Encode();
            return imageStream;
        }
    }
}
