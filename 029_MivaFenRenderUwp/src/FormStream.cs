/*
 * Resamples an indexed image: ListTeltanex turns each source sample position into a palette entry
 * index, and that entry's four bytes are read from uriInitialized. LoadSelection maps each output
 * position through rootLine and weights a rectangle of samples by products of two weight-table
 * entries. It then divides the four sums by the weight total, clamps them and packs them into one
 * int. The fourth byte becomes the top byte after scaling by versionMap. Because the base
 * ListTeltanex returns 0, every sample reads entry 0 unless a subclass overrides it.
 */
using MivaFen.Content;
using MivaFen.Core;

namespace MivaFen.Render.Uwp
{
	/// <summary>
	/// Resamples palette images. ListTeltanex maps a source pixel to a palette entry, and
	/// uriInitialized holds 4 bytes per entry.
	/// </summary>
	internal class FormStream : PartitionResolver
	{
		protected byte[] timerSet;

		protected int windowInstance;

		protected int nextKeywords;

		protected byte[] uriInitialized;

		protected int dataLength = 14;

		internal FormStream(PdfVisualImage syncObjectInstance, StoreTree containerInitialized, FunctionHelper lastCategory, byte[] previousHandler, byte wrapperAvailable)
			: base(syncObjectInstance, containerInitialized, lastCategory, wrapperAvailable)
		{
			namesSet = 1;
			uriInitialized = previousHandler;
			windowInstance = syncObjectInstance.Width;
			nextKeywords = syncObjectInstance.Height;
			timerSet = (syncObjectInstance.ImageStream as PdfImageStream).Strips[0];
		}

		/// <summary>
		/// Receives a column and the flipped row (nextKeywords - row - 1) and returns a palette
		/// entry index.
		/// </summary>
		internal virtual int ListTeltanex(int syncObjectInstance, int containerInitialized)
		{
			return 0;
		}

		internal virtual void DetachStream(int syncObjectInstance, int containerInitialized, int lastCategory, int previousHandler, byte[] wrapperAvailable)
		{
		}

		internal override void LoadSelection(int[] syncObjectInstance, int containerInitialized, int lastCategory, int previousHandler, int wrapperAvailable)
		{
			rootLine.IncreaseCommand(lastCategory + rootVariable, previousHandler + wrapperCount, wrapperAvailable);
			int[] array = new int[4];
			int num = 0;
			uint saveEmulator = captionSet.SaveEmulator;
			int num2 = (int)(saveEmulator << 8);
			int num3 = ((int)saveEmulator * categoryMap) >> 1;
			int num4 = ((int)saveEmulator * firstCaption) >> 1;
			short[] closeActivity = captionSet.CloseActivity;
			do
			{
				rootLine.UnregisterActivity(ref lastCategory, ref previousHandler);
				lastCategory += (parentTimer - num3);
				previousHandler += (lastVersion - num4);
				array[0] = (array[1] = (array[2] = (array[3] = 8192)));
				int num6 = previousHandler >> 8;
				int num7 = ((255 - (previousHandler & 0xFF)) * logEnabled) >> 8;
				int num8 = 0;
				int num9 = lastCategory >> 8;
				int num10 = ((255 - (lastCategory & 0xFF)) * fontList) >> 8;
				int num11 = num10;
				// The first sample's entry is fetched before the loops. Each later step fetches
				// the next entry right after moving the column or row, so num always belongs to
				// the sample about to be weighted. Coordinates reach ListTeltanex unclamped,
				// unlike the direct-sample resamplers.
				num = ListTeltanex(num9, nextKeywords - num6 - 1);
				int num12 = num9;
				int num13 = num6;
				while (true)
				{
					int num14 = closeActivity[num7];
					num10 = num11;
					do
					{
						// Weights use the same fixed-point rule as the other resamplers: (row
						// entry * column entry + 8192) >> 14.
						int num15 = (num14 * closeActivity[num10] + 8192) >> dataLength;
						array[0] += uriInitialized[num * 4] * num15;
						array[1] += uriInitialized[num * 4 + 1] * num15;
						array[2] += uriInitialized[num * 4 + 2] * num15;
						array[3] += uriInitialized[num * 4 + 3] * num15;
						num8 += num15;
						num10 += fontList;
						if (num10 >= num2)
						{
							break;
						}
						num12++;
						num = ListTeltanex(num12, nextKeywords - num13 - 1);
					}
					while (true);
					num7 += logEnabled;
					if (num7 >= num2)
					{
						break;
					}
					num12 = num9;
					num13++;
					num = ListTeltanex(num12, nextKeywords - num13 - 1);
				}
				// Division by the weight total normalises the sums; the 8192 starting bias is
				// divided along with them.
				array[0] /= num8;
				array[1] /= num8;
				array[2] /= num8;
				array[3] /= num8;
				// Negative weights can drive a sum below zero, so all four channels are clamped
				// before packing.
				if (array[0] < 0)
				{
					array[0] = 0;
				}
				if (array[1] < 0)
				{
					array[1] = 0;
				}
				if (array[2] < 0)
				{
					array[2] = 0;
				}
				if (array[3] < 0)
				{
					array[3] = 0;
				}
				if (array[3] > 255)
				{
					array[3] = 255;
				}
				// Alpha is clamped first and then scaled: 255 with versionMap 128 gives
				// (32640+255)>>8 = 128.
				array[3] = ((array[3] * versionMap + 255) >> 8);
				if (array[0] > 255)
				{
					array[0] = 255;
				}
				if (array[1] > 255)
				{
					array[1] = 255;
				}
				if (array[2] > 255)
				{
					array[2] = 255;
				}
				// The fourth palette byte goes to bits 24–31 and the first to bits 16–23.
				syncObjectInstance[containerInitialized] = (array[3] << 24) + (array[0] << 16) + (array[1] << 8) + array[2];
				containerInitialized++;
				rootLine = StoreTree.AttachStore(rootLine);
				wrapperAvailable--;
			}
			while (wrapperAvailable > 0);
		}
	}
}
