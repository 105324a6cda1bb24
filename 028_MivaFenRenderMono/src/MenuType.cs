/*
 * Two-byte-per-pixel gray surface that stores a gray byte and then an alpha byte in one array of
 * width*height*2 bytes. Incoming colours are reduced to gray as the plain average of red, green
 * and blue. HideClient writes the array out unchanged.
 */
using System;
using System.ComponentModel;
using System.IO;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Mono
{
	internal class MenuType : PdfByteRenderingSurface
	{
		internal MenuType(int parentOptions, int valuesPosition)
			: this(0, 0, parentOptions, valuesPosition)
		{
			// Set after the chained constructor so that surfaces built from a size alone report an
			// alpha channel.
			this.hasAlphaChannel = true; //FORCE
		}

		internal MenuType()
			: base()
		{
			CheckMenu(0, 0, 0, 0);
		}

		internal MenuType(int parentOptions, int valuesPosition, int addressCollection, int fontMap)
		{
			CheckMenu(parentOptions, valuesPosition, addressCollection, fontMap);
		}

		internal override void CheckMenu(int parentOptions, int valuesPosition, int addressCollection, int fontMap)
		{
			this.bitmap = new byte[addressCollection * fontMap * 2];
			this.channelCount = 2;
			this.type = PdfRenderingSurfaceType.Gray8;

			this.Bounds = new BoundingBox(parentOptions, valuesPosition, parentOptions + addressCollection, valuesPosition + fontMap);
		}

		internal override void ShowEmulator(int parentOptions)
		{
			this.timer = new EditorTree[parentOptions];

			for (int a = 0; a < parentOptions; a++)
			{
				timer[a] = new EditorTree(this);
			}
		}

		public override void SetColorForOpaquePixels(int argb)
		{
			byte r = (byte)((argb >> 16) & 0xFF);
			byte g = (byte)((argb >> 8) & 0xFF);
			byte b = (byte)(argb & 0xFF);

			// Plain average of the three channels: 30, 60 and 90 give 60.
			byte gray = (byte)((r + g + b) / 3);

			for (int i = 0; i < Width * Height * 2; i += 2)
			{
				// Only pixels with nonzero alpha take the new gray; alpha itself is left as is.
				if (bitmap[i + 1] != 0)
				{
					this.bitmap[i] = gray;
				}
			}
		}

		internal override void DeployToolbox()
		{

		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
		{
			MenuType srf = new MenuType(x, y, width, height);

			if (copyData)
			{
				for (int row = 0; row < height; row++)
				{
					// Offsets count pixels of the source width, doubled for the two bytes per
					// pixel.
					Array.Copy(bitmap, ((y - Bounds.Y1 + row) * Width + (x - Bounds.X1)) * 2, srf.bitmap, row * width * 2, width * 2);
				}
			}

			return srf;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void Clear(byte r, byte g, byte b, byte a)
		{
			byte gray = (byte)((r + g + b) / 3);

			for (int i = 0; i < this.bitmap.Length; i += 2)
			{
				this.bitmap[i] = gray;
				this.bitmap[i + 1] = a;
			}
		}

		internal override void HideClient(Stream parentOptions)
		{
			//writing data
			parentOptions.Write(this.bitmap, 0, Width * Height * 2);
		}

		internal override bool OrderContext(int parentOptions, int valuesPosition)
		{
			// True when a width by height region at two bytes per pixel fits in the array.
			return parentOptions * valuesPosition * 2 <= bitmap.Length;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void AdjustAlpha(byte alpha)
		{
			for (int i = 0; i < bitmap.Length; i += 2)
			{
				//http://www.w3.org/TR/2002/WD-SVG11-20020108/masking.html
				bitmap[i + 1] = (byte)((255 + bitmap[i + 1] * alpha) >>8);
			}
		}
	}
}
