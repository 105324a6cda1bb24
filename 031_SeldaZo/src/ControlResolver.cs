/*
 * Writes ARGB int pixels into an int strip surface by handing rows to variableID.AllocatePlugin.
 * The input can be span segments, a single pixel run, or a rectangle copied from another int strip
 * surface. Page coordinates are made strip-local by subtracting the surface bounds' X1 and Y1
 * before Bitmap is indexed.
 */
namespace SeldaZo
{
	using MivaFen.Rendering.RenderingSurfaces;

	internal class ControlResolver : MethodStream
	{
		internal ControlResolver(PdfStripRenderingSurface<int> surface)
		{
			this.surface = surface;
		}

		internal override void PublishPartition(MenuItemAttribute span)
		{
			int row = span.InsertToolbox;
			int count = span.GenerateBuilder();
			// Segments are read from index 1 up to and including the count returned by
			// GenerateBuilder().
			for (int i = 1; i <= count; i++)
			{
				AssemblyScope segment = span.currentNames[i];
				this.variableID.AllocatePlugin(this.surface.Bitmap[row - this.surface.Bounds.Y1], segment.uriInitialized - this.surface.Bounds.X1, segment.generatorDisposed, span.lastColor, span.sessionInitialized, segment.childVersion);
			}
		}

		internal override void QuoteEmulator(int x, int y, int count, int[] pixels, int offset, byte[] mask, int maskOffset)
		{
			this.variableID.AllocatePlugin(this.surface.Bitmap[y - this.surface.Bounds.Y1], x - this.surface.Bounds.X1, count, pixels, offset, mask, maskOffset);
		}

		internal override void ClearView(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int targetX, int targetY, IMaskRenderingSurface mask, int maskOffset)
		{
			int[][] sourceRows = ((PdfStripRenderingSurface<int>)source).Bitmap;
			int maskX = sourceX;
			int maskRowStep = 0;
			byte[][] maskRows;
			// Without a mask, one all-255 row of source width stands in, and row step 0 makes
			// every output row reuse it.
			if (mask == null)
			{
				maskOffset = 0;
				maskX = 0;
				maskRows = new byte[1][];
				maskRows[0] = new byte[source.Width];
				for (int i = 0; i < maskRows[0].Length; i++)
				{
					maskRows[0][i] = byte.MaxValue;
				}
			}
			else
			{
				maskRowStep = 1;
				maskRows = ((PdfGray8StripRenderingSurface)mask).Bitmap;
			}
			// Mask row i pairs with output row i, while source rows are offset by sourceY.
			for (int i = 0; i < height; i++)
			{
				this.variableID.AllocatePlugin(this.surface.Bitmap[i + targetY - this.surface.Bounds.Y1], targetX - this.surface.Bounds.X1, width, sourceRows[i + sourceY - source.Bounds.Y1], sourceX, maskRows[i * maskRowStep], maskX);
			}
		}

		private PdfStripRenderingSurface<int> surface;
	}
}
