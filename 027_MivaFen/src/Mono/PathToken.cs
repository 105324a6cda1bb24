/*
 * Reads a count and then count + 1 pairs of 16-bit values into a dictionary from first to second,
 * where a repeated key keeps its last value. DeleteClient looks up by its first argument only and
 * returns 0 for unknown keys.
 */
namespace MivaFen.Mono
{
	using System.Collections.Generic;
	using MivaFen.Graphics.Fonts.Otf;

	internal class PathToken : AssistantTable
	{
		private Dictionary<ushort, ushort> valuesSet;

		internal PathToken ()
		{
		}

		internal static PathToken UncheckGroup(System.IO.Stream categoryList)
		{
			var tempData = new PathToken();

			var count = OtfTable.ClearPartition(categoryList, ref tempData.isValid);
			// A count of 1 reads 4 values, forming 2 pairs.
			var values = new ushort[((int)count + 1) * 2];
			OtfTable.HideVector(categoryList, values, ref tempData.isValid);

			tempData.valuesSet = new Dictionary<ushort, ushort>();

			for(int i = 0; i < values.Length; i += 2)
			{
				tempData.valuesSet [values [i]] = (ushort) values [i + 1];
			}

			return tempData;
		}

		internal override uint DeleteClient (ushort categoryList, ushort parentValues)
		{
			if(!valuesSet.ContainsKey(categoryList))
			{
				return 0;
			}

			return valuesSet [categoryList];
		}
	}
}
