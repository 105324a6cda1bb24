/*
 * Holds pixels as one flat int array, with the alpha flag, four channels, the BGRA type and the
 * bounds set together by Deploy, which every constructor reaches directly or through
 * UnregisterStub. The other members work on that array in place: they reorder each pixel's bytes,
 * fill it with one color, copy a sub-rectangle into a new surface, and write pixels out as bytes
 * to a stream or a line buffer.
 */
using System;

namespace MivaFen.Render.Uwp
{
	/// <summary>
	/// Represents a rendering surface that stores its pixels as 32-bit BGRA integers
	/// </summary>
	class ContextInfo : Rendering.RenderingSurfaces.PdfIntRenderingSurface
	{
		#region Creation

		internal ContextInfo(int width, int height)
			: this(0, 0, width, height)
		{
		}

		internal ContextInfo()
		{
			UnregisterStub(0, 0, 0, 0);
		}

		internal ContextInfo(int x, int y, int width, int height)
		{
			UnregisterStub(x, y, width, height);
		}

		internal ContextInfo(int[] data, int x, int y, int width, int height)
		{
			Deploy(data, x, y, width, height);
		}

		#endregion

		internal override void UnregisterStub(int x, int y, int width, int height)
		{
			Deploy(null, x, y, width, height);
		}

		internal void Deploy(int[] data, int x, int y, int width, int height)
		{
			hasAlphaChannel = true;

			bitmap = data;
			// A null array is replaced by a zero-filled one of width*height ints, so a 3x2 surface
			// gets 6 pixels.
			if (data == null)
			{
				bitmap = new int[width * height];
			}
			channelCount = 4;
			type = Rendering.RenderingSurfaces.PdfRenderingSurfaceType.BgraInt;
			// The right and bottom edges are x + width and y + height.
			Bounds = new Rendering.Core.BoundingBox(x, y, x + width, y + height);
		}

		internal override void BatchBuildDrive()
		{

			byte b, g, r, a;
			// When set, each pixel is blended onto white: alpha 0 becomes pure white, and for
			// alpha 128 with red 0, div is 32640 and red becomes 32640 >> 8 = 127.
			if (RebuildAssembly)
			{
				int div;
				for (int i = 0; i < bitmap.Length; i++)
				{
					b = (byte)((bitmap[i] >> 16) & 0xFF);
					g = (byte)((bitmap[i] >> 8) & 0xFF);
					r = (byte)((bitmap[i]) & 0xFF);
					a = (byte)(bitmap[i] >> 24);
					if (a < 255)
					{
						if (a == 0)
						{
							b = r = g = 0xFF;
						}
						else
						{
							div = (256 - a) * 255;
							r = (byte)(((a * r) + div) >> 8);
							g = (byte)(((a * g) + div) >> 8);
							b = (byte)(((a * b) + div) >> 8);
						}
					}

					// The result holds red in the top byte, then green and blue, with an opaque
					// 255 in the low byte.
					bitmap[i] = (r << 24) | (g << 16) + (b << 8) + 255;
				}
			}
			else
			{
				for (int i = 0; i < bitmap.Length; i++)
				{
					a = (byte)((bitmap[i] >> 24) & 0xFF);
					b = (byte)((bitmap[i] >> 16) & 0xFF);
					g = (byte)((bitmap[i] >> 8) & 0xFF);
					r = (byte)((bitmap[i]) & 0xFF);

					bitmap[i] = (r << 24) | (g << 16) + (b << 8) + a;
				}
			}
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override Rendering.RenderingSurfaces.PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
		{
			ContextInfo surface = new ContextInfo(x, y, width, height);

			if (copyData)
			{
				for (int i = 0; i < height; i++)
				{
					// The source row is offset from this surface's origin, and this surface's
					// Width is the row stride.
					Array.Copy(bitmap, ((y - Bounds.Y1) + i) * Width + (x - Bounds.X1), surface.bitmap, i * width, width);
				}
			}
			return surface;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override void Clear(byte r, byte g, byte b, byte a)
		{
			// Packs alpha in the high byte and blue in the low byte.
			int color = (a << 24) + (r << 16) + (g << 8) + b;

			for (int i = 0; i < bitmap.Length; i++)
			{
				bitmap[i] = color;
			}
		}

		internal override void ReduceComponent(System.IO.Stream stream)
		{
			// Pixels go out in chunks of at most 8192, four bytes each, so 10000 pixels are
			// written as 8192 and then 1808.
			int len = Math.Min(8192, bitmap.Length);
			int l = bitmap.Length;
			int index = 0;
			int w = 0;
			byte[] buf = new byte[32768];
			while (l > 0)
			{
				w = 0;
				for (int i = 0; i < len; i++)
				{
					buf[4 * w + 0] = (byte)((bitmap[index] >> 8) & 255);
					buf[4 * w + 1] = (byte)((bitmap[index] >> 16) & 255);
					buf[4 * w + 2] = (byte)((bitmap[index] >> 24) & 255);
					buf[4 * w + 3] = (byte)((bitmap[index]) & 255);
					index++;
					w++;
				}
				stream.Write(buf, 0, w * 4);
				l -= len;
				len = Math.Min(8192, l);
			}
		}

		internal override bool SortImage(int width, int height)
		{
			return width * height <= bitmap.Length;
		}

		internal override void UncheckAssembly(object data)
		{
			bitmap = (int[])data;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override void ReadProcessedImageLine(int y, byte[] buffer, int offset, int count)
		{
			int w = Bounds.Width * 4;
			// Copies one whole row of Width*4 bytes from row y. The loop then rotates each 4-byte
			// group left by one.
			Buffer.BlockCopy(Bitmap, y * w, buffer, offset, w);

			byte b;
			for (int i = offset; i < w + offset; i += 4)
			{
				b = buffer[i];
				buffer[i] = buffer[i + 1];
				buffer[i + 1] = buffer[i + 2];
				buffer[i + 2] = buffer[i + 3];
				buffer[i + 3] = b;
			}
		}
	}
}
