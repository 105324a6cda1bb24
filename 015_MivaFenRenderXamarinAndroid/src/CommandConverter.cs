/*
 * Keeps a page image as a byte array of four bytes per pixel, row by row, sized by PrintDevice,
 * which every constructor calls. AddAssembly reorders the bytes in each pixel and can flatten
 * transparency onto white, while IncreasePlugin and ReadProcessedImageLine reverse that reordering
 * as they copy rows out. Bounds places the surface in page coordinates, and
 * CreateCompatibleSurface uses it to cut out sub-regions.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using System.IO;
using System.ComponentModel;
using MivaFen.Graphics;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.Android
{
	internal class CommandConverter : PdfByteRenderingSurface
	{
		internal CommandConverter(int width, int height)
	: this(0, 0, width, height)
		{
		}

		internal CommandConverter()
		{
			PrintDevice(0, 0, 0, 0);
		}

		internal CommandConverter(int x, int y, int width, int height)
		{
			PrintDevice(x, y, width, height);
		}

		internal override void PrintDevice(int x, int y, int width, int height)
		{
			hasAlphaChannel = true;
			managerInitialized = width;
			idPosition = height;
			// A zero width or height leaves an empty array.
			bitmap = new byte[width * height * 4];
			channelCount = 4;
			colorSpace = new PdfRgbColorSpace();
			type = PdfRenderingSurfaceType.ArgbByte;
			Bounds = new BoundingBox(x, y, x + managerInitialized, y + idPosition);
		}

		internal override PdfRenderingSurface OrderWindow()
		{
			// The new surface holds this same bitmap array, not a copy, so writes through either
			// are seen by both.
			CommandConverter pdfSolidColorBrushRenderingSurface = new CommandConverter(0, 0);
			pdfSolidColorBrushRenderingSurface.bitmap = bitmap;
			return pdfSolidColorBrushRenderingSurface;
		}

		internal override void AddAssembly()
		{
			int index = 0;
			// Moves byte 3 of every pixel to byte 0 and shifts bytes 0 to 2 up by one; the next
			// pass treats byte 0 as alpha.
			while (index < bitmap.Length)
			{
				byte temp = bitmap[index + 3];
				bitmap[index + 3] = bitmap[index + 2];
				bitmap[index + 2] = bitmap[index + 1];
				bitmap[index + 1] = bitmap[index];
				bitmap[index] = temp;
				index += 4;
			}
			if (OrderClient)
			{
				for (index = 0; index < bitmap.Length; index += 4)
				{
					byte alpha = bitmap[index];
					if (alpha < byte.MaxValue)
					{
						if (alpha == 0)
						{
							bitmap[index] = (bitmap[index + 1] = (bitmap[index + 2] = (bitmap[index + 3] = 255)));
							continue;
						}

						byte red = bitmap[index + 1];
						byte green = bitmap[index + 2];
						byte blue = bitmap[index + 3];
						// Blends over white: with alpha 128 and red 0, (128*0 + 128*255) >> 8
						// gives 127, and alpha is then set to 255. Fully transparent pixels become
						// white.
						int background = (256 - alpha) * 255;
						red = (byte)((alpha * red + background) >> 8);
						green = (byte)((alpha * green + background) >> 8);
						blue = (byte)((alpha * blue + background) >> 8);
						bitmap[index] = byte.MaxValue;
						bitmap[index + 1] = red;
						bitmap[index + 2] = green;
						bitmap[index + 3] = blue;
					}
				}
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
		{
			CommandConverter commandConverter = new CommandConverter(x, y, width, height);
			if (copyData)
			{
				for (int i = 0; i < height; i++)
				{
					// Source offsets are relative to Bounds: with Bounds at (10, 20), width 100,
					// x=15 and y=22, row 0 starts at (2*100 + 5)*4 = 820.
					Array.Copy(bitmap, ((y - Bounds.Y1 + i) * managerInitialized + (x - Bounds.X1)) * 4, commandConverter.bitmap, i * width * 4, width * 4);
				}
			}
			return commandConverter;
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public override void Clear(byte r, byte g, byte b, byte a)
		{
			for (int i = 0; i < bitmap.Length; i += 4)
			{
				// Bytes are stored in the given r, g, b, a order with no reordering.
				bitmap[i] = r;
				bitmap[i + 1] = g;
				bitmap[i + 2] = b;
				bitmap[i + 3] = a;
			}
		}

		internal override void IncreasePlugin(Stream stream)
		{
			int source = 0;
			byte[] buffer = new byte[4 * managerInitialized];
			for (int i = 0; i < idPosition; i++)
			{
				source = 4 * i * managerInitialized;
				for (int j = 0; j < managerInitialized; j++)
				{
					// Writes each pixel's bytes in the order 1, 2, 3, 0, reversing the rotation in
					// AddAssembly, one row at a time through a reused buffer.
					buffer[4 * j] = bitmap[source + 1];
					buffer[4 * j + 1] = bitmap[source + 2];
					buffer[4 * j + 2] = bitmap[source + 3];
					buffer[4 * j + 3] = bitmap[source];
					source += 4;
				}
				stream.Write(buffer, 0, buffer.Length);
			}
		}

		internal override bool PrintEditor(int width, int height)
		{
			// True when the current array can already hold width by height pixels.
			return width * height * 4 <= bitmap.Length;
		}

		internal override void BuildSolution(object data)
		{
			bitmap = (byte[])data;
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public override void ReadProcessedImageLine(int y, byte[] buffer, int offset, int count)
		{
			int lineLength = Bounds.Width * 4;
			System.Buffer.BlockCopy(Bitmap, y * lineLength, buffer, offset, lineLength);
			// Moves byte 0 of each copied pixel to the end, the same order IncreasePlugin writes.
			for (int i = offset; i < lineLength + offset; i += 4)
			{
				byte alpha = buffer[i];
				buffer[i] = buffer[i + 1];
				buffer[i + 1] = buffer[i + 2];
				buffer[i + 2] = buffer[i + 3];
				buffer[i + 3] = alpha;
			}
		}
	}
}
