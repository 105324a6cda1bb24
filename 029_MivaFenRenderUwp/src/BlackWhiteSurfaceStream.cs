/*
 * Exposes a black-and-white surface's packed bitmap as a readable stream, copying bytes straight
 * from the bitmap array from the current position on.
 */
using System;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Uwp
{
	internal class BlackWhiteSurfaceStream : RenderingSurfaceReadStream
	{
		internal BlackWhiteSurfaceStream(PdfBlackWhiteRenderingSurface surface) : base(surface)
		{
			// Each row is padded to whole bytes at one bit per pixel: width 10 and height 4 give 2
			// bytes per row, 8 bytes in all.
			length = ((surface.Width + 7) / 8) * surface.Height;
		}

		public override int Read(byte[] buffer, int offset, int count)
		{
			if (length == 0 || position == length)
				return 0;

			int readCnt = (int)Math.Min(length - position, count);
			Array.Copy(((PdfBlackWhiteRenderingSurface)surface).Bitmap, (int)position, buffer, offset, readCnt);
			position += readCnt;
			return readCnt;
		}

	}
}
