/*
 * Fills a run of packed ints by bilinear sampling of a 4-byte-per-pixel strip. Each entry blends
 * the four clamped neighbors of the stepped position, weighted by its 8-bit fraction. An optional
 * second FunctionSettings first samples the same span into a scratch array. The low bytes of that
 * array then replace the top byte of every result, scaled by handlerMap.
 */
namespace SeldaZo
{
	using Content;
	using Core;

	internal class XmlFileScope : FunctionSettings
	{
		/// <summary>
		/// Optional sampler whose output serves as a per-entry mask; null skips the mask pass.
		/// </summary>
		private FunctionSettings parentDataset;

		internal XmlFileScope(PdfVisualImage parentDataset, IconSite printer, byte actionsystem, FunctionSettings functionCanvas) : base(parentDataset, printer, actionsystem)
		{
			idInitialized = 4;
			this.parentDataset = functionCanvas;
		}

		internal override void ViewAssistant(int[] items, int position, int passwordLength, int itemsAllocation, int length)
		{
			idCount.SelectOptions(passwordLength + valuesSet, itemsAllocation + rootSyncObject, length);
			byte[] numArray = (containerList.ImageStream as PdfImageStream).Strips[0];
			int num = containerList.Width;
			int num1 = containerList.Height;
			int[] numArray1 = new int[4];
			int[] numArray2 = new int[length];
			int num2;
			// Saves the start index so the mask pass rewrites the same entries this call wrote.
			int num3 = position;
			if (parentDataset != null)
			{
				parentDataset.ViewAssistant(numArray2, 0, passwordLength, itemsAllocation, length);
			}
			do
			{
				int num4 = 0;
				int num5 = 0;
				idCount.LoadSolution(ref num4, ref num5);
				// Offsets are removed before splitting: an adjusted 2637 gives pixel 10 and
				// fraction 77 of 256.
				num4 = num4 - pathPosition;
				num5 = num5 - queryHeader;
				int num6 = num4 >> 8;
				int num7 = num5 >> 8;
				// 32768 is half of 1 << 16, so the final >> 16 rounds to nearest instead of
				// truncating.
				numArray1[0] = 32768;
				numArray1[1] = 32768;
				numArray1[2] = 32768;
				numArray1[3] = 32768;
				num4 = num4 & 255;
				num5 = num5 & 255;
				int num8 = num6;
				if (num8 < 0)
				{
					num8 = 0;
				}
				if (num8 >= num)
				{
					num8 = num - 1;
				}
				int num9 = num7;
				if (num9 < 0)
				{
					num9 = 0;
				}
				if (num9 >= num1)
				{
					num9 = num1 - 1;
				}
				num2 = ((containerList.Height - num9 - 1) * num + num8) * idInitialized;
				// Weight for the top-left neighbor is (parentOptions minus x fraction) times
				// (parentOptions minus y fraction). The other three neighbors swap in the
				// fractions themselves, so the nearer pixel weighs more.
				int num10 = (parentOptions - num4) * (parentOptions - num5);
				// A zero byte 3 adds 255 to each of the first three accumulators and nothing to
				// the fourth, so fully transparent pixels blend as white with no alpha.
				if (numArray[num2 + 3] == 0)
				{
					numArray1[0] += num10 * 255;
					numArray1[1] += num10 * 255;
					numArray1[2] += num10 * 255;
				}
				else
				{
					// The post-increments walk bytes 0 to 3 of the pixel into accumulators 0 to 3.
					numArray1[0] += num10 * numArray[num2++];
					numArray1[1] += num10 * numArray[num2++];
					numArray1[2] += num10 * numArray[num2++];
					numArray1[3] += num10 * numArray[num2];
				}
				num8 = num6 + 1;
				if (num8 < 0)
				{
					num8 = 0;
				}
				if (num8 >= num)
				{
					num8 = num - 1;
				}
				int num11 = num8;
				num8 = num7;
				if (num8 < 0)
				{
					num8 = 0;
				}
				if (num8 >= num1)
				{
					num8 = num1 - 1;
				}
				num2 = ((containerList.Height - num8 - 1) * num + num11) * idInitialized;
				num10 = num4 * (parentOptions - num5);
				if (numArray[num2 + 3] == 0)
				{
					numArray1[0] += num10 * 255;
					numArray1[1] += num10 * 255;
					numArray1[2] += num10 * 255;
				}
				else
				{
					numArray1[0] += num10 * numArray[num2++];
					numArray1[1] += num10 * numArray[num2++];
					numArray1[2] += num10 * numArray[num2++];
					numArray1[3] += num10 * numArray[num2];
				}
				num8 = num6;
				if (num8 < 0)
				{
					num8 = 0;
				}
				if (num8 >= num)
				{
					num8 = num - 1;
				}
				int num12 = num8;
				num9 = num7 + 1;
				if (num9 < 0)
				{
					num9 = 0;
				}
				if (num9 >= num1)
				{
					num9 = num1 - 1;
				}
				int num13 = num9;
				if (num13 >= num1)
				{
					num13 = num1 - 1;
				}
				num2 = ((containerList.Height - num13 - 1) * num + num12) * idInitialized;
				num10 = (parentOptions - num4) * num5;
				if (numArray[num2 + 3] == 0)
				{
					numArray1[0] += num10 * 255;
					numArray1[1] += num10 * 255;
					numArray1[2] += num10 * 255;
				}
				else
				{
					numArray1[0] += num10 * numArray[num2++];
					numArray1[1] += num10 * numArray[num2++];
					numArray1[2] += num10 * numArray[num2++];
					numArray1[3] += num10 * numArray[num2];
				}
				num8 = num6 + 1;
				if (num8 < 0)
				{
					num8 = 0;
				}
				if (num8 >= num)
				{
					num8 = num - 1;
				}
				int num14 = num8;
				num9 = num7 + 1;
				if (num9 < 0)
				{
					num9 = 0;
				}
				if (num9 >= num1)
				{
					num9 = num1 - 1;
				}
				int num15 = num9;
				num2 = ((containerList.Height - num15 - 1) * num + num14) * idInitialized;
				num10 = num4 * num5;
				if (numArray[num2 + 3] == 0)
				{
					numArray1[0] += num10 * 255;
					numArray1[1] += num10 * 255;
					numArray1[2] += num10 * 255;
				}
				else
				{
					numArray1[0] += num10 * numArray[num2++];
					numArray1[1] += num10 * numArray[num2++];
					numArray1[2] += num10 * numArray[num2++];
					numArray1[3] += num10 * numArray[num2];
				}
				// Each sum is shifted down 16 bits, and the fourth is also scaled by
				// handlerMap/255 (128 with handlerMap 128 gives 64). The result is packed above
				// channels 0, 1 and 2.
				items[position] = ((numArray1[3] >> 16) * handlerMap / 255 << 24) + ((numArray1[0] >> 16) << 16) + ((numArray1[1] >> 16) << 8) + (numArray1[2] >> 16);
				position++;
				idCount = IconSite.IncreaseConfig(idCount);
				length--;
			}
			while (length > 0);
			if (parentDataset != null)
			{
				for (int i = 0; i < numArray2.Length; i++)
				{
					// Keeps the low 24 bits and sets the top byte from the mask: mask 128 with
					// handlerMap 255 gives (32640 + 255) >> 8 = 128.
					items[num3 + i] = (items[num3 + i] & 16777215) + ((numArray2[i] & 255) * handlerMap + 255 >> 8 << 24);
				}
			}
		}
	}
}
