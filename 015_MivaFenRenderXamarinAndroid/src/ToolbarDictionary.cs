/*
 * A rendering surface whose pixels are held as one int per pixel, in rows of the surface width,
 * placed at Bounds. The constructors all go through SelectEditor, which either adopts a caller's
 * array or allocates one. Other methods reorder the bytes of each pixel when they convert, export
 * or read rows.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using MivaFen.Graphics;
using MivaFen.Rendering.RenderingSurfaces;
using System.IO;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.Android
{
	internal class ToolbarDictionary: PdfIntRenderingSurface
	{
		internal ToolbarDictionary(int width, int height)
			:
				this(0, 0, width, height) { }

		internal ToolbarDictionary()
		{
			ConnectAssembly(0, 0, 0, 0);
		}

		internal ToolbarDictionary(int x, int y, int width, int height)
		{
			ConnectAssembly(x, y, width, height);
		}

		internal ToolbarDictionary(int[] bitmap, int x, int y, int width, int height)
		{
			SelectEditor(bitmap, x, y, width, height);
		}

		internal override void ConnectAssembly(int x, int y, int width, int height)
		{
			SelectEditor((int[])null, x, y, width, height);
		}

		internal void SelectEditor(int[] bitmap, int x, int y, int width, int height)
		{
			// Width and height are stored in containerEnabled and nameCount; containerEnabled is
			// the row stride used by CreateCompatibleSurface.
			hasAlphaChannel = true;
			containerEnabled = width;
			nameCount = height;
			this.bitmap = bitmap;
			if (null == bitmap)
			{
				// A null bitmap gets a zeroed array of width*height pixels; a supplied array is
				// used as it is.
				this.bitmap = new int[width*height];
			}


			channelCount = 4;
			type = PdfRenderingSurfaceType.BgraInt;

			Bounds = new BoundingBox(x, y, x + width, y + height);

		}

		internal override void ReplaceStub()
		{
			byte a, r, g, b;

			if (this.NavigateDatabase)
			{
				for (int i = 0; i < bitmap.Length; ++i)
				{
					a = (byte)((bitmap[i] >> 16) & 0xFF);
					r = (byte)((bitmap[i] >> 8) & 0xFF);
					g = (byte)(bitmap[i] & 0xFF);
					b = (byte)((bitmap[i] >> 24));

					// The top byte acts as a weight for blending toward 0xFF. At 0, the other
					// three bytes become 0xFF. Otherwise each byte c becomes (w*c + (256-w)*255)
					// >> 8; for example, w 128 and c 0 give 127.
					if (b < 0xFF)
					{
						if (b == 0)
						{
							a = r = g = 0xFF;
						}

						else
						{
							int n = (0x100 - b) * 0xFF;
							a = (byte)((b * a + n) >> 8);
							r = (byte)((b * r + n) >> 8);
							g = (byte)((b * g + n) >> 8);
						}
					}


					// The byte order is reversed and 0xFF goes into the low byte.
					bitmap[i] = (g << 24) + (r << 16) + (a << 8) + 0xFF;
				}

			}

			else
			{
				for (int i = 0; i < bitmap.Length; ++i)
				{
					b = (byte)((bitmap[i] >> 24) & 0xFF);
					a = (byte)((bitmap[i] >> 16) & 0xFF);
					r = (byte)((bitmap[i] >> 8) & 0xFF);
					g = (byte)(bitmap[i] & 0xFF);

					// Reverses the byte order of each pixel, for example 0xAABBCCDD to 0xDDCCBBAA.
					bitmap[i] = (g << 24) + (r << 16) + (a << 8) + (b);
				}

			}

		}
		  

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
		{
			ToolbarDictionary bitmap = new ToolbarDictionary(x, y, width, height);
			if (copyData)
			{
				for (int row = 0; row < height; row++)
				{
					// Each source row starts at its offset from the Bounds origin times the
					// stride. For example, with origin (0,0), width 100, x 10 and y 5, row 0
					// starts at 510.
					Array.Copy(base.bitmap, ((y - base.Bounds.Y1) + row) * base.containerEnabled + (x - base.Bounds.X1), bitmap.bitmap, row * width, width);
				}
			}
			return bitmap;
		}


		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public override void Clear(byte r, byte g, byte b, byte a)
		{
			int n = (a << 24) + (r << 16) + (g << 8) + b;

			for (int i = 0; i < bitmap.Length; ++i)
			{
				bitmap[i] = n;
			}
		}

		internal override void DeletePage(Stream stream)
		{
			// Writes the pixels in chunks of up to 8192, each pixel as 4 bytes, so a chunk fills
			// the 32768-byte buffer. For example, 10000 pixels are written as 8192 and then 1808.
			int remain = Math.Min(8192, bitmap.Length);
			int count = bitmap.Length;
			int offset = 0;
			int pos = 0;
			byte[] buffer = new byte[32768];
			while (count > 0)
			{
				pos = 0;
				for (int i = 0; i < remain; ++i)
				{
					buffer[pos * 4] = (byte)((bitmap[offset] >> 8) & 0xFF);      //r
					buffer[pos * 4 + 1] = (byte)((bitmap[offset] >> 16) & 0xFF); //g
					buffer[pos * 4 + 2] = (byte)((bitmap[offset] >> 24) & 0xFF); //b
					buffer[pos * 4 + 3] = (byte)(bitmap[offset] & 0xFF);         //a   

					offset++;
					pos++;

				}

				stream.Write(buffer, 0, pos * 4);
				count -= remain;
				remain = Math.Min(8192, count);
			}
		}

		internal override bool HidePane(int width, int height)
		{
			// True when a width by height image fits in the current array.
			return width * height <= bitmap.Length;
		}

		internal override void OpenStub(object bitmap)
		{
			this.bitmap = (int[])bitmap;
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public override void ReadProcessedImageLine(int y, byte[] buffer, int offset, int count)
		{
			int rowCount = this.Bounds.Width * 4;
			System.Buffer.BlockCopy(this.Bitmap, y * rowCount, buffer, offset, rowCount);
			// After the copy, each 4-byte group is rotated left by one byte: b0,b1,b2,b3 becomes
			// b1,b2,b3,b0.
			for (int i = offset; i < rowCount + offset; i += 4)
			{
				byte b = buffer[i];
				buffer[i] = buffer[i + 1];
				buffer[i + 1] = buffer[i + 2];
				buffer[i + 2] = buffer[i + 3];
				buffer[i + 3] = b;
			}

		}
	}
}
