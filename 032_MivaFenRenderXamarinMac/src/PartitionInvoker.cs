/*
 * Exposes an 8-bit gray surface as a mask and fills it by copying each span's bytes straight into
 * the flat bitmap, one byte per pixel.
 */
using System;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Mac;

internal class PartitionInvoker : EditorHelper
{
	private PdfGray8RenderingSurface surface;

	internal PartitionInvoker(PdfGray8RenderingSurface surface)
	{
		this.surface = surface;
	}

	internal override IMaskRenderingSurface ProcessPackage()
	{
		return surface;
	}

	internal override void SelectProcess(NodeProvider scanLine)
	{
		int y = scanLine.AddSelection;
		int count = scanLine.QuoteFile();
		for (int i = 1; i <= count; i++)
		{
			BookmarkEditor span = scanLine.lineAvailable[i];
			// Copies span.nextOptions bytes from propStoreLength, starting at span.pathMap, and
			// overwrites any earlier values.
			Buffer.BlockCopy(scanLine.propStoreLength, span.pathMap, surface.Bitmap, (y - surface.Bounds.Y1) * surface.Width + span.optionsDisposed - surface.Bounds.X1, span.nextOptions);
		}
	}
}
