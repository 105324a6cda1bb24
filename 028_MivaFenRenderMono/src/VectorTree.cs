/*
 * Writes coverage spans into a strip gray surface whose Bitmap holds one byte array per row. Each
 * span's coverage bytes are copied into row (row - Y1) at column (x - X1), replacing earlier
 * values. GenerateComponent returns the surface as a mask.
 */
using System;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Mono
{
	internal class VectorTree : TextFileTable
	{
		private PdfGray8StripRenderingSurface activeKeywords;

		internal VectorTree (PdfGray8StripRenderingSurface namesAvailable)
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
				Buffer.BlockCopy (namesAvailable.wrapperLength, span.namesID, this.activeKeywords.Bitmap [ row - this.activeKeywords.Bounds.Y1], span.namesAvailable - this.activeKeywords.Bounds.X1, span.captionCache);
			}
		}
	}
}
