/*
 * Holds pixels as four bytes each in one array of width*height*4 bytes, placed at x,y by its
 * bounding box. Every constructor goes through IncreaseXmlFile, so the buffer, channel count, type
 * and bounds are always set together. ConvertFromRgba turns RGBA input into alpha-first ARGB order
 * and can flatten it onto white. RebuildPackage and ReadProcessedImageLine turn each pixel back
 * into R, G, B, A order on output. CreateCompatibleSurface copies a sub-rectangle one row at a
 * time.
 */
using System;
using System.ComponentModel;
using System.IO;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
namespace MivaFen.Render.Win
{
	internal class ActivityQueue : PdfByteRenderingSurface
	{
		/// <summary>
		/// The surface is placed at the origin, so its bounds are (0,0) to (width,height).
		/// </summary>
		internal ActivityQueue(int width, int height) : this(0, 0, width, height)
		{
		}

		internal ActivityQueue()
		{
			this.IncreaseXmlFile(0, 0, 0, 0);
		}

		internal ActivityQueue(int x, int y, int width, int height)
		{
			this.IncreaseXmlFile(x, y, width, height);
		}

		/// <summary>
		/// Replaces the whole buffer, so any earlier pixels are lost; a zero width or height gives
		/// an empty array.
		/// </summary>
		internal override void IncreaseXmlFile(int x, int y, int width, int height)
		{
			this.hasAlphaChannel = true;
			this.bitmap = new byte[width * height * 4];
			this.channelCount = 4;
			this.type = PdfRenderingSurfaceType.ArgbByte;
			base.Bounds = new BoundingBox(x, y, x + width, y + height);
		}

		internal override void ListAssembly(int length)
		{
			// Creates one ToolbarOptions per slot, each bound to this surface.
			this.variableHeader = new ToolbarOptions[length];
			for (int i = 0; i < length; i++)
			{
				this.variableHeader[i] = new ToolbarOptions(this);
			}
		}

		public override void ConvertFromRgba()
		{
			// Rotates each pixel right by one byte: R,G,B,A becomes A,R,G,B, so alpha moves to
			// byte 0.
			for (int i = 0; i < this.bitmap.Length; i += 4)
			{
				byte last = this.bitmap[i + 3];
				this.bitmap[i + 3] = this.bitmap[i + 2];
				this.bitmap[i + 2] = this.bitmap[i + 1];
				this.bitmap[i + 1] = this.bitmap[i];
				this.bitmap[i] = last;
			}
			// When set, blends every pixel that is not fully opaque onto a white background and
			// makes it opaque.
			if (this.UncheckTextFile)
			{
				for (int i = 0; i < this.bitmap.Length; i += 4)
				{
					byte alpha = this.bitmap[i];
					if (alpha < byte.MaxValue)
					{
						if (alpha == 0)
						{
							// A fully transparent pixel becomes opaque white.
							this.bitmap[i + 3] = (this.bitmap[i + 2] = (this.bitmap[i + 1] = (this.bitmap[i] = byte.MaxValue)));
						}
						else
						{
							byte red = this.bitmap[i + 1];
							byte green = this.bitmap[i + 2];
							byte blue = this.bitmap[i + 3];
							// This is the white share of the blend. For alpha 128 and red 0 it is
							// 128*255=32640, and (0+32640)>>8 gives red 127.
							int background = (256 - (int)alpha) * (int)byte.MaxValue;
							red = (byte)(((int)alpha * (int)red + background) >> 8);
							green = (byte)(((int)alpha * (int)green + background) >> 8);
							blue = (byte)(((int)alpha * (int)blue + background) >> 8);
							this.bitmap[i] = byte.MaxValue;
							this.bitmap[i + 1] = red;
							this.bitmap[i + 2] = green;
							this.bitmap[i + 3] = blue;
						}
					}
				}
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
		{
			ActivityQueue result = new ActivityQueue(x, y, width, height);
			if (copyData)
			{
				for (int i = 0; i < height; i++)
				{
					// The source offset is taken relative to this surface's bounds. With bounds
					// starting at (10,20), Width 100 and a request at x=15,y=22, row 0 starts at
					// ((2)*100+5)*4=820.
					Array.Copy(this.bitmap, ((y - base.Bounds.Y1 + i) * this.Width + (x - base.Bounds.X1)) * 4, result.bitmap, i * width * 4, width * 4);
				}
			}
			return result;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void Clear(byte r, byte g, byte b, byte a)
		{
			// Writes r, g, b, a to byte positions 0 to 3 of every pixel, with no reordering.
			for (int i = 0; i < this.bitmap.Length; i += 4)
			{
				this.bitmap[i] = r;
				this.bitmap[i + 1] = g;
				this.bitmap[i + 2] = b;
				this.bitmap[i + 3] = a;
			}
		}

		internal override void RebuildPackage(Stream stream)
		{
			int sourceIndex = 0;
			byte[] row = new byte[4 * this.Width];
			for (int i = 0; i < this.Height; i++)
			{
				sourceIndex = i * 4 * this.Width;
				for (int j = 0; j < this.Width; j++)
				{
					// Reads A,R,G,B from the buffer and writes R,G,B,A, one whole row per stream
					// write.
					row[4 * j] = this.bitmap[sourceIndex + 1];
					row[4 * j + 1] = this.bitmap[sourceIndex + 2];
					row[4 * j + 2] = this.bitmap[sourceIndex + 3];
					row[4 * j + 3] = this.bitmap[sourceIndex];
					sourceIndex += 4;
				}
				stream.Write(row, 0, row.Length);
			}
		}

		internal override bool TestToolbar(int width, int height)
		{
			// Tells whether a width by height image fits in the current buffer without
			// reallocating.
			return width * height * 4 <= this.bitmap.Length;
		}

		internal override void RegisterOutline(object parserPayload)
		{
			// The payload must be a byte array, or the cast throws; it becomes the buffer as is,
			// and the bounds are not changed.
			this.bitmap = (byte[])parserPayload;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void ReadProcessedImageLine(int y, byte[] buffer, int offset, int count)
		{
			// Assumes the buffer rows are exactly Bounds.Width pixels wide; the buffer must hold
			// at least stride bytes from offset.
			int stride = base.Bounds.Width * 4;
			Buffer.BlockCopy(base.Bitmap, y * stride, buffer, offset, stride);
			for (int i = offset; i < stride + offset; i += 4)
			{
				// Rotates left by one byte, turning A,R,G,B back into R,G,B,A.
				byte first = buffer[i];
				buffer[i] = buffer[i + 1];
				buffer[i + 1] = buffer[i + 2];
				buffer[i + 2] = buffer[i + 3];
				buffer[i + 3] = first;
			}
		}
	}
}
