using System;
using System.ComponentModel;
using System.IO;

using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Uwp
{
	/// <summary>
	/// Gray surface with two bytes per pixel: gray value first, alpha second.
	/// </summary>
	internal class FunctionCollection : PdfByteRenderingSurface
	{
		/// <summary>
		/// Initializes a new instance of the FunctionCollection class.
		/// </summary>
		internal FunctionCollection(int width, int height) : this(0, 0, width, height)
		{
			hasAlphaChannel = true;
		}

		/// <summary>
		/// Initializes a new instance of the FunctionCollection class.
		/// </summary>
		internal FunctionCollection()
		{
			SelectAddin(0, 0, 0, 0);
		}

		/// <summary>
		/// Initializes a new instance of the FunctionCollection class.
		/// </summary>
		internal FunctionCollection(int x, int y, int width, int height)
		{
			SelectAddin(x, y, width, height);
		}


		/// <summary>
		/// Initialize the pixel buffer and bounds.
		/// </summary>
		internal override void SelectAddin(int x, int y, int width, int height)
		{
			bitmap = new byte[width * height * 2];

			channelCount = 2;

			type = PdfRenderingSurfaceType.Gray8;

			Bounds = new BoundingBox(x, y, x + width, y + height);
		}


		/// <summary>
		/// Create one resolver for each render thread.
		/// </summary>
		internal override void UnregisterActivity(int renderThreads)
		{
			activeGenerator = new ConnectionScope[renderThreads];

			for (int i = 0; i < renderThreads; i++)
			{
				activeGenerator[i] = new ConnectionScope(this);
			}
		}

		/// <summary>
		/// Set color for all opaque pixels.
		/// </summary>
		public override void SetColorForOpaquePixels(int argb)
		{
			// The top byte of argb is ignored; only the RGB part sets the gray.
			var r = (byte)(argb >> 16 & 255);
			var g = (byte)(argb >> 8 & 255);
			var b = (byte)(argb & 255);

			// Plain average with no luminance weights. For white, (255+255+255)/3 = 255.
			byte gray = (byte)((r + g + b) / 3);

			for (int i = 0; i < Width * Height * 2; i += 2)
			{
				// Only pixels with nonzero alpha get the new gray; fully transparent ones are left
				// unchanged.
				if (bitmap[i + 1] != 0)
				{
					bitmap[i] = gray;
				}
			}
		}

		internal override void ExitOutline()
		{
		}

		/// <summary>
		/// Create compatible rendering surface with the same type, but with different size and not filled with data.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
		{
			FunctionCollection surface = new FunctionCollection(x, y, width, height);

			if (copyData)
			{
				for (int i = 0; i < height; i++)
				{
					// Same bounds-relative offset as the color surface, with two bytes per pixel.
					Array.Copy(bitmap, ((y - Bounds.Y1 + i) * Width + (x - Bounds.X1)) * 2, surface.bitmap, i * width * 2, width * 2);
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
			// Averages the color the same way SetColorForOpaquePixels does, so both produce the
			// same gray.
			byte gray = (byte)((r + g + b) / 3);

			int length = bitmap.Length;

			for (int i = 0; i < length; i += 2)
			{
				bitmap[i] = gray;
				bitmap[i + 1] = a;
			}
		}

		/// <summary>
		/// Save bitmap data to stream.
		/// </summary>
		internal override void ToggleCondition(Stream writeStream)
		{
			// Writes Width * Height * 2 bytes, the gray and alpha pair of every pixel.
			writeStream.Write(bitmap, 0, Width * Height * 2);
		}

		/// <summary>
		/// Check whether the buffer can hold the specified size.
		/// </summary>
		internal override bool ClearOutline(int x, int y)
		{
			return x * y * 2 <= bitmap.Length;
		}

		/// <summary>
		/// Adjust alpha value for all color components. Pixel must be already adjusted by image mask.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void AdjustAlpha(byte alpha)
		{
			int length = bitmap.Length;

			for (int i = 0; i < length; i += 2)
			{
				// Scales alpha by alpha/256 and rounds up. For 255 and 255, (255 + 65025) >> 8 =
				// 255; for 0, it stays 0.
				bitmap[i + 1] = (byte)((255 + bitmap[i + 1] * alpha) >> 8);
			}
		}
	}
}
