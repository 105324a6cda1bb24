/*
 * Read-only stream over a one-bit-per-pixel surface held in a single array, copying bytes straight
 * from the current position.
 */
using System;
using MivaFen.Rendering.RenderingSurfaces;

namespace SeldaZo
{
	internal class MemoryAttribute : ActivityAttribute
	{
		internal MemoryAttribute(PdfBlackWhiteRenderingSurface surface)
			: base(surface)
		{
			// Eight pixels per byte, rounded up per row: width 10 and height 3 give 6 bytes.
			this.propStoreAvailable = (long)(((surface.Width + 7) / 8) * surface.Height);
		}

		public override int Read(byte[] buffer, int offset, int count)
		{
			if (this.propStoreAvailable == 0L || this.nodeCount == this.propStoreAvailable)
			{
				return 0;
			}
			int bytesToRead = (int)Math.Min(this.propStoreAvailable - this.nodeCount, (long)count);
			Array.Copy((this.colorHeader as PdfBlackWhiteRenderingSurface).Bitmap, (int)this.nodeCount, buffer, offset, bytesToRead);
			this.nodeCount += (long)bytesToRead;
			return bytesToRead;
		}
	}
}
