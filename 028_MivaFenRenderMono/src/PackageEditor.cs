/*
 * Byte surface with four bytes per pixel, held in one flat array in row order. ConvertFromRgba
 * rotates each pixel from R, G, B, A into A, R, G, B and, when UpdateNetwork is set, also blends
 * it onto white. DeleteActivator and ReadProcessedImageLine rotate the bytes back, so output rows
 * come out as R, G, B, A. CreateCompatibleSurface copies sub-rectangles using Bounds as the array
 * origin.
 */
using System;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Mono
{
	internal class PackageEditor : PdfByteRenderingSurface
	{
		internal PackageEditor(int width, int height) : this(0, 0, width, height)
        {
        }

		internal PackageEditor()
		{
			ViewOutline(0, 0, 0, 0);
		}

		internal PackageEditor(int x, int y, int width, int height)
		{
			ViewOutline(x, y, width, height);
		}

		internal override void ViewOutline(int x, int y, int width, int height)
		{
			hasAlphaChannel = true;
			// Any existing pixel data is replaced by a zeroed array of width × height × 4 bytes.
			bitmap = new byte[width * height * 4];
			channelCount = 4;
			type = PdfRenderingSurfaceType.ArgbByte;
			Bounds = new BoundingBox(x, y, x + width, y + height);
		}

		internal override void ShowBuilder(int rowCount)
		{
			queryHandle = new BookmarkLayout[rowCount];
			for (var rowIndex = 0; rowIndex < rowCount; ++rowIndex)
			{
				queryHandle[rowIndex] = new BookmarkLayout(this);
			}
		}

		public override void ConvertFromRgba()
		{
			for (var index = 0; index < bitmap.Length; index += 4)
			{
				// Rotates the four bytes right by one, so R, G, B, A becomes A, R, G, B.
				var alpha = bitmap[index + 3];
				bitmap[index + 3] = bitmap[index + 2];
				bitmap[index + 2] = bitmap[index + 1];
				bitmap[index + 1] = bitmap[index];
				bitmap[index] = alpha;
			}
		    if (!UpdateNetwork)
		    {
		        return;
		    }
		    for (var index = 0; index < bitmap.Length; index += 4)
		    {
		        var alpha = bitmap[index];
		        if (alpha >= 255)
		        {
		            continue;
		        }
		        // Fully transparent pixels become opaque white.
		        if (alpha == 0)
		        {
		            bitmap[index] = bitmap[index + 1] = bitmap[index + 2] = bitmap[index + 3] = 255;
		            continue;
		        }
		        var red = bitmap[index + 1];
		        var green = bitmap[index + 2];
		        var blue = bitmap[index + 3];
		        // Blends over white using a divisor of 256, e.g. alpha 128 and red 200 give (25600
		        // + 32640) >> 8 = 227.
		        var background = (256 - alpha) * 255;
		        red = (byte)((alpha * red + background) >> 8);
		        green = (byte)((alpha * green + background) >> 8);
		        blue = (byte)((alpha * blue + background) >> 8);
		        bitmap[index] = 255;
		        bitmap[index + 1] = red;
		        bitmap[index + 2] = green;
		        bitmap[index + 3] = blue;
		    }
		}

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
		{
			var pdfRgbaByteRenderingSurface = new PackageEditor(x, y, width, height);
		    if (!copyData)
		    {
		        return pdfRgbaByteRenderingSurface;
		    }
		    for (var row = 0; row < height; ++row)
		    {
		        // Source byte offset = ((source row) × Width + column offset) × 4; e.g. Bounds at
		        // (0, 0), Width 10, x 2, y 3 gives byte 128 for the first row.
		        Array.Copy(bitmap, ((y - Bounds.Y1 + row) * Width + (x - Bounds.X1)) * 4, pdfRgbaByteRenderingSurface.bitmap, row * width * 4, width * 4);
		    }
			return pdfRgbaByteRenderingSurface;
		}

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override void Clear(byte r, byte g, byte b, byte a)
		{
			for (var index = 0; index < bitmap.Length; index += 4)
			{
				bitmap[index] = r;
				bitmap[index + 1] = g;
				bitmap[index + 2] = b;
				bitmap[index + 3] = a;
			}
		}

		internal override void DeleteActivator(System.IO.Stream stream)
		{
			var sourceIndex = 0;
            var rowBuffer = new byte[4 * Width];
            for (var row = 0; row < Height; ++row)
			{
				// Recomputed for each row; the row buffer of Width × 4 bytes is written once per
				// row.
				sourceIndex = 4 * row * Width;
				for (var column = 0; column < Width; ++column)
				{
					rowBuffer[4 * column] = bitmap[sourceIndex + 1];
					rowBuffer[4 * column + 1] = bitmap[sourceIndex + 2];
					rowBuffer[4 * column + 2] = bitmap[sourceIndex + 3];
					// Moves the leading alpha byte to the end, undoing the rotation that
					// ConvertFromRgba makes.
					rowBuffer[4 * column + 3] = bitmap[sourceIndex];
					sourceIndex += 4;
				}
				stream.Write(rowBuffer, 0, rowBuffer.Length);
			}
		}

		internal override bool ReduceReference(int width, int height)
		{
			// Only checks capacity, so a larger array also passes.
			return width * height * 4 <= bitmap.Length;
		}

		internal override void PrintFile(object data)
		{
			// The caller's byte array becomes the pixel storage itself.
			bitmap = (byte[])data;
		}

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override void ReadProcessedImageLine(int y, byte[] buffer, int offset, int count)
		{
			var bitmapWidthMultFour = Bounds.Width * 4;
			// Copies Bounds.Width × 4 bytes of row y, then rotates each pixel left by one byte,
			// turning A, R, G, B into R, G, B, A.
			Buffer.BlockCopy(Bitmap, y * bitmapWidthMultFour, buffer, offset, bitmapWidthMultFour);
		    for (var index = offset; index < bitmapWidthMultFour + offset; index += 4)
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
