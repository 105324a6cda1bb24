using System;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Uwp
{
	internal class DockingPaneSet : BitmapDictionary
	{
		internal DockingPaneSet(PdfBlackWhiteRenderingSurface surface) : base(surface)
		{
			// One bit per pixel with each row padded to a whole byte, e.g. width 10 and height 4
			// gives 2 * 4 = 8 bytes.
			colorInitialized = ((surface.Width + 7) / 8) * surface.Height;
		}

		public override int Read(byte[] buffer, int offset, int count)
		{
			if (colorInitialized == 0 || reasonHeader == colorInitialized)
				return 0;

			int readCnt = (int)Math.Min(colorInitialized - reasonHeader, count);
			// The bitmap is one flat array here, so reading is a single copy from the current
			// position.
			Array.Copy(((PdfBlackWhiteRenderingSurface)lastData).Bitmap, (int)reasonHeader, buffer, offset, readCnt);
			reasonHeader += readCnt;
			return readCnt;
		}

	}
}
