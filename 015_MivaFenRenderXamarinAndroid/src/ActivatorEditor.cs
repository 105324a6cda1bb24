/*
 * Holds a grey-plus-alpha raster as one byte array per row, two bytes per pixel, with grey at the
 * even index and alpha at the odd one. Colour arguments are reduced to grey by averaging red,
 * green and blue. Every pixel operation walks the rows of Bitmap two bytes at a time, and
 * sub-surfaces are copied out of the rows at offsets relative to Bounds.
 */
using System;
using System.ComponentModel;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Android
{
	internal class ActivatorEditor : PdfStripRenderingSurface<byte>
	{
		internal ActivatorEditor(int width, int height) : this(0, 0, width, height)
		{ }

		internal ActivatorEditor() : this(0, 0, 0, 0)
		{ }

		internal ActivatorEditor(int x, int y, int width, int height) : this(null, x, y, width, height)
		{ }
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal ActivatorEditor(byte[][] rows, int x, int y, int width, int height) : base(rows, x, y, width, height)
		{
			type = PdfRenderingSurfaceType.Gray8;
			pixelSize = 2;
			// With null rows, storage is set up by OpenContext, which here only forwards to the
			// base.
			if (rows == null) {
				OpenContext(x, y, width, height);
			}
			hasAlphaChannel = true;
			channelCount = 1;
		}
		internal override void SaveReference(int count)
		{
			generatorPosition = new DeviceSite[count];
			for (int a = 0; a < count; a++) {
				generatorPosition[a] = new DeviceSite(this);
			}
		}
		internal override void OpenContext(int x, int y, int width, int height)
		{
			base.OpenContext(x, y, width, height);
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void Clear(byte r, byte g, byte b, byte a)
		{
			// Grey is the truncated mean, so (255, 0, 0) gives 85.
			byte t = (byte)((r + g + b) / 3);
			foreach (byte[] u in Bitmap) {
				for (int c = 0; c < u.Length; c += pixelSize) {
					u[c] = t;
					u[c + 1] = a;
				}
			}
		}
		public override void SetColorForOpaquePixels(int argb)
		{
			byte r = (byte)((argb >> 16) & 255);
			byte g = (byte)((argb >> 8) & 255);
			byte b = (byte)(argb & 255);
			byte t = (byte)((r + g + b) / 3);
			for (int c = 0; c < Width * Height * 2; c += 2) {
				foreach (byte[] u in Bitmap) {
					for (int y = 0; y < u.Length; y += pixelSize) {
						if (u[y + 1] != 0) {
							u[y] = t;
						}
					}
				}
			}
		}
		internal override void UnregisterMethod()
		{ }
		internal override bool IncreaseGroup(int width, int height)
		{
			byte[][] u;
			u = Bitmap;
			// Capacity test: at least height rows, and a first row of at least width * 2 bytes.
			return u.Length >= height && u[0].Length >= width * pixelSize;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
		{
			ActivatorEditor t = new ActivatorEditor(x, y, width, height);
			if (copyData) {
				byte[][] u1 = Bitmap;
				byte[][] u2 = t.Bitmap;
				for (int z = 0; z < height; z++) {
					// Offsets are relative to Bounds: with Bounds.X1 = 10 and x = 14, the copy
					// starts at byte 8 of the source row and takes width * 2 bytes.
					Array.Copy(u1[y - Bounds.Y1 + z], (x - Bounds.X1) * 2, u2[z], 0, width * 2);
				}
			}
			return t;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void AdjustAlpha(byte alpha)
		{
			foreach (byte[] u in Bitmap) {
				for (int y = 0; y < u.Length; y += 2) {
					// Scales alpha by alpha/256 with a +255 bias: value 255 and alpha 128 give
					// (255 + 32640) >> 8 = 128.
					u[y + 1] = (byte)((255 + (u[y + 1] * alpha)) >> 8);
				}
			}
		}
	}
}
