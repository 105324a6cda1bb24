/*
 * Copies span segments into a PdfGray8StripRenderingSurface at one byte per pixel and returns that
 * surface from ShowControl.
 */
using System;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Android
{
	internal class IconTree : StreamToken
	{
		private PdfGray8StripRenderingSurface mask;

		internal IconTree(PdfGray8StripRenderingSurface mask)
		{
			this.mask = mask;
		}

		internal override IMaskRenderingSurface ShowControl()
		{
			return mask;
		}

		internal override void CheckComponent(ViewOptions span)
		{
			int y = span.AddAspect;
			int count = span.ShowMenu();
			for (int i = 1; i <= count; i++)
			{
				PackageInfo segment = span.childUrl[i];
				// Copies childReason bytes from span.filterSet starting at uriLength;
				// Buffer.BlockCopy throws if either range runs past its array.
				Buffer.BlockCopy(span.filterSet, segment.uriLength, mask.Bitmap[y - mask.Bounds.Y1], segment.rootSyncObject - mask.Bounds.X1, segment.childReason);
			}
		}
	}
}
