/*
 * Writes colours into a surface of byte rows that stores two bytes per pixel, gray first and alpha
 * second. Packed ARGB ints are reduced to the plain average of red, green and blue plus their
 * alpha. Every write goes through childColor.RemoveXmlFile with a row taken from visual.Bitmap and
 * a byte offset of (x - Bounds.X1) * 2.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Mac
{
	internal class ActivityTable : AssemblyType
	{
		private MenuDesigner visual;

		private byte[] tone;

		private const int length = 65536;

		internal ActivityTable(MenuDesigner surface)
		{
			visual = surface;
			// Scratch buffer for CleanNode: its 131072 bytes hold two bytes for each of at most
			// 65536 pixels per call.
			tone = new byte[131072];
		}

		internal override int DisposeResource(int color)
		{
			// The & 255 after each shift drops the sign bits that an arithmetic shift copies in
			// for negative ints.
			byte alpha = (byte)(color >> 24 & 255);
			byte red = (byte)(color >> 16 & 255);
			byte green = (byte)(color >> 8 & 255);
			byte blue = (byte)(color & 255);
			byte gray = (byte)((red + green + blue) / 3);
			// Example: 0x80FF0000 gives alpha 128 and gray (255 + 0 + 0) / 3 = 85, and the method
			// returns 128 << 8 | 85 = 32853.
			return (int)alpha << 8 | (int)gray;
		}

		internal override void ToggleDockingPane(LineSettings colors)
		{
			int currentVersion = colors.RegisterControl;
			int fileAttributeNumber = colors.ShowTreeNode();
			// Entries are read from keywordsAvailable at indices 1 through ShowTreeNode(), and all
			// of them go to the same destination row.
			for (int i = 1; i <= fileAttributeNumber; i++)
			{
				FileAttribute fileAttributeNumber2 = colors.keywordsAvailable[i];
				byte[][] bitmap = visual.Bitmap;
				childColor.RemoveXmlFile(bitmap[currentVersion - visual.Bounds.Y1], (fileAttributeNumber2.variableID - visual.Bounds.X1) * 2, fileAttributeNumber2.categoryHeader, colors.containerList, colors.currentVersion, fileAttributeNumber2.urlID);
			}
		}

		internal override void CleanNode(int x, int y, int count, int[] colors, int colorsOffset, byte[] mask, int maskOffset)
		{
			for (int i = 0; i < count; i++)
			{
				byte alpha = (byte)(colors[colorsOffset + i] >> 24 & 255);
				byte red = (byte)(colors[colorsOffset + i] >> 16 & 255);
				byte green = (byte)(colors[colorsOffset + i] >> 8 & 255);
				byte blue = (byte)(colors[colorsOffset + i] & 255);
				byte gray = (byte)((red + green + blue) / 3);
				tone[2 * i] = gray;
				tone[2 * i + 1] = alpha;
			}
			byte[][] bitmap = visual.Bitmap;
			childColor.RemoveXmlFile(bitmap[y - visual.Bounds.Y1], (x - visual.Bounds.X1) * 2, count, tone, 0, mask, maskOffset);
		}

		internal override void ProcessTemplate(PdfRenderingSurface realSurface, int realRow, int realCount, int width, int height, int rowToFill, int rowUpdateLimit, IMaskRenderingSurface mask, int maskRow)
		{
			byte[][] bitmap = ((MenuDesigner)realSurface).Bitmap;
			int maskOffset = realRow;
			int maskStep = 0;
			byte[][] maskBitmap;
			// Without a mask, one all-255 row is built, and maskStep 0 makes every row reuse it
			// from offset 0. With a mask, row i reads mask row i starting at realRow.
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
			byte[][] bitmap2 = visual.Bitmap;
			for (int i = 0; i < height; i++)
			{
				childColor.RemoveXmlFile(bitmap2[i + rowUpdateLimit - visual.Bounds.Y1], (rowToFill - visual.Bounds.X1) * 2, width, bitmap[i + realCount - realSurface.Bounds.Y1], realRow * 2, maskBitmap[i * maskStep], maskOffset);
			}
		}
	}
}
