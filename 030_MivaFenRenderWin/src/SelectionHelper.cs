using System;
using System.ComponentModel;
using System.IO;
using System.Linq;

using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Rendering.Shading;

namespace MivaFen.Render.Win
{
	/// <summary>
	/// Four-channel surface storing one packed int per pixel, so indexes and lengths here count
	/// pixels, not bytes.
	/// </summary>
	internal class SelectionHelper : PdfIntRenderingSurface
	{
		#region Constructors (4) 

		internal SelectionHelper(int width, int height)
			: this(0, 0, width, height)
		{

		}
		
		internal SelectionHelper()
		{
			InsertDisk(0, 0, 0, 0);
		}

		internal SelectionHelper(int x, int y, int width, int height)
		{
			InsertDisk(x, y, width, height);
		}

		internal SelectionHelper(int[] data, int x, int y, int width, int height)
		{
			DisposeMethod(data, x, y, width, height);
		}

		#endregion Constructors 

		#region Methods (9) 

		// Public Methods (3) 

		/// <summary>
		/// Clears the surface bitmap, fills it with specified color and 8-bit opacity.
		/// </summary>
		/// <param name="r">8-bit red component</param>
		/// <param name="g">8-bit green component</param>
		/// <param name="b">8-bit blue component</param>
		/// <param name="a">8-bit opacity</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void Clear(byte r, byte g, byte b, byte a)
		{
			// Packs opacity into the top byte; for a >= 128 the shift sets the sign bit and the
			// int is negative, which is expected.
			int color = (a << 24) + (r << 16) + (g << 8) + b;
			for (int i = 0; i < bitmap.Length; i++)
			{
				bitmap[i] = color;
			}
		}

		/// <summary>
		/// Creates new instance of PdfRenderingSurface and optionally copies current bitmap data to new surface at specified offset.
		/// </summary>
		/// <param name="x">Left offset.</param>
		/// <param name="y">Bottom offset.</param>
		/// <param name="width">Width.</param>
		/// <param name="height">Height.</param>
		/// <param name="copyData">True to copy current data to new surface, false otherwise.</param>
		/// <returns>New rendering surface</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
		{
			SelectionHelper result = new SelectionHelper(x, y, width, height);
			if (copyData)
			{
				for (int h = 0; h < height; h++)
				{
					// Same offset rule as the byte surface but in whole pixels, with no factor of
					// 4.
					Array.Copy(bitmap, (y - Bounds.Y1 + h) * Width + (x - Bounds.X1), result.bitmap, h * width, width);
				}
			}

			return result;
		}

		/// <summary>
		/// Reads single scanline of processed image pixels to buffer.
		/// </summary>
		/// <param name="y">Y coordinate of scanline.</param>
		/// <param name="buffer">Buffer to read data to.</param>
		/// <param name="offset">Offset in buffer to start writing data.</param>
		/// <param name="count">Amount of bytes to read.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void ReadProcessedImageLine(int y, byte[] buffer, int offset, int count)
		{
			int lineSize = Bounds.Width * 4;
			// Buffer.BlockCopy counts bytes, so a row of Width ints is Width*4 bytes; the order
			// within each int follows the machine's byte order.
			Buffer.BlockCopy(Bitmap, y * lineSize, buffer, offset, lineSize);

			// move the first byte of each pixel to the last position
			for (int i = offset; i < lineSize + offset; i += 4)
			{
				byte r = buffer[i];
				buffer[i] = buffer[i + 1];
				buffer[i + 1] = buffer[i + 2];
				buffer[i + 2] = buffer[i + 3];
				buffer[i + 3] = r;
			}
		}

		// Internal Methods (6) 

		internal override void InsertDisk(int x, int y, int width, int height)
		{
			DisposeMethod(null, x, y, width, height);
		}

		internal void DisposeMethod(int[] data, int x, int y, int width, int height)
		{
			hasAlphaChannel = true;
			// A supplied array is used as is, not copied, so the caller and this surface share it;
			// null allocates a fresh width*height array.
			bitmap = data;
			if (data == null)
			{
				bitmap = new int[width * height];
			}
			
			channelCount = 4;
			type = PdfRenderingSurfaceType.BgraInt;
			Bounds = new BoundingBox(x, y, x + width, y + height);
		}

		internal override void ClearStub()
		{
			byte a, r, g, b;
			if (IncreaseSymbol)
			{
				int beta;
				for (int i = 0; i < bitmap.Length; i++)
				{
					// The local names do not match the channels: here b holds the top byte, which
					// the blend treats as opacity.
					a = (byte)((bitmap[i] >> 16) & 0xFF);
					r = (byte)((bitmap[i] >> 8) & 0xFF);
					g = (byte)(bitmap[i] & 0xFF);
					b = (byte)(bitmap[i] >> 24);

					if (b < 255)
					{
						// Zero opacity becomes opaque white, as in the byte surface.
						if (b == 0)
						{
							a = r = g = 255;
						}
						else
						{
							beta = (256 - b) * 255;

							a = (byte)((b * a + beta) >> 8);
							r = (byte)((b * r + beta) >> 8);
							g = (byte)((b * g + beta) >> 8);
						}
					}
					
					// Writes the channels back in reversed byte order with 255 in the low byte, so
					// every blended pixel ends up opaque.
					bitmap[i] = ((g << 24) + (r << 16) + (a << 8) + 255);
				}
			}
			else
			{
				for (int i = 0; i < bitmap.Length; i++)
				{
					b = (byte)((bitmap[i]>>24) & 0xFF);
					a = (byte)((bitmap[i] >> 16) & 0xFF);
					r = (byte)((bitmap[i] >> 8) & 0xFF);
					g = (byte)(bitmap[i] & 0xFF);
					
					bitmap[i] = ((g << 24) + (r << 16) + (a << 8) + b);
				}
			}
		}

		internal override void ListMethod(Stream stream)
		{
			// Converts in chunks of at most 8192 pixels (32 KB per write) so a large bitmap is
			// never copied whole; the last chunk is shorter, and an empty bitmap writes nothing.
			int t = Math.Min(8192, bitmap.Length);
			int d = bitmap.Length;
			int k = 0;
			int j = 0;
			byte[] load = new byte[8192 * 4];
			while (d > 0)
			{
				j = 0;
				for (int x = 0; x < t; x++)
				{
					load[j << 2] = (byte)((bitmap[k] >> 8) & 0xFF);
					load[(j << 2) + 1] = (byte)((bitmap[k] >> 16) & 0xFF);
					load[(j << 2) + 2] = (byte)((bitmap[k] >> 24) & 0xFF);
					load[(j << 2) + 3] = (byte)(bitmap[k] & 0xFF);

					k++;
					j++;
				}

				stream.Write(load, 0, j * 4);
				d -= t;
				t = Math.Min(8192, d);
			}
		}

		internal override bool ViewVector(int width, int height)
		{
			return width * height <= bitmap.Length;
		}

		internal override void GenerateDeployment(object data)
		{
			bitmap = (int[])data;
		}

		#endregion Methods 
	}
}
