/*
 * Holds an image as strips of four-channel pixels, stored as four bytes per pixel when T is Byte
 * or as one packed int per pixel otherwise, and converts them for output. The constructor picks
 * the layout from T and allocates through TestStub when no bitmap is given. DisconnectPlugin
 * reorders the bitmap in place and, with EnableMemory set, also flattens transparency onto white.
 * NavigateConnection and ReadProcessedImageLine reorder bytes in a copy. CreateCompatibleSurface
 * and ConvertToSoftMask build new surfaces from a region or from a channel. Every method branches
 * on typeof(T) and casts Bitmap to Byte[][] or int[][] to match.
 */
using MivaFen.Rendering.Core;
using System;
using System.ComponentModel;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Filters;

namespace MivaFen.Rendering.RenderingSurfaces
{
	public class PdfArgbStripRenderingSurface<T> : PdfStripRenderingSurface<T> where T : struct
	{
		public PdfArgbStripRenderingSurface(int width, int height)
			: this(0, 0, width, height)
		{
		}

		public PdfArgbStripRenderingSurface()
			: this(0, 0, 0, 0)
		{
		}

		internal PdfArgbStripRenderingSurface(int x, int  y, int width, int height)
      : this((T[][])null, x, y, width, height)
		{

		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
    internal PdfArgbStripRenderingSurface(T[][] bitmap, int x, int y, int width, int height)
      : base(bitmap, x, y, width, height)
		{
			// pixelSize counts array elements per pixel, not bytes: four Byte entries, or a single
			// int that holds all four channels.
			if (typeof(T) == typeof(Byte))
			{
				this.type = PdfRenderingSurfaceType.ArgbByte;
				this.pixelSize = 4;
			}
			else
			{
				this.type = PdfRenderingSurfaceType.ArgbInt;
				this.pixelSize = 1;
			}

			// Only a null bitmap causes allocation through TestStub; a supplied array goes to the
			// base constructor and nothing is allocated here.
			if (bitmap == null)
        this.TestStub(x, y, width, height);

			// These are assigned after TestStub, so they keep these values whatever TestStub sets.
			this.hasAlphaChannel = true;
			this.channelCount = 4;
		}

		internal override void TestStub(int x, int y, int width, int height)
		{
			base.TestStub(x, y, width, height);
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
    public override void Clear(byte r, byte g, byte b, byte a)
		{
			// Byte pixels are written as r, g, b, a at offsets 0 to 3, and the alpha argument is
			// kept in both layouts.
			if (typeof(T) == typeof(Byte))
			{
				Byte[][] data = (object)this.Bitmap as Byte[][];

				foreach (Byte[] stripBitmap in data)
				{
					for (int i = 0; i < stripBitmap.Length; i += 4)
					{
						stripBitmap[i] = r;
						stripBitmap[i + 1] = g;
						stripBitmap[i + 2] = b;
						stripBitmap[i + 3] = a;
					}
				}
			}
			else
			{
				// Packs the colour as 0xAARRGGBB: r=255, g=0, b=0, a=255 gives 0xFFFF0000, which
				// is -65536 as an int.
				int pixelValue = (int)(((int)a << 24) + ((int)r << 16) + ((int)g << 8) + b);

				int[][] data = (object)this.Bitmap as int[][];

				foreach (int[] stripBitmap in data)
				{
					for (int i = 0; i < stripBitmap.Length; i++)
					{
						stripBitmap[i] = pixelValue;
					}
				}
			}
		}

		internal override void DisconnectPlugin()
		{
			if (typeof(T) == typeof(Byte))
			{
				byte temp;

				Byte[][] data = (object)this.Bitmap as Byte[][];

				// Rotates each pixel's bytes right by one, so R,G,B,A at offsets 0 to 3 becomes
				// A,R,G,B; this runs whether or not EnableMemory is set.
				for (int j = 0; j < data.Length; j++)
				{
					Byte[] stripBitmap = data[j];

					for (int i = 0; i < stripBitmap.Length; i += 4)
					{
						#region Channel swap

						temp = stripBitmap[i + 3];
						stripBitmap[i + 3] = stripBitmap[i + 2];
						stripBitmap[i + 2] = stripBitmap[i + 1];
						stripBitmap[i + 1] = stripBitmap[i];
						stripBitmap[i] = temp;

						#endregion Channel swap
					}
				}

				// Must come after the rotation, because it reads alpha from offset 0, where the
				// rotation has just put it.
				if (this.EnableMemory)
				{
					#region processMemory

					byte r, g, b, a;
					int temp2;
					for (int j = 0; j < data.Length; j++)
					{
						Byte[] stripBitmap = data[j];

						for (int i = 0; i < stripBitmap.Length; i += 4)
						{
							if ((a = stripBitmap[i]) < 255)
							{
								// A fully transparent pixel becomes opaque white.
								if (a == 0)
								{
									stripBitmap[i] = stripBitmap[i + 1] = stripBitmap[i + 2] = stripBitmap[i + 3] = 255;
								}
								else
								{
									r = stripBitmap[i + 1];
									g = stripBitmap[i + 2];
									b = stripBitmap[i + 3];
									// Blends onto white as c' = (a*c + (256-a)*255) >> 8: for
									// a=128 and c=0 this is 32640 >> 8 = 127. The sum never
									// exceeds 256*255, so the byte cast cannot wrap.
									temp2 = (256 - a) * 255;
									r = (byte)((a * r + temp2) >> 8);
									g = (byte)((a * g + temp2) >> 8);
									b = (byte)((a * b + temp2) >> 8);
									stripBitmap[i] = 255;
									stripBitmap[i + 1] = r;
									stripBitmap[i + 2] = g;
									stripBitmap[i + 3] = b;
								}
							}
						}
					}
					#endregion processMemory
				}
			}
			else
			{
				// The int layout gets no reordering here, so with EnableMemory off the bitmap is
				// left unchanged.
				if (this.EnableMemory)
				{
					#region processMemory

					byte r, g, b, a;
					int temp;
					int[][] data = (object)this.Bitmap as int[][];

					foreach (int[] stripBitmap in data)
					{
						for (int i = 0; i < stripBitmap.Length; i++)
						{
							// The uint cast makes the shift logical, so alpha reads as 0 to 255
							// even when the packed int is negative.
							if ((a = (byte)((uint)stripBitmap[i] >> 24)) < 255)
							{
								if (a == 0)
								{
									// A fully transparent pixel becomes opaque white, as in the
									// byte branch.
									stripBitmap[i] = -1;
								}
								else
								{
									r = (byte)(stripBitmap[i] >> 16);
									g = (byte)(stripBitmap[i] >> 8);
									b = (byte)stripBitmap[i];
									temp = (256 - a) * 255;
									r = (byte)((a * r + temp) >> 8);
									g = (byte)((a * g + temp) >> 8);
									b = (byte)((a * b + temp) >> 8);
                  // Alpha is forced to 0xFF and the blended channels are repacked in the same
                  // A,R,G,B positions.
                  stripBitmap[i] = (int)(0xFF000000 + (r << 16) + (g << 8) + b);
								}
							}                         
						}
					}

					#endregion processMemory
				}
			}
		}

		/// <summary>
		/// Returns false when there are fewer than bitmapArrayIndex strips, or when the first strip
		/// is shorter than bitmapByteIndex * pixelSize elements. Only strip 0 is measured, so at
		/// least one strip must exist. On a Byte surface, bitmapByteIndex 10 needs 40 elements.
		/// </summary>
		internal override bool AllocateResource(int bitmapByteIndex, int bitmapArrayIndex)
		{
			T[][] localData = this.Bitmap;

			if (localData.Length < bitmapArrayIndex)
				return false;

			if (localData[0].Length < (bitmapByteIndex * this.pixelSize))
				return false;

			return true;
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
    public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
		{
			// The new surface keeps T and so the same layout, and its rows start at index 0 for
			// the requested region.
			PdfArgbStripRenderingSurface<T> newSurface = new PdfArgbStripRenderingSurface<T>(x, y, width, height);
			if (copyData)
			{
				if (typeof(T) == typeof(Byte))
				{
					Byte[][] sourceBitmap = (object)this.Bitmap as Byte[][];
					Byte[][] destinationBitmap = (object)newSurface.Bitmap as Byte[][];

					// Source rows and columns are offset by this surface's Bounds origin. With
					// Bounds at (100,50), x=110, y=60 and width=20, row 0 comes from source row
					// 10, starting at byte 40, for 80 bytes. A region outside this surface makes
					// Array.Copy throw.
					for (int row = 0; row < height; row++)
					{
						Array.Copy(sourceBitmap[y - this.Bounds.Y1 + row], (x - this.Bounds.X1) * 4, destinationBitmap[row], 0, width * 4);
					}
				}
				else
				{
					int[][] sourceBitmap = (object)this.Bitmap as int[][];
					int[][] destinationBitmap = (object)newSurface.Bitmap as int[][];

					for (int row = 0; row < height; row++)
					{
						Array.Copy(sourceBitmap[y - this.Bounds.Y1 + row], x - this.Bounds.X1, destinationBitmap[row], 0, width);
					}
				}
			}

			return newSurface;
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
    public override IMaskRenderingSurface ConvertToSoftMask(bool luminosity)
		{
			// Only the packed int layout is handled; a Byte surface gets NotSupportedException.
			if (typeof(T) == typeof(Int32))
			{
				PdfGray8StripRenderingSurface destination = new PdfGray8StripRenderingSurface(this.X, this.Y, this.Width, this.Height);
				Byte[][] destinationBitmap = destination.Bitmap;
				int[][] sourceBitmap = (object)this.Bitmap as int[][];

				// Luminosity is the unweighted mean of R, G and B: 0xFF804020 gives (128+64+32)/3
				// = 74. Otherwise the alpha byte becomes the mask value.
				if (luminosity)
				{
					for (int j = 0; j < Height; j++)
					{
						for (int i = 0; i < Width; i++)
						{
							//[16][8][0]
							destinationBitmap[j][i] = (Byte)((((sourceBitmap[j][i] >> 16) & 255) + ((sourceBitmap[j][i] >> 8) & 255) + (sourceBitmap[j][i] & 255)) / 3);
						}
					}
				}
				else
				{
					for (int j = 0; j < Height; j++)
					{
						for (int i = 0; i < Width; i++)
						{
							//[24]
							destinationBitmap[j][i] = (Byte)((sourceBitmap[j][i] >> 24) & 255);
						}
					}
				}

				return destination;
			}
			else
			{
				throw new NotSupportedException();
			}
		}

		/// <summary>
		/// For each of Height rows, stores the stream position in rows[j], writes Width*4 bytes and
		/// stores that count in lengths[j], so both arrays need at least Height entries. Reordering
		/// happens in a scratch buffer, so the bitmap is not changed.
		/// </summary>
		internal override void NavigateConnection(Stream stream, int[] rows, int[] lengths)
		{
			//argbByte or argbInt

			int lineWidth = (this.Width) * 4;

			byte temp;
			byte[] buffer = new byte[(this.Width) * 4];

			if (typeof(T) == typeof(byte))
			{
				Byte[][] data = (object)this.Bitmap as Byte[][];

				for (int j = 0; j < this.Height; j++)
				{
					Buffer.BlockCopy(data[j], 0, buffer, 0, lineWidth);

					// Rotates each pixel left by one byte, which undoes the rotation in
					// DisconnectPlugin: A,R,G,B becomes R,G,B,A.
					for (int i = 0; i < lineWidth; i += 4)
					{
						temp = buffer[i];
						buffer[i] = buffer[i + 1];
						buffer[i + 1] = buffer[i + 2];
						buffer[i + 2] = buffer[i + 3];
						buffer[i + 3] = temp;
					}

					rows[j] = (int)stream.Position;
					stream.Write(buffer, 0, lineWidth);
					lengths[j] = lineWidth;
				}
			}
			else
			{
				int[][] data = (object)this.Bitmap as int[][];

				for (int j = 0; j < this.Height; j++)
				{
					// BlockCopy counts bytes, so Width*4 bytes copies Width ints. On a
					// little-endian machine 0xAARRGGBB lies in memory as B,G,R,A, and exchanging
					// bytes 0 and 2 gives R,G,B,A.
					Buffer.BlockCopy(data[j], 0, buffer, 0, lineWidth);

					for (int i = 0; i < buffer.Length; i += 4)
					{
						temp = buffer[i + 2];
						buffer[i + 2] = buffer[i];
						buffer[i] = temp;
					}

					rows[j] = (int)stream.Position;
					stream.Write(buffer, 0, lineWidth);
					lengths[j] = lineWidth;
				}
			}
		}

    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    public override void ReadProcessedImageLine(int y, byte[] buffer, int offset, int count)
    {
      // Uses Bounds.Width rather than Width, and buffer must hold offset plus this many bytes. The
      // reordering is the same as in NavigateConnection.
      int lineLength = this.Bounds.Width * 4;

      if (typeof(T) == typeof(Byte))
      {
        Buffer.BlockCopy(((object)this.Bitmap as Byte[][])[y], 0, buffer, offset, lineLength);

        byte temp;
        for (int i = offset; i < offset + lineLength; i += 4)
        {
          temp = buffer[i];
          buffer[i] = buffer[i + 1];
          buffer[i + 1] = buffer[i + 2];
          buffer[i + 2] = buffer[i + 3];
          buffer[i + 3] = temp;
        }
      }
      else
      {
        Buffer.BlockCopy(((object)this.Bitmap as int[][])[y], 0, buffer, offset, lineLength);

        byte temp;
        for (int i = offset; i < offset + lineLength; i += 4)
        {
          temp = buffer[i + 2];
          buffer[i + 2] = buffer[i];
          buffer[i] = temp;
        }
      }
    }
	}
}
