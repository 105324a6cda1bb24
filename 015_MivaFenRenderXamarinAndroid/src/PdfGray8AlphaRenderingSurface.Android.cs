using System;
using System.ComponentModel;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Android
{
	/// <summary>
	/// Specifies a rendering surface for the Gray 8 Alpha Pixel format.
	/// </summary>
	internal class PdfGray8AlphaRenderingSurface : PdfByteRenderingSurface
	{
		internal PdfGray8AlphaRenderingSurface(int width, int height)
			: this(0, 0, width, height)
		{
			hasAlphaChannel = true;
		}

		internal PdfGray8AlphaRenderingSurface()
		{
			this.OpenReference(0, 0, 0, 0);
		}

		internal PdfGray8AlphaRenderingSurface(int x, int y, int width, int height)
		{
			this.OpenReference(x, y, width, height);
		}

		/// <summary>
		/// Two bytes per pixel, gray first and opacity second, so pixel n sits at offsets 2n and
		/// 2n+1.
		/// </summary>
		internal override void OpenReference(int x, int y, int width, int height)
		{
			this.bitmap = new byte[width * height * 2];
			this.channelCount = 2;
			this.type = PdfRenderingSurfaceType.Gray8;
			this.Bounds = new BoundingBox(x, y, x + width, y + height);
		}

		internal override void ExtractMethod(int count)
		{
			this.activeCancel = new NetworkContext[count];
			for(int i = 0; i < count; i++)
			{
				this.activeCancel[i] = new NetworkContext(this);
			}
		}

		/// <summary>
		/// Sets the color of the all opaque pixels in rendering surface.
		/// </summary>
		/// <param name="argb">
		/// The color value.
		/// </param>
		public override void SetColorForOpaquePixels(int argb)
		{
			// Only the color bytes of the argb value are used; its alpha byte is ignored.
			byte red = (byte)((argb >> 16) & 0xFF);
			byte green = (byte)((argb >> 08) & 0xFF);
			byte blue = (byte)((argb >> 00) & 0xFF);

			byte gray = (byte)((red + green + blue) / 3);

			for (int i = 0; i < (this.Width * this.Height) * 2; i += 2)
			{
				// Only pixels with non-zero opacity are recolored, and their opacity byte is kept.
				if (this.bitmap[i + 1] != 0)
				{
					this.bitmap[i] = (byte)gray;
				}
			}
			return;
		}

		internal override void AttachDatabase()
		{
			return;
		}

		/// <summary>
		/// Creates a compatible rendering surface with specified width, height, and optionally coping the data from the original surface. 
		/// </summary>
		/// <param name="x">
		/// The horizontal location of the rendering surface.
		/// </param>
		/// <param name="y">
		/// The vertical location of the rendering surface.
		/// </param>
		/// <param name="width">
		/// The width of the rendering surface.
		/// </param>
		/// <param name="height">
		/// The height of the rendering surface.
		/// </param>
		/// <param name="copyData">
		/// Specifies whether to copy image data from original surface.
		/// </param>
		/// <returns>
		/// The created rendering surface.
		/// </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
		{
			PdfGray8AlphaRenderingSurface compatibleSurface = new PdfGray8AlphaRenderingSurface(x, y, width, height);
			if (copyData == true)
			{
				for (int i = 0; i < height; i++)
				{
					// Offsets are in pixels times two, so the gray and opacity of each pixel are
					// copied together. The requested area must lie inside Bounds.
					Array.Copy(
						this.bitmap,
						((y - this.Bounds.Y1 + i) * this.Width + (x - this.Bounds.X1)) * 2,
						compatibleSurface.bitmap,
						i * width * 2,
						width * 2);
				}
			}
			return compatibleSurface;
		}

		/// <summary>
		/// Clears the whole rendering surface and fills it with the specified color.
		/// </summary>
		/// <param name="red">
		/// The red component value.
		/// </param>
		/// <param name="green">
		/// The green component value.
		/// </param>
		/// <param name="blue">
		/// The blue component value.
		/// </param>
		/// <param name="opacity">
		/// The opacity chanel value.
		/// </param>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public override void Clear(byte red, byte green, byte blue, byte opacity)
		{
			// Gray is the integer average of the three components, and the opacity byte is written
			// as given.
			byte gray = (byte)((red + green + blue) / 3);
			for(int i = 0; i < bitmap.Length; i += 2)
			{
				bitmap[i] = gray;
				bitmap[i + 1] = opacity;
			}
			return;
		}

		internal override void SortContext(System.IO.Stream stream)
		{
			stream.Write(bitmap, 0, Width * Height * 2);
			return;
		}

		internal override bool SearchView(int width, int height)
		{
			// Two bytes are needed per pixel.
			return (width * height * 2 <= bitmap.Length);
		}

		/// <summary>
		/// Adjusts the alpha channel of the pixels.
		/// </summary>
		/// <param name="alpha">
		/// The alpha value.
		/// </param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void AdjustAlpha(byte alpha)
		{
			for(int i = 0; i < bitmap.Length; i += 2)
			{
				// Only the opacity byte is scaled, using (255 + a*alpha) >> 8. With alpha = 128,
				// an opacity of 255 becomes 128.
				this.bitmap[i + 1] = (byte)(255 + bitmap[i + 1] * alpha >> 8);
			}
		}
	}
}
