/*
 * A rendering surface that keeps one 32-bit int per pixel. Clear packs alpha into the top byte and
 * blue into the bottom byte. EditMethod either reverses each pixel's byte order or, with the
 * rendering cache on, blends each pixel over white and writes it in reversed order with opaque
 * alpha. AddMethod streams the pixels as bytes, ReadProcessedImageLine returns single rows, and
 * CreateCompatibleSurface cuts out sub-rectangles.
 */
using System;
using System.Linq;
using MivaFen.Rendering.RenderingSurfaces;
using System.ComponentModel;
using System.IO;

namespace MivaFen.Render.Xamarin.iOS
{
	internal class PathStack : PdfIntRenderingSurface
	{
		#region Constructor

		internal PathStack(int width, int height)
			: this(0, 0, width, height)
		{
		}

		internal PathStack()
		{
			SaveAspect(0, 0, 0, 0);
		}


		internal PathStack(int x, int y, int width, int height)
		{
			SaveAspect(x, y, width, height);
		}

		internal PathStack(int[] image, int x, int y, int width, int height)
		{
			RegisterWindow(image, x, y, width, height);
		} 

		#endregion

		#region Internal methods

		internal override void SaveAspect(int x, int y, int width, int height)
		{
			RegisterWindow(null, x, y, width, height);
		}

		internal void RegisterWindow(int[] image, int x, int y, int width, int height)
		{
			hasAlphaChannel = true;

			bitmap = image;

			// A caller-supplied array is used as given; otherwise a zeroed buffer of width times
			// height pixels is made.
			if (image == null)
			{
				bitmap = new int[width * height];
			}

			channelCount = 4;

			type = PdfRenderingSurfaceType.BgraInt;

			Bounds = new Rendering.Core.BoundingBox(x, y, x + width, y + height);
		}

		internal override void EditMethod()
		{
			byte a;
			byte b;
			byte c;
			byte r;
			int sa;

			if (enableRenderingCache)
			{
				for (int i = 0; i < bitmap.Length; i++)
				{
					b = (byte)((bitmap[i] >> 16) & 0xff);
					c = (byte)((bitmap[i] >> 8) & 0xff);
					r = (byte)((bitmap[i]) & 0xff);

					a = (byte)(bitmap[i] >> 24);

					//blend image with white background if alpha is not 100%
					if (a < 255)
					{
						if (a == 0)
						{
							byte color = 0xff;
							r = color;
							c = color;
							b = color;
						}
						else
						{
							// Example: alpha 128 over a channel of 0 gives (0 + 128 * 255) >> 8 =
							// 127, while alpha 0 is set straight to white.
							sa = (256 - a) * 255;

							b = (byte)(((a * b) + sa) >> 8);
							c = (byte)(((a * c) + sa) >> 8);
							r = (byte)(((a * r) + sa) >> 8);
						}
					}

					bitmap[i] = (r << 24) + (c << 16) + (b << 8) + 0xff;
				}

				return;
			}

			// Without the cache, each pixel's four bytes are only reversed, so alpha moves to the
			// low byte.
			for (int i = 0; i < bitmap.Length; i++)
			{
				a = (byte)((bitmap[i] >> 24) & 0xff);
				b = (byte)((bitmap[i] >> 16) & 0xff);
				c = (byte)((bitmap[i] >> 8) & 0xff);
				r = (byte)((bitmap[i]) & 0xff);

				bitmap[i] = (r << 24) + (c << 16) + (b << 8) + a;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
		{
			PathStack ns = new PathStack(x, y, width, height);

			if (copyData)
			{
				for (int i = 0; i < height; i++)
				{
					// The region must lie inside this surface. With bounds starting at (10, 20),
					// width 100 and a request at (15, 25), row 0 starts at index 5 * 100 + 5 =
					// 505.
					Array.Copy(bitmap, (y - this.Bounds.Y1 + i) * this.Width + (x - this.Bounds.X1), ns.bitmap, i * width, width);
				}
			}

			return ns;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void Clear(byte r, byte g, byte b, byte a)
		{
			int color = (a << 24) + (r << 16) + (g << 8) + b;

			for (int i = 0; i < bitmap.Length; i++)
			{
				bitmap[i] = color;
			}
		}

		internal override void AddMethod(Stream loadStep)
		{
			int chunkSize = Math.Min(8192, bitmap.Length);
			int remain = bitmap.Length;
			int srcOffset = 0;
			int copyCounter = 0;

			byte[] rgbData = new byte[32768];

			// Pixels go out in chunks of at most 8192, which fill the 32768-byte buffer; 20000
			// pixels give chunks of 8192, 8192 and 3616.
			while (remain > 0)
			{
				copyCounter = 0;

				for (int i = 0; i < chunkSize; i++)
				{
					rgbData[copyCounter * 4] = (byte)((bitmap[srcOffset] >> 8) & 0xff);
					rgbData[copyCounter * 4 + 1] = (byte)((bitmap[srcOffset] >> 16) & 0xff);
					rgbData[copyCounter * 4 + 2] = (byte)((bitmap[srcOffset] >> 24) & 0xff);
					rgbData[copyCounter * 4 + 3] = (byte)(bitmap[srcOffset] & 0xff);
					srcOffset++;
					copyCounter++;
				}

				loadStep.Write(rgbData, 0, copyCounter * 4);

				remain -= chunkSize;
				chunkSize = Math.Min(8192, remain);
			}
		}

		/// <summary>
		/// True when the current buffer is large enough to hold the given size.
		/// </summary>
		internal override bool CleanQueue(int width, int height)
		{
			return (width * height <= bitmap.Length);
		}

		internal override void RebuildSymbol(object image)
		{
			bitmap = (int[])image;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void ReadProcessedImageLine(int y, byte[] buffer, int offset, int count)
		{
			int rowBytes = Bounds.Width * 4;

			Buffer.BlockCopy(Bitmap, y * rowBytes, buffer, offset, rowBytes);

			byte temp;

			// Each 4-byte group is rotated left by one byte, so its first byte moves to the end.
			for (int i = offset; i < rowBytes + offset; i += 4)
			{
				temp = buffer[i];

				buffer[i] = buffer[i + 1];
				buffer[i + 1] = buffer[i + 2];
				buffer[i + 2] = buffer[i + 3];
				buffer[i + 3] = temp;
			}
		} 

		#endregion
	}
}
