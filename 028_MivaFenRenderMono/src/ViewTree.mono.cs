using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Rendering;

namespace MivaFen.Render.Mono
{
#if MONO
	internal class ViewTree : AssistantInfo
	{
		private PdfByteRenderingSurface surface;
		private byte[] buffer;
		private const int BufferPixels = 32768;

		internal ViewTree(PdfByteRenderingSurface surface) {
			this.surface = surface;
			buffer = new byte[131072];
		}

		internal override void SortAddin(VectorContext context) {
			int y = context.ExitComponent;
			int count = context.UnregisterSelection();
			for (int i = 1; i <= count; i++) {
				ConnectionTree span = context.messageList[i];
				byte[] bitmap = surface.Bitmap;
				int offset = (((y - surface.Bounds.Y1) * surface.colorHandle + (span.optionsCache - surface.Bounds.X1)) * 4);
				versionDisposed.GenerateFunction(bitmap, offset, span.previousSyncObject, context.categoryPosition, context.namesPosition, span.lineCache);
			}
		}

		internal override void FindContext(int x, int y, int count, int[] colors, int start, byte[] coverage, int coverageOffset) {
			for (int j = 0; j < count; j++) {
				buffer[4 * j + 3] = (byte)((colors[start + j] >> 24) & 0xFF);
				buffer[4 * j] = (byte)((colors[start + j] >> 16) & 0xFF);
				buffer[4 * j + 1] = (byte)((colors[start + j] >> 8) & 0xFF);
				buffer[4 * j + 2] = (byte)(colors[start + j] & 0xFF);
			}
			byte[] bitmap = surface.Bitmap;
			int offset = (((y - surface.Bounds.Y1) * surface.colorHandle + (x - surface.Bounds.X1)) * 4);
			byte[] alpha = buffer;
			int mask = start * 4;
			versionDisposed.GenerateFunction(bitmap, offset, count, alpha, mask, coverage, coverageOffset);
		}

		internal override void FormatProject(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destX, int destY, IMaskRenderingSurface mask, int maskX) {
			byte[] sourceBitmap = (source as PdfByteRenderingSurface).Bitmap;
			int maskOffset = sourceX;
			int maskStride = source.colorHandle;
			byte[] maskBitmap;
			if (mask == null) {
				maskOffset = 0;
				maskStride = 0;
				maskBitmap = new byte[source.colorHandle];
				for (int j = 0; j < source.colorHandle; j++) {
					maskBitmap[j] = 0xFF;
				}
			} else {
				maskBitmap = (mask as PdfGray8RenderingSurface).Bitmap;
			}
			for (int i = 0; i < height; i++) {
				byte[] destBitmap = surface.Bitmap;
				int destOffset = (((i + destY - surface.Bounds.Y1) * surface.colorHandle + (destX - surface.Bounds.X1)) * 4);
				byte[] sourceRow = sourceBitmap;
				int sourceOffset = (((i + sourceY - source.Bounds.Y1) * source.colorHandle + sourceX) * 4);
				byte[] maskRow = maskBitmap;
				int maskRowOffset = i * maskStride + maskOffset;
				versionDisposed.GenerateFunction(destBitmap, destOffset, width, sourceRow, sourceOffset, maskRow, maskRowOffset);
			}
		}
	}
#endif
}
