/*
 * Writes blended spans into a byte surface with three bytes per destination pixel, through the
 * inherited propStoreHeader. Solid-color rows are first unpacked from ints into a row buffer of
 * four bytes per pixel, and block copies read four-byte source pixels.
 */
namespace MivaFen.Render.Xamarin.Android {
	using MivaFen.Rendering.RenderingSurfaces;

	internal class StoreSerializer : IconInvoker {
		private PdfByteRenderingSurface surface;
		private byte[] rowBuffer;
		internal StoreSerializer(PdfByteRenderingSurface surface) {
			this.surface = surface;
			// 65536 bytes hold 16384 four-byte pixels, which is the largest length TogglePane
			// accepts.
			rowBuffer = new byte[65536];
		}

		internal override void GenerateResource(ProjectDictionary scanline) {
			int y = scanline.ResolveDirectory;
			for(int spanCount = scanline.DisconnectNode(),i = 1;i <= spanCount;i++) {
				ResourceList span = scanline.previousUrl[i];
				// Destination offsets are pixel offsets times 3; Bounds (10,20), Width 100 and a
				// span at (15,22) give 205*3=615.
				propStoreHeader.FreeConfig(surface.Bitmap,((y - surface.Bounds.Y1) * surface.Width + (span.firstWindow - surface.Bounds.X1)) * 3,span.currentSession,scanline.containerAvailable,scanline.managerHeader,span.valuesMap);
			}
		}

		internal override void TogglePane(int x,int y,int length,int[] colors,int colorOffset,byte[] covers,int coverOffset) {
			for(int i = 0;i < length;i++) {
				// Bits 16-23, 8-15, 0-7 and 24-31 go to bytes 0 through 3, so 0x80FF4010 becomes
				// FF 40 10 80.
				rowBuffer[4 * i + 3] = (byte)(colors[colorOffset + i] >> 24 & 255);
				rowBuffer[4 * i] = (byte)(colors[colorOffset + i] >> 16 & 255);
				rowBuffer[4 * i + 1] = (byte)(colors[colorOffset + i] >> 8 & 255);
				rowBuffer[4 * i + 2] = (byte)(colors[colorOffset + i] & 255);
			}
			// The row buffer starts at 0 and length is at most one span, so the source offset
			// is 0.
			propStoreHeader.FreeConfig(surface.Bitmap,((y - surface.Bounds.Y1) * surface.Width + (x - surface.Bounds.X1)) * 3,length,rowBuffer,0,covers,coverOffset);
		}

		internal override void OpenTextFile(PdfRenderingSurface source,int sourceX,int sourceY,int width,int height,int destinationX,int destinationY,IMaskRenderingSurface mask,int maskOffset) {
			byte[] sourceBitmap = ((PdfByteRenderingSurface)source).Bitmap;
			int maskX = sourceX;
			int maskStride = source.Width;
			byte[] maskBitmap;
			// Without a mask, one all-255 row with stride 0 serves every row.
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
				maskBitmap = ((PdfGray8RenderingSurface)mask).Bitmap;
			}
			for(int row = 0;row < height;row++) {
				// Source offsets are multiplied by 4, while destination offsets are multiplied by
				// 3.
				propStoreHeader.FreeConfig(surface.Bitmap,((row + destinationY - surface.Bounds.Y1) * surface.Width + (destinationX - surface.Bounds.X1)) * 3,width,sourceBitmap,((row + sourceY - source.Bounds.Y1) * source.Width + sourceX) * 4,maskBitmap,row * maskStride + maskX);
			}
		}
	}
}
