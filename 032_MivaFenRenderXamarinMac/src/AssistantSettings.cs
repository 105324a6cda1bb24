/*
 * Holds an image as one int per pixel in a flat array, which AllocateVector either adopts from the
 * caller or allocates. PublishIcon reads each int with alpha in the top byte, then b, g and r, and
 * rewrites it as r, g, b, alpha from the top down. When ResolveConnection is set, it first
 * flattens the pixel onto white. SplitVector writes the bytes at bits 8-15, 16-23, 24-31 and 0-7
 * of each int, which after PublishIcon gives b, g, r, alpha.
 */
using System;
using System.ComponentModel;
using System.IO;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Mac
{
	internal class AssistantSettings: PdfIntRenderingSurface
	{
		internal AssistantSettings(int width, int height): this(0, 0, width, height)
		{
		}
		
		internal AssistantSettings()
		{
			InsertResource(0, 0, 0, 0);
		}
		
		internal AssistantSettings(int x, int y, int width, int height)
		{
			InsertResource(x, y, width, height);
		}

        internal AssistantSettings(int[] data, int x, int y, int width, int height)
		{
			AllocateVector(data, x, y, width, height);
		}

		internal override void InsertResource(int x, int y, int width, int height)
		{
			AllocateVector(null, x, y, width, height);
		}

        /// <summary>
        /// A supplied array is stored by reference and becomes the pixel store itself; null
        /// allocates width * height ints.
        /// </summary>
        internal void AllocateVector(int[] data, int x, int y, int width, int height)
		{
			this.hasAlphaChannel	= true;
			bitmap					= data;

			if (data == null)
			{
				bitmap = new int[width * height];
			}
			
			this.channelCount		= 4;
			this.type				= PdfRenderingSurfaceType.BgraInt;
			this.Bounds				= new BoundingBox(x, y, x + width, y + height);
		}

		internal override void PublishIcon()
		{
			byte a, b, g, r;

			if(ResolveConnection)
			{
				for (int i = 0; i < bitmap.Length; i++)
				{
					b = (byte) ((bitmap[i] >> 16) & 0xFF);
					g = (byte) ((bitmap[i] >> 8) & 0xFF);
					r = (byte) (bitmap[i] & 0xFF);
					a = (byte) (bitmap[i] >> 24);

					// Zero alpha becomes white. Other partial alpha blends onto white: a = 64 and
					// b = 200 give (12800 + 48960) >> 8 = 241.
					if (a < 255)
					{
						if (a == 0)
						{
							r = g = b = 255;
						}
						else
						{
							int backColor	= (256 - a) * 255;

							b = (byte)((a * b + backColor) >> 8);
							g = (byte)((a * g + backColor) >> 8);
							r = (byte)((a * r + backColor) >> 8);
						}
					}

					// The lowest byte gets 255, so every pixel comes out opaque.
					bitmap[i] = (r << 24) + (g << 16) + (b << 8) + 255;
				}
			}
			else
			{
				for (int i = 0; i < bitmap.Length; i++)
				{
					a = (byte)((bitmap[i] >> 24) & 0xFF);
					b = (byte)((bitmap[i] >> 16) & 0xFF);
					g = (byte)((bitmap[i] >> 8) & 0xFF);
					r = (byte)(bitmap[i] & 0xFF);

					bitmap[i] = (r << 24) + (g << 16) + (b << 8) + a;
				}
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
		{
			AssistantSettings instance = new AssistantSettings(x, y, width, height);

			if (copyData)
			{
				for (int i = 0; i < height; i++)
				{
					// Offsets here count ints, not bytes, because each pixel is a single int.
					Array.Copy(bitmap, (((y - Bounds.Y1 + i) * Width) + (x - Bounds.X1)), instance.bitmap, i * width, width);
				}
			}

			return instance;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void Clear(byte r, byte g, byte b, byte a)
		{
			int color =  (a << 24) + (r << 16) + (g << 8) + b;

			for (int i = 0; i < bitmap.Length; i++)
			{
				bitmap[i] = color;
			}
		}

		internal override void SplitVector(Stream stream)
		{
			// Writes at most 8192 pixels per chunk: 10000 pixels go out as 8192 and then 1808, and
			// an empty bitmap writes nothing.
			int	groupSize			= Math.Min(8192, bitmap.Length);
			int total				= bitmap.Length;
			int pos					= 0;
			int count				= 0;
			byte[] line				= new byte[groupSize * 4];

			while (total > 0)
			{
				count	= 0;

				for (int i = 0; i < groupSize; i++)
				{
					line[4 * count]			= (byte) ((bitmap[pos] >> 8) & 0xFF);
					line[4 * count + 1]		= (byte) ((bitmap[pos] >> 16) & 0xFF);
					line[4 * count + 2]		= (byte) ((bitmap[pos] >> 24) & 0xFF);
					line[4 * count + 3]		= (byte) (bitmap[pos] & 0xFF);

					pos++;
					count++;
				}

				stream.Write(line, 0, count * 4);

				total -= groupSize;
				groupSize = Math.Min(8192, total);
			}
		}

		internal override bool OrderBuilder(int width, int height)
		{
			return width * height <= bitmap.Length;
		}

		internal override void OrderServer(object data)
		{
			bitmap = (int[]) data;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void ReadProcessedImageLine(int y, byte[] buffer, int offset, int count)
		{
			int lineSize = Bounds.Width * 4;

			// BlockCopy copies the ints' bytes as they lie in memory, so y * lineSize is a byte
			// offset and each pixel's byte order follows the platform's int layout before the
			// rotation.
			Buffer.BlockCopy(this.Bitmap, y * lineSize, buffer, offset, lineSize);

			byte r;

            for (int i = offset; i < lineSize + offset; i += 4)
			{
				r						= buffer[i];
				buffer[i]				= buffer[i + 1];
				buffer[i + 1]			= buffer[i + 2];
				buffer[i + 2]			= buffer[i + 3];
				buffer[i + 3]			= r;
			}
		}
	}
}
