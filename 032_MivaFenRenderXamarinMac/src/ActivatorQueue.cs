/*
 * Holds a 32-bit image in one flat byte array, four bytes per pixel, with its position and size
 * kept in Bounds. ConvertFromRgba moves each pixel's fourth byte to the front. When
 * ResolveConnection is set, it also flattens partly transparent pixels onto white. SplitVector and
 * ReadProcessedImageLine move that leading byte back to the end when they hand rows out.
 * CreateCompatibleSurface copies a sub-rectangle into a new instance, and OrderBuilder with
 * OrderServer let a caller test and swap in a buffer.
 */
using System;
using System.ComponentModel;
using System.IO;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Mac
{
	internal class ActivatorQueue: PdfByteRenderingSurface
	{
		internal ActivatorQueue(int width, int height): this(0, 0, width, height)
		{
		}
		
		internal ActivatorQueue()
		{
			InsertResource(0, 0, 0, 0);
		}
		
		internal ActivatorQueue(int x, int y, int width, int height)
		{
			InsertResource(x, y, width, height);
		}

		/// <summary>
		/// Allocates width * height * 4 bytes, so a 0 x 0 surface gets an empty array. Bounds has
		/// exclusive right and bottom edges: (10, 20, 5, 5) gives (10, 20)-(15, 25).
		/// </summary>
		internal override void InsertResource(int x, int y, int width, int height)
		{
			this.hasAlphaChannel		= true;
			this.bitmap					= new byte[width * height * 4];
			this.channelCount			= 4;
			this.type					= PdfRenderingSurfaceType.ArgbByte;
			this.Bounds					= new BoundingBox(x, y, x + width, y + height);
		}
		
		/// <summary>
		/// Fills variableDisposed with count ImageQueue objects, each bound to this surface.
		/// </summary>
		internal override void ProcessBookmark(int count)
		{
			variableDisposed = new ImageQueue[count];
            
			for (int y = 0; y < count; y++)
			{
				variableDisposed[y] = new ImageQueue(this);
			}
		}

		public override void ConvertFromRgba()
		{
			byte aTemp;

			// Rotates each pixel one byte to the right: [p0, p1, p2, p3] becomes [p3, p0, p1, p2].
			for(int i = 0; i < bitmap.Length; i += 4)
			{
				aTemp = bitmap[i + 3];

				bitmap[i + 3] 	= bitmap[i + 2];
				bitmap[i + 2] 	= bitmap[i + 1];
				bitmap[i + 1] 	= bitmap[i];
				bitmap[i]		= aTemp;
			}

			if (ResolveConnection)
			{
				byte r, g, b, a;
				int backColor;

				for (int i = 0; i < bitmap.Length; i += 4)
				{
					a = bitmap[i];

					// Byte 0 now counts as alpha; opaque pixels are left alone and fully
					// transparent ones become opaque white.
					if (a < 255)
					{
						if (a == 0)
						{
							bitmap[i] = bitmap[i + 1] = bitmap[i + 2] = bitmap[i + 3] = 255;
						}
						else
						{
							r = bitmap[i + 1];
							g = bitmap[i + 2];
							b = bitmap[i + 3];

							// Blends onto white using a shift by 8: for a = 128 and r = 0,
							// backColor is 32640 and r becomes 32640 >> 8 = 127.
							backColor = (256 - a) * 255;

							r = (byte) ((a * r + backColor) >> 8);
							g = (byte) ((a * g + backColor) >> 8);
							b = (byte) ((a * b + backColor) >> 8);

							bitmap[i] = 255;
							bitmap[i + 1] = r;
							bitmap[i + 2] = g;
							bitmap[i + 3] = b;
						}
					}
				}
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
		{
			ActivatorQueue instance = new ActivatorQueue(x, y, width, height);

			if (copyData)
			{
				for (int i = 0; i < height; i++)
				{
					// The source offset is relative to this surface's origin: with Bounds at (10,
					// 20), Width 100 and a request at (15, 22), row i starts at byte ((2 + i) *
					// 100 + 5) * 4.
					Array.Copy(bitmap, (((y - Bounds.Y1 + i) * Width) + (x - Bounds.X1)) * 4, instance.bitmap, i * width * 4, width * 4);
				}
			}

			return instance;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void Clear(byte r, byte g, byte b, byte a)
		{
			for (int i = 0; i < bitmap.Length; i += 4)
			{
				bitmap[i]		= r;
				bitmap[i + 1]	= g;
				bitmap[i + 2]	= b;
				bitmap[i + 3]	= a;
			}
		}

		internal override void SplitVector(Stream stream)
		{
			int pos = 0;
			byte[] line = new byte[4 * Width];
			int x;

			for (int y = 0; y < Height; y++)
			{
				pos = 4 * y * Width;

				for (x = 0; x < Width; x++)
				{
					line[4 * x]		= bitmap[pos + 1];
					line[4 * x + 1]	= bitmap[pos + 2];
					line[4 * x + 2]	= bitmap[pos + 3];
					line[4 * x + 3]	= bitmap[pos];

					pos += 4;
				}

				stream.Write(line, 0, line.Length);
			}
		}

		internal override bool OrderBuilder(int width, int height)
		{
			// True when the current array already holds width * height pixels at four bytes each.
			return width * height * 4 <= bitmap.Length;
		}

		internal override void OrderServer(object data)
		{
			bitmap = (byte[]) data;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void ReadProcessedImageLine(int y, byte[] buffer, int offset, int count)
		{
			// Copies one whole row of Bounds.Width * 4 bytes, with y counted from the array's
			// first row. It then rotates each pixel one byte to the left.
			int lineSize = Bounds.Width * 4;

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
