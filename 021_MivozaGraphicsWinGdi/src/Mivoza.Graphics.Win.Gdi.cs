/*
 * Converts between the renderer's own path, matrix and image types and their System.Drawing (GDI+)
 * counterparts. Vector paths are replayed item by item into a GraphicsPath, PDF matrices become
 * GDI+ matrices, and one check tells whether a path is an axis-aligned rectangle. Images take two
 * steps: Disconnect first reshapes a decoded image into either an ARGB int surface or a
 * single-channel byte surface, chosen by its color space and bit depth. DetachOptions then wraps
 * raw pixels in a Bitmap, and Resolve copies a Bitmap back into a single-channel surface. No state
 * is shared between calls.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Security;
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
namespace Mivoza.Graphics.Win.Gdi
{
/// <summary>
/// All members are static and the class has no fields, so each helper depends only on its
/// arguments.
/// </summary>
class ImageScope
	{
        /// <summary>
        /// Walks the linked list of path items from Start, keeping the current point in
        /// startPointX/Y so each segment can begin where the previous one ended. An empty list
        /// yields an empty GraphicsPath.
        /// </summary>
        internal static GraphicsPath DetachAspect(GraphicPath path)
        {
            GraphicsPath map = new GraphicsPath();

            float startPointX = 0;
            float startPointY = 0;

            {
                GraphicPathItem pathItem = path.Start;
                while (pathItem != null)
                {
                    switch (pathItem.ItemCommand)
                    {
                        // Command 1 only moves the current point and opens a new figure; nothing
                        // is drawn.
                        case 1:
                            {
                                startPointX = (float)pathItem.Points[0];
                                startPointY = (float)pathItem.Points[1];
                                map.StartFigure();
                                break;
                            }
                        case 2:
                            {
                                // A straight segment from the current point to the item's single
                                // point, which then becomes the current point.
                                map.AddLine(startPointX, startPointY, (float)pathItem.Points[0], (float)pathItem.Points[1]);
                                startPointX = (float)pathItem.Points[0];
                                startPointY = (float)pathItem.Points[1];
                                break;
                            }
                        case 3:
                            {
                                // Six values give two control points and an end point; the end
                                // point (Points[4], Points[5]) becomes the new current point.
                                map.AddBezier(startPointX, startPointY, (float)pathItem.Points[0], (float)pathItem.Points[1], (float)pathItem.Points[2], (float)pathItem.Points[3], (float)pathItem.Points[4], (float)pathItem.Points[5]);
                                startPointX = (float)pathItem.Points[4];
                                startPointY = (float)pathItem.Points[5];
                                break;
                            }
                        case 4:
                            {
                                // Only two points are stored, so the first control point is taken
                                // to be the current point itself.
                                map.AddBezier(startPointX, startPointY, startPointX, startPointY, (float)pathItem.Points[0], (float)pathItem.Points[1], (float)pathItem.Points[2], (float)pathItem.Points[3]);
                                startPointX = (float)pathItem.Points[2];
                                startPointY = (float)pathItem.Points[3];
                                break;
                            }
                        case 5:
                            {
                                // Only two points are stored here as well, but this time the
                                // second control point is taken to be the end point.
                                map.AddBezier(startPointX, startPointY, (float)pathItem.Points[0], (float)pathItem.Points[1], (float)pathItem.Points[2], (float)pathItem.Points[3], (float)pathItem.Points[2], (float)pathItem.Points[3]);
                                startPointX = (float)pathItem.Points[2];
                                startPointY = (float)pathItem.Points[3];
                                break;
                            }
                        case 6:
                            {
                                map.CloseFigure();
                                break;
                            }
                        // Unknown commands are skipped, and the current point stays unchanged.
                        default:
                            break;
                    }
                    pathItem = pathItem.Next;
                }
            }

            return map;
        }

        /// <summary>
        /// Converts to a GDI+ matrix. A matrix whose four linear terms are all zero would collapse
        /// everything to a single point, so its linear part is replaced with identity while its
        /// translation is kept. For example, (0,0,0,0,5,7) becomes a pure shift by (5,7).
        /// </summary>
        internal static System.Drawing.Drawing2D.Matrix PublishFile(PdfMatrix matrix)
        {
            if (matrix.M11 == 0)
            {
                if (matrix.M12 == 0)
                {
                    if (matrix.M21 == 0)
                    {
                        if (matrix.M22 == 0)
                        {
                            matrix.M11 = 1;
                            matrix.M22 = 1;
                        }
                    }
                }
            }
            return new System.Drawing.Drawing2D.Matrix((float)matrix.M11, (float)matrix.M12, (float)matrix.M21, (float)matrix.M22, (float)matrix.TX, (float)matrix.TY);
        }

        /// <summary>
        /// Returns a new Matrix built from the same six elements, so later in-place transforms on
        /// the result leave the argument unchanged.
        /// </summary>
        internal static System.Drawing.Drawing2D.Matrix CloseStore(System.Drawing.Drawing2D.Matrix matrix)
        {
            return new System.Drawing.Drawing2D.Matrix(matrix.Elements[0], matrix.Elements[1], matrix.Elements[2], matrix.Elements[3], matrix.Elements[4], matrix.Elements[5]);
        }

        /// <summary>
        /// Returns true only for a path that starts with a move and is followed by exactly three
        /// lines, each changing exactly one coordinate, and whose last point differs from the start
        /// along one axis only. That closing edge is implied and not stored. Example: move (0,0),
        /// then lines to (10,0), (10,5) and (0,5). Each step changes one coordinate, and (0,5)
        /// differs from (0,0) only in y, so the result is true. A zero-length or diagonal step
        /// returns false, and so does a path with fewer than three lines.
        /// </summary>
        internal static Boolean ResolveDrive(GraphicPath path)
        {
            GraphicPathItem pathItem = path.Start;
            if (pathItem.ItemCommand != 1)
            {
                return false;
            }
            double startPositionX = pathItem.Points[0];
            double startPositionY = pathItem.Points[1];
            // Remembers the starting corner, because startPositionX/Y are advanced as the edges
            // are walked.
            double stV = startPositionX;
            double stH = startPositionY;
            double endPositionX = 0.0;
            double endPositionY = 0.0;
            int lineCounter = 0;

            pathItem = pathItem.Next;
            while (pathItem != null)
            {
                if (pathItem.ItemCommand != 2)
                {
                    return false;
                }
                endPositionX = pathItem.Points[0];
                endPositionY = pathItem.Points[1];
                if ((startPositionX == endPositionX && startPositionY != endPositionY) || (startPositionX != endPositionX && startPositionY == endPositionY))
                {
                    startPositionX = endPositionX;
                    startPositionY = endPositionY;
                    lineCounter++;
                }
                else
                {
                    return false;
                }
                pathItem = pathItem.Next;
                // Stops after the third line so that any following item can be checked separately.
                if (lineCounter == 3)
                {
                    break;
                }
            }
            if (lineCounter != 3)
            {
                return false;
            }
            // After the three lines, only a close command or the end of the list is allowed. Any
            // further drawing means the path is not a plain rectangle.
            if (pathItem != null && pathItem.ItemCommand != 6)
            {
                return false;
            }
            if ((startPositionX == stV && startPositionY != stH) || (startPositionX != stV && startPositionY == stH))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Fills the whole buffer with value. It writes at most 32 bytes one at a time, then
        /// repeatedly doubles the filled prefix with BlockCopy. At the start of each pass,
        /// lastIndex equals remainder and every byte before lastIndex already holds value. Trace
        /// for a length of 100: bytes 0..31 are written, 32 bytes are copied to 32..63, then
        /// min(64,36)=36 bytes are copied to 64..99. A buffer shorter than 32 bytes is filled
        /// entirely by the first loop.
        /// </summary>
        internal static void QuoteDisk(Byte[] buffer, Byte value)
        {
            Int32 remainder= 32;
            Int32 lastIndex = 0;
            Int32 maxIndex = (remainder < buffer.Length) ? remainder : buffer.Length;
            while (lastIndex < maxIndex)
            {
                buffer[lastIndex++] = value;
            }
            maxIndex = buffer.Length;
            while (lastIndex < maxIndex)
            {
                System.Buffer.BlockCopy(buffer, 0, buffer, lastIndex, Math.Min(remainder, maxIndex - lastIndex));
                lastIndex += remainder;
                remainder *= 2;
            }
        }

        /// <summary>
        /// Narrows each double to float, element by element, for GDI+ calls. Precision beyond float
        /// is lost.
        /// </summary>
        internal static float[] HideReference(Double[] values)
        {
            float[] dst = new float[values.Length];

            for (int i = 0; i < values.Length; i++)
            {
                dst[i] = (float)values[i];
            }
            return dst;
        }

		[SecuritySafeCritical]
        internal static Bitmap DetachOptions(Int32 width, Int32 height, PixelFormat imageFormat, Byte[] pixels, IntPtr scan0, Color[] palette)
		{
			Bitmap thumbnailImage = null;
			switch (imageFormat)
			{
			case PixelFormat.Format8bppIndexed:
				thumbnailImage = new System.Drawing.Bitmap(width, height, PixelFormat.Format8bppIndexed);
				System.Drawing.Imaging.BitmapData tex;
				tex = thumbnailImage.LockBits(new System.Drawing.Rectangle(0, 0, width, height), System.Drawing.Imaging.ImageLockMode.WriteOnly, PixelFormat.Format8bppIndexed);
				// The copy assumes each destination row is width rounded up to a multiple of 4
				// bytes. When width is already a multiple of 4, source and destination rows line
				// up and a single copy is enough.
				if (width % 4 == 0)
				{
					Marshal.Copy(pixels, 0, tex.Scan0, Math.Min(pixels.Length, width * height));
				}
				else
				{
					IntPtr bitmapPtr = new IntPtr(tex.Scan0.ToInt64());
					// For other widths, each tightly packed source row of width bytes is copied on
					// its own, and the pointer is advanced by the padded row size. Example: width
					// 5 gives a row step of 8.
					int sourceStride = 4 * ((width + 3) / 4);
					for (int line = 0; line < height; ++line)
					{
						Marshal.Copy(pixels, line * width, bitmapPtr, width);
						bitmapPtr = new IntPtr(bitmapPtr.ToInt64() + sourceStride);
					}
				}
				thumbnailImage.UnlockBits(tex);
				System.Drawing.Imaging.ColorPalette colors = thumbnailImage.Palette;
				// Copies the caller's colors over the bitmap's default palette entries. Then the
				// palette is assigned back, because the Palette getter returns a copy and changing
				// its entries alone has no effect on the bitmap.
				for (int index = 0; index < palette.Length; ++index)
				{
					colors.Entries[index] = palette[index];
				}
				thumbnailImage.Palette = colors;
				break;
			// Alpha is used here to mean one gray byte per pixel. Each byte is written to the
			// blue, green and red bytes of a 32-bit pixel, with alpha fixed at 255.
			case PixelFormat.Alpha:
				thumbnailImage = new System.Drawing.Bitmap(width, height, PixelFormat.Format32bppArgb);
				System.Drawing.Imaging.BitmapData memory;
				memory = thumbnailImage.LockBits(new System.Drawing.Rectangle(0, 0, width, height), System.Drawing.Imaging.ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);

				IntPtr ptr = new IntPtr(memory.Scan0.ToInt64());
				int stride = 4 * width;
				Byte[] values = new Byte[stride];
				Int32 column = 0;
				for (int row = 0; row < height; ++row)
				{
					for (column = 0; column < width; ++column)
					{
						values[4 * column] = pixels[row * width + column];
						values[4 * column + 1] = pixels[row * width + column];
						values[4 * column + 2] = pixels[row * width + column];
						values[4 * column + 3] = (Byte)255;
					}
					Marshal.Copy(values, 0, ptr, stride);
					ptr = new IntPtr(ptr.ToInt64() + stride);
				}
				thumbnailImage.UnlockBits(memory);
				break;
			case PixelFormat.Format32bppArgb:
				// This wraps the caller's memory at scan0 without copying it, with a row step of
				// width*4, and the pixels array is ignored. The memory must therefore stay valid
				// and unchanged for as long as the Bitmap is used.
				thumbnailImage = new System.Drawing.Bitmap(width, height, width*4, imageFormat, scan0);
				break;
			default:
				thumbnailImage = new System.Drawing.Bitmap(1, 1);
				break;
			}
			return thumbnailImage;
		}
		[SecuritySafeCritical]
		internal static void Resolve(System.Drawing.Bitmap bitmap, SingleChannelRenderingSurface surface)
		{
			Int32 width = surface.Width;
			// Locking with Format32bppArgb makes GDI+ present 4 bytes per pixel whatever the
			// bitmap's own format is.
			System.Drawing.Imaging.BitmapData tex = bitmap.LockBits(new System.Drawing.Rectangle(0, 0, bitmap.Width, bitmap.Height), System.Drawing.Imaging.ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
			IntPtr pointer;
			int stride;
			Byte[] values;
			int x = 0;
			pointer = new IntPtr(tex.Scan0.ToInt64());
			stride = 4 * width;
			values = new Byte[stride];

			for (int row = 0; row < surface.Height; ++row)
			{
				Marshal.Copy(pointer, values, 0, stride);
				for (x = 0; x < width; ++x)
				{
					surface.Bitmap[row * width + x] = (Byte)((int)(values[4 * x] + values[4 * x + 1] + values[4 * x + 2]) / 3);
				}
				pointer = new IntPtr(pointer.ToInt64() + stride);
			}

			bitmap.UnlockBits(tex);
		}
		/// <summary>
		/// Replaces graphicImage.Image in place with a surface that DetachOptions can consume.
		/// Images in other surface types are left untouched, as are color space types without a
		/// case here.
		/// </summary>
		internal static void Disconnect(GraphicImage graphicImage)
		{
			if (graphicImage.Image is ImageRenderingSurface)
			{
				PdfVisualImage image = (graphicImage.Image as ImageRenderingSurface).PixelProvider.Image;
				if (image.ColorSpace != null)
				{
					switch (image.ColorSpace.Type)
					{
					case PdfColorSpaceType.Rgb:
					case PdfColorSpaceType.CalRgb:
						graphicImage.Image = ToRGB(image);
						break;
					case PdfColorSpaceType.Cmyk:
						graphicImage.Image = CmykToRGB(image);
						break;
					case PdfColorSpaceType.Gray:
					case PdfColorSpaceType.CalGray:
						graphicImage.Image = ToGray(image);
						break;
					case PdfColorSpaceType.Indexed:
						graphicImage.Image = ToIndexed(image);
						break;
					case PdfColorSpaceType.Separation:
						graphicImage.Image = SeparationToIndexed(image);
						break;
					case PdfColorSpaceType.DeviceN:
						graphicImage.Image = DeviceNToRGB(image);
						break;
					case PdfColorSpaceType.Icc:
						graphicImage.Image = IccToRGB(image);
						break;
					default:
						break;
					}
				}
				else
				{
					graphicImage.Image = ToGray(image);
				}
			}
			else if (graphicImage.Image is SingleChannelRenderingSurface)
			{
				// A single-channel surface is not decoded again; its rows are only flipped and
				// padded.
				graphicImage.Image = ChannelReverse(graphicImage.Image as SingleChannelRenderingSurface);
			}
		}
        /// <summary>
        /// Produces an ARGB int surface. If the stream already holds ARGB ints, its buffer is
        /// wrapped directly. Otherwise 3-component samples of 4 or 8 bits are unpacked. Any other
        /// depth leaves the surface at its initial contents.
        /// </summary>
        private static PdfRenderingSurface ToRGB(PdfVisualImage image)
        {
            int width = image.Width;
            int height = image.Height;

            PdfArgbIntRenderingSurface imageBitmap = null;
            PdfArgbStream argbStream = image.ImageStream as PdfArgbStream;
            if (argbStream != null)
            {
                imageBitmap = new PdfArgbIntRenderingSurface(argbStream.Buffer, 0, 0, width, height);
            }
            else
            {
                imageBitmap = new PdfArgbIntRenderingSurface(width, height);
                int[] pixels = imageBitmap.Bitmap;
                Byte[] dataBlock = (image.ImageStream as PdfMemoryStream).Buffer;
                Byte alpha = 0xff;
                Int32 y = 0;
                Int32 x = 0;
                int[] mask = image.ChromaKeyMask;

                // A chroma-key mask needs a min/max pair for each of the three components, so six
                // values. A shorter mask is ignored instead of being read past its end.
                if (mask != null && mask.Length < 6)
                {
                    mask = null;
                }
                Int32 i = 0;
                switch (image.BitsPerComponent)
                {
                    case 4:
                        {
                            // Each pixel takes 12 bits, and a row is rounded up to whole bytes.
                            // Example: width 3 gives 36 bits, so (36+7)/8 = 5 bytes per row.
                            Int32 width2 = (width * 3 * 4 + 7) / 8;
                            Int32 val1 = 0;
                            Int32 val2 = 0;
                            Int32 val3 = 0;
                            for (y = 0; y < height; ++y)
                            {
                                for (x = 0; x < width; ++x)
                                {
                                    // Pixel x starts at bit 12x, which is byte x*3/2 in integer
                                    // arithmetic. Even pixels start at a high nibble and odd
                                    // pixels at a low nibble. Example: x=1 gives i=1, reading the
                                    // low nibble of byte 1 and both nibbles of byte 2.
                                    i = y * width2 + x * 3 / 2;
                                    if (x % 2 == 0)
                                    {
                                        val1 = (dataBlock[i] >> 4) & 0x0F;
                                        val2 = dataBlock[i] & 0x0F;
                                        val3 = (dataBlock[i + 1] >> 4) & 0x0F;
                                    }
                                    else
                                    {
                                        val1 = dataBlock[i] & 0x0F;
                                        val2 = (dataBlock[i + 1] >> 4) & 0x0F;
                                        val3 = dataBlock[i + 1] & 0x0F;
                                    }
                                    alpha = 0xff;
                                    // A pixel becomes fully transparent only when every component
                                    // falls inside its inclusive mask range. The ranges are
                                    // compared against the raw 4-bit values.
                                    if (mask != null &&
                                        val1 >= mask[0] && val1 <= mask[1] &&
                                        val2 >= mask[2] && val2 <= mask[3] &&
                                        val3 >= mask[4] && val3 <= mask[5])
                                    {
                                        alpha = 0x00;
                                    }
                                    // Multiplying by 17 stretches 0..15 onto 0..255, so 15 becomes
                                    // 255. With alpha 255 the shifted value sets the sign bit, but
                                    // only the bit pattern of the int matters.
                                    pixels[y * width + x] = (alpha << 24) + ((val1 * 17) << 16) + ((val2 * 17) << 8) + (val3 * 17);
                                }
                            }
                            break;
                        }
                    case 8:
                        for (y = 0; y < height; ++y)
                        {
                            for (x = 0; x < width; ++x)
                            {
                                // At 8 bits, rows are taken to be exactly 3*width bytes with no
                                // padding.
                                i = 3 * (y * width + x);
                                alpha = 0xff;
                                if (mask != null &&
                                    dataBlock[i + 0] >= mask[0] && dataBlock[i + 0] <= mask[1] &&
                                    dataBlock[i + 1] >= mask[2] && dataBlock[i + 1] <= mask[3] &&
                                    dataBlock[i + 2] >= mask[4] && dataBlock[i + 2] <= mask[5])
                                {
                                    alpha = 0x00;
                                }
                                pixels[y * width + x] = (alpha << 24) + (dataBlock[i + 0] << 16) + (dataBlock[i + 1] << 8) + dataBlock[i + 2];
                            }
                        }
                        break;
                    default:
                        break;
                }
            }
            return imageBitmap;
        }

        /// <summary>
        /// Produces opaque or chroma-keyed ARGB from 4-component samples. Only 8 bits per component
        /// are converted; any other depth returns the surface as constructed.
        /// </summary>
        private static PdfRenderingSurface CmykToRGB(PdfVisualImage image)
        {
            int width = image.Width;
            int height = image.Height;

            double red = 0;
            double green = 0;
            double blue = 0;
            double[] sourceColorComponents = new double[4];
            byte redByte = 0;
            byte greenByte = 0;
            byte blueByte = 0;
            PdfArgbIntRenderingSurface imageBitmap = new PdfArgbIntRenderingSurface(width, height);
            int[] pixels = imageBitmap.Bitmap;
            Byte[] dataBlock = (image.ImageStream as PdfMemoryStream).Buffer;
            Byte alpha = 0xff;
            Int32 y = 0;
            Int32 x = 0;
            int lastIndex = 0;
            int[] mask = image.ChromaKeyMask;

            if (mask != null)
            {
                // Four components need eight mask values, one min/max pair each.
                if (mask.Length < 8)
                {
                    mask = null;
                }
            }
            if (image.BitsPerComponent == 8)
            {
                for (y = 0; y < height; ++y)
                {
                    for (x = 0; x < width; ++x)
                    {
                        lastIndex = 4 * (y * width + x);
                        alpha = 0xff;
                        if (mask != null &&
                            dataBlock[lastIndex + 0] >= mask[0] && dataBlock[lastIndex + 0] <= mask[1] &&
                            dataBlock[lastIndex + 1] >= mask[2] && dataBlock[lastIndex + 1] <= mask[3] &&
                            dataBlock[lastIndex + 2] >= mask[4] && dataBlock[lastIndex + 2] <= mask[5] &&
                            dataBlock[lastIndex + 3] >= mask[6] && dataBlock[lastIndex + 3] <= mask[7])
                        {
                            alpha = 0x00;
                        }
                        // Bytes are scaled to 0..1 because the conversion call works on fractional
                        // components.
                        sourceColorComponents[0] = dataBlock[lastIndex + 0] / 255d;
                        sourceColorComponents[1] = dataBlock[lastIndex + 1] / 255d;
                        sourceColorComponents[2] = dataBlock[lastIndex + 2] / 255d;
                        sourceColorComponents[3] = dataBlock[lastIndex + 3] / 255d;

                        PdfColorUtility.ConvertCmykToRgb(sourceColorComponents, 0, ref red, ref green, ref blue);

                        // Adding 0.5 before the cast rounds to nearest. Example: 0.5*255 = 127.5,
                        // which becomes 128.
                        redByte = (byte)(red * 255 + 0.5);
                        greenByte = (byte)(green * 255 + 0.5);
                        blueByte = (byte)(blue * 255 + 0.5);

                        pixels[y * width + x] = (alpha << 24) + (redByte << 16) + (greenByte << 8) + blueByte;
                    }
                }
            }
            return imageBitmap;
        }

		/// <summary>
		/// Produces one byte per pixel from 1, 2, 4 or 8-bit gray samples. Packed rows are padded
		/// to whole bytes, and the first pixel sits in the most significant bits. Unsupported
		/// depths leave the output at its initial contents.
		/// </summary>
		private static PdfRenderingSurface ToGray(PdfVisualImage image)
		{
			int width = image.Width;
			int height = image.Height;

			SingleChannelRenderingSurface outputBitmap = new SingleChannelRenderingSurface(width, height);

			Byte[] targetBytes = outputBitmap.Bitmap;
			Byte[] consumerStream = (image.ImageStream as PdfMemoryStream).Buffer;
			Int32 x = 0;
			Int32 y = 0;
			Int32 i = 0;

			switch (image.BitsPerComponent)
			{
				case 4:
					// Two pixels per byte, with the row size rounded up. Example: width 5 gives 3
					// bytes, and pixel 4 uses only the high nibble of the row's last byte, since
					// the inner loop runs min(1,2) = 1 time.
					Int32 width2 = (width + 1) / 2;
					Int32 width3 = 8;
					Byte[] lookupTable = new Byte[]{0, 17, 34, 51,
												 68, 85, 102, 119,
												136, 153, 170, 187,
												204, 221, 238, 255};

					for (y = 0; y < height; ++y)
					{
						for (x = 0; x < width; x += 2)
						{
							i = y * width2 + x / 2;
							width3 = Math.Min(width - x, 2);
							for (Int32 k = 0; k < width3; ++k)
							{
								// A shift of 4*(1-k) selects the high nibble for k=0 and the low
								// nibble for k=1. The nibble then indexes the table.
								targetBytes[y * width + x + k] = (Byte)lookupTable[(consumerStream[i] >> 4 * (1 - k)) & 0x0F];
							}
						}
					}
					break;
				case 2:
					Int32 width4 = (width + 3) / 4;
					Int32 width5 = 4;
					lookupTable = new Byte[]{0, 85, 170, 255};

					for (y = 0; y < height; ++y)
					{
						for (x = 0; x < width; x += 4)
						{
							i = y * width4 + x / 4;
							width5 = Math.Min(width - x, 4);
							for (Int32 k = 0; k < width5; ++k)
							{
								// A shift of 2*(3-k) takes the top two bits for k=0 and the bottom
								// two for k=3.
								targetBytes[y * width + x + k] = (Byte)lookupTable[(consumerStream[i] >> 2 * (3 - k)) & 0x03];
							}
						}
					}
					break;
				case 1:
					Int32 width6 = (width + 7) / 8;
					Int32 width7 = 8;
					lookupTable = new Byte[]{0, 255};

					for (y = 0; y < height; ++y)
					{
						for (x = 0; x < width; x += 8)
						{
							i = y * width6 + x / 8;
							width7 = Math.Min(width - x, 8);
							for (int j = 0; j < width7; ++j)
							{
								targetBytes[y * width + x + j] = (Byte)lookupTable[(consumerStream[i] >> (7 - j)) & 0x01];
							}
						}
					}
					break;
				case 8:
					// 8-bit data is copied as a single block, which assumes unpadded rows. The
					// copy length is clamped to the shorter array, so a short stream leaves the
					// tail unwritten.
					System.Buffer.BlockCopy(consumerStream, 0, targetBytes, 0, Math.Min(consumerStream.Length, targetBytes.Length));
					break;
				default:
					break;
			}
			return outputBitmap;
		}
		/// <summary>
		/// Uses the same unpacking as ToGray, but keeps each raw sample as a palette index instead
		/// of mapping it to a gray level. The image's color space is attached so the indices can be
		/// resolved later.
		/// </summary>
		private static SingleChannelRenderingSurface ToIndexed(PdfVisualImage image)
		{
			int width = image.Width;
			int height = image.Height;
			int x = 0;
			int y = 0;
			int i = 0;

			SingleChannelRenderingSurface outputBitmap = new SingleChannelRenderingSurface(width, height);
			outputBitmap.ColorSpace = image.ColorSpace;
			Byte[] targetBytes = outputBitmap.Bitmap;
			Byte[] dataBlock = (image.ImageStream as PdfMemoryStream).Buffer;

			switch (image.BitsPerComponent)
			{
				case 4:
					Int32 width2 = (width + 1) / 2;
					Int32 remainder = 8;

					for (y = 0; y < height; ++y)
					{
						for (x = 0; x < width; x += 2)
						{
							i = y * width2 + x / 2;
							remainder = Math.Min(width - x, 2);
							for (Int32 j = 0; j < remainder; ++j)
							{
								targetBytes[y * width + x + j] = (Byte)((dataBlock[i] >> 4 * (1 - j)) & 0x0F);
							}
						}
					}
					break;
				case 2:
					Int32 width3 = (width + 3) / 4;
					remainder = 4;
					for (y = 0; y < height; ++y)
					{
						for (x = 0; x < width; x += 4)
						{
							i = y * width3 + x / 4;
							remainder = Math.Min(width - x, 4);
							for (Int32 j = 0; j < remainder; ++j)
							{
								targetBytes[y * width + x + j] = (Byte)((dataBlock[i] >> 2 * (3 - j)) & 0x03);
							}
						}
					}
					break;
				case 1:
					Int32 width4 = (width + 7) / 8;
					remainder = 8;
					for (y = 0; y < height; ++y)
					{
						for (x = 0; x < width; x += 8)
						{
							i = y * width4 + x / 8;
							remainder = Math.Min(width - x, 8);
							for (Int32 j = 0; j < remainder; ++j)
							{
								targetBytes[y * width + x + j] = (Byte)((dataBlock[i] >> (7 - j)) & 0x01);
							}
						}
					}
					break;
				case 8:
					System.Buffer.BlockCopy(dataBlock, 0, targetBytes, 0, Math.Min(dataBlock.Length, targetBytes.Length));
					break;
				default:
					break;
			}
			return outputBitmap;
		}
		/// <summary>
		/// Turns an 8-bit single-component image into an index surface with a 256-entry RGB palette
		/// (768 = 256*3 bytes). The palette is filled lazily: each distinct sample value is sent
		/// through the color space once and stored at offset 3*value. The dictionary only records
		/// which values are done; its stored value is never read. Entries for values that never
		/// appear stay zero. At other depths the palette is still attached but the surface keeps
		/// its initial contents.
		/// </summary>
		private static PdfRenderingSurface SeparationToIndexed(PdfVisualImage image)
		{
			int width = image.Width;
			int height = image.Height;
			int x = 0;
			int y = 0;

			double[] sourceColorComponents = new double[1];
			byte[] rgb = new byte[3];
			SingleChannelRenderingSurface outputBitmap = new SingleChannelRenderingSurface(width, height);
			Byte[] targetBytes = outputBitmap.Bitmap;
			Byte[] dataBlock = (image.ImageStream as PdfMemoryStream).Buffer;
			byte[] colorTable = new byte[768];
			Dictionary<byte, byte> convertedValues = new Dictionary<byte, byte>();

			if (image.BitsPerComponent == 8)
			{
				for (y = 0; y < height; ++y)
				{
					for (x = 0; x < width; ++x)
					{
						byte value = dataBlock[y * width + x];
						if (!convertedValues.ContainsKey(value))
						{
							sourceColorComponents[0] = value / 255d;
							image.ColorSpace.ConvertToRgb(sourceColorComponents, 0, rgb, 0);
							System.Buffer.BlockCopy(rgb, 0, colorTable, 3 * value, 3);
							convertedValues[value] = 1;
						}
						targetBytes[y * width + x] = value;
					}
				}
			}
			PdfIndexedColorSpace indexedColorSpace = new PdfIndexedColorSpace();
			indexedColorSpace.ColorCount = 256;
			indexedColorSpace.ColorTable = colorTable;
			indexedColorSpace.BaseColorSpace = new PdfRgbColorSpace();
			outputBitmap.ColorSpace = indexedColorSpace;
			return outputBitmap;
		}
		/// <summary>
		/// Converts each pixel's n components (n taken from the color space) through the color
		/// space to opaque RGB. Only 8 bits per component are handled, with pixels packed n bytes
		/// apart.
		/// </summary>
		private static PdfRenderingSurface DeviceNToRGB(PdfVisualImage image)
		{
			int width = image.Width;
			int height = image.Height;
			int colorComponentCount = image.ColorSpace.ColorComponentCount;

			byte[] componentBytes = new byte[colorComponentCount];
			double[] sourceColorComponents = new double[colorComponentCount];
			byte[] rgb = new byte[3];
			PdfArgbIntRenderingSurface imageBitmap = new PdfArgbIntRenderingSurface(width, height);
			int[] pixels = imageBitmap.Bitmap;
			Byte[] dataBlock = (image.ImageStream as PdfMemoryStream).Buffer;
			Byte alpha = 0xff;
			int lastIndex = 0;

			if (image.BitsPerComponent == 8)
			{
				for (int y = 0; y < height; ++y)
				{
					for (int x = 0; x < width; ++x)
					{
						lastIndex = colorComponentCount * (y * width + x);
						System.Buffer.BlockCopy(dataBlock, lastIndex, componentBytes, 0, colorComponentCount);
						for (int i = 0; i < colorComponentCount; i++)
						{
							sourceColorComponents[i] = componentBytes[i] / 255d;
						}
						image.ColorSpace.ConvertToRgb(sourceColorComponents, 0, rgb, 0);
						pixels[y * width + x] = (alpha << 24) + (rgb[0] << 16) + (rgb[1] << 8) + rgb[2];
					}
				}
			}
			return imageBitmap;
		}
		/// <summary>
		/// Decodes by the ICC space's alternate type. Any other alternate returns null, which
		/// Disconnect then stores as the image.
		/// </summary>
		private static PdfRenderingSurface IccToRGB(PdfVisualImage image)
		{
			switch ((image.ColorSpace as PdfIccColorSpace).AlternateColorSpace.Type)
			{
				case PdfColorSpaceType.Rgb:
					return ToRGB(image);
				case PdfColorSpaceType.Cmyk:
					return CmykToRGB(image);
				case PdfColorSpaceType.Gray:
					return ToGray(image);
				default:
					return null;
			}
		}
		/// <summary>
		/// Returns a copy whose rows are in reverse order and padded to a multiple of 4 bytes. The
		/// new surface's width is the padded width. Example: width 5 and height 3 give stride 8,
		/// and source row 0 lands at offset 16.
		/// </summary>
		private static PdfRenderingSurface ChannelReverse(SingleChannelRenderingSurface surface)
		{
			int width = surface.Width;
			int height = surface.Height;

			int stride = 4 * ((width + 3) / 4);
			SingleChannelRenderingSurface side = new SingleChannelRenderingSurface(stride, height);

			Byte[] targetBytes = side.Bitmap;
			Byte[] channelBytes = surface.Bitmap;
			for (int lastIndex = 0; lastIndex < height; ++lastIndex)
			{
				System.Buffer.BlockCopy(channelBytes, lastIndex * width, targetBytes, (height - lastIndex - 1) * stride, width);
			}
			return side;
		}
    }
	/// <summary>
	/// Callback signature; the parameters are listed but this code never invokes it.
	/// </summary>
	internal delegate void DriveLayout(PdfRenderingSurface dst, int dstX, int dstY, PdfRenderingSurface src, int u, int v, int fa, int fb, int w, int alpha, byte[] color, int colorOffset, bool isHorizontal);
	internal delegate void GroupSet(int[] dst, int dstIndex, PdfRenderingSurface src, int srcIndex, DialogScope weights);
	/// <summary>
	/// Callback signature taking one double and returning one double.
	/// </summary>
	internal delegate double StubInfo(double d);
}
