/*
 * Writes coverage spans into an 8-bit gray surface by copying each span's coverage bytes straight
 * into the row, replacing what was there. GenerateComponent returns the same surface as a mask.
 */
using System;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Mono
{
	internal class LineDesigner : TextFileTable
	{
		private PdfGray8RenderingSurface activeKeywords;

		internal LineDesigner (PdfGray8RenderingSurface namesAvailable)
		{
			this.activeKeywords = namesAvailable;
		}

		internal override IMaskRenderingSurface GenerateComponent ()
		{
			return (IMaskRenderingSurface)this.activeKeywords;
		}

		internal override void RegisterMethod (MenuItemFactory namesAvailable)
		{
			int row = namesAvailable.ToggleReference;
			int spanCount = namesAvailable.DeployNetwork ();
			for (int index = 1; index <= spanCount; ++index)
			{
				var span = namesAvailable.syncObjectList [index];
				// The destination offset is (row - Y1) * parentColor + (x - X1), at one byte per
				// pixel.
				Buffer.BlockCopy (namesAvailable.wrapperLength, span.namesID, this.activeKeywords.Bitmap, (row - this.activeKeywords.Bounds.Y1) * this.activeKeywords.parentColor + (span.namesAvailable - this.activeKeywords.Bounds.X1), span.captionCache);
			}
		}
	}
}
