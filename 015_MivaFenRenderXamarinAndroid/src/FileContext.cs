using System;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Rendering.Core;
using System.Runtime.CompilerServices;
using System.ComponentModel;

namespace MivaFen.Render.Xamarin.Android
{
	/// <summary>
	/// Represents PdfRenderingSurface that represents ARGB integer based colours.
	/// </summary>
    internal class FileContext
		: PdfIntRenderingSurface
	{
		
		/// <summary>
		/// Creates a new instance of the surface.
		/// </summary>
		/// <param name="width">The width of the surface.</param>
		/// <param name="height">The height of the surface.</param>
        internal FileContext(int width, int height)
			: this(0, 0, width, height)
		{
		}

		/// <summary>
		/// Creates a new empty instance of the surface.
		/// </summary>
        internal FileContext()
		{
			CloneClient(0, 0, 0, 0);
		}

		/// <summary>
		/// Creates a new instance of the surface.
		/// </summary>
		/// <param name="x">The left boundary of the surface.</param>
		/// <param name="y">The top boundary of the surface.</param>
		/// <param name="width">The width of the surface.</param>
		/// <param name="height">The height of the surface.</param>
        internal FileContext(int x, int y, int width, int height)
		{
			CloneClient(x, y, width, height);
		}

		/// <summary>
		/// Creates a new instance of the surface.
		/// </summary>
		/// <param name="pixels">ARGB pixel data.</param>
		/// <param name="x">The left boundary of the surface.</param>
		/// <param name="y">The top boundary of the surface.</param>
		/// <param name="width">The width.</param>
		/// <param name="height">The height.</param>
        internal FileContext(int[] pixels, int x, int y, int width, int height)
		{
			UncheckWindow(pixels, x, y, width, height);
		}

        /// <summary>
		/// Initializes the pixel data and the bounds of the surface.
		/// </summary>
		/// <param name="x">The left boundary of the surface.</param>
		/// <param name="y">The top boundary of the surface.</param>
		/// <param name="width">The width.</param>
		/// <param name="height">The height.</param>
        internal override void CloneClient(int x, int y, int width, int height)
		{
			// A null pixel array makes UncheckWindow allocate a fresh one.
			UncheckWindow(null, x, y, width, height);
		}

        internal void UncheckWindow(int[] pixels, int x, int y, int width, int height)
		{
			hasAlphaChannel = true;
			// A supplied array is used directly as the pixel store, and its length is not checked
			// against width * height.
			bitmap = pixels;
			if (pixels == null)
			{
				// One int per pixel, so a 100 x 50 surface holds 5000 ints.
				bitmap = new int[width * height];
			}
			channelCount = 4;
			type = PdfRenderingSurfaceType.BgraInt;
			Bounds = new BoundingBox(x, y, x + width, y + height);
		}

        internal override void EnablePackage()
		{
			byte r, g, b, a;
			if (DisconnectNode)
			{
				// premultiply alpha.
				int v;
				for (int i = 0; i < bitmap.Length; i++)
				{
					// Channels are unpacked as A R G B, with alpha in the high byte.
					r = (byte)((bitmap[i] >> 16) & 0xFF);
					g = (byte)((bitmap[i] >> 8) & 0xFF);
					b = (byte)((bitmap[i]) & 0xFF);
					a = (byte)((bitmap[i] >> 24));

					if (a < 255)
					{
						if (a == 0)
						{
							// Fully transparent pixels become white and then opaque through the
							// 255 written below.
							r = g = b = 255;
						}
						else
						{
							// Same blend toward white as the byte surface: a = 128 and a channel
							// of 0 gives 127.
							v = (256 - a) * 255;
							r = (byte)((a * r + v) >> 8);
							g = (byte)((a * g + v) >> 8);
							b = (byte)((a * b + v) >> 8);
						}
					}

					// Repacks as B G R with an opaque alpha in the low byte, so the ARGB layout no
					// longer holds after this call.
					bitmap[i] = (b << 24) | (g << 16) | (r << 8) | 255;
				}
			}
			else
			{
				// convert to rgba
				for (int i = 0; i < bitmap.Length; i++)
				{
					a = (byte)((bitmap[i] >> 24) & 0xFF);
					r = (byte)((bitmap[i] >> 16) & 0xFF);
					g = (byte)((bitmap[i] >> 8) & 0xFF);
					b = (byte)((bitmap[i]) & 0xFF);

					// Repacks as B G R A, moving alpha from the high byte to the low byte.
					bitmap[i] = (b << 24) | (g << 16) | (r << 8) | a;
				}
			}
		}

		/// <inheritdoc />
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
		{
			FileContext result = new FileContext(x, y, width, height);

			if (copyData)
			{
				for (int i = 0; i < height; i++)
				{
					// Offsets count pixels, not bytes, because each int holds a whole pixel.
					System.Array.Copy(bitmap, (y - Bounds.Y1 + i) * Width + (x - Bounds.X1), result.bitmap, i * width, width);
				}
			}

			return result;
		}

		/// <summary>
		/// Clears pixels of the surface by specified colour.
		/// </summary>
		/// <param name="r">Red value in the range 0..255.</param>
		/// <param name="g">Green value in the range 0..255.</param>
		/// <param name="b">Blue value in the range 0..255.</param>
		/// <param name="a">Alpha value in the range 0..255.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void Clear(byte r, byte g, byte b, byte a)
		{
			// Packs one A R G B int up front so the loop only stores a value.
			int argb = (a << 24) | (r << 16) | (g << 8) | b;

			for (int i = 0; i < bitmap.Length; i++)
			{
				bitmap[i] = argb;
			}

		}

		internal override void ProcessClient(System.IO.Stream stream)
		{
			// Works in chunks of 8192 pixels, which is 32768 bytes and exactly fills the buffer
			// below.
			int chunkPixelCount = Math.Min(8192, bitmap.Length);
			int remainingPixelCount = bitmap.Length;
			int pos = 0;
			int count = 0;
			byte[] buffer = new byte[32768];
			while (remainingPixelCount > 0)
			{
				count = 0;
				// convert to rgba
				for (int i = 0; i < chunkPixelCount; i++)
				{
					// Reads bytes 1, 2 and 3 and then the low byte, matching the layout written by
					// EnablePackage.
					buffer[4 * count] = (byte)((bitmap[pos] >> 8) & 0xFF);
					buffer[4 * count + 1] = (byte)((bitmap[pos] >> 16) & 0xFF);
					buffer[4 * count + 2] = (byte)((bitmap[pos] >> 24) & 0xFF);
					buffer[4 * count + 3] = (byte)((bitmap[pos]) & 0xFF);

					pos++;
					count++;
				}
				stream.Write(buffer, 0, count * 4);
				// For 10000 pixels the chunks are 8192 and then 1808, and the loop ends when the
				// remainder reaches 0.
				remainingPixelCount -= chunkPixelCount;
				chunkPixelCount = Math.Min(8192, remainingPixelCount);
			}
		}

        internal override bool GenerateOptions(int width, int height)
		{
			return width * height <= bitmap.Length;
		}

        internal override void ResolveDirectory(object pixels)
		{
			bitmap = (int[])pixels;
		}

		/// <summary>
		/// Copies one line of pixels into the specified array. Pixels are ordered in Rgba format.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void ReadProcessedImageLine(int y, byte[] buffer, int offset, int count)
		{

			int byteCountToCopy = this.Bounds.Width * 4;
			Buffer.BlockCopy(this.Bitmap, y * byteCountToCopy, buffer, offset, byteCountToCopy);
			// argb->rgba conversion.
			byte t;
			for (int i = offset; i < byteCountToCopy + offset; i += 4)
			{
				t = buffer[i];

				buffer[i] = buffer[i + 1];
				buffer[i + 1] = buffer[i + 2];
				buffer[i + 2] = buffer[i + 3];
				buffer[i + 3] = t;
			}
		}
	}
}
