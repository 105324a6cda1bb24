/*
 * Fills a run of packed ints by nearest-neighbor sampling of a 4-byte-per-pixel image strip,
 * stepping the IconSite once per output entry.
 */
namespace SeldaZo
{
	using Content;
	using Core;

	internal class PackageOptions : FunctionSettings
	{
		internal PackageOptions(PdfVisualImage parentDataset, IconSite printer, byte actionsystem) : base(parentDataset, printer, actionsystem)
		{
			idInitialized = 4;
		}

		internal override void ViewAssistant(int[] items, int position, int passwordLength, int itemsAllocation, int length)
		{
			idCount.SelectOptions(passwordLength + valuesSet, itemsAllocation + rootSyncObject, length);
			byte[] numArray = (containerList.ImageStream as PdfImageStream).Strips[0];
			int num = containerList.Width;
			int num1 = containerList.Height;
			do
			{
				int num2;
				int num3 = 0;
				int num4 = 0;
				idCount.LoadSolution(ref num3, ref num4);
				// Dropping the 8 fractional bits gives the pixel, which is then clamped into the
				// image.
				int num5 = num3 >> 8;
				int num6 = num4 >> 8;
				int num7 = num5;
				if (num7 < 0)
				{
					num7 = 0;
				}
				if (num7 >= num)
				{
					num7 = num - 1;
				}
				int num8 = num6;
				if (num8 < 0)
				{
					num8 = 0;
				}
				if (num8 >= num1)
				{
					num8 = num1 - 1;
				}
				// Rows are counted from the bottom of the strip, so y=0 reads the last row of the
				// image data.
				num2 = ((containerList.Height - num8 - 1) * num + num7) * idInitialized;
				// Byte 3 goes to the top byte, followed by bytes 0, 1 and 2 in that order.
				items[position] = ((((((0 | numArray[num2 + 3]) << 8) | numArray[num2]) << 8) | numArray[num2 + 1]) << 8) | numArray[num2 + 2];
				position++;
				idCount = IconSite.IncreaseConfig(idCount);
				length--;
			}
			while (length > 0);
		}
	}
}
