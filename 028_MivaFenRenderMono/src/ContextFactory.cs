/*
 * Uses the same row-writing scheme as the four-byte surface, but for a ResourceTree whose rows
 * hold two bytes per pixel, gray then alpha, and which goes through pathCache.SortActivator.
 * Incoming ARGB ints are reduced to gray by averaging red, green and blue, both when one colour is
 * packed in ResolveSymbol and when IncreaseLine fills the row buffer. Rows are indexed by y minus
 * Bounds.Y1, and column offsets are doubled to bytes.
 */
using MivaFen.Rendering;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Mono
{
	internal class ContextFactory : DockingPaneInvoker
	{
		private ResourceTree surface;

		private byte[] rowBuffer;

		private const int MaxRowPixels = 65536;

		internal ContextFactory(ResourceTree surface)
		{
			this.surface = surface;
			// Holds 65536 pixels of two bytes each, so the count passed to IncreaseLine must stay
			// within MaxRowPixels.
			rowBuffer = new byte[131072];
		}

		internal override int ResolveSymbol(int color)
		{
			byte alpha = (byte)(color >> 24 & 0xFF);
			byte red = (byte)(color >> 16 & 0xFF);
			byte green = (byte)(color >> 8 & 0xFF);
			byte blue = (byte)(color & 0xFF);
			// The integer mean truncates: red 255, green 0, blue 0 gives 85, so 0x80FF0000 returns
			// 0x8055, with alpha in the high byte and gray in the low byte.
			byte gray = (byte)((red + green + blue) / 3);
			return alpha << 8 | gray;
		}

		internal override void EnableXmlFile(AspectResolver resolver)
		{
			int row = resolver.QuoteMethod;
			int count = resolver.SearchView(), i = 1;
			StubSerializer span;
			byte[][] bitmap = surface.Bitmap;
			for (; i <= count; i++)
			{
				span = resolver.addressInstance[i];
				// A span starting at Bounds.X1 + 3 begins at byte 6 of the row.
				pathCache.SortActivator(bitmap[row - surface.Bounds.Y1], (span.categoryList - surface.Bounds.X1) * 2, span.parentValues, resolver.propStore, resolver.syncObjectToken, span.nodeCache);
			}
		}

		internal override void IncreaseLine(int x, int y, int count, int[] pixels, int offset, byte[] mask, int maskOffset)
		{
			byte red, green, blue, alpha;
			byte[][] bitmap;
			for (int i = 0; i < count; i++)
			{
				alpha = (byte)(pixels[offset + i] >> 24 & 0xFF);
				red = (byte)(pixels[offset + i] >> 16 & 0xFF);
				green = (byte)(pixels[offset + i] >> 8 & 0xFF);
				blue = (byte)(pixels[offset + i] & 0xFF);
				rowBuffer[2 * i] = (byte)((red + green + blue) / 3);
				rowBuffer[2 * i + 1] = alpha;
			}
			bitmap = surface.Bitmap;
			// The buffer is filled from index 0, so it is read from index 0.
			this.pathCache.SortActivator(bitmap[y - surface.Bounds.Y1], (x - surface.Bounds.X1) * 2, count, rowBuffer, 0, mask, maskOffset);
		}

		internal override void UncheckQueue(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int targetX, int targetY, IMaskRenderingSurface maskSurface, int maskX)
		{
			byte[][] sourceBitmap = (source as ResourceTree).Bitmap;
			int maskOffset = sourceX;
			int maskRowStep = 0;
			byte[][] maskRows;
			// A missing mask becomes one row of 255s that every row shares through a zero row
			// step. When a mask surface is given, target row i reads mask row i, starting at
			// column sourceX.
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
			byte[][] bitmap = surface.Bitmap;
			for (int i = 0; i < height; i++)
			{
				this.pathCache.SortActivator(bitmap[i + targetY - surface.Bounds.Y1], (targetX - surface.Bounds.X1) * 2, width, sourceBitmap[i + sourceY - source.Bounds.Y1], sourceX * 2, maskRows[i * maskRowStep], maskOffset);
			}
		}
	}
}
