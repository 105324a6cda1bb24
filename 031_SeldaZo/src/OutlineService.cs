/*
 * Implements a colour surface that keeps one packed int per pixel in bitmap, row by row, with the
 * width in lockCount and the height in lockID. Every constructor goes through SelectMethod, which
 * records the size, takes or allocates the pixel array, and sets Bounds from the origin and size.
 * CloneOptions repacks pixels from the a,r,g,b layout that Clear writes into b,g,r,a, optionally
 * flattening them onto white. TestEmulator and ReadProcessedImageLine then emit the bytes in a
 * fixed order.
 */
using System;
using System.ComponentModel;
using System.IO;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace SeldaZo
{
	internal class OutlineService:PdfIntRenderingSurface
	{


		internal OutlineService(int width, int height)
			: this(0, 0, width, height)
		{

		}

		internal OutlineService()
		{
			GenerateResource(0,0,0,0);
		}


		internal OutlineService(int x, int y, int width, int height)
			
		{
			GenerateResource(x, y, width, height);
		}

        internal OutlineService(int[] pixels, int x, int y, int width, int height)
		   
		{
			SelectMethod(pixels, x, y, width, height);
		}



		internal override void GenerateResource(int x, int y, int width, int height)
		{
			
			SelectMethod(null, x, y, width, height);



		}



        internal void SelectMethod(int[] pixels, int x, int y, int width, int height)
        {
			hasAlphaChannel = true;
			lockCount = width;
			lockID = height;
			bitmap = pixels;
			if (pixels == null)
			{
				// A supplied array must hold at least width * height entries, since it is used
				// directly.
				bitmap = new int[width * height];

			}
			channelCount = 4;
			type = PdfRenderingSurfaceType.BgraInt;
			Bounds = new BoundingBox(x, y, x + lockCount, y + lockID);
		 }


		internal override void CloneOptions()
		{

			byte red, green, blue, alpha;

			// With JoinPage set, pixels are composited over white and made opaque; otherwise only
			// the channel order changes.
			if (JoinPage)
			{
				for (int i = 0; i < bitmap.Length; i++)
				{
					red = (byte)((bitmap[i] >> 16) & 0xff);
					green = (byte)((bitmap[i] >> 8) & 0xff);
					blue = (byte)((bitmap[i]) & 0xff);
					alpha = (byte)((bitmap[i] >> 24));

					if (alpha < 255)
					{
						if (alpha == 0)
						{
							red = green = blue = 255;
						}
						else
						{
							// Blends toward white: alpha = 128 with red = 0 gives inverse = 32640
							// and red = (0 + 32640) >> 8 = 127.
							int inverse = (256 - alpha) * 255;
							red = (byte)((alpha * (int)red + inverse) >> 8);
							green = (byte)((alpha * (int)green + inverse) >> 8);
							blue = (byte)((alpha * (int)blue + inverse) >> 8);

						}

					}

					bitmap[i] = (blue << 24) | (green << 16) | (red << 8) | 255;



				}
			}
			else
			{
				for (int i = 0; i < bitmap.Length; i++)
				{
					alpha = (byte)((bitmap[i] >> 24) & 0xff);
					red = (byte)((bitmap[i] >> 16) & 0xff);
					green = (byte)((bitmap[i] >> 8) & 0xff);
					blue = (byte)((bitmap[i]) & 0xff);

					bitmap[i] = (blue << 24) | (green << 16) | (red << 8) | (alpha);

				}
			}

		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
		{
			OutlineService surface = new OutlineService(x, y, width, height);

			if (copyData)
			{
				for (int row = 0; row < height; row++)
				{
					// The source index is the row and column relative to Bounds, with rows
					// lockCount ints apart.
					Array.Copy(bitmap, ((y - Bounds.Y1 + row) * lockCount + (x - Bounds.X1)), surface.bitmap, row * width, width);
				}
			}

			return surface;
		}




		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void Clear(byte r, byte g, byte b, byte a)
		{
			int color = (a << 24) | (r << 16) | (g << 8) | (b);

			for (int i = 0; i < bitmap.Length; i++)
			{
				bitmap[i] = color;
			}



		}






		internal override void TestEmulator(Stream stream)
		{

			// Writes in chunks of at most 8192 pixels, which is 32768 bytes and exactly fills
			// buffer; 20000 pixels go out as 8192, 8192 and 3616, and an empty bitmap writes
			// nothing.
			int chunk = Math.Min(8192, bitmap.Length);
			int remaining = bitmap.Length;
			int source = 0;
			int count = 0;

			byte[] buffer = new byte[32768];
			while (remaining > 0)
			{
				count = 0;

				for (int i = 0; i < chunk; i++)
				{
					// For pixels in the layout CloneOptions produces, the four bytes come out as
					// red, green, blue, alpha.
					buffer[4 * count + 0] = (byte)((bitmap[source] >> 8) & 0xff);
					buffer[4 * count + 1] = (byte)((bitmap[source] >> 16) & 0xff);
					buffer[4 * count + 2] = (byte)((bitmap[source] >> 24) & 0xff);
					buffer[4 * count + 3] = (byte)((bitmap[source]) & 0xff);

					source++;
					count++;
				}

				stream.Write(buffer, 0, count * 4);
				remaining -= chunk;
				chunk = Math.Min(8192, remaining);
			}

		}

		internal override bool DeletePlugin(int width, int height)
		{
			return ((width * height) <= bitmap.Length);
		}


		internal override void GenerateXmlFile(object data)
		{
			// Swaps in the caller's array but keeps the stored width, height and Bounds.
			bitmap = (int[])data;
		}



		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void ReadProcessedImageLine(int y, byte[] buffer, int offset, int count)
		{
			int stride = Bounds.Width * 4;

			Buffer.BlockCopy(Bitmap, y * stride, buffer, offset, stride);

			// Rotates each 4-byte group left by one, turning [b0,b1,b2,b3] into [b1,b2,b3,b0]; on
			// a little-endian machine, a pixel from CloneOptions then reads red, green, blue,
			// alpha.
			for (int i = offset; i < stride + offset; i += 4)
			{
				byte first = buffer[i];

				buffer[i] = buffer[i + 1];
				buffer[i + 1] = buffer[i + 2];
				buffer[i + 2] = buffer[i + 3];
				buffer[i + 3] = first;

			}


		}






	}
}
