/*
 * Read-only byte stream over the bitmap of a PdfBlackWhiteRenderingSurface.
 */
using System;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Mono
{
	internal class TeltanexResolver : AspectLayout
	{
		internal TeltanexResolver(PdfBlackWhiteRenderingSurface parentData) : base(parentData)
		{
			// (urlDisposed + 7) / 8 rounds up to whole bytes per row: 10 gives 2, and times
			// childContainer 3 gives 6 bytes.
			currentNames = (parentData.urlDisposed + 7) / 8 * parentData.childContainer;
		}

		public override int Read(byte[] buffer, int offset, int count)
		{
			// Returns 0 for an empty bitmap or once childVariable reaches the end; otherwise
			// copies at most count bytes.
			if (currentNames == 0L || childVariable == currentNames)
			{
				return 0;
			}
			int length = (int)Math.Min(currentNames - childVariable, count);
			Array.Copy(((PdfBlackWhiteRenderingSurface)pathID).Bitmap, (int)childVariable, buffer, offset, length);
			childVariable += length;
			return length;
		}
	}
}
