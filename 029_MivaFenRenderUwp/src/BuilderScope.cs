/*
 * Implements a rendering surface that stores one int per pixel in a flat array, row by row, with
 * Bounds giving its position and size. CleanMenu sets the surface up, either adopting an existing
 * array or allocating width*height ints. RemoveDockingPane reverses each pixel's byte order and
 * can flatten the pixel onto white. The other methods fill, crop, stream or read rows of that
 * array.
 */
using System;
using System.ComponentModel;
using System.IO;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Uwp
{
	internal class BuilderScope : PdfIntRenderingSurface
	{
		internal BuilderScope(int lockInstance, int firstCancel)
			: this(0, 0, lockInstance, firstCancel)
		{
		}

		internal BuilderScope()
		{
			this.DisposeContext(0, 0, 0, 0);
		}

		internal BuilderScope(int lockInstance, int firstCancel, int childSession, int versionList)
		{
			this.DisposeContext(lockInstance, firstCancel, childSession, versionList);
		}

		/// <summary>
		/// Wraps an existing pixel array instead of allocating one.
		/// </summary>
		internal BuilderScope(int[] lockInstance, int firstCancel, int childSession, int versionList, int parentColor)
		{
			this.CleanMenu(lockInstance, firstCancel, childSession, versionList, parentColor);
		}

		internal override void DisposeContext(int lockInstance, int firstCancel, int childSession, int versionList)
		{
			this.CleanMenu(null, lockInstance, firstCancel, childSession, versionList);
		}

		/// <summary>
		/// Arguments are the pixel array (null to allocate), origin x, origin y, width and height.
		/// </summary>
		internal void CleanMenu(int[] lockInstance, int firstCancel, int childSession, int versionList, int parentColor)
		{
			hasAlphaChannel = true;
			windowInstance = versionList;
			activeName = parentColor;
			this.bitmap = lockInstance;
			if (lockInstance == null)
			{
				this.bitmap = new int[versionList * parentColor];
			}
			channelCount = 4;
			type = PdfRenderingSurfaceType.BgraInt;
			Bounds = new BoundingBox(firstCancel, childSession, firstCancel + windowInstance, childSession + activeName);
		}

		internal override void RemoveDockingPane()
		{
			byte r, g, b, a;
			// When DeleteMenuItem is set, pixels are composited onto white and stored with alpha
			// 255 in the low byte.
			if (DeleteMenuItem)
			{
				int alpha;
				for (int i = 0; i < bitmap.Length; i++)
				{
					r = (byte)((bitmap[i] >> 16) & 0xFF);
					g = (byte)((bitmap[i] >> 8) & 0xFF);
					b = (byte)(bitmap[i] & 0xFF);
					a = (byte)(bitmap[i] >> 24);

					if (a < 255) //has transparency
					{
						if (a == 0)
						{
							r = g = b = 255;
						}
						else
						{
							// Same fixed-point blend as the byte surface. For a=64 and r=200 it
							// gives (12800+48960)>>8=241.
							alpha = (256 - a) * 255;

							r = (byte)((a * r + alpha) >> 8);
							g = (byte)((a * g + alpha) >> 8);
							b = (byte)((a * b + alpha) >> 8);
						}
					}

					// Repacks with blue in the top byte and alpha in the low byte, the reverse of
					// the A,R,G,B value read above.
					bitmap[i] = (b << 24) + (g << 16) + (r << 8) + 255;
				}
				return;
			}

			// Without DeleteMenuItem, only the byte order of each int is reversed and alpha is
			// kept.
			for (int i = 0; i < bitmap.Length; i++)
			{
				a = (byte)((bitmap[i] >> 24) & 0xFF);
				r = (byte)((bitmap[i] >> 16) & 0xFF);
				g = (byte)((bitmap[i] >> 8) & 0xFF);
				b = (byte)(bitmap[i] & 0xFF);

				bitmap[i] = (b << 24) + (g << 16) + (r << 8) + a;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
		{
			BuilderScope maintenanceList = new BuilderScope(x, y, width, height);
			if (copyData)
			{
				int sourceStart, length;
				for (int i = 0; i < height; i++)
				{
					// Index is counted in ints here, not bytes, and the rectangle must lie inside
					// Bounds.
					sourceStart = ((y - Bounds.Y1 + i) * windowInstance) + (x - Bounds.X1);
					length = width;
					Array.Copy(bitmap, sourceStart, maintenanceList.bitmap, i * width, length);
				}
			}
			return maintenanceList;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void Clear(byte r, byte g, byte b, byte a)
		{
			// Packs the colour as one A,R,G,B int value.
			int argb = (a << 24) + (r << 16) + (g << 8) + b;
			for (int i = 0; i < bitmap.Length; i++)
			{
				bitmap[i] = argb;
			}
		}

		internal override void RegisterComponent(Stream lockInstance)
		{
			// Streams in chunks of at most 8192 pixels, which at four bytes each exactly fills the
			// 32768-byte buffer. For example, 20000 pixels go out as 8192, 8192 and 3616. An empty
			// array writes nothing.
			int count = Math.Min(8192, bitmap.Length);
			int writeCount = bitmap.Length;
			int index = 0, innerIndex = 0;

			byte[] memory = new byte[32768];

			while (writeCount > 0)
			{
				innerIndex = 0;
				for (int i = 0; i < count; i++)
				{
					// Each int is emitted as bits 8-15, 16-23, 24-31 and then 0-7.
					memory[innerIndex * 4] = (byte)((bitmap[index] >> 8) & 0xFF);
					memory[(innerIndex * 4) + 1] = (byte)((bitmap[index] >> 16) & 0xFF);
					memory[(innerIndex * 4) + 2] = (byte)((bitmap[index] >> 24) & 0xFF);
					memory[(innerIndex * 4) + 3] = (byte)(bitmap[index] & 0xFF);
					index++;
					innerIndex++;
					
				}
				lockInstance.Write(memory, 0, innerIndex * 4);
				writeCount -= count;
				count = Math.Min(8192, writeCount);
			}
		}

		internal override bool SelectFile(int lockInstance, int firstCancel)
		{
			// True when width*height ints fit in the current array.
			return lockInstance * firstCancel <= this.bitmap.Length;
		}

		internal override void BuildDockingPane(object lockInstance)
		{
			// Adopts the given object as the array; anything other than an int[] throws
			// InvalidCastException.
			bitmap = (int[])lockInstance;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void ReadProcessedImageLine(int y, byte[] buffer, int offset, int count)
		{
			// Block-copies the raw in-memory bytes of row y, so the byte order within each int
			// follows platform endianness. Each 4-byte group is then rotated left by one byte.
			int pixelSizeInBytesLength = Bounds.Width * 4;
			Buffer.BlockCopy(Bitmap, y * pixelSizeInBytesLength, buffer, offset, pixelSizeInBytesLength);

			byte temp;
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
