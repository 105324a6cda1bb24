/*
 * Writes coverage spans straight into a one-byte-per-pixel gray mask surface, which ConnectPage
 * returns as the mask.
 */
using System;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.iOS
{
	internal class DockingPaneEventArgs : FormList
	{
		PdfGray8StripRenderingSurface maskSurface;

		internal DockingPaneEventArgs(PdfGray8StripRenderingSurface surface)
		{
			maskSurface = surface;
		}

		internal override IMaskRenderingSurface ConnectPage()
		{
			return maskSurface;
		}

		internal override void CloneActivator(ToolboxDictionary line)
		{
			int start = line.AttachMenu;
			int spanCnt = line.DisposeStub();

			// Spans run from 1 to spanCnt. Each one copies span.containerCache bytes without
			// blending, overwriting that part of the mask row.
			for (int i = 1; i <= spanCnt; i++)
			{
				var span = line.messageInitialized[i];

				Buffer.BlockCopy(line.syncObjectHandle, span.filterInitialized, maskSurface.Bitmap[start - maskSurface.Bounds.Y1],
				span.uriCollection - maskSurface.Bounds.X1, span.containerCache);
			}
		}
	}
}
