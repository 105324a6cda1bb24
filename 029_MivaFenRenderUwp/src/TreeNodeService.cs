using System;
using System.ComponentModel;
using System.IO;

using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Uwp
{
	/// <summary>
	/// ARGB surface with four bytes per pixel, alpha first in each pixel; the buffer is always
	/// width * height * 4 bytes.
	/// </summary>
	internal class TreeNodeService : PdfByteRenderingSurface
	{
		/// <summary>
		/// Initializes a new instance of the TreeNodeService class.
		/// </summary>
		internal TreeNodeService(int width, int height) : this(0, 0, width, height) { }

		/// <summary>
		/// Initializes a new instance of the TreeNodeService class.
		/// </summary>
		internal TreeNodeService()
		{
			SelectAddin(0, 0, 0, 0);
		}

		/// <summary>
		/// Initializes a new instance of the TreeNodeService class.
		/// </summary>
		internal TreeNodeService(int x, int y, int width, int height)
		{
			SelectAddin(x, y, width, height);
		}


		/// <summary>
		/// Initialize the pixel buffer and bounds.
		/// </summary>
		internal override void SelectAddin(int x, int y, int width, int height)
		{
			hasAlphaChannel = true;

			// A zero width or height gives an empty buffer, which the default constructor relies
			// on.
			bitmap = new byte[width * height * 4];

			channelCount = 4;

			type = PdfRenderingSurfaceType.ArgbByte;

			Bounds = new BoundingBox(x, y, x + width, y + height);
		}


		/// <summary>
		/// Create one resolver for each render thread.
		/// </summary>
		internal override void UnregisterActivity(int renderThreads)
		{
			activeGenerator = new ActivityResolver[renderThreads];

			for (int i = 0; i < renderThreads; i++)
			{
				activeGenerator[i] = new ActivityResolver(this);
			}
		}

		/// <summary>
		/// Convert RGBA to ARGB.
		/// </summary>
		public override void ConvertFromRgba()
		{
			byte temp = 0;

			// Rotates each pixel right by one byte, so R,G,B,A becomes A,R,G,B.
			for (int i = 0; i < bitmap.Length; i += 4)
			{
				temp = bitmap[i + 3];//get alpha

				bitmap[i + 3] = bitmap[i + 2];//copy blue
				bitmap[i + 2] = bitmap[i + 1];//copy green
				bitmap[i + 1] = bitmap[i];//copy red

				bitmap[i] = temp;//store alpha in first byte
			}

			// When set, composites every non-opaque pixel over white, leaving the buffer fully
			// opaque.
			if (ViewComponent)
			{
				byte temp1 = 0;
				byte temp2 = 0;
				byte temp3 = 0;
				byte temp4 = 0;
				int tempInt = 0;

				for (int i = 0; i < bitmap.Length; i += 4)
				{
					//compare alpha values
					temp4 = bitmap[i];

					if (temp4 != 255)//if alpha has been changed
					{
						if (temp4 == 0)//is alpha equal zero
						{

							// Fully transparent pixels become opaque white outright, which avoids
							// the blend below.
							bitmap[i + 3] = bitmap[i + 2] = bitmap[i + 1] = bitmap[i] = 255;//set white pixel

							continue;
						}

						temp1 = bitmap[i + 1];
						temp2 = bitmap[i + 2];
						temp3 = bitmap[i + 3];

						// Blends each channel with white: (a*c + (256-a)*255) >> 8. For a=128 and
						// c=0, (0 + 128*255) >> 8 = 127.
						tempInt = (256 - temp4) * 255;

						temp1 = (byte)((temp4 * temp1 + tempInt) >> 8);
						temp2 = (byte)((temp4 * temp2 + tempInt) >> 8);
						temp3 = (byte)((temp4 * temp3 + tempInt) >> 8);

						bitmap[i] = 255;
						bitmap[i + 1] = temp1;
						bitmap[i + 2] = temp2;
						bitmap[i + 3] = temp3;
					}
				}
			}
		}

		/// <summary>
		/// Create compatible rendering surface with the same type, but with different size and not filled with data.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
		{
			TreeNodeService surface = new TreeNodeService(x, y, width, height);

			if (copyData)
			{
				for (int i = 0; i < height; i++)
				{
					// Source offsets are relative to this surface's Bounds, so the requested
					// rectangle must lie inside them or the copy goes out of range.
					Array.Copy(bitmap, ((y - Bounds.Y1 + i) * Width + (x - Bounds.X1)) * 4, surface.bitmap, i * width * 4, width * 4);
				}
			}

			return surface;
		}

		/// <summary>
		/// Clear surface with specified color.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void Clear(byte r, byte g, byte b, byte a)
		{
			int length = bitmap.Length;

			for (int i = 0; i < length; i += 4)
			{
				bitmap[i] = r;
				bitmap[i + 1] = g;
				bitmap[i + 2] = b;
				bitmap[i + 3] = a;
			}
		}

		/// <summary>
		/// Save bitmap data to stream.
		/// </summary>
		internal override void ToggleCondition(Stream writeStream)
		{
			int tempInt1 = 0;

			// One row is reused for every row, so each stream write sends exactly Width * 4 bytes.
			byte[] lineBufer = new byte[Width * 4];

			int x;

			for (int rowNun = 0; rowNun < Height; rowNun++)
			{
				tempInt1 = rowNun * Width * 4;

				for (x = 0; x < Width; x++)
				{
					// Writes the pixels back in R,G,B,A order, undoing the ARGB layout.
					lineBufer[4 * x + 0] = bitmap[tempInt1 + 1];//red
					lineBufer[4 * x + 1] = bitmap[tempInt1 + 2];//green
					lineBufer[4 * x + 2] = bitmap[tempInt1 + 3];//blue
					lineBufer[4 * x + 3] = bitmap[tempInt1 + 0];//alpha 

					tempInt1 += 4;
				}

				writeStream.Write(lineBufer, 0, lineBufer.Length);
			}
		}

		/// <summary>
		/// Check whether the buffer can hold the specified size.
		/// </summary>
		internal override bool ClearOutline(int width, int height)
		{
			// Only checks the byte count, not the shape, so a 2x8 request fits a 4x4 buffer.
			return width * height * 4 <= bitmap.Length;
		}

		internal override void ClearDatabase(object buffer)
		{
			// Replaces the buffer without checking its length against Bounds.
			bitmap = (byte[])buffer;
		}

		/// <summary>
		/// Read line of image.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void ReadProcessedImageLine(int y, byte[] buffer, int offset, int count)
		{
			// Copies a whole row of Bounds.Width pixels whatever count is, so buffer needs
			// lineLength bytes past offset.
			var lineLength = Bounds.Width * 4;

			Buffer.BlockCopy(Bitmap, y * lineLength, buffer, offset, lineLength);

			{
				byte temp = 0;

				// Rotates each pixel left by one byte, turning A,R,G,B back into R,G,B,A.
				for (int i = offset; i < lineLength + offset; i += 4)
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
