/*
 * Writes scanline spans, color runs and bitmap copies into a four-byte-per-pixel strip surface
 * through queryHandle.CloseConnection. Destination rows are y - Bounds.Y1, and byte columns are (x
 * - Bounds.X1) * 4, so x = X1 + 3 starts at byte 12.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Mono
{
	internal class StubProvider : OutlineSet
	{
		private byte[] pixels;
		private PdfStripRenderingSurface<byte> surface;

		internal StubProvider(PdfStripRenderingSurface<byte> surface)
		{
			this.surface = surface;
			// Shared scratch row for NavigateImage holding up to 65536 pixels at four bytes each,
			// overwritten on every call.
			this.pixels = new byte[65536 * 4];
		}

		internal override void CloneView(AssemblyLayout scanline)
		{
			int y2 = scanline.PrintFile;
			int count = scanline.UpdateNetwork();

			// nodeID is read from position 1 through the count UpdateNetwork returns.
			for (int i = 1; i <= count; ++i)
			{
				var segment = scanline.nodeID[i];
				queryHandle.CloseConnection(
					this.surface.Bitmap[y2 - this.surface.Bounds.Y1],
					(segment.rootPath - this.surface.Bounds.X1) * 4,
					segment.captionCollection,
					scanline.lockAvailable,
					scanline.addressInstance,
					segment.addressHeader);
			}
		}

		internal override void NavigateImage(int x, int y, int length, int[] colors, int colorsOffset, byte[] coverage, int coverageOffset)
		{
			for (int i = 0; i < length; ++i)
			{
				// The ARGB integer is unpacked into red, green, blue, alpha byte order, so alpha
				// lands in slot 3 even though it is extracted first.
				pixels[4 * i + 3] = (byte)((colors[colorsOffset + i] >> 24) & 0xFF);
				pixels[4 * i + 0] = (byte)((colors[colorsOffset + i] >> 16) & 0xFF);
				pixels[4 * i + 1] = (byte)((colors[colorsOffset + i] >> 8) & 0xFF);
				pixels[4 * i + 2] = (byte)(colors[colorsOffset + i] & 0xFF);
			}

			this.queryHandle.CloseConnection(
				this.surface.Bitmap[y - this.surface.Bounds.Y1],
				(x - this.surface.Bounds.X1) * 4,
				length,
				this.pixels,
				0,
				coverage,
				coverageOffset);
		}

		internal override void SearchBitmap(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destinationX, int destinationY, IMaskRenderingSurface mask, int maskY)
		{
			var root = (source as PdfStripRenderingSurface<byte>).Bitmap;
			int offset = sourceX;
			int m_Stride = 0;
			byte[][] alpha;

			// A missing mask becomes one all-255 row reused for every y through stride 0 and
			// offset 0. A supplied mask gives row y, read from column sourceX.
			if (mask == null)
			{
				offset = 0;
				alpha = new byte[1][];
				alpha[0] = new byte[source.Width];

				for (int i = 0; i < alpha[0].Length; ++i)
					alpha[0][i] = 255;
			}
			else
			{
				m_Stride = 1;
				alpha = (mask as PdfGray8StripRenderingSurface).Bitmap;
			}

			for (int y = 0; y < height; y++)
			{
				// Source bytes start at sourceX * 4 to match four bytes per pixel.
				this.queryHandle.CloseConnection(
					this.surface.Bitmap[y + destinationY - this.surface.Bounds.Y1],
					(destinationX - this.surface.Bounds.X1) * 4,
					width,
					root[y + sourceY - source.Bounds.Y1],
					sourceX * 4,
					alpha[y * m_Stride],
					offset);
			}
		}
	}
}
