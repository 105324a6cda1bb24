/*
 * Holds parentValues 16-bit entries filled from the stream by OtfTable.HideVector, and
 * DeleteClient indexes them by key minus base, yielding 0 outside the table.
 */
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Mono
{
	internal class ControlTable : AssistantTable
	{
		private ushort[] colorCount;

		internal ControlTable()
		{
		}

		internal static ControlTable UncheckGroup (System.IO.Stream categoryList, uint parentValues)
		{
		    var tempData = new ControlTable();
			tempData.colorCount = new ushort[parentValues];
			MivaFen.Graphics.Fonts.Otf.OtfTable.HideVector(categoryList, tempData.colorCount, ref tempData.isValid);

			return tempData;
		}

		internal override uint DeleteClient (ushort categoryList, ushort parentValues)
		{
			// With a 3-entry table and base 8, key 10 returns entry 2, while keys 7 or 11 return
			// 0.
			if(categoryList < parentValues || (categoryList - parentValues) >= colorCount.Length)
			{
				return 0;
			}

			return colorCount [categoryList - parentValues];
		}
	}
}
