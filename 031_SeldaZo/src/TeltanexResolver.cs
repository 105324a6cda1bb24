/*
 * Renders into a surface whose pixels sit in one flat int array. Each span, color run or layer row
 * becomes a single index, row times width plus column relative to Bounds. That index is passed
 * with the data to rootValues.InsertAssistant.
 */
namespace SeldaZo
{
	using MivaFen.Rendering.RenderingSurfaces;

	internal class TeltanexResolver : ConfigTable
	{
		private PdfIntRenderingSurface surface;

		internal TeltanexResolver(PdfIntRenderingSurface surface)
		{
			this.surface = surface;
		}

		internal override void FindStub(NodeTree scanline)
		{
			int spanY = scanline.SaveSolution;
			int spanCount = scanline.OpenXmlFile();

			// Span entries are read from index 1 through the span count, inclusive.
			int pathPtr = 1;

			while (pathPtr <= spanCount)
			{
				PluginCollection spanX = scanline.queryInitialized[pathPtr];

				rootValues.InsertAssistant(surface.Bitmap, (spanY - surface.Bounds.Y1) * surface.Width + (spanX.previousName - surface.Bounds.X1), spanX.nextLog, scanline.keywordsSet, scanline.fontCollection, spanX.versionList);

				pathPtr++;
			}
		}

		internal override void PublishConnection(int x, int y, int count, int[] colors, int colorsOffset, byte[] covers, int coversOffset)
		{
			rootValues.InsertAssistant(surface.Bitmap, (y - surface.Bounds.Y1) * surface.Width + (x - surface.Bounds.X1), count, colors, colorsOffset, covers, coversOffset);
		}

		internal override void LoadEditor(PdfRenderingSurface layer, int layerX, int layerY, int width, int height, int x, int y, IMaskRenderingSurface mask, int maskOffset)
		{
			int[] dstBitmap = ((PdfIntRenderingSurface)layer).Bitmap;
			int i = layerX;
			int j = layer.Width;
			byte[] tempAlphaMask;

			// With no mask, j becomes 0, so the mask index srcRow * j + i stays 0 and every row
			// reads the same fully opaque row. With a mask, the index steps by the layer width per
			// row, starting at layerX.
			if (mask == null)
			{
				maskOffset = 0;
				i = 0;
				j = 0;
				tempAlphaMask = new byte[layer.Width];

				for (int k = 0; k < layer.Width; k++)
				{
					tempAlphaMask[k] = 0xFF;
				}
			}
			else
			{
				tempAlphaMask = ((PdfGray8RenderingSurface)mask).Bitmap;
			}

			for (int srcRow = 0; srcRow < height; srcRow++)
			{
				rootValues.InsertAssistant(surface.Bitmap, (srcRow + y - surface.Bounds.Y1) * surface.Width + (x - surface.Bounds.X1), width, dstBitmap, (srcRow + layerY - layer.Bounds.Y1) * layer.Width + layerX, tempAlphaMask, srcRow * j + i);
			}
		}
	}
}
