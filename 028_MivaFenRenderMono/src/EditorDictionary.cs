/*
 * Writes into a gray strip surface, where each row is its own byte array, and exposes that surface
 * as a mask through JoinStub.
 */
using System;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Mono
{
	internal class EditorDictionary : DockingPaneInvoker
	{
		private PdfGray8StripRenderingSurface surface;

		internal EditorDictionary(PdfGray8StripRenderingSurface surface)
		{
			this.surface = surface;
		}

		internal override IMaskRenderingSurface JoinStub()
		{
			return surface;
		}

		internal override void EnableXmlFile(AspectResolver scanline)
		{
			int y = scanline.QuoteMethod;
			for (int spanCount = scanline.SearchView(), i = 1; i <= spanCount; i++)
			{
				StubSerializer span = scanline.addressInstance[i];
				// Spans are copied raw with Buffer.BlockCopy at one byte per pixel, bypassing
				// pathCache, so the copy does not blend with the pixels already there.
				Buffer.BlockCopy(scanline.syncObjectToken, span.nodeCache, surface.Bitmap[y - surface.Bounds.Y1], span.categoryList - surface.Bounds.X1, span.parentValues);
			}
		}
	}
}
