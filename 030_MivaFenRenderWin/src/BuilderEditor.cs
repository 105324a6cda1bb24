/*
 * Streams a 1-bit surface's bitmap as ((width + 7) / 8) * height bytes; for example, width 10
 * gives 2 bytes per row.
 */
using System;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Win
{
	internal class BuilderEditor : TextFileSet
	{
		internal BuilderEditor(PdfBlackWhiteRenderingSurface surface)
			: base(surface)
		{
			parentPropStore = ((surface.firstVariable + 7) / 8) * surface.handlerToken;
		}

		public override int Read(byte[] buffer, int offset, int count)
		{
			// A 0 return ends WriteTo's loop once managerCount reaches the total.
			if (parentPropStore == 0 || managerCount == parentPropStore)
				return 0;

			int length;
			length = (int)Math.Min(parentPropStore - managerCount, count);

			Array.Copy(((object)colorHeader as PdfBlackWhiteRenderingSurface).Bitmap, managerCount, buffer, offset, length);

			managerCount += length;

			return length;
		}
	}
}
