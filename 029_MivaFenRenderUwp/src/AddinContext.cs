/*
 * Implements a 32-bit-per-pixel rendering surface backed by one flat byte array, four bytes per
 * pixel, stored row by row with a stride of width times four. DisposeContext sizes the buffer and
 * sets Bounds, and the other methods work on that buffer. ConvertFromRgba rotates each pixel so
 * alpha comes first, and it can flatten the pixel onto white. Clear fills the surface,
 * CreateCompatibleSurface crops it, RegisterComponent streams it and ReadProcessedImageLine
 * extracts a row. The last two rotate the byte order back on output.
 */
using System;
using System.ComponentModel;
using System.IO;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Uwp
{
	internal class AddinContext : PdfByteRenderingSurface
	{
		/// <summary>
		/// Two-argument form takes width and height and places the surface at origin 0,0.
		/// </summary>
		internal AddinContext(int lockInstance, int firstCancel)
			: this(0, 0, lockInstance, firstCancel)
		{
		}

		internal AddinContext()
		{
			DisposeContext(0, 0, 0, 0);
		}

		internal AddinContext(int lockInstance, int firstCancel, int childSession, int versionList)
		{
			DisposeContext(lockInstance, firstCancel, childSession, versionList);
		}

		/// <summary>
		/// Arguments are origin x, origin y, width and height. The buffer gets width*height*4
		/// bytes, so 10 by 3 gives 120 bytes, and Bounds spans from the origin to the origin plus
		/// the size.
		/// </summary>
		internal override void DisposeContext(int lockInstance, int firstCancel, int childSession, int versionList)
		{
			hasAlphaChannel = true;
			windowInstance = childSession;
			activeName = versionList;
			bitmap = new byte[childSession * versionList * 4];
			channelCount = 4;
			type = PdfRenderingSurfaceType.ArgbByte;
			Bounds = new BoundingBox(lockInstance, firstCancel, lockInstance + windowInstance, firstCancel + activeName);
		}

		internal override void CloneQueue(int lockInstance)
		{
			// Replaces the array with lockInstance new ControlLayout objects, each created on this
			// surface.
			this.childFilter = new ControlLayout[lockInstance];
			for (int i = 0; i < lockInstance; i++)
			{
				childFilter[i] = new ControlLayout(this);
			}
		}

		public override void ConvertFromRgba()
		{
			byte temp;
			// Rotates each 4-byte pixel right by one byte, so R,G,B,A becomes A,R,G,B. The code
			// below reads alpha at index i.
			for (int i = 0; i < bitmap.Length; i += 4)
			{
				temp = bitmap[i + 3];
				bitmap[i + 3] = bitmap[i + 2];
				bitmap[i + 2] = bitmap[i + 1];
				bitmap[i + 1] = bitmap[i];
				bitmap[i] = temp;
			}

			// When DeleteMenuItem is set, each partly transparent pixel is composited onto white
			// and made fully opaque.
			if (DeleteMenuItem)
			{
				byte r, g, b, a;
				int alpha;
				for (int i = 0; i < bitmap.Length; i += 4)
				{
					a = bitmap[i];
					if (a < 255) //has trasparency
					{
						// Fully transparent pixels become opaque white outright.
						if (a == 0)
						{
							bitmap[i] = bitmap[i + 1] = bitmap[i + 2] = 255;
							bitmap[i + 3] = 255;
						}
						else
						{
							r = bitmap[i + 1];
							g = bitmap[i + 2];
							b = bitmap[i + 3];

							// Fixed-point blend with white. For a=128 and r=0, alpha is
							// 128*255=32640 and the result is 32640>>8=127, a mid grey.
							alpha = (256 - a) * 255;

							r = (byte)((a * r + alpha) >> 8);
							g = (byte)((a * g + alpha) >> 8);
							b = (byte)((a * b + alpha) >> 8);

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
			// The new surface keeps x,y as its origin, so the requested rectangle must lie inside
			// Bounds or Array.Copy throws.
			AddinContext maintenanceList = new AddinContext(x, y, width, height);
			if (copyData)
			{
				int sourceStart;
				int destinationLine = 0;
				for (int i = 0; i < height; i++)
				{
					// Byte offset of the row start in this buffer. With Bounds at 0,0, width 100,
					// x=10 and y=5, row 0 starts at (5*100+10)*4=2040.
					sourceStart = (((y - Bounds.Y1 + i) * windowInstance) + (x - Bounds.X1)) * 4;
					Array.Copy(bitmap, sourceStart, maintenanceList.bitmap, destinationLine * width * 4, width * 4);
					destinationLine++;
				}
			}
			return maintenanceList;
		}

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
		/// Writes activeName rows to the stream, reusing one row buffer. Each pixel's first byte
		/// moves to the end, so stored A,R,G,B goes out as R,G,B,A.
		/// </summary>
		internal override void RegisterComponent(Stream lockInstance)
		{
			int index = 0;
			byte[] temp = new byte[4 * windowInstance];
			for (int j = 0; j < activeName; j++)
			{
				index = 4 * j * windowInstance;
				for (int i = 0; i < windowInstance; i++)
				{
					temp[4*i] = bitmap[index + 1];
					temp[(4*i) + 1] = bitmap[index + 2];
					temp[(4*i) + 2] = bitmap[index + 3];
					temp[(4*i) + 3] = bitmap[index];
					
					index += 4;
				}
				lockInstance.Write(temp, 0, temp.Length);
			}
		}

		/// <summary>
		/// True when a width by height image at four bytes per pixel fits in the current buffer.
		/// </summary>
		internal override bool SelectFile(int lockInstance, int firstCancel)
		{
			return lockInstance * firstCancel * 4 <= this.bitmap.Length;
		}

		/// <summary>
		/// Adopts the given object as the buffer; anything other than a byte[] throws
		/// InvalidCastException.
		/// </summary>
		internal override void BuildDockingPane(object lockInstance)
		{
			this.bitmap = (byte[])lockInstance;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void ReadProcessedImageLine(int y, byte[] buffer, int offset, int count)
		{
			// Copies row y into buffer at offset, so the buffer must have Bounds.Width*4 bytes
			// free there.
			int pixelSizeInBytesLength = Bounds.Width * 4;
			Buffer.BlockCopy(Bitmap, y * pixelSizeInBytesLength, buffer, offset, pixelSizeInBytesLength);

			byte temp;
			// Rotates each copied pixel left by one byte, turning A,R,G,B into R,G,B,A.
			for (int i = offset; i < pixelSizeInBytesLength + offset; i += 4)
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
