/*
 * Copies span bytes from a scope straight into a gray strip surface with one byte per pixel, and
 * ExtractSelection hands that same surface out as a mask surface.
 */
using System;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Android
{
	internal class ConnectionLayout : MethodTable
	{
		private PdfGray8StripRenderingSurface surface;

		internal ConnectionLayout(PdfGray8StripRenderingSurface surface)
		{
			this.surface = surface;
		}
		internal override IMaskRenderingSurface ExtractSelection()
		{
			return surface;
		}

		internal override void ViewServer(BookmarkScope scope)
		{
			int row = scope.RemoveDrive;
			int count = scope.GenerateDevice();

			for (int path = 1; path <= count; ++path)
			{
				XmlFileEditor filter = scope.filterToken[path];

				// Copies wrapperHandle bytes from dataList at previousReason into the row at
				// handlerID minus Bounds.X1, for indices 1 through count.
				Buffer.BlockCopy(
					scope.dataList, filter.previousReason, (surface as PdfGray8StripRenderingSurface).Bitmap[row - this.surface.Bounds.Y1],
					filter.handlerID - this.surface.Bounds.X1, filter.wrapperHandle);
			}
		}
	}
}
