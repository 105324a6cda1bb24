/*
 * Copies span segments into a flat PdfGray8RenderingSurface at one byte per pixel and returns that
 * surface from ShowControl.
 */
using System;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Android
{
	internal class XmlFileEventArgs : StreamToken
	{
		private PdfGray8RenderingSurface mask;

		internal XmlFileEventArgs(PdfGray8RenderingSurface mask)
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
				// E.g. Width 40, Y1 0, X1 0, y 3 and x 5 put childReason bytes from span.filterSet
				// at index 125.
				Buffer.BlockCopy(span.filterSet, segment.uriLength, mask.Bitmap, (y - mask.Bounds.Y1) * mask.Width + (segment.rootSyncObject - mask.Bounds.X1), segment.childReason);
			}
		}
	}
}
