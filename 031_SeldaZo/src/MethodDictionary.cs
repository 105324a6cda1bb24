/*
 * Renders into a gray surface stored as one byte array per row, with two bytes per pixel: gray,
 * then alpha. Colors become that pair by averaging red, green and blue. Each span, color run or
 * layer row is passed to rootValues.CopyFunction with the matching row array and offsets.
 */
namespace SeldaZo
{
	using MivaFen.Rendering.RenderingSurfaces;

	internal class MethodDictionary : ConfigTable
	{
		private PdfGray8StripRenderingSurface surface;
		private byte[] spanBuffer;
		private const int MaxSpanLength = 65536;

		internal MethodDictionary(PdfGray8StripRenderingSurface surface)
		{
			this.surface = surface;

			spanBuffer = new byte[2 * MaxSpanLength];
		}

		/// <summary>
		/// For example, 0x80FF0000 has alpha 128 and gray (255 + 0 + 0) / 3 = 85, so it returns
		/// 0x8055.
		/// </summary>
		internal override int DeployTextFile(int color)
		{
			byte alpha = (byte)((color >> 24) & 255);
			byte red = (byte)((color >> 16) & 255);
			byte green = (byte)((color >> 8) & 255);
			byte blue = (byte)((color) & 255);

			int gray = (green + red + blue) / 3;

			return (alpha << 8) | gray;
		}

		internal override void FindStub(NodeTree scanline)
		{
			int spanY = scanline.SaveSolution;
			int spanCount = scanline.OpenXmlFile();
			byte[][] tempBuffer = surface.Bitmap;
			int pathPtr = 1;

			while (pathPtr <= spanCount)
			{
				PluginCollection spanX = scanline.queryInitialized[pathPtr];
				rootValues.CopyFunction(tempBuffer[spanY - surface.Bounds.Y1], spanX.previousName - surface.Bounds.X1, spanX.nextLog, scanline.keywordsSet, scanline.fontCollection, spanX.versionList);
				pathPtr++;
			}
		}

		internal override void PublishConnection(int x, int y, int count, int[] colors, int colorsOffset, byte[] covers, int coversOffset)
		{
			byte red;
			byte green;
			byte blue;
			byte alpha;
			byte[][] tempBuffer;

			// spanBuffer holds 2 × 65536 bytes, so count must not exceed MaxSpanLength.
			for (int i = 0; i < count; i++)
			{
				alpha = (byte)((colors[colorsOffset + i] >> 24) & 255);
				red = (byte)((colors[colorsOffset + i] >> 16) & 255);
				green = (byte)((colors[colorsOffset + i] >> 8) & 255);
				blue = (byte)((colors[colorsOffset + i]) & 255);
				spanBuffer[2 * i] = (byte)((red + green + blue) / 3);
				spanBuffer[2 * i + 1] = alpha;
			}
			tempBuffer = surface.Bitmap;
			rootValues.CopyFunction(tempBuffer[y - surface.Bounds.Y1], x - surface.Bounds.X1, count, spanBuffer, 0, covers, coversOffset);
		}

		internal override void LoadEditor(PdfRenderingSurface layer, int layerX, int layerY, int width, int height, int x, int y, IMaskRenderingSurface mask, int maskOffset)
		{
			byte[][] dstBitmap = ((TeltanexManager)layer).Bitmap;
			int i = layerX;
			int colorPtr = 0;
			byte[][] tempAlphaMask;

			// Without a mask, a single row of 0xFF as wide as the layer is built. colorPtr stays
			// 0, so every source row reads that one row from offset 0. With a mask, colorPtr 1
			// selects mask row srcRow, read from offset layerX.
			if (mask == null)
			{
				maskOffset = 0x00;
				i = 0x00;
				tempAlphaMask = new byte[1][];
				tempAlphaMask[0] = new byte[layer.Width];

				for (int j = 0; j < tempAlphaMask[0].Length; j++)
				{
					tempAlphaMask[0][j] = 0xFF;
				}
			}
			else
			{
				colorPtr = 1;
				tempAlphaMask = ((PdfGray8StripRenderingSurface)mask).Bitmap;
			}

			byte[][] tempBuffer = surface.Bitmap;

			for (int srcRow = 0; srcRow < height; srcRow++)
			{
				// The destination offset is layerX * 2 because each pixel takes two bytes.
				rootValues.CopyFunction(tempBuffer[srcRow + y - surface.Bounds.Y1], x - surface.Bounds.X1, width, dstBitmap[srcRow + layerY - layer.Bounds.Y1], layerX * 2, tempAlphaMask[srcRow * colorPtr], i);
			}
		}
	}
}
