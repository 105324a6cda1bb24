using System;
using System.Linq;
using System.Windows;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace SeldaZo
{
	/// <summary>
	/// Rendering surface that supports processing of image data with transparency. In addition to color data each pixel is associated with an opacity value, which describes how transparent or opaque that pixel should be. This type rendering surface provides parallel processing efficiency due to subdivision of the image into independent horizontal parts (strips) which can be worked on in parallel if necessary.
	/// </summary>
	internal class FunctionToken : PdfByteRenderingSurface
	{
		/// <summary>
		/// Creates blank pdf argb byte rendering surface with specified width and height.
		/// </summary>
		/// <param name="width">Image width in pixels.</param>
		/// <param name="height">Image height in pixels.</param>
		internal FunctionToken(int width, int height)
			: this(0, 0, width, height)
		{
		}

		internal FunctionToken()
		{
			UncheckSelection(0, 0, 0, 0);
		}

		/// <summary>
		/// Creates blank pdf argb byte rendering surface with specified position, width and height.
		/// </summary>
		/// <param name="x">Start X position (should be equal or greater than 0).</param>
		/// <param name="y">Start Y position (should be equal or greater than 0).</param>
		/// <param name="width">Image width in pixels.</param>
		/// <param name="height">Image height in pixels.</param>
		internal FunctionToken(int x, int y, int width, int height)
		{
			UncheckSelection(x, y, width, height);
		}

		/// <summary>
		/// Initializes the rendering surface with specified position, width and height.
		/// </summary>
		/// <param name="x">Start X position (should be equal or greater than 0).</param>
		/// <param name="y">Start Y position (should be equal or greater than 0).</param>
		/// <param name="width">Image width in pixels.</param>
		/// <param name="height">Image height in pixels.</param>
		internal override void UncheckSelection(int x, int y, int width, int height)
		{
			// Pixels are stored as A,R,G,B bytes, four per pixel, row after row with no padding,
			// so a row is always syncObjectEnabled * 4 bytes.
			this.hasAlphaChannel = true;
			this.syncObjectEnabled = width;
			this.optionsID = height;
			// The buffer is sized for width * height pixels; for example 100 x 50 gives 20000
			// bytes. Zero width or height gives an empty buffer.
			this.bitmap = new byte[width * height * 4];
			this.channelCount = 4;
			this.type = PdfRenderingSurfaceType.ArgbByte;
			// Bounds are absolute; pixel offsets elsewhere subtract Bounds.X1 and Bounds.Y1 to get
			// buffer coordinates.
			Bounds = new BoundingBox(x, y, x + syncObjectEnabled, y + optionsID);
		}

		internal override void ShowTreeNode(int count)
		{
			// Builds one ProjectLayout per strip; any earlier array is replaced rather than grown.
			this.lastLock = new ProjectLayout[count];
			for (int i = 0; i < count; i++)
			{
				lastLock[i] = new ProjectLayout(this);
			}
		}

		/// <summary>
		/// Converts rendering surface data from RGBA to native pixel format.
		/// </summary>
		public override void ConvertFromRgba()
		{
			byte b;
			// Rotates each pixel from R,G,B,A to A,R,G,B by moving the alpha byte to the front.
			for (int i = 0; i < bitmap.Length; i += 4)
			{
				b = bitmap[i + 3];
				bitmap[i + 3] = bitmap[i + 2];
				bitmap[i + 2] = bitmap[i + 1];
				bitmap[i + 1] = bitmap[i];
				bitmap[i] = b;
			}

			// This runs after the channel rotation, so the alpha is now at offset 0 and the color
			// at offsets 1 to 3.
			if (ToggleAction)
			{
				// blend translucent pixels with a white background
				byte a, r, g, b1;
				int v;
				for (int i = 0; i < bitmap.Length; i += 4)
				{
					a = bitmap[i];
					if (a < 255)
					{
						if (a == 0)
						{
							// A fully transparent pixel becomes opaque white without going through
							// the formula.
							bitmap[i + 3] = bitmap[i + 2] = bitmap[i + 1] = bitmap[i] = 255;
						}
						else
						{
							r = bitmap[i + 1];
							g = bitmap[i + 2];
							b1 = bitmap[i + 3];

							// White weighted by the inverse alpha. Using 256 rather than 255 with
							// the shift by 8 keeps the result at or below 255; for a=128 and r=0
							// this gives (128*255)>>8 = 127.
							v = ((256 - a) * 255);
							r = (byte)((a * r + v) >> 8);
							g = (byte)((a * g + v) >> 8);
							b1 = (byte)((a * b1 + v) >> 8);

							// After blending the pixel counts as opaque, so its alpha is set to
							// 255.
							bitmap[i] = 255;
							bitmap[i + 1] = r;
							bitmap[i + 2] = g;
							bitmap[i + 3] = b1;
						}
					}
				}
			}
		}

		/// <summary>
		/// Not intended for direct usage. Creates compatible pdf byte rendering surface.
		/// </summary>
		/// <param name="x">Image x.</param>
		/// <param name="y">Image y.</param>
		/// <param name="width">Image width.</param>
		/// <param name="height">Image height.</param>
		/// <param name="copyData">Copy pixels data flag.</param>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
		{
			FunctionToken functionToken = new FunctionToken(x, y, width, height);
			if (copyData)
			{
				for (int i = 0; i < height; i++)
				{
					// The source offset is taken relative to this surface's bounds, so the
					// requested rectangle must lie inside Bounds or Array.Copy will throw.
					Array.Copy(bitmap, ((y - Bounds.Y1 + i) * syncObjectEnabled + (x - Bounds.X1)) * 4, functionToken.bitmap, i * width * 4, width * 4);
				}
			}

			return functionToken;
		}

		/// <summary>
		/// Clears the rendering surface specific pixel area with specified color.
		/// </summary>
		/// <param name="r">Red is the first component of the pixel.</param>
		/// <param name="g">Green is the second component of the pixel.</param>
		/// <param name="b">Blue is the third component of the pixel.</param>
		/// <param name="a">Alpha is forth component of the pixel.</param>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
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
		/// Not intended for direct usage.
		/// Writes image rendered into this rendering surface to a stream.
		/// </summary>
		/// <param name="stream">Stream to write data to.</param>
		internal override void CleanReference(System.IO.Stream stream)
		{
			// Each row is converted from A,R,G,B to R,G,B,A in a one-row buffer and written before
			// the next row.
			int index = 0;
			byte[] writeBuffer = new byte[4 * syncObjectEnabled];

			for (int j = 0; j < optionsID; j++)
			{
				index = 4 * j * syncObjectEnabled;

				for (int i = 0; i < syncObjectEnabled; i++)
				{
					writeBuffer[4 * i] = bitmap[index + 1];
					writeBuffer[4 * i + 1] = bitmap[index + 2];
					writeBuffer[4 * i + 2] = bitmap[index + 3];
					writeBuffer[4 * i + 3] = bitmap[index];

					index += 4;
				}

				stream.Write(writeBuffer, 0, writeBuffer.Length);
			}
		}

		/// <summary>
		/// Tests whether rendering surface is compatible with rendering surface of specified size.
		/// </summary>
		/// <param name="width">Image width to test.</param>
		/// <param name="height">Image height to test.</param>
		/// <returns></returns>
		internal override bool DetachPlugin(int width, int height)
		{
			// Only the total byte count is compared, so a buffer with a different shape but enough
			// bytes still passes.
			return width * height * 4 <= bitmap.Length;
		}

		/// <summary>
		/// Not intended for direct usage.
		/// Replaces underlying bitmap buffer with specified one. That can be used to avoid data copy operations.
		/// </summary>
		/// <param name="data">Bitmap to use in this rendering surface.</param>
		internal override void PrintTeltanex(object data)
		{
			// The array is used directly and is not checked against the current width and height.
			bitmap = (byte[])data;
		}

		/// <summary>
		/// Not intended for direct usage.
		/// Reads a line of 8-bit pixel data of an image rendered into this rendering surface.
		/// </summary>
		/// <param name="y">Index of vertical line.</param>
		/// <param name="buffer">Buffer to write data to.</param>
		/// <param name="offset">Buffer index to start write data to.</param>
		/// <param name="count">Count of bytes to write to buffer</param>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override void ReadProcessedImageLine(int y, byte[] buffer, int offset, int count)
		{
			int cx = Bounds.Width * 4;
			// The whole row is always copied and count is ignored, so buffer needs at least
			// Bounds.Width * 4 bytes after offset.
			Buffer.BlockCopy(Bitmap, y * cx, buffer, offset, cx);

			byte temp;
			// Rotates A,R,G,B back to R,G,B,A inside the caller's buffer.
			for (int i = offset; i < cx + offset; i += 4)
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
