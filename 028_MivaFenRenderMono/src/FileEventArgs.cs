/*
 * Passes pixels straight to pathCache.DisableToolbox for a strip surface whose rows are int arrays
 * holding one packed 32-bit value per pixel. No conversion buffer is needed, and column offsets
 * are plain pixel counts (x minus Bounds.X1) rather than byte counts. Spans from a resolver,
 * single rows and copies from a matching surface with an optional gray mask all go through that
 * one call.
 */
using MivaFen.Rendering;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Mono
{
	internal class FileEventArgs : DockingPaneInvoker
	{
		private PdfStripRenderingSurface<int> surface;

		internal FileEventArgs(PdfStripRenderingSurface<int> surface)
		{
			this.surface = surface;
		}

		internal override void EnableXmlFile(AspectResolver resolver)
		{
			int row = resolver.QuoteMethod;
			int count = resolver.SearchView();
			// Resolver entries are read from index 1 up to count inclusive, so index 0 is not
			// read.
			for (int i = 1; i <= count; i++)
			{
				StubSerializer span = resolver.addressInstance[i];
				pathCache.DisableToolbox(surface.Bitmap[row - surface.Bounds.Y1], span.categoryList - surface.Bounds.X1, span.parentValues, resolver.propStore, resolver.syncObjectToken, span.nodeCache);
			}
		}

		internal override void IncreaseLine(int x, int y, int count, int[] pixels, int offset, byte[] mask, int maskOffset)
		{
			this.pathCache.DisableToolbox(surface.Bitmap[y - surface.Bounds.Y1], x - surface.Bounds.X1, count, pixels, offset, mask, maskOffset);
		}

		internal override void UncheckQueue(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int targetX, int targetY, IMaskRenderingSurface maskSurface, int maskX)
		{
			int[][] sourceBitmap = (source as PdfStripRenderingSurface<int>).Bitmap;
			int maskOffset = sourceX;
			int maskRowStep = 0;
			byte[][] maskRows;
			// With a null mask, one opaque row of 255s is reused for every row through a zero row
			// step.
			if (maskSurface == null)
			{
				maskOffset = 0;
				maskRows = new byte[1][]
				{
					new byte[source.Width]
				};
				for (int i = 0; i < maskRows[0].Length; i++)
				{
					maskRows[0][i] = byte.MaxValue;
				}
			}
			else
			{
				maskRowStep = 1;
				maskRows = (maskSurface as PdfGray8StripRenderingSurface).Bitmap;
			}
			for (int i = 0; i < height; i++)
			{
				this.pathCache.DisableToolbox(surface.Bitmap[i + targetY - surface.Bounds.Y1], targetX - surface.Bounds.X1, width, sourceBitmap[i + sourceY - source.Bounds.Y1], sourceX, maskRows[i * maskRowStep], maskOffset);
			}
		}
	}
}
