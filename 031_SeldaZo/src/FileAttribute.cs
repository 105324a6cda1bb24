/*
 * Read-only stream over a 1-bit-per-pixel surface. The length is whole bytes per row times rows
 * (width 10 gives 2 bytes a row), and Read copies from the surface bitmap at the position and
 * advances it.
 */
using System;
using System.Linq;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Rendering;

namespace SeldaZo
{
	class FileAttribute: ActivatorInvoker
	{
		internal FileAttribute(PdfBlackWhiteRenderingSurface surface) : base(surface)
		{
			rootReason = ((surface.filterLength + 7) / 8) * surface.windowList;
		}

		public override int Read(byte[] buffer, int offset, int count)
		{
			if (rootReason == 0 || versionID == rootReason)
				return 0;
			int actualCount = (int)Math.Min(rootReason - versionID, count);
			Array.Copy((filterEnabled as PdfBlackWhiteRenderingSurface).Bitmap, (int)versionID, buffer, offset, actualCount);
			versionID += actualCount;
			return actualCount;
		}
	}
}
