using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Rendering;


namespace MivaFen.Render.Mono
{
#if MONO
	internal class ProjectStack : AssistantInfo
	{
		private PdfStripRenderingSurface<byte> surface;

		private byte[] buffer;
		private const int BufferPixels = 65536;

		internal ProjectStack(PdfStripRenderingSurface<byte> surface) {
			this.surface = surface;
			buffer = new byte[262144];
		}

		internal override void SortAddin(VectorContext context) {
			int y = context.ExitComponent;
			int count = context.UnregisterSelection();
			for (int i = 1; i <= count; i++) {
				ConnectionTree span = context.messageList[i];
				byte[] row = surface.Bitmap[y - surface.Bounds.Y1];
				int offset = (span.optionsCache - surface.Bounds.X1) * 3;
				versionDisposed.TestSymbol(row, offset, span.previousSyncObject, context.categoryPosition, context.namesPosition, span.lineCache);
			}
		}

		internal override void FindContext(int x, int y, int count, int[] colors, int start, byte[] coverage, int coverageOffset) {
			for (int j = 0; j < count; j++) {
				buffer[4 * j + 3] = (byte)((colors[start + j] >> 24) & 0xFF);
				buffer[4 * j] = (byte)((colors[start + j] >> 16) & 0xFF);
				buffer[4 * j + 1] = (byte)((colors[start + j] >> 8) & 0xFF);
				buffer[4 * j + 2] = (byte)(colors[start + j] & 0xFF);
			}
			byte[] row = surface.Bitmap[y - surface.Bounds.Y1];
			int offset = (x - surface.Bounds.X1) * 3;
			byte[] alpha = buffer;
			int mask = 0;
			versionDisposed.TestSymbol(row, offset, count, alpha, mask, coverage, coverageOffset);
		}

		internal override void FormatProject(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destX, int destY, IMaskRenderingSurface mask, int maskX) {
			byte[][] sourceRows = (source as PdfStripRenderingSurface<byte>).Bitmap;
			int maskOffset = sourceX;
			int maskStep = 0;
			byte[][] maskRows;
			if (mask == null) {
				maskOffset = 0;
				maskRows = new byte[1][];
				maskRows[0] = new byte[source.colorHandle];
				for (int j = 0; j < source.colorHandle; j++) {
					maskRows[0][j] = 0xFF;
				}
			} else {
				maskStep = 1;
				maskRows = (mask as PdfGray8StripRenderingSurface).Bitmap;
			}
			for (int i = 0; i < height; i++) {
				byte[] destRow = surface.Bitmap[i + destY - surface.Bounds.Y1];
				int destOffset = (destX - surface.Bounds.X1) * 3;
				byte[] sourceRow = sourceRows[i + sourceY - source.Bounds.Y1];
				int sourceOffset = sourceX * 4;
				byte[] maskRow = maskRows[i * maskStep];
				int maskRowOffset = maskOffset;
				versionDisposed.TestSymbol(destRow, destOffset, width, sourceRow, sourceOffset, maskRow, maskRowOffset);
			}
		}
	}
#endif
}
