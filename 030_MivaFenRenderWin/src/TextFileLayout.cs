/*
 * Writes into byte-row strips through colorDisposed.IncreaseXmlFile. Target offsets are scaled by
 * 3 per pixel, while incoming ARGB colors are staged at four bytes per pixel. Scanline runs,
 * masked color spans and rectangle copies from another byte strip surface choose the row by y -
 * Y1.
 */
using MivaFen.Content;
using MivaFen.Rendering.RenderingSurfaces;


namespace MivaFen.Render.Win
{
	/// <exclude/>
	// 32bit (+mask) byte per channel (bytes deinterleaved) rgb converter. converts isolated shape into separate rendering surface.
	internal class TextFileLayout : ToolboxEditor
	{
		private PdfStripRenderingSurface<byte> surface;
		private byte[] lineBuffer;

		private const int MaxPixels = 65536;


		internal TextFileLayout(PdfStripRenderingSurface<byte> surface)
		{
			this.surface = surface;

			// The staging buffer holds four bytes for each of up to MaxPixels pixels.
			lineBuffer = new byte[4 * MaxPixels];
		}

		internal override void HideBuilder(DockingPaneStream scanline)
		{
			int y = scanline.NavigateAspect;
			int count = scanline.OrderImage();
			int j = 1;

			BookmarkTree s;
			byte[][] rows = surface.Bitmap;
			while (j <= count)
			{
				s = scanline.pathPosition[j];
                // The target byte offset is three times the pixel column; for example,
                // versionAvailable 10 and X1 2 give 24.
                this.colorDisposed.IncreaseXmlFile(rows[y - this.surface.Bounds.Y1],
                    (s.versionAvailable - this.surface.Bounds.X1) * 3, s.generator,
					scanline.urlToken, scanline.nameCollection, s.parentCaption);
				j++;
			}
		}

		internal override void ListProject(int x, int y, int length, int[] colors, int offset, byte[] mask, int maskOffset)
		{
			for (int j = 0; j < length; j++)
			{
				// Alpha goes to the fourth byte and red, green and blue to the first three. For
				// example, 0xFF102030 is staged as 0x10, 0x20, 0x30, 0xFF.
				lineBuffer[4 * j + 3] = (byte)((colors[offset + j] >> 24) & 0xff);
				lineBuffer[4 * j + 0] = (byte)((colors[offset + j] >> 16) & 0xff);
				lineBuffer[4 * j + 1] = (byte)((colors[offset + j] >> 8) & 0xff);
				lineBuffer[4 * j + 2] = (byte)(colors[offset + j] & 0xff);
			}

            this.colorDisposed.IncreaseXmlFile(surface.Bitmap[y - this.surface.Bounds.Y1],
                (x - this.surface.Bounds.X1) * 3, length, lineBuffer, 0, mask, maskOffset);
		}


		internal override void FormatBookmark(PdfRenderingSurface source, int sourceX, int width, int sourceY, int height, int targetX, int targetY, IMaskRenderingSurface mask, int maskX)
		{
			byte[][] sourceRows = ((PdfStripRenderingSurface<byte>)source).Bitmap;
			int maskOffset = sourceX;
			int maskRowStep = 0;

			byte[][] maskRows;
			// With no mask, one all-255 row serves every row, read at offset 0.
			if (mask == null)
			{
				maskX = 0;
				maskOffset = 0;
				maskRows = new byte[1][];
				maskRows[0] = new byte[source.Width];

                for (int k = 0; k < maskRows[0].Length; k++)
				{
					maskRows[0][k] = 255;
				}
			}
			else
			{
				maskRowStep = 1;
				// A mask that is not a PdfGray8StripRenderingSurface makes this cast throw.
				maskRows = ((PdfGray8StripRenderingSurface)mask).Bitmap;
			}


			for (int j = 0; j < height; j++)
			{
                // The source column is scaled by 4 and the target column by 3, the same factors
                // used for staging and target offsets in ListProject.
                colorDisposed.IncreaseXmlFile(surface.Bitmap[j + targetY - surface.Bounds.Y1], (targetX - surface.Bounds.X1)*3, width, sourceRows[j + sourceY - source.Bounds.Y1],
					sourceX*4, maskRows[j*maskRowStep], maskOffset);
			}
		}
	}
}
