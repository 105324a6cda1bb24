/*
 * Writes row segments into a strip surface whose rows are byte arrays with four bytes per pixel,
 * each segment going through pathCache.DisableToolbox. Segments come from a resolver's spans on
 * one row, from packed 32-bit ints unpacked into a reusable buffer, or from rows of a matching
 * surface with an optional gray mask. Rows are indexed by y minus Bounds.Y1, and byte offsets are
 * (x minus Bounds.X1) times 4.
 */
using MivaFen.Rendering;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Mono
{
	internal class ActionList : DockingPaneInvoker
	{
		private PdfStripRenderingSurface<byte> surface;

		private byte[] rowBuffer;

		private const int MaxRowPixels = 65536;

		internal ActionList(PdfStripRenderingSurface<byte> surface)
		{
			this.surface = surface;
			// Holds 65536 pixels of four bytes each, so IncreaseLine must never be called with a
			// count above MaxRowPixels.
			rowBuffer = new byte[262144];
		}

		internal override void EnableXmlFile(AspectResolver resolver)
		{
			int row = resolver.QuoteMethod;
			int count = resolver.SearchView();
			int i = 1;
			for (; i <= count; i++)
			{
				StubSerializer span = resolver.addressInstance[i];
				pathCache.DisableToolbox(surface.Bitmap[row - surface.Bounds.Y1], (span.categoryList - surface.Bounds.X1) * 4, span.parentValues, resolver.propStore, resolver.syncObjectToken, span.nodeCache);
			}
		}

		internal override void IncreaseLine(int x, int y, int count, int[] pixels, int offset, byte[] mask, int maskOffset)
		{
			for (int i = 0; i < count; i++)
			{
				// Reorders each ARGB int into R, G, B, A bytes: 0x80FF2010 becomes 0xFF, 0x20,
				// 0x10, 0x80.
				rowBuffer[4 * i + 3] = (byte)(pixels[offset + i] >> 24 & 0xFF);
				rowBuffer[4 * i] = (byte)(pixels[offset + i] >> 16 & 0xFF);
				rowBuffer[4 * i + 1] = (byte)(pixels[offset + i] >> 8 & 0xFF);
				rowBuffer[4 * i + 2] = (byte)(pixels[offset + i] & 0xFF);
			}
			// The buffer was filled from index 0, so the copy starts at index 0.
			this.pathCache.DisableToolbox(surface.Bitmap[y - surface.Bounds.Y1], (x - surface.Bounds.X1) * 4, count, rowBuffer, 0, mask, maskOffset);
		}

		internal override void UncheckQueue(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int targetX, int targetY, IMaskRenderingSurface maskSurface, int maskX)
		{
			byte[][] sourceBitmap = (source as PdfStripRenderingSurface<byte>).Bitmap;
			int maskOffset = sourceX;
			int maskRowStep = 0;
			byte[][] maskRows;
			// Without a mask, one fully opaque row is built, and every target row reuses it
			// because maskRowStep stays 0.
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
				this.pathCache.DisableToolbox(surface.Bitmap[i + targetY - surface.Bounds.Y1], (targetX - surface.Bounds.X1) * 4, width, sourceBitmap[i + sourceY - source.Bounds.Y1], sourceX * 4, maskRows[i * maskRowStep], maskOffset);
			}
		}
	}
}
