/*
 * Gray strip rendering surface whose rows are separate byte arrays, with each pixel taking two
 * bytes: a gray value followed by an alpha value. Color operations reduce r, g and b to their
 * integer mean before writing the gray byte. Alpha operations touch only the second byte of each
 * pair. CreateCompatibleSurface builds a sub-surface and can copy a rectangle out of this one,
 * using the surface Bounds as the origin of the row arrays.
 */
using System;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Mono
{
	internal class BuilderLoader : PdfStripRenderingSurface<byte>
	{
		internal BuilderLoader(int width, int height) : this(0, 0, width, height)
        {
        }

		internal BuilderLoader() : this(0, 0, 0, 0)
		{
		}

		internal BuilderLoader(int x, int y, int width, int height) : this(null, x, y, width, height)
		{
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal BuilderLoader(byte[][] rows, int x, int y, int width, int height) : base(rows, x, y, width, height)
		{
			type = PdfRenderingSurfaceType.Gray8;
			pixelSize = 2;
		    if (rows == null)
		    {
		        ViewOutline(x, y, width, height);
		    }
			hasAlphaChannel = true;
			channelCount = 1;
		}

		internal override void ShowBuilder(int rowCount)
		{
			queryHandle = new DiskFactory[rowCount];
			for (var rowIndex = 0; rowIndex < rowCount; rowIndex++)
			{
				queryHandle[rowIndex] = new DiskFactory(this);
			}
		}

		internal override void ViewOutline(int x, int y, int width, int height)
		{
			base.ViewOutline(x, y, width, height);
		}

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override void Clear(byte r, byte g, byte b, byte a)
		{
			// Integer mean, e.g. r 255, g 0, b 0 gives 85; the alpha byte a is stored unchanged
			// beside it.
			var gray = (byte)((r + g + b) / 3);
			foreach (var stripRow in Bitmap)
			{
				var index = 0;
			    while (index < stripRow.Length)
			    {
			        stripRow[index] = gray;
			        stripRow[index + 1] = a;
			        index += pixelSize;
			    }
			}
		}

		/// <inheritdoc cref="IPdfRenderingSurface.SetColorForOpaquePixels" />
		public override void SetColorForOpaquePixels(int argb)
		{
			var r = (byte)((argb >> 16) & 255);
			var g = (byte)((argb >> 8) & 255);
			var bVal = (byte)(argb & 255);
			// Only the RGB part of argb is used and its top byte is ignored; pixels whose alpha
			// byte is non-zero get this gray, and transparent pixels are left alone.
			var graySource = (byte)((r + g + bVal) / 3);
		    for (var pixelIndex = 0; pixelIndex < Width * Height * 2; pixelIndex += 2)
		    {
		        foreach (var stripRow in Bitmap)
		        {
		            var stripIndex = 0;
		            while (stripIndex < stripRow.Length)
		            {
		                if (stripRow[stripIndex + 1] != 0)
		                {
		                    stripRow[stripIndex] = graySource;
		                }
		                stripIndex += pixelSize;
		            }
		        }
		    }
		}

		internal override void ConnectDrive()
		{
		}

		internal override bool ReduceReference(int width, int height)
		{
			var bitmap = Bitmap;
			// Checks the row count and the byte length of the first row only; e.g. width 100 needs
			// at least 200 bytes per row.
			return bitmap.Length >= height && bitmap[0].Length >= width * pixelSize;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
		{
		    var pdfGrayRenderingSurface = new BuilderLoader(x, y, width, height);
            if (!copyData)
		    {
		        return pdfGrayRenderingSurface;
		    }
		    var bitmap = Bitmap;
		    var stripRowD = pdfGrayRenderingSurface.Bitmap;
		    for (var stripIndex = 0; stripIndex < height; stripIndex++)
		    {
		        // Source row and byte offset are relative to Bounds: with Bounds starting at (10,
		        // 20), a request at x 15, y 25, width 4 copies 8 bytes from row 5 + stripIndex,
		        // starting at byte 10.
		        Array.Copy(bitmap[y - Bounds.Y1 + stripIndex], (x - Bounds.X1) * 2, stripRowD[stripIndex], 0, width * 2);
		    }
		    return pdfGrayRenderingSurface;
		}

		/// <inheritdoc cref="IPdfRenderingSurface.AdjustAlpha" />
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override void AdjustAlpha(byte alpha)
		{
			foreach (var t in Bitmap)
			{
				for (var pixelIndex = 0; pixelIndex < t.Length; pixelIndex += 2)
				{
					// Scales alpha by alpha/256 with a small rounding bias, e.g. stored 255 and
					// alpha 128 give (255 + 32640) >> 8 = 128.
					t[pixelIndex + 1] = (byte)((255 + (t[pixelIndex + 1] * alpha)) >> 8);
				}
			}
		}
	}
}
