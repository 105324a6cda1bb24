/*
 * Holds an image as a grey byte followed by an alpha byte per pixel, in a flat row-major array.
 * Colours given as red, green and blue are reduced to grey by a plain average.
 * CreateCompatibleSurface copies a sub-rectangle into a new surface, and AttachBuilder writes the
 * buffer as it is.
 */
using System;
using MivaFen.Rendering.Core;
using System.IO;
using System.ComponentModel;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Win
{
	internal class NetworkList : PdfByteRenderingSurface
	{
		/// <summary>
		/// Only this constructor sets hasAlphaChannel; the other constructors and DisconnectImage
		/// leave it unchanged.
		/// </summary>
		internal NetworkList(int width, int height) : this(0, 0, width, height) { hasAlphaChannel = true; }

		internal NetworkList()
		{
			DisconnectImage(0, 0, 0, 0);
		}

		internal NetworkList(int x, int y, int width, int height)
		{
			DisconnectImage(x, y, width, height);
		}


		internal override void DisconnectImage(int x, int y, int width, int height)
		{
			bitmap = new byte[(width * height) * 2];
			channelCount = 2;
			type = PdfRenderingSurfaceType.Gray8;
			Bounds = new BoundingBox(x, y, x + width, y + height);
		}

		internal override void RegisterDialog(int count)
		{
			lineAvailable = new NodeContext[count];
			for (int i = 0; i < count; i++)
			{
				lineAvailable[i] = new NodeContext(this);
			}
		}

		public override void SetColorForOpaquePixels(int argb)
		{
			byte red;
			byte green;
			byte blue;
			byte gray;
			red = (byte)((argb >> 16) & byte.MaxValue);
			green = (byte)((argb >> 8) & byte.MaxValue);
			blue = (byte)((argb >> 0) & byte.MaxValue);
			// Plain average: red 255, green 0, blue 0 gives 85.
			gray = (byte)((int)(red + green + blue) / 3);
			for (int i = 0; i < (Width * Height) * 2; i += 2)
			{
				// Any pixel whose alpha is not zero is recoloured, not only fully opaque ones.
				if (bitmap[i + 1] != 0)
				{
					bitmap[i] = gray;
				}
			}
		}

		internal override void ExitNode()
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
		{
			NetworkList surface = new NetworkList(x, y, width, height);
			if (copyData == true)
			{
				//copy rows
				for (int row = 0; row < height; row++)
				{
					// Offsets are two bytes per pixel, measured from Bounds.X1 and Bounds.Y1.
					Array.Copy(bitmap, (((y - Bounds.Y1 + row) * Width) + (x - Bounds.X1)) * 2, surface.bitmap, row * width * 2, width * 2);
				}
			}
			return surface;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void Clear(byte r, byte g, byte b, byte a)
		{
			byte gray = (byte)((int)(r + g + b) / 3);
			for (int i = 0; i < bitmap.Length; i += 2)
			{
				bitmap[i] = gray;
				bitmap[i + 1] = a;
			}
		}

		internal override void AttachBuilder(Stream stream)
		{
			// Writes Width*Height*2 bytes, the whole interleaved buffer of grey and alpha pairs.
			stream.Write(bitmap, 0, Width * Height * 2);
		}

		internal override bool IncreaseTemplate(int width, int height)
		{
			// Compares bytes, at two per pixel.
			return width * height * 2 <= bitmap.Length;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void AdjustAlpha(byte alpha)
		{
			for (int i = 0; i < bitmap.Length; i += 2)
			{
				// Scales each alpha as (255 + a*alpha) >> 8; 255 with alpha 128 gives (255 +
				// 32640) >> 8 = 128, and 255 with 255 stays 255.
				bitmap[i + 1] = (byte)((255 + bitmap[i + 1] * alpha) >> 8);
			}
		}
	}
}
