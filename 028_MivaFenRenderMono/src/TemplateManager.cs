/*
 * Gray surface stored as one byte array per row, with each pixel a gray byte followed by an alpha
 * byte (pixelSize 2). Colours are reduced to gray by averaging red, green and blue. Every
 * constructor chains down to the five-argument one.
 */
using System;
using System.ComponentModel;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Mono
{
	internal class TemplateManager : PdfStripRenderingSurface<byte>
	{
		internal TemplateManager(int parentOptions, int valuesPosition)
			: this(0, 0, parentOptions, valuesPosition)
		{
		}

		internal TemplateManager()
			: this(0, 0, 0, 0)
		{

		}

		internal TemplateManager(int parentOptions, int valuesPosition, int addressCollection, int fontMap)
			: this(null, parentOptions, valuesPosition, addressCollection, fontMap)
		{

		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal TemplateManager(byte[][] parentOptions, int valuesPosition, int addressCollection, int fontMap, int reasonCache)
			: base(parentOptions, valuesPosition, addressCollection, fontMap, reasonCache)
		{
			this.type = PdfRenderingSurfaceType.Gray8;
			this.pixelSize = 2;

			// Row arrays are allocated through the base CheckMenu only when none are passed in.
			if (parentOptions == null) CheckMenu(valuesPosition, addressCollection, fontMap, reasonCache);

			this.hasAlphaChannel = true;
			this.channelCount = 1;
		}

		internal override void ShowEmulator(int parentOptions)
		{
			this.timer = new SelectionDesigner[parentOptions];

			for (int a = 0; a < parentOptions; a++)
			{
				timer[a] = new SelectionDesigner(this);
			}
		}

		internal override void CheckMenu(int parentOptions, int valuesPosition, int addressCollection, int fontMap)
		{
			base.CheckMenu(parentOptions, valuesPosition, addressCollection, fontMap);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void Clear(byte r, byte g, byte b, byte a)
		{
			// Plain average of the three channels; alpha goes into every second byte of each row.
			byte gray = (byte)((r + g + b) / 3);

			foreach (var row in this.Bitmap)
			{
				for (int i = 0; i < row.Length; i += pixelSize)
				{
					row[i] = gray;
					row[i + 1] = a;
				}
			}
		}

		public override void SetColorForOpaquePixels(int argb)
		{
			byte r = (byte)((argb >> 16) & 0xFF);
			byte g = (byte)((argb >> 8) & 0xFF);
			byte b = (byte)(argb & 0xFF);

			byte gray = (byte)((r + g + b) / 3);

			for (int i = 0; i < Width * Height * 2; i += 2)
			{
				foreach (var row in this.Bitmap)
				{
					for (int j = 0; j < row.Length; j += pixelSize)
					{
						// Pixels whose alpha byte is zero keep their gray value.
						if (row[j + 1] != 0)
						{
							row[j] = gray;
						}

					}

				}
			}
		}

		internal override void DeployToolbox()
		{

		}

		internal override bool OrderContext(int parentOptions, int valuesPosition)
		{
			byte[][] bitmap = this.Bitmap;

			// Checks that there are at least height rows and that the first row holds width
			// pixels; the other rows are not measured.
			if (bitmap.Length < valuesPosition) return false;
			if (bitmap[0].Length < parentOptions * pixelSize) return false;

			return true;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
		{
			TemplateManager srf = new TemplateManager(x, y, width, height);

			if (copyData)
			{
				byte[][] sourceSurfaceBitmap = this.Bitmap;
				byte[][] destinationSurfaceBitmap = srf.Bitmap;

				for (int row = 0; row < height; row++)
				{
					// Copies width*2 bytes from source row y - Y1 + row, starting (x - X1)*2 bytes
					// in. With Y1=0, X1=4, y=3 and x=10, row 0 reads source row 3 from byte 12.
					Array.Copy(sourceSurfaceBitmap[y - Bounds.Y1 + row], ((x - Bounds.X1) * 2), destinationSurfaceBitmap[row], 0, width * 2);
				}
			}

			return srf;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void AdjustAlpha(byte alpha)
		{
			foreach (var row in Bitmap)
			{
				for (int i = 0; i < row.Length; i += pixelSize)
				{
					// Biased scaling of alpha by the factor over 256: alpha 200 with factor 128
					// becomes 100.
					row[i + 1] = (byte)((255 + row[i + 1] * alpha) >> 8);
				}
			}
		}
	}
}
