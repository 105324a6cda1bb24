/*
 * Draws scanline spans onto an 8-bit gray surface by copying each span's bytes from the scanline's
 * color map straight into the surface's flat bitmap, and returns that surface from QuoteSymbol as
 * the mask.
 */
using System;

namespace MivaFen.Render.Xamarin.iOS
{
	using MivaFen.Rendering.RenderingSurfaces;

	internal class ActivityStack : BitmapEventArgs
	{
		private PdfGray8RenderingSurface renderingSurface;

		internal ActivityStack(PdfGray8RenderingSurface renderingSurface)
		{
			this.renderingSurface = renderingSurface;
		}

		internal override IMaskRenderingSurface QuoteSymbol()
		{
			return renderingSurface;
		}

		internal override void BatchBuildTreeNode(WindowOptions scanline)
		{
			int y = scanline.DeletePackage;
			int spans = scanline.OrderAction();
			int i;
			QueueSet span;

			for (i = 1; i <= spans; i++)
			{
				span = scanline.reasonCount[i];
				// Example: y=10, Y1=4, keywordsMap=100, messageHandle=25 and X1=5 give destination
				// (10-4)*100+(25-5)=620; no multiplier is applied, so each pixel is one byte.
				System.Buffer.BlockCopy(scanline.colorMap, span.fontPosition, renderingSurface.Bitmap,
					((y - renderingSurface.Bounds.Y1) * renderingSurface.keywordsMap + (span.messageHandle - renderingSurface.Bounds.X1)),
					span.idLength);
			}
		}
	}
}
