/*
 * Pixel surface that stores one int per pixel in a flat array in row order. Clear packs a color
 * with A in the top byte, then R, G, B. EnableDirectory repacks every pixel into B, G, R, A from
 * the top byte down, blending onto white first when UpdateNetwork is set. DeleteActivator and
 * ReadProcessedImageLine turn the ints into byte rows, and CreateCompatibleSurface copies
 * sub-rectangles using Bounds as the array origin.
 */
using System;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Mono
{
	internal class QueueLoader : PdfIntRenderingSurface
	{
		internal QueueLoader(int width, int height) : this(0, 0, width, height)
        {
        }

		internal QueueLoader()
		{
			ViewOutline(0, 0, 0, 0);
		}

		internal QueueLoader(int x, int y, int width, int height)
		{
			ViewOutline(x, y, width, height);
		}

		internal QueueLoader(int[] data, int x, int y, int width, int height)
		{
			UpdateDirectory(data, x, y, width, height);
		}

		internal override void ViewOutline(int x, int y, int width, int height)
		{
			UpdateDirectory(null, x, y, width, height);
		}

		internal void UpdateDirectory(int[] data, int x, int y, int width, int height)
		{
			hasAlphaChannel = true;
			// A supplied array becomes the pixel storage; only a null one leads to a fresh width ×
			// height array.
			bitmap = data;
		    if (data == null)
		    {
		        bitmap = new int[width * height];
		    }
			channelCount = 4;
			type = PdfRenderingSurfaceType.BgraInt;
			Bounds = new BoundingBox(x, y, x + width, y + height);
		}

		internal override void EnableDirectory()
		{
		    byte red, green, blue, alpha;
		    if (UpdateNetwork)
			{
				for (var index = 0; index < bitmap.Length; ++index)
				{
					red = (byte)((bitmap[index] >> 16) & 255);
					green = (byte)((bitmap[index] >> 8) & 255);
					blue = (byte)(bitmap[index] & 255);
					alpha = (byte)(bitmap[index] >> 24);
					// Partly transparent pixels are blended onto white and fully transparent ones
					// become white; in both branches the stored alpha becomes 255.
					if (alpha < 255)
					{
					    if (alpha == 0)
					    {
					        red = green = blue = 255;
					    }
					    else
					    {
					        var background = (256 - alpha) * 255;
					        // E.g. alpha 128 and red 200: background is 32640, and (25600 + 32640)
					        // >> 8 = 227.
					        red = (byte)((alpha * red + background) >> 8);
					        green = (byte)((alpha * green + background) >> 8);
					        blue = (byte)((alpha * blue + background) >> 8);
					    }
					}
					bitmap[index] = (blue << 24) + (green << 16) + (red << 8) + 255;
				}
			    return;
			}
		    for (var index = 0; index < bitmap.Length; ++index)
		    {
		        alpha = (byte)((bitmap[index] >> 24) & 255);
		        red = (byte)((bitmap[index] >> 16) & 255);
		        green = (byte)((bitmap[index] >> 8) & 255);
		        blue = (byte)(bitmap[index] & 255);
		        // Same repacking without blending, so the input alpha is kept in the low byte.
		        bitmap[index] = (blue << 24) + (green << 16) + (red << 8) + alpha;
		    }
		}

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
		{
			var pdfRgbaIntRenderingSurface = new QueueLoader(x, y, width, height);
		    if (!copyData)
		    {
		        return pdfRgbaIntRenderingSurface;
		    }
		    for (var row = 0; row < height; ++row)
		    {
		        // Offsets count ints, not bytes: source row y - Bounds.Y1 + row, source column x -
		        // Bounds.X1.
		        Array.Copy(bitmap, (y - Bounds.Y1 + row) * Width + (x - Bounds.X1), pdfRgbaIntRenderingSurface.bitmap, row * width, width);
		    }
			return pdfRgbaIntRenderingSurface;
		}

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override void Clear(byte r, byte g, byte b, byte a)
		{
			// Alpha goes in the top byte; a value of 128 or more makes the int negative while the
			// bit pattern is unchanged.
			var color = (a << 24) + (r << 16) + (g << 8) + b;
			for (var index = 0; index < bitmap.Length; index++)
			{
				bitmap[index] = color;
			}
		}

		internal override void DeleteActivator(System.IO.Stream stream)
		{
			const int pixelsPerBlock = 8192;
			const int bitmapsPerBlockLoop = pixelsPerBlock * 4;
			// Works in blocks of at most 8192 pixels (32768 bytes), so 20000 pixels go out as
			// 8192, 8192 and 3616; an empty array writes nothing.
			var blockPixels = Math.Min(pixelsPerBlock, bitmap.Length);
			var remaining = bitmap.Length;
			var sourceIndex = 0;
			var written = 0;
			var blockBuffer = new byte[bitmapsPerBlockLoop];
			while (remaining > 0)
			{
				written = 0;
				for (var pixel = 0; pixel < blockPixels; pixel++)
				{
					blockBuffer[4 * written] = (byte)((bitmap[sourceIndex] >> 8) & 255);
					blockBuffer[4 * written + 1] = (byte)((bitmap[sourceIndex] >> 16) & 255);
					blockBuffer[4 * written + 2] = (byte)((bitmap[sourceIndex] >> 24) & 255);
					// Writes the bytes at shifts 8, 16, 24 and 0 in that order, which gives R, G,
					// B, A for pixels in the layout EnableDirectory produces.
					blockBuffer[4 * written + 3] = (byte)(bitmap[sourceIndex] & 255);
					sourceIndex++;
					written++;
				}
				stream.Write(blockBuffer, 0, written * 4);
				remaining -= blockPixels;
				blockPixels = Math.Min(pixelsPerBlock, remaining);
			}
		}

		internal override bool ReduceReference(int width, int height)
		{
			// Only checks capacity, counted in pixels.
			return width * height <= bitmap.Length;
		}

		internal override void PrintFile(object data)
		{
			// The caller's int array becomes the pixel storage itself.
			bitmap = (int[])data;
		}

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override void ReadProcessedImageLine(int y, byte[] buffer, int offset, int count)
		{
			var lineLength = Bounds.Width * 4;
			// Buffer.BlockCopy copies the raw memory of the ints, so row y starts at byte y ×
			// width × 4; each 4-byte group is then rotated left by one byte.
			Buffer.BlockCopy(Bitmap, y * lineLength, buffer, offset, lineLength);
		    for (var index = offset; index < lineLength + offset; index += 4)
		    {
		        var first = buffer[index];
		        buffer[index] = buffer[index + 1];
		        buffer[index + 1] = buffer[index + 2];
		        buffer[index + 2] = buffer[index + 3];
		        buffer[index + 3] = first;
		    }
		}
	}
}
