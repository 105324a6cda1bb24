/*
 * Reads a one-bit-per-pixel bitmap as a byte stream: categoryHeader is the read offset and
 * firstFont the total size in bytes.
 */
using System;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Mono
{
	internal class ConditionManager : ActivatorLayout
	{
		internal ConditionManager(PdfBlackWhiteRenderingSurface surface)
			: base(surface)
		{
			// Rows are padded to whole bytes: width 10 and height 3 give (10+7)/8 = 2 bytes per
			// row, 6 bytes in all.
			base.firstFont = (surface.Width + 7) / 8 * surface.Height;
		}

		public override int Read(byte[] buffer, int offset, int count)
		{
			if (base.firstFont == 0L || base.categoryHeader == base.firstFont)
			{
				return 0;
			}
			int num = (int)Math.Min(base.firstFont - base.categoryHeader, count);
			Array.Copy((base.reasonDisposed as PdfBlackWhiteRenderingSurface).Bitmap, (long)base.categoryHeader, buffer, offset, num);
			base.categoryHeader += num;
			return num;
		}
	}
}
