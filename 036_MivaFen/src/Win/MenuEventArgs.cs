/*
 * Reads a count followed by pairs of ushorts and builds a dictionary that maps the first value of
 * each pair to the second. Lookups match the key exactly.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Win
{
	class MenuEventArgs : AssistantConverter
	{
		 private System.Collections.Generic.Dictionary<ushort, ushort> rangeToOffset;

		 public MenuEventArgs()
		 {
		 }

		 public static MenuEventArgs Load(Stream stream)
		 {
			MenuEventArgs table = new MenuEventArgs();

			uint rangeCount = OtfTable.TestDeployment(stream, ref table.isValid);
			// The data holds count + 1 pairs. For example, a count of 3 gives 8 values and 4 keys.
			long rangeLength = ((long)rangeCount + 1) * 2;

			if(rangeLength * 2 > stream.Length - stream.Position)
			{
				table.isValid = false;
				rangeLength = 0;
			}

			ushort [] ranges = new ushort[rangeLength];

			OtfTable.FreePane(stream, ranges, ref table.isValid);

			table.rangeToOffset = new System.Collections.Generic.Dictionary<ushort,ushort>();

			for(int i=0; i < ranges.Length; i=i+2)
			{
				// If a key repeats, the later pair's value wins.
				table.rangeToOffset[ranges[i]] = ranges[i + 1];
			}

			return table;
		 }

		 internal override uint TestDirectory(ushort idx, ushort multiply)
		 {
			// Only idx is used as the key, multiply plays no part, and unknown keys give 0.
			if(!rangeToOffset.ContainsKey(idx))
			{
				return 0;
			}

			return rangeToOffset[idx];
		 }
	}
}
