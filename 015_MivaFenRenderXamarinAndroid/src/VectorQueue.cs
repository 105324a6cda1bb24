/*
 * Holds a four-byte-per-pixel raster in a flat byte array, with rows packed back to back. Clear
 * writes r, g, b, a in array order. ConvertFromRgba rotates each pixel so that alpha comes first,
 * and it can flatten pixels onto white. SaveProject and ReadProcessedImageLine rotate that first
 * byte back to the end on output.
 */
using System;
using System.ComponentModel;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Android
{
	internal class VectorQueue : PdfByteRenderingSurface
	{
		internal VectorQueue(int width, int height) : this(0, 0, width, height)
		{ }
		internal VectorQueue()
		{
			OpenContext(0, 0, 0, 0);
		}
		internal VectorQueue(int x, int y, int width, int height)
		{
			OpenContext(x, y, width, height);
		}
		internal override void OpenContext(int x, int y, int width, int height)
		{
			hasAlphaChannel = true;
			bitmap = new byte[width * height * 4];
			channelCount = 4;
			type = PdfRenderingSurfaceType.ArgbByte;
			Bounds = new BoundingBox(x, y, x + width, y + height);
		}
		internal override void SaveReference(int count)
		{
			generatorPosition = new ResourceLayout[count];
			for (int a = 0; a < count; a++) {
				generatorPosition[a] = new ResourceLayout(this);
			}
		}
		public override void ConvertFromRgba()
		{
			byte a;
			// Moves byte 3 to the front, so R, G, B, A becomes A, R, G, B.
			for (int b = 0; b < bitmap.Length; b += 4) {
				a = bitmap[b + 3];
				bitmap[b + 3] = bitmap[b + 2];
				bitmap[b + 2] = bitmap[b + 1];
				bitmap[b + 1] = bitmap[b];
				bitmap[b] = a;
			}
			// Composites onto white using the alpha now in the first byte: alpha 0 gives all 255,
			// and partial alpha blends each colour as (a*c + (256 - a)*255) >> 8 and sets alpha to
			// 255.
			if (ClearPlugin) {
				byte t;
				byte t1;
				byte t2;
				int t3;
				for (int c = 0; c < bitmap.Length; c += 4) {
					t2 = bitmap[c];
					if (t2 < 255) {
						if (t2 == 0) {
							bitmap[c] = bitmap[c + 1] = bitmap[c + 2] = bitmap[c + 3] = 255;
						} else {
							t = bitmap[c + 1];
							t1 = bitmap[c + 2];
							a = bitmap[c + 3];
							t3 = (256 - t2) * 255;
							t = (byte)((t2 * t + t3) >> 8);
							t1 = (byte)((t2 * t1 + t3) >> 8);
							a = (byte)((t2 * a + t3) >> 8);
							bitmap[c] = 255;
							bitmap[c + 1] = t;
							bitmap[c + 2] = t1;
							bitmap[c + 3] = a;
						}
					}
				}
			}
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
		{
			VectorQueue t = new VectorQueue(x, y, width, height);
			if (copyData) {
				for (int a = 0; a < height; a++) {
					// Byte offset of the source row: with Width 50, Bounds at (0, 0), x = 2 and y
					// = 1, row a = 0 starts at 52 * 4 = 208.
					Array.Copy(bitmap, (((y - Bounds.Y1 + a) * Width) + x - Bounds.X1) * 4, t.bitmap, a * width * 4, width * 4);
				}
			}
			return t;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void Clear(byte r, byte g, byte b, byte a)
		{
			for (int c = 0; c < bitmap.Length; c += 4) {
				bitmap[c] = r;
				bitmap[c + 1] = g;
				bitmap[c + 2] = b;
				bitmap[c + 3] = a;
			}
		}
		internal override void SaveProject(System.IO.Stream stream)
		{
			int a = 0;
			// One row buffer is reused for every row, and each pixel is written as bytes 1, 2, 3,
			// 0.
			byte[] b = new byte[4 * Width];
			int t;
			for (int y = 0; y < Height; y++) {
				a = 4 * y * Width;
				for (t = 0; t < Width; t++) {
					b[4 * t] = bitmap[a + 1];
					b[4 * t + 1] = bitmap[a + 2];
					b[4 * t + 2] = bitmap[a + 3];
					b[4 * t + 3] = bitmap[a];
					a += 4;
				}
				stream.Write(b, 0, b.Length);
			}
		}
		internal override bool IncreaseGroup(int width, int height)
		{
			// True when the array holds at least width * height four-byte pixels.
			return ((width * (height * 4))) <= bitmap.Length;
		}
		internal override void IncreaseConfig(object data)
		{
			// Replaces the byte store without touching Bounds; anything other than a byte[] throws
			// InvalidCastException.
			bitmap = (byte[])data;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void ReadProcessedImageLine(int y, byte[] buffer, int offset, int count)
		{
			int k = Bounds.Width * 4;
			Buffer.BlockCopy(Bitmap, y * k, buffer, offset, k);
			byte t;
			// Same rotation as SaveProject: the first byte of each pixel moves to the end.
			for (int c = offset; c < k + offset; c += 4) {
				t = buffer[c];
				buffer[c] = buffer[c + 1];
				buffer[c + 1] = buffer[c + 2];
				buffer[c + 2] = buffer[c + 3];
				buffer[c + 3] = t;
			}
		}
	}
}
