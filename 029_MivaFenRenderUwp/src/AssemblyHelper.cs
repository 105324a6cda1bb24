/*
 * Blends into a byte surface that keeps two bytes per pixel, a gray value followed by alpha, by
 * turning ARGB colors into that pair and handing rows to the inherited filterSet with per-pixel
 * coverage. UncheckSelection blends one packed color over every span collected for a row,
 * ResolveContext blends a row of varying ARGB pixels, and DisableReference copies a rectangle from
 * another byte surface through an optional gray mask.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Uwp
{
	internal class AssemblyHelper : EmulatorManager
	{
		internal AssemblyHelper(PdfByteRenderingSurface surface)
		{
			this.surface = surface;
			lineBuffer = new byte[16384 * 2];
		}
		/// <summary>
		/// Packs alpha into the high byte and the channel average into the low byte: 0x80FF0000
		/// gives alpha 128 and gray (255+0+0)/3 = 85, so the result is 128*256+85 = 32853.
		/// </summary>
		internal override int DisconnectBuilder(int color)
		{
			byte a = (byte)((color >> 24) & 0xff);
			byte r = (byte)((color >> 16) & 0xff);
			byte g = (byte)((color >> 8) & 0xff);
			byte b = (byte)((color) & 0xff);
			byte gray = (byte)((r + g + b) / 3);
			return (a << 8) + gray;
		}
		internal override void UncheckSelection(DatabaseInvoker spans)
		{
			int y = spans.CopyToolbox;
			int count = spans.FindActivator();
			// Spans are numbered from 1 to count, and each destination offset is the pixel's
			// position inside surface.Bounds times two bytes.
			for (int i = 1; i <= count; i++)
			{
				PageFactory p = spans.syncObjectList[i];
				filterSet.UncheckTeltanex(surface.Bitmap, ((y - surface.Bounds.Y1) * surface.lineInstance + (p.dataHeader - surface.Bounds.X1)) * 2, p.wrapperSet, spans.sessionHeader, spans.keywordsInitialized, p.variableHandle);
			}
		}

		internal override void ResolveContext(int x, int y, int width, int[] pixels, int pixelOffset, byte[] coverage, int coverageOffset)
		{
			byte r, g, b, a;
			// Writes gray then alpha for pixel i at lineBuffer[2i], matching the surface layout;
			// lineBuffer holds 32768 bytes, so width must stay within 16384 pixels.
			for (int i = 0; i < width; i++)
			{
				a = (byte)((pixels[pixelOffset + i] >> 24) & 0xff);
				r = (byte)((pixels[pixelOffset + i] >> 16) & 0xff);
				g = (byte)((pixels[pixelOffset + i] >> 8) & 0xff);
				b = (byte)((pixels[pixelOffset + i]) & 0xff);
				lineBuffer[2 * i] = (byte)((r + g + b) / 3);
				lineBuffer[2 * i + 1] = a;
			}
			// lineBuffer was filled from index 0, so the source offset is 0.
			this.filterSet.UncheckTeltanex(surface.Bitmap, ((y - surface.Bounds.Y1) * surface.lineInstance + (x - surface.Bounds.X1)) * 2, width, lineBuffer, 0, coverage, coverageOffset);
		}

		internal override void DisableReference(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destX, int destY, IMaskRenderingSurface mask, int maskIndex)
		{
			byte[] s = (source as PdfByteRenderingSurface).Bitmap;
			int maskOffset = sourceX;
			int maskStride = source.lineInstance;
			byte[] ms;
			// if mask is null - create mask filled with 255 value
			if (mask == null)
			{
				// With a stride and offset of zero every row reads the same 255-filled line, so
				// each source pixel passes at full coverage.
				maskIndex = 0;
				maskOffset = 0;
				maskStride = 0;
				ms = new byte[source.lineInstance];
				for (int i = 0; i < source.lineInstance; i++) ms[i] = 255;
			}
			else ms = (mask as PdfGray8RenderingSurface).Bitmap;
			for (int i = 0; i < height; i++)
			{
				this.filterSet.UncheckTeltanex(surface.Bitmap, ((i + destY - surface.Bounds.Y1) * surface.lineInstance + (destX - surface.Bounds.X1)) * 2, width, s, ((i + sourceY - source.Bounds.Y1) * source.lineInstance + (sourceX - source.Bounds.X1)) * 2, ms, i * maskStride + maskOffset);
			}
		}

		private PdfByteRenderingSurface surface;
		private byte[] lineBuffer;
		private const int MaxLineWidth = 16384;
	}
}
