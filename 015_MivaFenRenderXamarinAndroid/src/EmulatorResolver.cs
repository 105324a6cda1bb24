/*
 * Writes blended spans into a surface that stores one int per pixel, handing each write to the
 * inherited propStoreHeader, which must be set first. Pixel offsets are row-major and relative to
 * the surface bounds.
 */
namespace MivaFen.Render.Xamarin.Android {
	using MivaFen.Rendering.RenderingSurfaces;

	internal class EmulatorResolver : IconInvoker {
		private PdfIntRenderingSurface surface;
		internal EmulatorResolver(PdfIntRenderingSurface surface) {
			this.surface = surface;
		}

		internal override void GenerateResource(ProjectDictionary scanline) {
			int y = scanline.ResolveDirectory;
			// Spans are read from index 1 through DisconnectNode inclusive. With Bounds X1=10,
			// Y1=20 and Width 100, a span at x=15 on row 22 starts at offset 2*100+5=205.
			for(int spanCount = scanline.DisconnectNode(),i = 1;i <= spanCount;i++) {
				ResourceList span = scanline.previousUrl[i];
				propStoreHeader.DisableClient(surface.Bitmap,(y - surface.Bounds.Y1) * surface.Width + (span.firstWindow - surface.Bounds.X1),span.currentSession,scanline.containerAvailable,scanline.managerHeader,span.valuesMap);
			}
		}

		internal override void TogglePane(int x,int y,int length,int[] colors,int colorOffset,byte[] covers,int coverOffset) {
			propStoreHeader.DisableClient(surface.Bitmap,(y - surface.Bounds.Y1) * surface.Width + (x - surface.Bounds.X1),length,colors,colorOffset,covers,coverOffset);
		}

		internal override void OpenTextFile(PdfRenderingSurface source,int sourceX,int sourceY,int width,int height,int destinationX,int destinationY,IMaskRenderingSurface mask,int maskOffset) {
			int[] sourceBitmap = ((PdfIntRenderingSurface)source).Bitmap;
			int maskX = sourceX;
			int maskStride = source.Width;
			byte[] maskBitmap;
			// Without a mask, one row of full 255 coverage is built, and stride 0 makes every row
			// reuse it.
			if(mask == null) {
				maskX = 0;
				maskStride = 0;
				maskBitmap = new byte[source.Width];
				int i = 0;
				while(i < source.Width) {
					maskBitmap[i] = 255;
					i++;
				}
			}
			else {
				// A mask must be a gray8 surface, or the cast throws InvalidCastException.
				maskBitmap = ((PdfGray8RenderingSurface)mask).Bitmap;
			}
			for(int row = 0;row < height;row++) {
				propStoreHeader.DisableClient(surface.Bitmap,(row + destinationY - surface.Bounds.Y1) * surface.Width + (destinationX - surface.Bounds.X1),width,sourceBitmap,(row + sourceY - source.Bounds.Y1) * source.Width + sourceX,maskBitmap,row * maskStride + maskX);
			}
		}
	}
}
