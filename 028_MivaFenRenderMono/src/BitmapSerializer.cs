/*
 * Converts ARGB colors to gray and hands scanline spans, color runs and bitmap copies to
 * queryHandle.FindBuilder, writing into the rows of a PdfGray8StripRenderingSurface. Each entry
 * point turns absolute coordinates into strip-local ones by subtracting the surface's Bounds.X1
 * and Bounds.Y1. Color runs are first converted into the shared pixels buffer, which every
 * NavigateImage call overwrites.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Mono
{
	internal class BitmapSerializer : OutlineSet
	{
		private byte[] pixels;
		private PdfGray8StripRenderingSurface surface;

		internal BitmapSerializer(PdfGray8StripRenderingSurface surface)
		{
			this.surface = surface;
			// Scratch row for NavigateImage storing gray then alpha for each pixel, so it holds
			// runs of up to 65536 pixels.
			this.pixels = new byte[65536 * 2];
		}

		internal override int AllocateProject(int argb)
		{
			byte alpha = (byte)((argb >> 24) & 0xFF);
			byte red = (byte)((argb >> 16) & 0xFF);
			byte green = (byte)((argb >> 8) & 0xFF);
			byte blue = (byte)(argb & 0xFF);
			// Gray is the truncated mean of the three channels, so red 255, green 0, blue 0 gives
			// 85.
			byte gray = (byte)((red + green + blue) / 3);

			// Alpha goes in bits 8 to 15 and gray in bits 0 to 7, so 0xFF808080 becomes 0xFF80.
			return (alpha << 8) | gray;
		}

		internal override void CloneView(AssemblyLayout scanline)
		{
			int y2 = scanline.PrintFile;
			int xc = scanline.UpdateNetwork();
			int index = 1;
			var rows = this.surface.Bitmap;

			// Segments are read from nodeID positions 1 through the count UpdateNetwork returns,
			// and each is drawn on the strip row for scanline y.
			for (; index <= xc; index++)
			{
				var segment = scanline.nodeID[index];
				queryHandle.FindBuilder(
					rows[y2 - this.surface.Bounds.Y1],
					segment.rootPath - this.surface.Bounds.X1,
					segment.captionCollection,
					scanline.lockAvailable,
					scanline.addressInstance,
					segment.addressHeader);
			}
		}

		internal override void NavigateImage(int x, int y, int length, int[] colors, int colorsOffset, byte[] coverage, int coverageOffset)
		{
			byte r;
			byte g;
			byte b;
			byte alpha;
			for (int index = 0; index < length; ++index)
			{
				alpha = (byte)((colors[colorsOffset + index] >> 24) & 0xFF);
				r = (byte)((colors[colorsOffset + index] >> 16) & 0xFF);
				g = (byte)((colors[colorsOffset + index] >> 8) & 0xFF);
				b = (byte)((colors[colorsOffset + index]) & 0xFF);
				this.pixels[2 * index + 0] = (byte)((r + g + b) / 3);
				this.pixels[2 * index + 1] = alpha;
			}

			var rows = this.surface.Bitmap;
			this.queryHandle.FindBuilder(
				rows[y - this.surface.Bounds.Y1],
				x - this.surface.Bounds.X1,
				length,
				this.pixels,
				0,
				coverage,
				coverageOffset);
		}

		internal override void SearchBitmap(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destinationX, int destinationY, IMaskRenderingSurface mask, int maskY)
		{
			byte[][] root = (source as BuilderLoader).Bitmap;
			int offset = sourceX;
			int m_Stride = 0;
			byte[][] alpha;

			// Without a mask, one fully opaque row of source width is built and reused for every
			// row through stride 0 and offset 0. With a mask, stride 1 selects mask row y and the
			// offset starts at sourceX.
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

			var bg = this.surface.Bitmap;
			for (int y = 0; y < height; y++)
			{
				// The source offset is sourceX * 2 because source rows hold two bytes per pixel.
				this.queryHandle.FindBuilder(
					bg[y + destinationY - this.surface.Bounds.Y1],
					destinationX - this.surface.Bounds.X1,
					width,
					root[y + sourceY - source.Bounds.Y1],
					sourceX * 2,
					alpha[y * m_Stride],
					offset);
			}
		}
	}
}
