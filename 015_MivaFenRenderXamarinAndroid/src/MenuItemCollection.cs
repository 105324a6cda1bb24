/*
 * A rendering surface of byte rows with two bytes per pixel, gray then alpha, typed Gray8.
 * Incoming color is reduced to gray by averaging red, green and blue, and each row keeps gray at
 * even offsets and alpha at the odd offset after it.
 */
using System;
using MivaFen.Rendering;
using MivaFen.Rendering.RenderingSurfaces;
using System.ComponentModel;

namespace MivaFen.Render.Xamarin.Android
{
	internal class MenuItemCollection : PdfStripRenderingSurface<byte>
	{
		internal MenuItemCollection (int width, int height):
		this(0, 0, width, height)
		{
		}

		internal MenuItemCollection ():
		this(0, 0, 0, 0)
		{
		}

		internal MenuItemCollection (int xOrigin, int yOrigin, int width, int height)
		: this ((byte[][])null, xOrigin, yOrigin, width, height)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal MenuItemCollection (byte[][] bytesPerLine, int xOrigin, int yOrigin, int width, int height) 
			: base (bytesPerLine, xOrigin, yOrigin, width, height)
		{
			type = PdfRenderingSurfaceType.Gray8;
			pixelSize = 2;

			// When rows are supplied, ListPartition is skipped and no rows are allocated here.
			if (bytesPerLine == null) {
				ListPartition (xOrigin, yOrigin, width, height);
			}
			hasAlphaChannel = true;
			channelCount = 1;
		}

		internal override void CloneDeployment (int count)
		{
			lockCount = new CommandManager[count];

			for (int i = 0; i < count; ++i) {
				lockCount [i] = new CommandManager (this);
			}
		}

		internal override void ListPartition (int xOrigin, int yOrigin, int width, int height)
		{
			base.ListPartition (xOrigin, yOrigin, width, height);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void Clear (byte r, byte g, byte b, byte a)
		{
			// Integer average: red 255, green 0 and blue 0 give gray 85, which is written with a
			// into every gray/alpha pair.
			byte gray = (byte)((r + g + b) / 3);
			foreach (byte[] row in this.Bitmap) {
				int i = 0;

				while (i < row.Length) {
					row [i] = gray;
					row [i + 1] = a;

					i += pixelSize;
				}
			}
		}

		/// <summary>
		/// The alpha in argb is ignored. Only pixels whose stored alpha is nonzero receive the
		/// averaged gray, and transparent pixels keep their value.
		/// </summary>
		public override void SetColorForOpaquePixels (int argb)
		{
			int r = (byte)((argb >> 16) & 0xff);
			int g = (byte)((argb >> 8) & 0xff);
			int b = (byte)(argb & 0xff);

			int gray = (byte)((r + g + b) / 3);

			for (int i = 0; i < this.idLength * this.nameCollection * 2; i += 2) {
				foreach (byte[] row in this.Bitmap) {
					int j = 0;

					while (j < row.Length) {
						if (row [j + 1] != 0)
							row [j] = (byte)gray;

						j += pixelSize;
					}
				}
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override PdfRenderingSurface CreateCompatibleSurface (int x, int y, int width, int height, bool copyData)
		{
			MenuItemCollection newSurface = new MenuItemCollection (x, y, width, height);

			if (copyData) {
				byte[][] bufferRows = this.Bitmap;
				byte[][] newSurfaceRows = newSurface.Bitmap;

				for (int i = 0; i < height; ++i) {
					// Source offsets are taken relative to this surface's origin and doubled for
					// two bytes per pixel, so x=10 with Bounds.X1=4 starts at byte 12.
					Array.Copy (bufferRows [(y - this.Bounds.Y1) + i], (x - this.Bounds.X1) * 2, newSurfaceRows [i], 0, width * 2);
				}
			}

			return newSurface;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void AdjustAlpha (byte alpha)
		{
			foreach (byte[] row in this.Bitmap) {
				for (int i = 0; i < row.Length; i += 2) {
					// Scales the stored alpha by alpha/256 with a +255 bias: 255 and 128 give 128,
					// and a stored 0 stays 0.
					row [i + 1] = (byte)(((255 + (row [i + 1] * alpha)) >> 8));
				}
			}
		}

		internal override void SaveBookmark ()
		{
			return;
		}

		/// <summary>
		/// The surface fits when it has at least height rows and its first row holds width pixels
		/// of two bytes each.
		/// </summary>
		internal override bool OrderProcess (int width, int height)
		{
			byte[][] rows = this.Bitmap;

			if (rows.Length < height)
				return false;

			if (rows [0].Length < width * this.pixelSize)
				return false;

			return true;
		}
	}
}
