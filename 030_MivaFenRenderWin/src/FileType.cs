/*
 * Streams the packed one-bit bitmap of a black-and-white surface in order. Read copies from the
 * position kept in captionSet, advances it, and returns 0 once every byte has been read.
 */
using System;
using MivaFen.Rendering.RenderingSurfaces;
namespace MivaFen.Render.Win
{
	internal class FileType : IconDesigner
	{
		internal FileType(PdfBlackWhiteRenderingSurface surface) : base(surface)
		{
			// Rows are padded to whole bytes: width 10 gives 2 bytes per row, so height 3 gives 6
			// bytes in total.
			this.valuesAvailable = (long)((surface.Width + 7) / 8 * surface.Height);
		}

		public override int Read(byte[] buffer, int offset, int count)
		{
			if (this.valuesAvailable == 0L || this.captionSet == this.valuesAvailable)
			{
				return 0;
			}
			int length = (int)Math.Min(this.valuesAvailable - this.captionSet, (long)count);
			Array.Copy((this.urlDisposed as PdfBlackWhiteRenderingSurface).Bitmap, (int)this.captionSet, buffer, offset, length);
			this.captionSet += (long)length;
			return length;
		}
	}
}
