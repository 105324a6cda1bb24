/*
 * Holds a rendered page as one flat byte array with four bytes per pixel, alpha first, and
 * converts between that layout and RGBA. DisposeMenu sizes the array and bounds. ConvertFromRgba
 * turns freshly written RGBA into alpha-first order and can flatten transparency onto white.
 * RegisterActivator and ReadProcessedImageLine hand pixels back out in RGBA order, and
 * CreateCompatibleSurface cuts a sub-rectangle into a new surface of the same kind.
 */
using System;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
using ComponentModel = System.ComponentModel;
using IO = System.IO;

namespace MivaFen.Render.Xamarin.Mac
{
	internal class ActivatorManager : PdfByteRenderingSurface
	{

		internal ActivatorManager(int width, int height)
			: this(0, 0, width, height)
		{
		}


		internal ActivatorManager()
		{
			DisposeMenu(0, 0, 0, 0);
		}


		internal ActivatorManager(int x, int y, int width, int height)
		{
			DisposeMenu(x, y, width, height);
		}


		internal override void DisposeMenu(int x, int y, int width, int height)
		{
			hasAlphaChannel = true;
			// Four bytes per pixel, so a 100 by 50 surface allocates 20000 bytes; zero width or
			// height gives an empty array.
			bitmap = new byte[width * height * 4];
			channelCount = 4;
			type = PdfRenderingSurfaceType.ArgbByte;
			// X1 and Y1 hold the origin, which CreateCompatibleSurface subtracts when it locates
			// source rows.
			Bounds = new BoundingBox(x, y, x + width, y + height);
		}


		internal override void UnregisterStub(int count)
		{
			currentSyncObject = new OptionsDesigner[count];

			for (int index = 0; index < count; index++)
			{
				currentSyncObject[index] = new OptionsDesigner(this);
			}
		}


		public override void ConvertFromRgba()
		{
			byte temp;

			// urlCount / 8 is 4, so each step moves one pixel; the pass rotates each pixel's bytes
			// right by one, turning R,G,B,A into A,R,G,B.
			for (int index = 0; index < bitmap.Length; index += EditorEventArgs.urlCount / 8)
			{
				temp = bitmap[index + 3];
				bitmap[index + 3] = bitmap[index + 2];
				bitmap[index + 2] = bitmap[index + 1];
				bitmap[index + 1] = bitmap[index];
				bitmap[index] = temp;
			}


			// With RemoveOutline set, partly transparent pixels are blended over white and made
			// opaque, and pixels with alpha 255 are left as they are.
			if (RemoveOutline)
			{
				byte red, green, alpha, blue;
				int background;

				for (int index = 0; index < bitmap.Length; index += EditorEventArgs.urlCount / 8)
				{
					alpha = bitmap[index];
					if (alpha < byte.MaxValue)
					{
						if (alpha == 0)
						{
							bitmap[index] = bitmap[index + 1] = bitmap[index + 2] = bitmap[index + 3] = byte.MaxValue;
						}
						else
						{
							red = bitmap[index + 1];
							green = bitmap[index + 2];
							blue = bitmap[index + 3];
							// The blend uses 8.8 fixed point: for alpha 128 and red 0, background
							// is 128 * 255 = 32640, and red becomes 32640 >> 8 = 127, mid grey
							// against white.
							background = (256 - alpha) * byte.MaxValue;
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
		}


		[ComponentModel.EditorBrowsableAttribute(ComponentModel.EditorBrowsableState.Never)]
		public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
		{
			ActivatorManager renderingSurface = new ActivatorManager(x, y, width, height);

			if (copyData)
			{
				for (int row = 0; row < height; row++)
				{
					// The source offset is the row and column relative to this surface's origin,
					// times 4 bytes. For x 10, y 5, a zero origin and Width 100, row 0 starts at
					// (5 * 100 + 10) * 4 = 2040. The requested rectangle has to lie inside these
					// bounds, or Array.Copy throws.
					Array.Copy(bitmap, ((y - Bounds.Y1 + row) * Width + (x - Bounds.X1)) * EditorEventArgs.urlCount / 8, renderingSurface.bitmap, row * width * EditorEventArgs.urlCount / 8, width * EditorEventArgs.urlCount / 8);
				}
			}

			return renderingSurface;
		}


		[ComponentModel.EditorBrowsableAttribute(ComponentModel.EditorBrowsableState.Never)]
		public override void Clear(byte r, byte g, byte b, byte a)
		{
			// Writes the four arguments in their given order into bytes 0 to 3 of every pixel.
			for (int index = 0; index < bitmap.Length; index += EditorEventArgs.urlCount / 8)
			{
				bitmap[index] = r;
				bitmap[index + 1] = g;
				bitmap[index + 2] = b;
				bitmap[index + 3] = a;
			}
		}


		internal override void RegisterActivator(IO.Stream stream)
		{
			int index = 0;
			// One scanline buffer is reused for every row, so each row costs a single Write call.
			byte[] line = new byte[(EditorEventArgs.urlCount / 8) * Width];

			for (int row = 0; row < Height; row++)
			{
				index = (EditorEventArgs.urlCount / 8) * row * Width;

				for (int column = 0; column < Width; column++)
				{
					// Reorders alpha-first storage back to R,G,B,A on output; the stored bitmap
					// itself is unchanged.
					line[(EditorEventArgs.urlCount / 8) * column] = bitmap[index + 1];
					line[(EditorEventArgs.urlCount / 8) * column + 1] = bitmap[index + 2];
					line[(EditorEventArgs.urlCount / 8) * column + 2] = bitmap[index + 3];
					line[(EditorEventArgs.urlCount / 8) * column + (EditorEventArgs.urlCount / 8) - 1] = bitmap[index];
					index += (EditorEventArgs.urlCount / 8);
				}

				stream.Write(line, 0, line.Length);
			}
		}


		internal override bool ResolveImage(int width, int height)
		{
			// True when a width by height image at four bytes per pixel fits in the current array;
			// a larger array also passes.
			return ((width * height) * (EditorEventArgs.urlCount / 8)) <= bitmap.Length;
		}


		internal override void UpdateCommand(object data)
		{
			// Replaces the pixel array with the given object, which has to be a byte array or the
			// cast throws; its length is not checked against Bounds.
			bitmap = (byte[])data;
		}


		[ComponentModel.EditorBrowsableAttribute(ComponentModel.EditorBrowsableState.Never)]
		public override void ReadProcessedImageLine(int y, byte[] buffer, int offset, int count)
		{

			int scanlineSize = Bounds.Width * (EditorEventArgs.urlCount / 8);

			// Copies exactly one full scanline of Bounds.Width * 4 bytes, so buffer needs that
			// much room past offset.
			Buffer.BlockCopy(Bitmap, y * scanlineSize, buffer, offset, scanlineSize);

			byte temp;

			// Rotates each copied pixel left by one, turning A,R,G,B into R,G,B,A in the caller's
			// buffer only.
			for (int index = offset; index < scanlineSize + offset; index += EditorEventArgs.urlCount / 8)
			{
				temp = buffer[index];
				buffer[index] = buffer[index + 1];
				buffer[index + 1] = buffer[index + 2];
				buffer[index + 2] = buffer[index + EditorEventArgs.urlCount / 8 - 1];
				buffer[index + EditorEventArgs.urlCount / 8 - 1] = temp;
			}
		}
	}
}
