/*
 * Resamples a four-byte-per-pixel image strip with a clamped, separable fixed-point kernel and
 * keeps the fourth byte as alpha. When a VectorInvoker is supplied, it is run first over the same
 * span into a scratch array. After resampling, the low byte of each of its results replaces the
 * alpha byte of the matching output, scaled by versionMap. That secondary call must see the
 * unmodified start coordinates, so it runs before the loop that changes them.
 */
using MivaFen.Content;
using MivaFen.Core;

namespace MivaFen.Render.Uwp
{
	internal class MethodTree : PartitionResolver
	{
		/// <summary>
		/// Optional second source whose per-pixel results supply alpha; null skips both the scratch
		/// fill and the alpha pass.
		/// </summary>
		private VectorInvoker previousColor;

		protected byte[] timerSet;

		protected int windowInstance;

		protected int nextKeywords;

		protected int dataLength = 14;

		internal MethodTree(PdfVisualImage syncObjectInstance, StoreTree containerInitialized, FunctionHelper lastCategory, byte previousHandler, VectorInvoker wrapperAvailable)
			: base(syncObjectInstance, containerInitialized, lastCategory, previousHandler)
		{
			namesSet = 4;
			windowInstance = syncObjectInstance.Width;
			nextKeywords = syncObjectInstance.Height;
			previousColor = wrapperAvailable;
			timerSet = (syncObjectInstance.ImageStream as PdfImageStream).Strips[0];
		}

		internal override void LoadSelection(int[] syncObjectInstance, int containerInitialized, int lastCategory, int previousHandler, int wrapperAvailable)
		{
			rootLine.IncreaseCommand(lastCategory + rootVariable, previousHandler + wrapperCount, wrapperAvailable);
			int[] array = new int[4];
			int num = 0;
			// Start index of this run in the output array, kept for the alpha pass after the loop.
			int num2 = containerInitialized;
			uint saveEmulator = captionSet.SaveEmulator;
			int num3 = (int)(saveEmulator << 8);
			int num4 = ((int)saveEmulator * categoryMap) >> 1;
			int num5 = ((int)saveEmulator * firstCaption) >> 1;
			short[] closeActivity = captionSet.CloseActivity;
			// Scratch buffer with one slot per output pixel for previousColor's results.
			int[] array2 = new int[wrapperAvailable];
			if (previousColor != null)
			{
				// Called before the loop because lastCategory and previousHandler are changed for
				// each pixel below.
				previousColor.LoadSelection(array2, 0, lastCategory, previousHandler, wrapperAvailable);
			}
			do
			{
				rootLine.UnregisterActivity(ref lastCategory, ref previousHandler);
				lastCategory += (parentTimer - num4);
				previousHandler += (lastVersion - num5);
				array[0] = (array[1] = (array[2] = (array[3] = 8192)));
				int num7 = previousHandler >> 8;
				int num8 = ((255 - (previousHandler & 0xFF)) * logEnabled) >> 8;
				int num9 = 0;
				int num10 = lastCategory >> 8;
				int num11 = ((255 - (lastCategory & 0xFF)) * fontList) >> 8;
				int num12 = num11;
				int num13 = num10;
				int num14 = num7;
				int num16;
				int num18;
				while (true)
				{
					num16 = num14;
					if (num16 < 0)
					{
						num16 = 0;
					}
					else if (num16 >= nextKeywords)
					{
						num16 = nextKeywords - 1;
					}
					// One row weight is reused across every column of that row; the column index
					// restarts from num12 each row.
					int num17 = closeActivity[num8];
					num11 = num12;
					while (true)
					{
						num18 = num13;
						if (num18 < 0)
						{
							num18 = 0;
						}
						else if (num18 >= windowInstance)
						{
							num18 = windowInstance - 1;
						}
						// The stride is four bytes per pixel, and rows are taken from the end, so
						// row 0 reads the last stored row.
						num = ((nextKeywords - num16 - 1) * windowInstance + num18) * namesSet;
						int num19 = (num17 * closeActivity[num11] + 8192) >> dataLength;
						array[0] += timerSet[num] * num19;
						array[1] += timerSet[num + 1] * num19;
						array[2] += timerSet[num + 2] * num19;
						array[3] += timerSet[num + 3] * num19;
						num9 += num19;
						num11 += fontList;
						if (num11 < num3)
						{
							num13++;
							continue;
						}
						break;
					}
					num8 += logEnabled;
					if (num8 >= num3)
					{
						break;
					}
					num13 = num10;
					num14++;
				}
				// The weight total divides all four sums, including the 8192 each one started
				// with.
				array[0] /= num9;
				array[1] /= num9;
				array[2] /= num9;
				array[3] /= num9;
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
				// Channels are clamped to 0–255 because table weights can be negative. Alpha is
				// scaled by versionMap only when it is packed.
				if (array[3] > 255)
				{
					array[3] = 255;
				}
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
				// Alpha is scaled by versionMap: 255 with versionMap 256 gives (65280+255)>>8 =
				// 255.
				syncObjectInstance[containerInitialized] = ((array[3] * versionMap + 255) >> 8 << 24) + (array[0] << 16) + (array[1] << 8) + array[2];
				containerInitialized++;
				rootLine = StoreTree.AttachStore(rootLine);
				wrapperAvailable--;
			}
			while (wrapperAvailable > 0);
			if (previousColor != null)
			{
				for (int i = 0; i < array2.Length; i++)
				{
					// Keeps the low 24 bits and rebuilds the top byte from the secondary result's
					// low byte: 200 with versionMap 256 gives (51200+255)>>8 = 200.
					syncObjectInstance[num2 + i] = (syncObjectInstance[num2 + i] & 0xFFFFFF) + ((array2[i] & 0xFF) * versionMap + 255 >> 8 << 24);
				}
			}
		}
	}
}
