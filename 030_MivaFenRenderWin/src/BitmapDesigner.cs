/*
 * Holds an image as four bytes per pixel, alpha first, in one flat row-major array that
 * DisconnectImage sizes. ConvertFromRgba turns RGBA bytes into that order and can flatten
 * transparency onto white. AttachBuilder and ReadProcessedImageLine turn rows back into RGBA for
 * output. CreateCompatibleSurface cuts a sub-rectangle into a new surface, with coordinates in the
 * same space as Bounds.
 */
using System;
using MivaFen.Rendering.Core;
using System.IO;
using System.ComponentModel;
using System.Drawing;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Win
{
	internal class BitmapDesigner : PdfByteRenderingSurface
	{
		internal BitmapDesigner(int width, int height)
			: this(0, 0, width, height)
		{
		}

		internal BitmapDesigner()
		{
			DisconnectImage(0, 0, 0, 0);
		}
		internal BitmapDesigner(int x, int y, int width, int height)
		{
			DisconnectImage(x, y, width, height);
		}

		internal override void DisconnectImage(int x, int y, int width, int height)
		{
			hasAlphaChannel = true;
			// Four bytes per pixel with no row padding, so a 3x2 surface takes 24 bytes.
			bitmap = new byte[(width * height) * 4];
			channelCount = 4;
			type = PdfRenderingSurfaceType.ArgbByte;
			Bounds = new BoundingBox(x, y, x + width, y + height);
		}

		internal override void RegisterDialog(int count)
		{
			lineAvailable = new AssemblyStream[count];
			for (int i = 0; i < count; i++)
			{
				lineAvailable[i] = new AssemblyStream(this);
			}
		}

		public override void ConvertFromRgba()
		{
			byte temp;
			// Rotates each pixel right by one byte, so R,G,B,A becomes A,R,G,B.
			for (int i = 0; i < bitmap.Length; i += 4)
			{
				temp = bitmap[i + 3];
				bitmap[i + 3] = bitmap[i + 2];
				bitmap[i + 2] = bitmap[i + 1];
				bitmap[i + 1] = bitmap[i];
				bitmap[i] = temp;
			}
			// When set, each pixel is blended onto white and made opaque; fully transparent pixels
			// become plain white.
			if (QuoteMethod == true)
			{
				byte alpha;
				byte red;
				byte green;
				byte blue;
				int a1;
				for (int i = 0; i < bitmap.Length; i += 4)
				{
					alpha = bitmap[i];
					if (alpha < 255)
					{
						if (alpha == 0)
						{
							bitmap[i] = bitmap[i + 1] = bitmap[i + 2] = byte.MaxValue;
							bitmap[i + 3] = byte.MaxValue;
						}
						else
						{
							red = bitmap[i + 1];
							green = bitmap[i + 2];
							blue = bitmap[i + 3];
							// Blends as (alpha*c + (256-alpha)*255) >> 8; for alpha 128 and red 0
							// that gives (0 + 32640) >> 8 = 127.
							a1 = (256 - (int)alpha) * 255;
							red = (byte)(((alpha * red) + a1) >> 8);
							green = (byte)(((alpha * green) + a1) >> 8);
							blue = (byte)(((alpha * blue) + a1) >> 8);
							bitmap[i] = byte.MaxValue;
							bitmap[i + 1] = red;
							bitmap[i + 2] = green;
							bitmap[i + 3] = blue;
						}
					}
				}
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
		{
			BitmapDesigner surface = new BitmapDesigner(x, y, width, height);
			if (copyData == true)
			{
				//copy rows
				for (int row = 0; row < height; row++)
				{
					// Source offsets subtract Bounds.X1 and Bounds.Y1, so x and y are absolute;
					// with Bounds at (10,20), Width 100, x 12 and y 25, row 0 starts at byte
					// ((5*100)+2)*4 = 2008.
					Array.Copy(bitmap, (((y - Bounds.Y1 + row) * Width) + (x - Bounds.X1)) * 4, surface.bitmap, row * width * 4, width * 4);
				}
			}
			return surface;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void Clear(byte r, byte g, byte b, byte a)
		{
			for (int i = 0; i < bitmap.Length; i += 4)
			{
				bitmap[i] = r;
				bitmap[i + 1] = g;
				bitmap[i + 2] = b;
				bitmap[i + 3] = a;
			}
		}

		internal override void AttachBuilder(Stream stream)
		{
			byte[] lineBuffer = new byte[4 * Width];
			int index = 0;
			for (int y = 0; y < Height; y++)
			{
				// Each row restarts at its own offset; bytes 1,2,3,0 are emitted, turning stored
				// A,R,G,B into R,G,B,A.
				index = 4 * y * Width;
				for (int x = 0; x < Width; x++)
				{
					lineBuffer[4 * x] = bitmap[index + 1];
					lineBuffer[4 * x + 1] = bitmap[index + 2];
					lineBuffer[4 * x + 2] = bitmap[index + 3];
					lineBuffer[4 * x + 3] = bitmap[index + 0];
					index += 4;
				}
				stream.Write(lineBuffer, 0, lineBuffer.Length);
			}
		}

		internal override bool IncreaseTemplate(int width, int height)
		{
			// Reports whether a width by height image fits in the current buffer without
			// reallocating.
			return width * height * 4 <= bitmap.Length;
		}

		internal override void ShowPage(object data)
		{
			// Adopts the given array as the buffer; it must be a byte array or the cast throws,
			// and Bounds is left unchanged.
			bitmap = (byte[])data;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void ReadProcessedImageLine(int y, byte[] buffer, int offset, int count)
		{
			int lineLength = this.Bounds.Width * 4;
			System.Buffer.BlockCopy(this.Bitmap, y * lineLength, buffer, offset, lineLength);
			byte temp;
			// Rotates each copied pixel left by one byte, which turns A,R,G,B into R,G,B,A.
			for (int i = offset; i < lineLength + offset; i += 4)
			{
				temp = buffer[i];
				buffer[i] = buffer[i + 1];
				buffer[i + 1] = buffer[i + 2];
				buffer[i + 2] = buffer[i + 3];
				buffer[i + 3] = temp;
			}
		}
	}
}
