/*
 * A rendering surface that stores four bytes per pixel in one flat array, tagged ArgbByte.
 * ConvertFromRgba rotates each pixel so its last byte comes first and, with the rendering cache
 * on, blends translucent pixels over white. AddMethod and ReadProcessedImageLine undo that
 * rotation on output, emitting bytes 1, 2, 3 and then 0 of each pixel. CreateCompatibleSurface
 * copies sub-rectangles.
 */
using System;
using MivaFen.Rendering.RenderingSurfaces;
using System.ComponentModel;
using System.IO;

namespace MivaFen.Render.Xamarin.iOS
{
	internal class PluginManager : PdfByteRenderingSurface
	{
		#region Constructor

		internal PluginManager(int width, int height)
			: this(0, 0, width, height)
		{
		}

		internal PluginManager()
		{
			SaveAspect(0, 0, 0, 0);
		}

		internal PluginManager(int x, int y, int width, int height)
		{
			SaveAspect(x, y, width, height);
		}

		#endregion

		#region Internal methods

		internal override void SaveAspect(int x, int y, int width, int height)
		{
			hasAlphaChannel = true;

			// SaveAspect always replaces the buffer with a zeroed one of width * height * 4 bytes.
			bitmap = new byte[width * height * 4];
			channelCount = 4;

			type = PdfRenderingSurfaceType.ArgbByte;

			Bounds = new Rendering.Core.BoundingBox(x, y, x + width, y + height);
		}

		internal override void AddDatabase(int dataCount)
		{
			// Builds dataCount ProjectStream objects, each bound to this surface.
			bytesArray = new ProjectStream[dataCount];

			for (int i = 0; i < dataCount; i++)
			{
				bytesArray[i] = new ProjectStream(this);
			}
		} 

		#endregion

		#region Public methods

		public override void ConvertFromRgba()
		{
			byte tempService;

			for (int srcIndex = 0; srcIndex < bitmap.Length; srcIndex += 4)
			{
				tempService = bitmap[srcIndex + 3];

				bitmap[srcIndex + 3] = bitmap[srcIndex + 2];
				bitmap[srcIndex + 2] = bitmap[srcIndex + 1];
				bitmap[srcIndex + 1] = bitmap[srcIndex];
				bitmap[srcIndex] = tempService;
			}

			if (this.enableRenderingCache)
			{
				for (int i = 0; i < bitmap.Length; i += 4)
				{
					// Index i now holds alpha, and fully opaque pixels are left unchanged.
					if (bitmap[i] < 255)
					{
						if (bitmap[i] == 0)
						{
							bitmap[i] = bitmap[i + 1] = bitmap[i + 2] = bitmap[i + 3] = 255;
						}
						else
						{
							var sa = bitmap[i];
							var sr = bitmap[i + 1];
							var sg = bitmap[i + 2];
							var sb = bitmap[i + 3];

							// Example: alpha 64 and a channel of 200 give (64 * 200 + 192 * 255)
							// >> 8 = 241, and alpha becomes 255.
							var inverseSa = (256 - sa) * 255;

							sr = (byte)(((sa * sr) + inverseSa) >> 8);
							sg = (byte)(((sa * sg) + inverseSa) >> 8);
							sb = (byte)(((sa * sb) + inverseSa) >> 8);

							bitmap[i] = 255;
							bitmap[i + 1] = sr;
							bitmap[i + 2] = sg;
							bitmap[i + 3] = sb;
						}
					}
				}
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
		{
			PluginManager ns = new PluginManager(x, y, width, height);

			if (copyData)
			{
				for (int i = 0; i < height; i++)
				{
					// Offsets are pixel offsets times 4, and the region must lie inside this
					// surface.
					Array.Copy(bitmap, ((y - this.Bounds.Y1 + i) * this.Width + (x - this.Bounds.X1)) * 4, ns.bitmap, i * width * 4, width * 4);
				}
			}

			return ns;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void Clear(byte r, byte g, byte b, byte a)
		{
			// Bytes are written in r, g, b, a order within each pixel.
			for (int k = 0; k < bitmap.Length; k += 4)
			{
				bitmap[k] = r;
				bitmap[k + 1] = g;
				bitmap[k + 2] = b;
				bitmap[k + 3] = a;
			}
		}

		internal override void AddMethod(Stream loadStep)
		{
			int srcOffset = 0;

			// One row of output is buffered and written on each iteration.
			byte[] rgbData = new byte[4 * Width];
			int m;

			for (int y = 0; y < Height; ++y)
			{
				srcOffset = 4 * y * Width;
				m = 0;

				for (int x = 0; x < Width; ++x)
				{
					rgbData[m] = bitmap[srcOffset + 1];
					rgbData[m + 1] = bitmap[srcOffset + 2];
					rgbData[m + 2] = bitmap[srcOffset + 3];
					rgbData[m + 3] = bitmap[srcOffset];

					srcOffset += 4;
					m += 4;
				}

				loadStep.Write(rgbData, 0, rgbData.Length);
			}
		}

		/// <summary>
		/// Compares bytes, so the pixel count is multiplied by 4.
		/// </summary>
		internal override bool CleanQueue(int width, int height)
		{
			return (width * height * 4 <= bitmap.Length);
		}

		internal override void RebuildSymbol(object image)
		{
			bitmap = (byte[])image;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void ReadProcessedImageLine(int y, byte[] buffer, int offset, int count)
		{
			int rowBytes = Bounds.Width * 4;

			Buffer.BlockCopy(Bitmap, y * rowBytes, buffer, offset, rowBytes);

			byte temp;

			// Rotates left by one byte, the same reordering that AddMethod applies.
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
