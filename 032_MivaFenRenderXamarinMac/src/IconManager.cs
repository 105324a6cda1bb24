/*
 * Writes colours into a byte strip surface that stores four bytes per pixel, in the same way as
 * the gray writer but in full colour. ARGB ints are split into R, G, B, A byte order. Each write
 * goes to childColor.UpdateView with a row from parentNode.Bitmap and a byte offset of (x -
 * Bounds.X1) * 4.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Mac
{
	internal class IconManager : AssemblyType
	{
		private PdfStripRenderingSurface<byte> parentNode;

		private byte[] width;

		private const int length = 65536;

		internal IconManager(PdfStripRenderingSurface<byte> surface)
		{
			this.parentNode = surface;
			// Scratch buffer for CleanNode: four bytes for each of at most 65536 pixels per call.
			width = new byte[262144];
		}

		internal override void ToggleDockingPane(LineSettings colors)
		{
			int currentVersion = colors.RegisterControl;
			int fileAttributeNumber = colors.ShowTreeNode();
			for (int i = 1; i <= fileAttributeNumber; i++)
			{
				FileAttribute fileAttributeNumber2 = colors.keywordsAvailable[i];
				childColor.UpdateView(this.parentNode.Bitmap[currentVersion - this.parentNode.Bounds.Y1], (fileAttributeNumber2.variableID - this.parentNode.Bounds.X1) * 4, fileAttributeNumber2.categoryHeader, colors.containerList, colors.currentVersion, fileAttributeNumber2.urlID);
			}
		}

		internal override void CleanNode(int x, int y, int count, int[] colors, int colorsOffset, byte[] mask, int maskOffset)
		{
			for (int i = 0; i < count; i++)
			{
				// Alpha goes to byte 3, and red, green and blue go to bytes 0 to 2. Example:
				// 0x80FF4020 becomes 255, 64, 32, 128.
				width[4 * i + 3] = (byte)(colors[colorsOffset + i] >> 24 & 255);
				width[4 * i] = (byte)(colors[colorsOffset + i] >> 16 & 255);
				width[4 * i + 1] = (byte)(colors[colorsOffset + i] >> 8 & 255);
				width[4 * i + 2] = (byte)(colors[colorsOffset + i] & 255);
			}
			childColor.UpdateView(this.parentNode.Bitmap[y - this.parentNode.Bounds.Y1], (x - this.parentNode.Bounds.X1) * 4, count, width, 0, mask, maskOffset);
		}

		internal override void ProcessTemplate(PdfRenderingSurface realSurface, int realRow, int realCount, int width, int height, int rowToFill, int rowUpdateLimit, IMaskRenderingSurface mask, int maskRow)
		{
			byte[][] bitmap = ((PdfStripRenderingSurface<byte>)realSurface).Bitmap;
			int maskOffset = realRow;
			int maskStep = 0;
			byte[][] maskBitmap;
			// Without a mask, one all-255 row is reused for every line (maskStep 0, offset 0).
			// With a mask, line i reads mask row i from realRow. Source bytes start at realRow *
			// 4.
			if (mask == null)
			{
				maskRow = 0;
				maskOffset = 0;
				maskBitmap = new byte[1][];
				maskBitmap[0] = new byte[realSurface.Width];
				for (int i = 0; i < maskBitmap[0].Length; i++)
				{
					maskBitmap[0][i] = 255;
				}
			}
			else
			{
				maskStep = 1;
				maskBitmap = ((PdfGray8StripRenderingSurface)mask).Bitmap;
			}
			for (int i = 0; i < height; i++)
			{
				childColor.UpdateView(this.parentNode.Bitmap[i + rowUpdateLimit - this.parentNode.Bounds.Y1], (rowToFill - this.parentNode.Bounds.X1) * 4, width, bitmap[i + realCount - realSurface.Bounds.Y1], realRow * 4, maskBitmap[i * maskStep], maskOffset);
			}
		}
	}
}
