/*
 * Resamples a three-byte-per-pixel image strip into packed 32-bit values, using the weight table
 * and 256-scaled steps that PartitionResolver.RegisterForm derives. For each output pixel,
 * LoadSelection walks a rectangle of source pixels, clamped to the image edges. It weights each
 * pixel by the product of two entries of one table, divides by the weight total, clamps each
 * channel to 0–255 and packs the result with a constant alpha.
 */
using MivaFen.Content;
using MivaFen.Core;

namespace MivaFen.Render.Uwp
{
	internal class DomainStream : PartitionResolver
	{
		protected byte[] timerSet;

		/// <summary>
		/// Source width in pixels, used both as the row stride and as the column clamp limit.
		/// </summary>
		protected int windowInstance;

		protected int nextKeywords;

		/// <summary>
		/// Shift that brings a product of two table entries back to table scale: two entries of
		/// 16384 give (16384*16384+8192)&gt;&gt;14 = 16384.
		/// </summary>
		protected int dataLength = 14;

		internal DomainStream(PdfVisualImage syncObjectInstance, StoreTree containerInitialized, FunctionHelper lastCategory, byte previousHandler)
			: base(syncObjectInstance, containerInitialized, lastCategory, previousHandler)
		{
			namesSet = 3;
			windowInstance = syncObjectInstance.Width;
			nextKeywords = syncObjectInstance.Height;
			// Only the first strip is read, indexed as whole rows of windowInstance pixels at
			// three bytes each.
			timerSet = (syncObjectInstance.ImageStream as PdfImageStream).Strips[0];
		}

		internal override void LoadSelection(int[] syncObjectInstance, int containerInitialized, int lastCategory, int previousHandler, int wrapperAvailable)
		{
			rootLine.IncreaseCommand(lastCategory + rootVariable, previousHandler + wrapperCount, wrapperAvailable);
			int[] array = new int[3];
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
				array[0] = (array[1] = (array[2] = 8192));
				int num6 = previousHandler >> 8;
				// The kernel index starts from the inverted 8-bit fraction: fraction 64 with
				// logEnabled 128 gives (191*128)>>8 = 95. Row stepping stops once the index
				// reaches saveEmulator<<8.
				int num7 = ((255 - (previousHandler & 0xFF)) * logEnabled) >> 8;
				int num8 = 0;
				int num9 = lastCategory >> 8;
				int num10 = ((255 - (lastCategory & 0xFF)) * fontList) >> 8;
				int num11 = num10;
				int num12 = num9;
				int num13 = num6;
				int num15;
				int num17;
				while (true)
				{
					num15 = num13;
					// Clamping row and column repeats edge pixels for taps that fall outside the
					// image.
					if (num15 < 0)
					{
						num15 = 0;
					}
					else if (num15 >= nextKeywords)
					{
						num15 = nextKeywords - 1;
					}
					int num16 = closeActivity[num7];
					num10 = num11;
					while (true)
					{
						num17 = num12;
						if (num17 < 0)
						{
							num17 = 0;
						}
						else if (num17 >= windowInstance)
						{
							num17 = windowInstance - 1;
						}
						// Rows are read from the end: with nextKeywords 10, row 0 maps to stored
						// row 9.
						num = ((nextKeywords - num15 - 1) * windowInstance + num17) * namesSet;
						int num18 = (num16 * closeActivity[num10] + 8192) >> dataLength;
						array[0] += timerSet[num] * num18;
						array[1] += timerSet[num + 1] * num18;
						array[2] += timerSet[num + 2] * num18;
						num8 += num18;
						num10 += fontList;
						if (num10 < num2)
						{
							num12++;
							continue;
						}
						break;
					}
					num7 += logEnabled;
					if (num7 >= num2)
					{
						break;
					}
					num12 = num9;
					num13++;
				}
				// num8 is the sum of every weight applied; the channel sums started at 8192, not
				// 0.
				array[0] /= num8;
				array[1] /= num8;
				array[2] /= num8;
				// Negative table entries can push a channel outside 0–255, so each one is clamped.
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
				// Alpha is (255*versionMap+255)>>8, so versionMap 256 gives 255; the first source
				// byte lands in bits 16–23.
				syncObjectInstance[containerInitialized] = ((255 * versionMap + 255 >> 8 << 24) + (array[0] << 16) + (array[1] << 8) + array[2]);
				containerInitialized++;
				rootLine = StoreTree.AttachStore(rootLine);
				// The do-while runs the body once even if wrapperAvailable starts at zero.
				wrapperAvailable--;
			}
			while (wrapperAvailable > 0);
		}
	}
}
