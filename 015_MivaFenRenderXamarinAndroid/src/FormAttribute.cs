/*
 * Draws spans, color runs and surface copies into a strip surface whose rows are separate byte
 * arrays, with 3 bytes per destination pixel. Each method turns its coordinates into a row of
 * surface.Bitmap and a byte offset relative to the surface bounds. It then hands the blend to
 * captionEnabled.ConnectMenuItem.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Android
{
	internal class FormAttribute : FormInfo
	{
		private PdfStripRenderingSurface<byte> surface;

		private byte[] rowBuffer;

		private const int MaxPixels = 65536;

		internal FormAttribute(PdfStripRenderingSurface<byte> surface)
		{
			this.surface = surface;
			// Holds 4 bytes for each of MaxPixels pixels, so a BatchBuildGroup call needs a count
			// of at most 65536.
			rowBuffer = new byte[262144];
		}

		internal override void UpdateView(Assembly spans)
		{
			int row = spans.UpdateSelection;
			int count = spans.JoinAction();
			// Span entries are read from index 1 through count inclusive.
			for (int i = 1; i <= count; i++)
			{
				NodeContext span = spans.activeLog[i];
				captionEnabled.ConnectMenuItem(surface.Bitmap[row - surface.Bounds.Y1], (span.lastManager - surface.Bounds.X1) * 3, span.fontAvailable, spans.handlerPosition, spans.propStoreMap, span.captionMap);
			}
		}

		internal override void BatchBuildGroup(int x, int y, int count, int[] colors, int colorOffset, byte[] mask, int maskOffset)
		{
			for (int i = 0; i < count; i++)
			{
				// Unpacks each color int into 4 bytes, in the order bits 16-23, 8-15, 0-7, then
				// the top byte last; this gives the same 4-byte source stride that AttachEmulator
				// passes.
				rowBuffer[4 * i + 3] = (byte)((colors[colorOffset + i] >> 24) & 0xFF);
				rowBuffer[4 * i] = (byte)((colors[colorOffset + i] >> 16) & 0xFF);
				rowBuffer[4 * i + 1] = (byte)((colors[colorOffset + i] >> 8) & 0xFF);
				rowBuffer[4 * i + 2] = (byte)(colors[colorOffset + i] & 0xFF);
			}
			// Source offset 0 matches the run being packed from index 0.
			captionEnabled.ConnectMenuItem(surface.Bitmap[y - surface.Bounds.Y1], (x - surface.Bounds.X1) * 3, count, rowBuffer, 0, mask, maskOffset);
		}

		internal override void AttachEmulator(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destX, int destY, IMaskRenderingSurface mask, int maskX)
		{
			byte[][] sourceBitmap = (source as PdfStripRenderingSurface<byte>).Bitmap;
			int maskOffset = sourceX;
			int maskRowStep = 0;
			byte[][] maskRows;
			// With no mask, one row of 255s, source.previousData bytes long, is built, and
			// maskRowStep 0 makes every output row reuse it.
			if (mask == null)
			{
				maskX = 0;
				maskOffset = 0;
				maskRows = new byte[1][] { new byte[source.previousData] };
				for (int i = 0; i < source.previousData; i++)
				{
					maskRows[0][i] = byte.MaxValue;
				}
			}
			else
			{
				maskRowStep = 1;
				maskRows = (mask as PdfGray8StripRenderingSurface).Bitmap;
			}
			for (int row = 0; row < height; row++)
			{
				captionEnabled.ConnectMenuItem(surface.Bitmap[row + destY - surface.Bounds.Y1], (destX - surface.Bounds.X1) * 3, width, sourceBitmap[row + sourceY - source.Bounds.Y1], (sourceX - source.Bounds.X1) * 4, maskRows[row * maskRowStep], maskOffset);
			}
		}
	}
}
