/*
 * Performs the same gray-plus-alpha conversion as GroupService but calls
 * colorDisposed.SplitDockingPane. It hands over target offsets already scaled to bytes, which is
 * the pixel offset times 2. Scanline runs, masked color spans and rectangle copies from another
 * byte surface share that offset rule.
 */
using MivaFen.Content;
using MivaFen.Rendering.RenderingSurfaces;


namespace MivaFen.Render.Win
{
	/// <exclude/>
	// 2 channel gray (alpha + gray) 8bit per channel rgb converter. converts isolated shape into separate rendering surface.
	internal class OptionsTree : ToolboxEditor
	{
		private PdfByteRenderingSurface surface;
		private byte[] lineBuffer;

		/// <summary>
		/// lineBuffer is sized at two bytes per pixel for spans of up to this many pixels.
		/// </summary>
		private const int MaxPixels = 16384;


		internal OptionsTree(PdfByteRenderingSurface surface)
		{
			this.surface = surface;
			lineBuffer = new byte[2 * MaxPixels];
		}


		internal override int SaveNode(int color)
		{
			byte alpha = (byte)((color >> 24) & 0xff);
			byte red = (byte)((color >> 16) & 0xff);
			byte green = (byte)((color >> 8) & 0xff);
			byte blue = (byte)(color & 0xff);

			byte gray = (byte)((red + green + blue) / 3);

			// Alpha goes in the high byte and gray in the low byte. For example, 0xFF303030 gives
			// 0xFF30.
			return (alpha << 8) + gray;
		}

		internal override void HideBuilder(DockingPaneStream scanline)
		{
			int y = scanline.NavigateAspect;
			int count = scanline.OrderImage();
			int j = 1;

			BookmarkTree s;
			while (j <= count)
			{
				s = scanline.pathPosition[j];
			    // The target offset is a byte index. With Y1 0, Width 50, y 1, versionAvailable 4
			    // and X1 0, it is (50+4)*2 = 108.
			    this.colorDisposed.SplitDockingPane(this.surface.Bitmap, ((y - this.surface.Bounds.Y1)*this.surface.Width + (s.versionAvailable - this.surface.Bounds.X1))*2, s.generator, 
					scanline.urlToken, scanline.nameCollection, s.parentCaption);
				j++;
			}
		}

		internal override void ListProject(int x, int y, int length, int[] colors, int offset, byte[] mask, int maskOffset)
		{
			for (int j = 0; j < length; j++)
			{
				byte alpha = (byte)((colors[offset + j] >> 24) & 0xff);
				byte red = (byte)((colors[offset + j] >> 16) & 0xff);
				byte green = (byte)((colors[offset + j] >> 8) & 0xff);
				byte blue = (byte)(colors[offset + j] & 0xff);

				// Gray sits at even bytes and alpha at odd bytes, so staged pixel j starts at byte
				// 2*j.
				this.lineBuffer[2 * j] = (byte)((red + green + blue) / 3);
				this.lineBuffer[2 * j + 1] = alpha;
			}
		    // The staged line always starts at lineBuffer index 0, while mask and maskOffset are
		    // passed through unchanged.
		    this.colorDisposed.SplitDockingPane(surface.Bitmap, ((y - this.surface.Bounds.Y1)*this.surface.Width + (x - this.surface.Bounds.X1))*2,
		                                  length, this.lineBuffer, 0, mask, maskOffset);
		}

		internal override void FormatBookmark(PdfRenderingSurface source, int sourceX, int width, int sourceY, int height, int targetX, int targetY, IMaskRenderingSurface mask, int maskX)
		{
            byte[] sourceBitmap = ((PdfByteRenderingSurface)source).Bitmap;
			int maskOffset = sourceX;
			int maskStride = source.Width;

			byte[] maskBitmap;
			// With no mask, one all-255 row is used for every row, because maskStride is 0.
			if (mask == null)
			{
				maskX = 0;
				maskOffset = 0;
				maskStride = 0;
				maskBitmap = new byte[source.Width];

                for (int k = 0; k < maskBitmap.Length; k++)
				{
					maskBitmap[k] = 255;
				}
			}
			else
			{
				maskBitmap = ((PdfGray8RenderingSurface)mask).Bitmap;
			}

            for (int row = 0; row < height; row++)
			{
			    // Target and source offsets are both doubled to byte indexes. A real mask is
			    // indexed at row*source.Width + sourceX.
			    colorDisposed.SplitDockingPane(surface.Bitmap,
			                             ((row + targetY - surface.Bounds.Y1)*surface.Width + targetX - surface.Bounds.X1)*2, width,
			                             sourceBitmap, ((row + sourceY - source.Bounds.Y1)*source.Width + sourceX)*2, maskBitmap,
			                             row*maskStride + maskOffset);
			}
		}
	}
}
