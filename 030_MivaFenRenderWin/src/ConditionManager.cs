/*
 * Keeps an image as one int per pixel in a flat row-major array, either supplied by the caller or
 * allocated by ConnectBookmark. Clear packs colours as alpha, red, green, blue from the high byte
 * down. ClearDirectory reverses that byte order in place, optionally blending onto white first.
 * AttachBuilder then streams each pixel's bytes in chunks, and CreateCompatibleSurface copies a
 * sub-rectangle into a new surface in Bounds coordinates.
 */
using System;
using MivaFen.Rendering.Core;
using System.IO;
using System.ComponentModel;
using System.Drawing;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Win
{
	internal class ConditionManager : PdfIntRenderingSurface
	{
		internal ConditionManager(int width, int height)
			: this(0, 0, width, height)
		{
		}

		internal ConditionManager()
		{
			DisconnectImage(0, 0, 0, 0);
		}

		internal ConditionManager(int x, int y, int width, int height)
		{
			DisconnectImage(x, y, width, height);
		}

		internal ConditionManager(int[] data, int x, int y, int width, int height)
		{
			ConnectBookmark(data, x, y, width, height);
		}


		internal override void DisconnectImage(int x, int y, int width, int height)
		{
			ConnectBookmark(null, x, y, width, height);
		}

		internal void ConnectBookmark(int[] data, int x, int y, int width, int height)
		{
			hasAlphaChannel = true;
			// A supplied array is used directly, not copied, so later writes to the surface are
			// visible to the caller.
			bitmap = data;
			if (data == null)
			{
				bitmap = new int[width * height];
			}
			channelCount = 4;
			type = PdfRenderingSurfaceType.BgraInt;
			Bounds = new BoundingBox(x, y, x + width, y + height);
		}

		internal override void ClearDirectory()
		{
			byte alpha;
			byte red;
			byte green;
			byte blue;
			// In this branch every pixel ends with alpha 255; transparent pixels become white and
			// partial ones are blended with (alpha*c + (256-alpha)*255) >> 8.
			if (QuoteMethod == true)
			{
				int a1;
				for (int i = 0; i < bitmap.Length; i++)
				{
					red = (byte)((bitmap[i] >> 16) & byte.MaxValue);
					green = (byte)((bitmap[i] >> 8) & byte.MaxValue);
					blue = (byte)((bitmap[i] >> 0) & byte.MaxValue);
					alpha = (byte)((bitmap[i] >> 24));
					if (alpha < 255)
					{
						if (alpha == 0)
						{
							red = green = blue = byte.MaxValue;
						}
						else
						{
							a1 = (256 - (int)alpha) * 255;
							red = (byte)(((alpha * red) + a1) >> 8);
							green = (byte)(((alpha * green) + a1) >> 8);
							blue = (byte)(((alpha * blue) + a1) >> 8);
						}
					}
					// Reverses the byte order: 0xAARRGGBB becomes 0xBBGGRRAA. Shifting blue into
					// the top byte can make the int negative, which only reflects its bit pattern.
					bitmap[i] = ((blue << 24) | (green << 16) | (red << 8) | byte.MaxValue);
				}
			}
			else
			{
				//processing image
				for (int i = 0; i < bitmap.Length; i++)
				{
					alpha = (byte)((bitmap[i] >> 24) & byte.MaxValue);
					red = (byte)((bitmap[i] >> 16) & byte.MaxValue);
					green = (byte)((bitmap[i] >> 8) & byte.MaxValue);
					blue = (byte)((bitmap[i] >> 0) & byte.MaxValue);
					bitmap[i] = ((blue << 24) | (green << 16) | (red << 8) | alpha);
				}
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
		{
			ConditionManager surface = new ConditionManager(x, y, width, height);
			if (copyData == true)
			{
				//copy rows
				for (int row = 0; row < height; row++)
				{
					// Offsets count ints, not bytes, and are measured from Bounds.X1 and Bounds.Y1
					// of this surface.
					Array.Copy(bitmap, ((y - Bounds.Y1 + row) * Width) + (x - Bounds.X1), surface.bitmap, row * width, width);
				}
			}
			return surface;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void Clear(byte r, byte g, byte b, byte a)
		{
			// Example: r 255, g 0, b 0, a 255 packs to 0xFFFF0000.
			int color = (a << 24) | (r << 16) | (g << 8) | b;
			for (int i = 0; i < bitmap.Length; i++)
			{
				bitmap[i] = color;
			}
		}

		internal override void AttachBuilder(Stream stream)
		{
			// Writes at most 8192 pixels per pass, filling up to 32768 bytes; 20000 pixels go out
			// as 8192, 8192 and 3616. An empty bitmap writes nothing.
			int pixelsWritten = Math.Min(8192, bitmap.Length);
			int size = bitmap.Length;
			int index = 0;
			int i = 0;
			byte[] buffer = new byte[32768];
			while (size > 0)
			{
				i = 0;
				for (int j = 0; j < pixelsWritten; j++)
				{
					//swap bytes
					buffer[4 * i] = (byte)((bitmap[index] >> 8) & byte.MaxValue);
					buffer[4 * i + 1] = (byte)((bitmap[index] >> 16) & byte.MaxValue);
					buffer[4 * i + 2] = (byte)((bitmap[index] >> 24) & byte.MaxValue);
					buffer[4 * i + 3] = (byte)(bitmap[index] & byte.MaxValue);
					index++;
					i++;
				}
				stream.Write(buffer, 0, i * 4);
				size -= pixelsWritten;
				pixelsWritten = Math.Min(8192, size);
			}
		}

		internal override bool IncreaseTemplate(int width, int height)
		{
			// Compares pixel counts, since the buffer holds one int per pixel.
			return width * height <= bitmap.Length;
		}

		internal override void ShowPage(object data)
		{
			bitmap = (int[])data;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void ReadProcessedImageLine(int y, byte[] buffer, int offset, int count)
		{
			int lineLength = this.Bounds.Width * 4;
			// BlockCopy works on the ints' raw bytes in memory, so the byte order seen here
			// follows the machine's endianness before the rotation below.
			System.Buffer.BlockCopy(this.Bitmap, y * lineLength, buffer, offset, lineLength);
			byte temp;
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
