using System;
using System.ComponentModel;
using System.IO;

using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Rendering.Shading;

namespace MivaFen.Render.Win
{
	/// <summary>
	/// Four-channel surface storing one byte per channel, four bytes per pixel, rows packed tightly
	/// with no padding.
	/// </summary>
	internal class XmlFileEventArgs: PdfByteRenderingSurface
	{
		#region Constructors (3) 

		internal XmlFileEventArgs(int width, int height)
			: this(0, 0, width, height)
		{

		}
		
		internal XmlFileEventArgs()
		{
			InsertDisk(0, 0, 0, 0);
		}

		internal XmlFileEventArgs(int x, int y, int width, int height)
		{
			InsertDisk(x, y, width, height);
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
			for (int i = 0; i < bitmap.Length; i += 4)
			{
				bitmap[i] = r;
				bitmap[i + 1] = g;
				bitmap[i + 2] = b;
				bitmap[i + 3] = a;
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
			XmlFileEventArgs result = new XmlFileEventArgs(x, y, width, height);
			if (copyData)
			{
				for (int h = 0; h < height; h++)
				{
					// Source offset is row (y - Y1 + h) and column (x - X1) of this surface, times
					// 4 bytes; e.g. Y1=0, X1=0, x=2, y=1, Width=10 gives (1*10+2)*4 = 48 for the
					// first row. The requested rectangle must lie inside this surface or
					// Array.Copy throws.
					Array.Copy(bitmap, ((y - Bounds.Y1 + h) * Width + (x - Bounds.X1)) * 4, result.bitmap, h * width * 4, width * 4);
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
			// Copies a whole row of Width*4 bytes regardless of count, so buffer must hold at
			// least offset + Width*4 bytes.
			int lineSize = Bounds.Width * 4;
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

		// Other Methods (6) 

		internal override void InsertDisk(int x, int y, int width, int height)
		{
			hasAlphaChannel = true;
			bitmap = new byte[width * height * 4];
			channelCount = 4;
			type = PdfRenderingSurfaceType.ArgbByte;
			Bounds = new BoundingBox(x, y, x + width, y + height);
		}

		internal override void BatchBuildWindow(int count)
		{
			uriLength = new DialogEventArgs[count];
			for (int r = 0; r < count; r++)
			{
				uriLength[r] = new DialogEventArgs(this);
			}
		}

		public override void ConvertFromRgba()
		{

			byte t;
			// Rotates each pixel right by one byte, so bytes (p0,p1,p2,p3) become (p3,p0,p1,p2);
			// this must run before the blend below, which expects opacity in byte 0.
			for (int i = 0; i < bitmap.Length; i += 4)
			{
				t = bitmap[i + 3];
				bitmap[i + 3] = bitmap[i + 2];
				bitmap[i + 2] = bitmap[i + 1];
				bitmap[i + 1] = bitmap[i];
				bitmap[i] = t;
			}

			if (IncreaseSymbol)
			{
				byte a, r, g, b;
				int beta;
				for (int i = 0; i < bitmap.Length; i += 4)
				{
					a = bitmap[i];
					if (a < 255)
					{
						// Fully transparent pixels become opaque white rather than going through
						// the blend.
						if (a == 0)
						{
							bitmap[i] = bitmap[i + 1] = bitmap[i + 2] = bitmap[i + 3] = 255;
						}
						else
						{
							r = bitmap[i + 1];
							g = bitmap[i + 2];
							b = bitmap[i + 3];

							// Blends towards white using 256 in place of 255 so a shift by 8
							// replaces division; e.g. a=128, r=0 gives (0 + 128*255) >> 8 = 127.
							beta = (256 - a) * 255;

							r = (byte)((a * r + beta) >> 8);
							g = (byte)((a * g + beta) >> 8);
							b = (byte)((a * b + beta) >> 8);

							// After blending every pixel is opaque, so opacity is forced to 255.
							bitmap[i] = 255;
							bitmap[i + 1] = r;
							bitmap[i + 2] = g;
							bitmap[i + 3] = b;
						}
					}
				}
			}
		}

		internal override void ListMethod(Stream stream)
		{
			int t = 0;
			// One reusable row buffer; each row is written with byte 0 moved to the end, the
			// inverse of the rotation in ConvertFromRgba.
			byte[] load = new byte[4 * Width];
			for (int x = 0; x < Height; x++)
			{
				t = 4 * x * Width;
				for (int z = 0; z < Width; z++)
				{
					load[4 * z] = bitmap[t + 1];
					load[4 * z + 1] = bitmap[t + 2];
					load[4 * z + 2] = bitmap[t + 3];
					load[4 * z + 3] = bitmap[t];
					t += 4;
				}

				stream.Write(load, 0, load.Length);
			}
		}

		internal override bool ViewVector(int width, int height)
		{
			// True when the existing array is large enough to reuse for the given size, so no
			// reallocation is needed.
			return width * height * 4 <= bitmap.Length;
		}

		internal override void GenerateDeployment(object data)
		{
			bitmap = (byte[])data;
		}

		#endregion Methods 
	}
}
