/*
 * A Gray8 strip surface whose rows are byte arrays of gray and alpha pairs, two bytes per pixel.
 * The other constructors chain to the five-argument one, which calls RebuildCondition to allocate
 * rows when none are given. Clear and SetColorForOpaquePixels turn RGB into gray with a plain
 * average. AdjustAlpha scales every alpha byte. CreateCompatibleSurface copies a sub-rectangle,
 * and SearchPane checks whether a size fits.
 */
using System;
using System.ComponentModel;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Android
{
	internal class TeltanexHelper : PdfStripRenderingSurface<byte>
	{
		internal TeltanexHelper (int width, int height)
			: this(0, 0, width, height)
		{
		}

		internal TeltanexHelper ()
			: this(0, 0, 0, 0)
		{
		}

		internal TeltanexHelper (int x, int y, int width, int height)
			: this(null, x, y, width, height)
		{
		}
			
		[EditorBrowsable (EditorBrowsableState.Never)]
		internal TeltanexHelper (byte[][] bitmap, int x, int y, int width, int height)
			: base(bitmap, x, y, width, height)
		{
			type = PdfRenderingSurfaceType.Gray8;

			// Two bytes per pixel: gray at even indexes, alpha at the odd index after it.
			pixelSize = 2;

			if (bitmap == null) {
				RebuildCondition (x, y, width, height);
			}

			hasAlphaChannel = true;
			channelCount = 1;
		}

		internal override void CopyConnection (int height)
		{
			// Builds one DialogCollection per row, replacing any earlier array.
			nodeDisposed = new DialogCollection[height];

			for (int i = 0; i < height; i++) {
				nodeDisposed [i] = new DialogCollection (this);
			}
		}

		internal override void RebuildCondition (int x, int y, int width, int height)
		{
			base.RebuildCondition (x, y, width, height);
		}

		[EditorBrowsable (EditorBrowsableState.Never)]
		public override void Clear (byte r, byte g, byte b, byte a)
		{
			// Plain average, so pure red (255, 0, 0) becomes gray 85.
			byte col = (byte)((r + g + b) / 3);
			byte alpha = a;

			foreach (byte[] row in Bitmap) {
				for (int i = 0; i < row.Length; i += pixelSize) {
					row [i] = col;
					row [i + 1] = alpha;
				}
			}
		}

		public override void SetColorForOpaquePixels (int argb)
		{
			byte r = (byte)((argb >> 16) & 0xFF);
			byte g = (byte)((argb >> 8) & 0xFF);
			byte b = (byte)(argb & 0xFF);

			byte gray = (byte)((r + g + b) / 3);

			foreach (byte[] row in Bitmap) {
				for (int i = 0; i < row.Length; i += pixelSize) {
					// Only pixels with nonzero alpha get the new gray; their alpha stays as it
					// was.
					if (row [i + 1] != 0) {
						row [i] = gray;
					}
				}
			}
		}

		internal override void ProcessWindow ()
		{
		}

		internal override bool SearchPane (int width, int height)
		{
			byte[][] preCompResultWhere = Bitmap;

			// Fits only if there are at least height rows and the first row holds width * 2 bytes.
			return (preCompResultWhere.Length < height) ? false : ((preCompResultWhere [0].Length < width * pixelSize) ? false : true);
		}

		[EditorBrowsable (EditorBrowsableState.Never)]
		public override PdfRenderingSurface CreateCompatibleSurface (int x, int y, int width, int height, bool copyData)
		{
			TeltanexHelper pci = new TeltanexHelper (x, y, width, height);

			if (copyData) {
				byte[][] bits = Bitmap;
				byte[][] pcbits = pci.Bitmap;

				for (int i = 0; i < height; i++) {
					// The column offset is doubled because each pixel takes two bytes.
					Array.Copy (bits [y - Bounds.Y1 + i], ((x - Bounds.X1) * 2), pcbits [i], 0, width * 2);
				}
			}

			return pci;
		}

		[EditorBrowsable (EditorBrowsableState.Never)]
		public override void AdjustAlpha (byte alpha)
		{
			foreach (byte[] row in Bitmap) {
				for (int i = 0; i < row.Length; i += 2) {
					// New alpha is (255 + old * alpha) >> 8; old 200 and alpha 128 give (255 +
					// 25600) >> 8 = 100.
					row [i + 1] = (byte)((255 + (row [i + 1] * alpha)) >> 8);
				}
			}
		}
	}
}
