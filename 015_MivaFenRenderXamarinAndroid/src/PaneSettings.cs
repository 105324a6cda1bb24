/*
 * Exposes a grayscale rendering surface's Bitmap bytes as a sequential reader, with the readable
 * length fixed at construction as the product of two surface values.
 */
namespace MivaFen.Render.Xamarin.Android
{
	using MivaFen.Rendering.RenderingSurfaces;
	using System;

	internal class PaneSettings : ProcessInfo
	{
		internal PaneSettings(PdfGrayscaleByteRenderingSurface parentPropStore) : base(parentPropStore)
		{
			this.previousLock = parentPropStore.query * parentPropStore.previousReason;
		}

		public override int Read(byte[] buffer, int offset, int count)
		{
			if ((this.previousLock == 0L) || (this.query == this.previousLock))
			{
				return 0;
			}
			// Clamps the copy to the bytes left: with length 100, position 90 and count 64, only
			// 10 bytes are copied.
			int length = (int) Math.Min(this.previousLock - this.query, (long) count);
			Array.Copy((Array) (((object) this.currentGenerator) as PdfGrayscaleByteRenderingSurface).Bitmap, (int) this.query, (Array) buffer, offset, length);
			this.query += length;
			return length;
		}
	}
}
