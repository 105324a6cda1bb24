/*
 * Copies horizontal runs of bytes from a span's buffer straight into a gray 8-bit surface's
 * bitmap, and hands that same surface back when a mask surface is requested.
 */
using System;
using MivaFen.Rendering;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Android
{
	internal class DialogService : LineSettings
	{
		MivaFen.Rendering.RenderingSurfaces.PdfGray8RenderingSurface surface;

		internal DialogService(MivaFen.Rendering.RenderingSurfaces.PdfGray8RenderingSurface surface)
		{
			this.surface = surface;
		}

		internal override IMaskRenderingSurface DisableDisk()
		{
			return surface;
		}

		internal override void DisableQueue(PackageSet span)
		{
			int y = span.CheckStore;
			var runCount = span.NavigateImage();
			// Runs are read from index 1 through runCount inclusive.
			for(int index = 1; index <= runCount; index++)
			{
				PackageInvoker run = span.previousVariable[index];

				// The destination index is (y minus bounds Y1) times generatorID plus (run x minus
				// bounds X1); BlockCopy counts bytes, so each pixel here is one byte.
				System.Buffer.BlockCopy(span.nextLock, run.keywordsInitialized, surface.Bitmap, ((y - surface.Bounds.Y1) * surface.generatorID + (run.logCount - surface.Bounds.X1)), run.activeCaption);
			}

		}
	}
}
