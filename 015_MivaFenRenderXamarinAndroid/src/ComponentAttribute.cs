/*
 * Holds a grey-plus-alpha raster in one flat byte array, two bytes per pixel with grey first and
 * alpha second, and rows packed back to back. Each constructor goes through OpenContext, which
 * allocates the array and sets Bounds. The per-pixel methods step through the array two bytes at a
 * time.
 */
using System;
using System.ComponentModel;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.Android
{
	internal class ComponentAttribute : PdfByteRenderingSurface
	{
		internal ComponentAttribute(int width, int height) : this(0, 0, width, height)
		{
			hasAlphaChannel = true;
		}
		internal ComponentAttribute()
		{
			OpenContext(0, 0, 0, 0);
		}
		internal ComponentAttribute(int x, int y, int width, int height)
		{
			OpenContext(x, y, width, height);
		}
		internal override void OpenContext(int x, int y, int width, int height)
		{
			// The size is exact: a 3 by 2 surface gets 12 bytes, which the row-offset arithmetic
			// in CreateCompatibleSurface assumes.
			bitmap = new byte[width * height * 2];
			channelCount = 2;
			type = PdfRenderingSurfaceType.Gray8;
			Bounds = new BoundingBox(x, y, x + width, y + height);
		}
		internal override void SaveReference(int count)
		{
			generatorPosition = new Database[count];
			for (int a = 0; a < count; a++) {
				generatorPosition[a] = new Database(this);
			}
		}
		public override void SetColorForOpaquePixels(int argb)
		{
			byte r = (byte)((argb >> 16) & 255);
			byte g = (byte)((argb >> 8) & 255);
			byte b = (byte)(argb & 255);
			// Grey is the truncated mean of the three channels, and only pixels whose alpha byte
			// is non-zero take it.
			byte o = (byte)((r + g + b) / 3);
			for (int c = 0; c < Width * Height * 2; c += 2) {
				if (bitmap[c + 1] != 0) {
					bitmap[c] = o;
				}
			}
		}
		internal override void UnregisterMethod()
		{
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
		{
			ComponentAttribute t = new ComponentAttribute(x, y, width, height);
			if (copyData) {
				for (int a = 0; a < height; a++) {
					// Byte offset of the source row: with Width 100, Bounds at (0, 0), x = 3 and y
					// = 2, row a = 0 starts at (200 + 3) * 2 = 406.
					Array.Copy(bitmap, (((y - Bounds.Y1 + a) * Width) + x - Bounds.X1) * 2, t.bitmap, a * width * 2, width * 2);
				}
			}
			return t;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void Clear(byte r, byte g, byte b, byte a)
		{
			byte t = (byte)((r + g + b) / 3);
			for (int c = 0; c < bitmap.Length; c += 2) {
				bitmap[c] = t;
				bitmap[c + 1] = a;
			}
		}
		internal override void SaveProject(System.IO.Stream stream)
		{
			// Writes Width*Height*2 bytes, which is the whole buffer.
			stream.Write(bitmap, 0, Width * Height * 2);
		}
		internal override bool IncreaseGroup(int width, int height)
		{
			// True when the array holds at least width * height two-byte pixels.
			return ((width * (height * 2))) <= bitmap.Length;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void AdjustAlpha(byte alpha)
		{
			for (int x = 0; x < bitmap.Length; x += 2) {
				// Biased scaling by alpha/256: alpha 0 clears every alpha byte, while alpha 255
				// keeps values, since 100 gives (255 + 25500) >> 8 = 100.
				bitmap[x + 1] = (byte)((255 + (bitmap[x + 1] * alpha)) >> 8);
			}
		}
	}
}
