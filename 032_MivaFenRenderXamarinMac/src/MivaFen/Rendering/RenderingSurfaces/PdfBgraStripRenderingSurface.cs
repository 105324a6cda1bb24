/*
 * Holds an image as strips of four-channel pixels, stored as four bytes each when T is Byte or as
 * one packed int otherwise, and prepares them for output. DisconnectPlugin converts the bitmap in
 * place: it exchanges the first and third byte of each byte pixel, or repacks each int from
 * 0xAARRGGBB to 0xBBGGRRAA. With EnableMemory set it also flattens partly transparent pixels onto
 * white. NavigateConnection and ReadProcessedImageLine reorder bytes in a copy.
 * CreateCompatibleSurface copies a region into a new surface of the same kind.
 */
using MivaFen.Rendering.Core;
using System;
using System.ComponentModel;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Filters;

namespace MivaFen.Rendering.RenderingSurfaces
{
	public class PdfBgraStripRenderingSurface<T> : PdfStripRenderingSurface<T> where T : struct
	{
		public PdfBgraStripRenderingSurface(int width, int height)
			: this(0, 0, width, height)
		{
		}

		public PdfBgraStripRenderingSurface()
			: this(0, 0, 0, 0)
		{
		}

		internal PdfBgraStripRenderingSurface(int x, int y, int width, int height)
			: this(null, x, y, width, height)
		{

		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
    internal PdfBgraStripRenderingSurface(T[][] bitmap, int x, int y, int width, int height)
			: base(bitmap, x, y, width, height)
		{
			// pixelSize is counted in array elements: four bytes per pixel, or one int.
			if (typeof(T) == typeof(Byte))
			{
				this.type = PdfRenderingSurfaceType.BgraByte;
				this.pixelSize = 4;
			}
			else
			{
				this.type = PdfRenderingSurfaceType.BgraInt;
				this.pixelSize = 1;
			}

			if (bitmap == null)
        this.TestStub(x, y, width, height);

			// Assigned after TestStub, so these values hold regardless of what it sets.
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
				// Packs as 0xAARRGGBB: r=0, g=0, b=255, a=128 gives 0x800000FF.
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
			#region alpha

			if (typeof(T) == typeof(Byte))
			{
				byte temp;
				// With EnableMemory set, every pixel has bytes 0 and 2 exchanged and translucent
				// pixels are also blended onto white. The method then returns before the plain
				// exchange below.
				if (this.EnableMemory)
				{
					#region processMemory

					byte r, g, b, a;
					int temp2;
					Byte[][] data = (object)this.Bitmap as Byte[][];

					for (int j = 0; j < data.Length; j++)
					{
						Byte[] stripBitmap = data[j];

						for (int i = 0; i < stripBitmap.Length; i += 4)
						{
							// Alpha is at byte 3 in this layout, and an alpha of 0 gives opaque
							// white.
							if ((a = stripBitmap[i + 3]) < 255)
							{
								if (a == 0)
								{
									stripBitmap[i] = stripBitmap[i + 1] = stripBitmap[i + 2] = stripBitmap[i + 3] = 255;
								}
								else
								{
									// Reading b from byte 0 and r from byte 2, then writing r back
									// to byte 0, makes the same exchange as the a == 255 branch.
									// For a=64 and c=200 the blend is (12800 + 48960) >> 8 = 241.
									b = stripBitmap[i];
									g = stripBitmap[i + 1];
									r = stripBitmap[i + 2];
									temp2 = (256 - a) * 255;
									r = (byte)((a * r + temp2) >> 8);
									g = (byte)((a * g + temp2) >> 8);
									b = (byte)((a * b + temp2) >> 8);
									stripBitmap[i] = r;
									stripBitmap[i + 1] = g;
									stripBitmap[i + 2] = b;
									stripBitmap[i + 3] = 255;
								}
							}
							else
							{
								//channel swap
								temp = stripBitmap[i + 2];
								stripBitmap[i + 2] = stripBitmap[i];
								stripBitmap[i] = temp;
							}
						}
					}

					return;
					#endregion processMemory
				}

				// Without EnableMemory, only the exchange of bytes 0 and 2 is done.
				Byte[][] data2 = (object)this.Bitmap as Byte[][];

				for (int j = 0; j < data2.Length; j++)
				{
					Byte[] stripBitmap = data2[j];

					for (int i = 0; i < stripBitmap.Length; i += 4)
					{
						#region Channel swap
						temp = stripBitmap[i + 2];
						stripBitmap[i + 2] = stripBitmap[i];
						stripBitmap[i] = temp;
						#endregion Channel swap
					}
				}
				return;
			}

			byte r2, g2, b2, a2;
			int temp3;

			//argbInt => bgra

			int[][] data3 = (object)this.Bitmap as int[][];

			// Each packed 0xAARRGGBB becomes 0xBBGGRRFF after blending onto white. Alpha 0 becomes
			// white, so 0x00123456 ends as 0xFFFFFFFF. For 0x80FF0000, r stays 255 and g and b
			// become 127, giving 0x7F7FFFFF.
			if (this.EnableMemory)
			{
				#region processMemory

				for (int j = 0; j < data3.Length; j++)
				{
					int[] stripBitmap = data3[j];

					for (int i = 0; i < stripBitmap.Length; i++)
					{
						r2 = (byte)(((uint)stripBitmap[i] >> 16) & 255);
						g2 = (byte)(((uint)stripBitmap[i] >> 8) & 255);
						b2 = (byte)(((uint)stripBitmap[i]) & 255);

            if ((a2 = (byte)((uint)stripBitmap[i] >> 24)) < 255)
            {
              if (a2 == 0)
              {
                r2 = b2 = g2 = 255;
              }
              else
              {
                temp3 = (256 - a2) * 255;
                r2 = (byte)((a2 * r2 + temp3) >> 8);
                g2 = (byte)((a2 * g2 + temp3) >> 8);
                b2 = (byte)((a2 * b2 + temp3) >> 8);
              }
            }
            stripBitmap[i] = (int)((b2 << 24) + (g2 << 16) + (r2 << 8) + 255);
					}
				}
				#endregion processMemory
			}
			else
			{
				for (int j = 0; j < data3.Length; j++)
				{
					int[] stripBitmap = data3[j];

					for (int i = 0; i < stripBitmap.Length; i++)
					{
						// Without EnableMemory the channels are only repacked, with alpha in the
						// low byte: 0xAARRGGBB becomes 0xBBGGRRAA.
						a2 = (byte)((uint)(stripBitmap[i] >> 24) & 255);
						r2 = (byte)((uint)(stripBitmap[i] >> 16) & 255);
						g2 = (byte)((uint)(stripBitmap[i] >> 8) & 255);
						b2 = (byte)((uint)(stripBitmap[i]) & 255);
						stripBitmap[i] = (int)((b2 << 24) + (g2 << 16) + (r2 << 8) + a2);
					}
				}
			}
			#endregion alpha
		}

		/// <summary>
		/// Fails on fewer than bitmapArrayIndex strips, or when strip 0 is shorter than
		/// bitmapByteIndex * pixelSize elements; only strip 0 is measured.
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
			PdfBgraStripRenderingSurface<T> newSurface = new PdfBgraStripRenderingSurface<T>(x, y, width, height);

			if (copyData)
			{
				if (typeof(T) == typeof(Byte))
				{
					Byte[][] sourceBitmap = (object)this.Bitmap as Byte[][];
					Byte[][] destinationBitmap = (object)newSurface.Bitmap as Byte[][];

					for (int row = 0; row < height; row++)
					{
						// Offsets are taken relative to this surface's Bounds origin, and a region
						// outside it makes Array.Copy throw.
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

		/// <summary>
		/// Writes Height rows of Width*4 bytes each, storing each start position in rows and each
		/// length in lengths; reordering happens in a scratch buffer.
		/// </summary>
		internal override void NavigateConnection(Stream stream, int[] rows, int[] lengths)
		{
			int lineWidth = (this.Width) * 4;

			byte temp;
			byte[] buffer = new byte[(this.Width) * 4];

			if (typeof(T) == typeof(byte))
			{
				Byte[][] data = (object)this.Bitmap as Byte[][];

				for (int j = 0; j < this.Height; j++)
				{
					Buffer.BlockCopy(data[j], 0, buffer, 0, lineWidth);

					// Byte pixels have bytes 0 and 2 exchanged again.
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
			else
			{
				int[][] data = (object)this.Bitmap as int[][];
				for (int j = 0; j < this.Height; j++)
				{
					// BlockCopy copies Width ints as Width*4 bytes. On a little-endian machine
					// 0xBBGGRRAA lies in memory as A,R,G,B, and rotating left gives R,G,B,A. After
					// the EnableMemory repacking the same steps give R,G,B,255.
					Buffer.BlockCopy(data[j], 0, buffer, 0, lineWidth);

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
		}

    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    public override void ReadProcessedImageLine(int y, byte[] buffer, int offset, int count)
    {
      // Applies the same reordering as NavigateConnection, writing Bounds.Width*4 bytes into
      // buffer from offset.
      int lineLength = this.Bounds.Width * 4;

      if (typeof(T) == typeof(Byte))
      {
        Buffer.BlockCopy(((object)this.Bitmap as Byte[][])[y], 0, buffer, offset, lineLength);

        byte temp;
        for (int i = offset; i < offset + lineLength; i += 4)
        {
          temp = buffer[i + 2];
          buffer[i + 2] = buffer[i];
          buffer[i] = temp;
        }
      }
      else
      {
        Buffer.BlockCopy(((object)this.Bitmap as int[][])[y], 0, buffer, offset, lineLength);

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
    }
	}
}
