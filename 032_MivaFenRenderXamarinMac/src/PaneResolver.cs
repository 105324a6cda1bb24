/*
 * Resamples through a separable, signed filter kernel into packed 32-bit pixels. For each output
 * pixel, CopyAssistant gets a source position in 8.8 fixed point and shifts it back to centre the
 * filter window. It walks the covered source pixels row by row and weights each by two lookups
 * into parentFilter's weight table. It then normalises by the summed weight, clamps and packs the
 * result. PrintEditor is virtual and returns 0 here; it turns a column and a bottom-up row into an
 * entry index in variableSet, which holds four bytes per entry.
 */
using MivaFen.Core;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Content;

namespace MivaFen.Render.Xamarin.Mac
{
	internal class PaneResolver : BookmarkDictionary
	{
		protected byte[] pathList;

		protected int activeFont;

		protected int userDataEnabled;

		protected byte[] variableSet;

		protected int timerList = 14;

		internal PaneResolver(PdfVisualImage nextData, TextFileSettings pathCache, PathProvider managerAvailable, byte[] namesAvailable, byte messageToken)
		 : base(nextData, pathCache, managerAvailable, messageToken)
		{
			activeReason = 1;
			variableSet = namesAvailable;
			activeFont = nextData.Width;
			userDataEnabled = nextData.Height;
			pathList = ((nextData.ImageStream as PdfImageStream).Strips[0] as byte[]);
		}

		internal virtual int PrintEditor(int nextData, int pathCache)
		{
			return 0;
		}

		internal virtual void DetachOptions(int nextData, int pathCache, int managerAvailable, int namesAvailable, byte[] messageToken)
		{
		}

		internal override void CopyAssistant(int[] nextData, int pathCache, int managerAvailable, int namesAvailable, int messageToken)
		{
			syncObjectID.DisableDevice(managerAvailable + lastValues, namesAvailable + filterInstance, messageToken);
			int[] sums = new int[4];
			int pixelIndex = 0;
			uint radius = parentFilter.ProcessBitmap;
			int limit = (int)(radius * 256u);
			// Half of radius times nextMessage (lastTimer for y) is subtracted from each source
			// position so the window is centred on the sample.
			int offsetX = (int)radius * nextMessage >> 1;
			int offsetY = (int)radius * lastTimer >> 1;
			short[] weights = parentFilter.BuildDirectory;
			do
			{
				syncObjectID.SelectNode(ref managerAvailable, ref namesAvailable);
				managerAvailable += previousAddress - offsetX;
				namesAvailable += parentName - offsetY;
				sums[0] = (sums[1] = (sums[2] = (sums[3] = 8192)));
				int row = namesAvailable >> 8;
				// The start index into the weight table comes from the inverted fraction: with
				// timerHandle 256 and fraction 0 it starts at 255.
				int weightY = (255 - (namesAvailable & 255)) * timerHandle >> 8;
				int total = 0;
				int column = managerAvailable >> 8;
				int weightX = (255 - (managerAvailable & 255)) * childPropStore >> 8;
				int startWeightX = weightX;
				pixelIndex = PrintEditor(column, userDataEnabled - row - 1);
				int currentColumn = column;
				int currentRow = row;
				while (true)
				{
					int rowWeight = weights[weightY];
					weightX = startWeightX;
					while (true)
					{
						// A tap's weight is the row weight times the column weight, rounded by
						// adding 8192 and shifted down timerList (14) bits.
						int weight = (rowWeight * weights[weightX] + 8192) >> timerList;
						sums[0] += variableSet[pixelIndex * 4] * weight;
						sums[1] += variableSet[pixelIndex * 4 + 1] * weight;
						sums[2] += variableSet[pixelIndex * 4 + 2] * weight;
						sums[3] += variableSet[pixelIndex * 4 + 3] * weight;
						total += weight;
						// Columns advance until the weight index reaches limit (radius × 256), so
						// the number of taps per row follows from radius and childPropStore.
						weightX += childPropStore;
						if (weightX >= limit)
						{
							break;
						}
						currentColumn++;
						pixelIndex = PrintEditor(currentColumn, userDataEnabled - currentRow - 1);
					}
					weightY += timerHandle;
					if (weightY >= limit)
					{
						break;
					}
					currentColumn = column;
					currentRow++;
					pixelIndex = PrintEditor(currentColumn, userDataEnabled - currentRow - 1);
				}
				// Weights are signed shorts, so after normalising, a channel can fall below 0 or
				// exceed 255; the clamps keep every channel in 0..255.
				sums[0] /= total;
				sums[1] /= total;
				sums[2] /= total;
				sums[3] /= total;
				if (sums[0] < 0)
				{
					sums[0] = 0;
				}
				if (sums[1] < 0)
				{
					sums[1] = 0;
				}
				if (sums[2] < 0)
				{
					sums[2] = 0;
				}
				if (sums[3] < 0)
				{
					sums[3] = 0;
				}
				if (sums[3] > 255)
				{
					sums[3] = 255;
				}
				// Alpha is clamped before scaling by idAvailable: alpha 255 with idAvailable 128
				// gives (255*128+255)>>8 = 128.
				sums[3] = (sums[3] * idAvailable + 255) >> 8;
				if (sums[0] > 255)
				{
					sums[0] = 255;
				}
				if (sums[1] > 255)
				{
					sums[1] = 255;
				}
				if (sums[2] > 255)
				{
					sums[2] = 255;
				}
				nextData[pathCache] = (sums[3] << 24) + (sums[0] << 16) + (sums[1] << 8) + sums[2];
				pathCache++;
				syncObjectID = TextFileSettings.InsertActivator(syncObjectID);
				messageToken--;
			}
			while (messageToken > 0);
		}
	}
}
