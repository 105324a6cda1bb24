/*
 * Writes coverage spans, color runs and masked surface copies into the int bitmap of a
 * PdfIntRenderingSurface, turning surface coordinates into a flat bitmap index and handing each
 * run to the inherited childPath helper. The index is (y - Bounds.Y1) * Width + (x - Bounds.X1):
 * with Bounds at (10, 20), Width 100 and point (15, 22) it is 205.
 */
using MivaFen.Rendering.RenderingSurfaces;
namespace MivaFen.Render.Xamarin.iOS
{
	internal class AssistantEditor : NodeProvider
	{
		private PdfIntRenderingSurface surface;
		internal AssistantEditor(PdfIntRenderingSurface surface)
		{
			this.surface = surface;
		}
		internal override void TestPage(MenuService scanline)
		{
			int y = scanline.PublishProject;
			int spanCount = scanline.PublishTemplate();
			// Spans are read from index 1 up to the count PublishTemplate returns, so index 0 is
			// never visited.
			for (int i = 1; i <= spanCount; i++)
			{
				StoreContext span = scanline.propStoreHandle[i];
				this.childPath.CheckClient(this.surface.Bitmap, (y - this.surface.Bounds.Y1) * this.surface.Width + (span.wrapperHeader - this.surface.Bounds.X1), span.syncObjectCollection, scanline.optionsInitialized, scanline.variableCount, span.urlCount);
			}
		}
		internal override void JoinMenu(int x, int y, int length, int[] colors, int colorOffset, byte[] covers, int coverOffset)
		{
			this.childPath.CheckClient(this.surface.Bitmap, (y - this.surface.Bounds.Y1) * this.surface.Width + (x - this.surface.Bounds.X1), length, colors, colorOffset, covers, coverOffset);
		}
		internal override void AddMemory(MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface source, int sourceX, int sourceY, int length, int rows, int targetX, int targetY, IMaskRenderingSurface mask, int maskIndex)
		{
			int[] sourcePixels = ((source as PdfIntRenderingSurface)).Bitmap;
			int maskX = sourceX;
			int maskStride = source.Width;
			byte[] maskPixels;
			// Without a mask, one all-255 row with stride 0 is reused for every row, giving full
			// coverage everywhere.
			if (mask == null)
			{
				maskX = 0;
				maskStride = 0;
				maskPixels = new byte[source.Width];
				for (int i = 0; i < source.Width; i++)
				{
					maskPixels[i] = 255;
				}
			}
			else
			{
				maskPixels = (mask as PdfGray8RenderingSurface).Bitmap;
			}
			for (int row = 0; row < rows; row++)
			{
				this.childPath.CheckClient(this.surface.Bitmap, (row + targetY - this.surface.Bounds.Y1) * this.surface.Width + targetX - this.surface.Bounds.X1, length, sourcePixels, (row + sourceY - source.Bounds.Y1) * source.Width + sourceX - source.Bounds.X1, maskPixels, row * maskStride + maskX);
			}
		}
	}
}
