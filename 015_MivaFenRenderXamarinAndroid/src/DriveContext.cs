/*
 * Holds a 32-bit raster in an int array with one int per pixel, packed alpha, red, green, blue
 * from the high byte down when filled by Clear. NavigatePackage either wraps a caller's array or
 * allocates one sized to the bounds. SortDevice repacks pixels as blue, green, red, alpha from the
 * high byte, optionally flattening them onto white. SaveProject and ReadProcessedImageLine turn
 * the ints into bytes.
 */
using System;
using System.ComponentModel;
using System.Linq;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Android
{
	internal class DriveContext : PdfIntRenderingSurface
	{
		internal DriveContext(int width, int height) : this(0, 0, width, height)
		{ }
		internal DriveContext()
		{
			OpenContext(0, 0, 0, 0);
		}
		internal DriveContext(int x, int y, int width, int height)
		{
			OpenContext(x, y, width, height);
		}
		internal DriveContext(int[] pixels, int x, int y, int width, int height)
		{
			NavigatePackage(pixels, x, y, width, height);
		}
		internal override void OpenContext(int x, int y, int width, int height)
		{
			NavigatePackage(null, x, y, width, height);
		}
		internal void NavigatePackage(int[] pixels, int x, int y, int width, int height)
		{
			hasAlphaChannel = true;
			bitmap = pixels;
			if (pixels == null) {
				bitmap = new int[width * height];
			}
			channelCount = 4;
			type = PdfRenderingSurfaceType.BgraInt;
			Bounds = new BoundingBox(x, y, x + width, y + height);
		}
		internal override void SortDevice()
		{
			byte a, r, g, b;
			// Composites onto white, leaving every pixel opaque: alpha 0 becomes white, and
			// partial alpha blends each channel c as (a*c + (256 - a)*255) >> 8, so a = 128 and c
			// = 0 give 127.
			if (ClearPlugin) {
				int t;
				for (int c = 0; c < bitmap.Length; c++) {
					r = (byte)((bitmap[c] >> 16) & 255);
					g = (byte)((bitmap[c] >> 8) & 255);
					b = (byte)(bitmap[c] & 255);
					a = (byte)(bitmap[c] >> 24);
					if (a < 255) {
						if (a == 0) {
							r = g = b = 255;
						} else {
							t = (256 - a) * 255;
							r = (byte)((a * r + t) >> 8);
							g = (byte)((a * g + t) >> 8);
							b = (byte)((a * b + t) >> 8);
						}
					}
					bitmap[c] = (b << 24) + (g << 16) + (r << 8) + 255;
				}
				return;
			}
			for (int u = 0; u < bitmap.Length; u++) {
				a = (byte)((bitmap[u] >> 24) & 255);
				r = (byte)((bitmap[u] >> 16) & 255);
				g = (byte)((bitmap[u] >> 8) & 255);
				b = (byte)(bitmap[u] & 255);
				bitmap[u] = (b << 24) + (g << 16) + (r << 8) + a;
			}
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
		{
			DriveContext t = new DriveContext(x, y, width, height);
			if (copyData) {
				for (int a = 0; a < height; a++) {
					Array.Copy(bitmap, ((y - Bounds.Y1 + a) * Width) + x - Bounds.X1, t.bitmap, a * width, width);
				}
			}
			return t;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void Clear(byte r, byte g, byte b, byte a)
		{
			int t = (a << 24) + (r << 16) + (g << 8) + b;
			for (int c = 0; c < bitmap.Length; c++) {
				bitmap[c] = t;
			}
		}
		internal override void SaveProject(System.IO.Stream stream)
		{
			// Works in chunks of at most 8192 pixels so each chunk fits the 32768-byte buffer;
			// 20000 pixels go out as 8192, 8192 and 3616.
			int a = Math.Min(8192, bitmap.Length);
			int length = bitmap.Length;
			int index = 0;
			int p = 0;
			byte[] t1 = new byte[32768];
			while (length > 0) {
				p = 0;
				for (int ck = 0; ck < a; ck++) {
					// Bytes come from bits 8, 16, 24 and 0 in that order, which after SortDevice
					// is red, green, blue, alpha.
					t1[4 * p] = (byte)((bitmap[index] >> 8) & 255);
					t1[4 * p + 1] = (byte)((bitmap[index] >> 16) & 255);
					t1[4 * p + 2] = (byte)((bitmap[index] >> 24) & 255);
					t1[4 * p + 3] = (byte)(bitmap[index] & 255);
					index++;
					p++;
				}
				stream.Write(t1, 0, p * 4);
				length = length - a;
				a = Math.Min(8192, length);
			}
		}
		internal override bool IncreaseGroup(int width, int height)
		{
			return ((width * height)) <= bitmap.Length;
		}
		internal override void IncreaseConfig(object data)
		{
			// Replaces the pixel store without touching Bounds; anything other than an int[]
			// throws InvalidCastException.
			bitmap = (int[])data;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void ReadProcessedImageLine(int y, byte[] buffer, int offset, int count)
		{
			int k = Bounds.Width * 4;
			// Copies row y as raw bytes, which on a little-endian device lie low byte first; the
			// rotation below puts them in the same bit 8, 16, 24, 0 order that SaveProject writes.
			Buffer.BlockCopy(Bitmap, y * k, buffer, offset, k);
			byte t;
			for (int l = offset; l < k + offset; l += 4) {
				t = buffer[l];
				buffer[l] = buffer[l + 1];
				buffer[l + 1] = buffer[l + 2];
				buffer[l + 2] = buffer[l + 3];
				buffer[l + 3] = t;
			}
		}
	}
}
