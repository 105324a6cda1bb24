/*
 * Samples a three-byte-per-pixel bitmap by nearest neighbour and writes one packed pixel per step.
 * Each step reads a fixed-point source position from lineCollection, clamps it to the image, and
 * looks the pixel up in the first strip, whose rows are stored bottom-up. Then lineCollection is
 * advanced for the next step.
 */
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Resources;

namespace MivaFen.Render.Xamarin.iOS
{
	internal class BitmapService : BitmapLayout
	{
		internal BitmapService(PdfVisualImage wrapperMap, AddinOptions rootLog, byte nextPath)
			: base(wrapperMap, rootLog, nextPath)
		{
			// Each source pixel takes three bytes, so the pixel index is multiplied by three.
			timerHeader = 3;
		}

		internal override void ConnectAssistant(int[] wrapperMap, int rootLog, int nextPath, int windowPosition, int managerPosition)
		{
			lineCollection.ShowMenu(nextPath + currentHandler, windowPosition + nextLog, managerPosition);
			byte[] pixels = (propStoreCollection.ImageStream as PdfImageStream).Strips[0];
			int width = propStoreCollection.Width;
			int height = propStoreCollection.Height;
			do
			{
				int point;
				int x = 0;
				int y = 0;
				lineCollection.SplitComponent(ref x, ref y);
				// Positions carry eight fraction bits: x = 0x0340 selects column 3, and the
				// fraction is dropped.
				int column = x >> 8;
				int row = y >> 8;
				if (column < 0)
				{
					column = 0;
				}
				if (column >= width)
				{
					column = width - 1;
				}
				if (row < 0)
				{
					row = 0;
				}
				if (row >= height)
				{
					row = height - 1;
				}
				// Rows are stored bottom-up: with height 10, row 0 reads stored row 9.
				point = ((propStoreCollection.Height - row - 1) * width + column) * timerHeader;
				// currentVariable fills the top byte, and the three source bytes fill bits 16–23,
				// 8–15 and 0–7.
				wrapperMap[rootLog] = (currentVariable << 24) + (pixels[point] << 16) + (pixels[point + 1] << 8) + pixels[point + 2];
				rootLog++;
				lineCollection = AddinOptions.CheckXmlFile(lineCollection);
				// This is a do-while loop, so one pixel is written even when managerPosition
				// starts at 0 or below.
				managerPosition--;
			}
			while (managerPosition > 0);
		}
	}
}
