/*
 * Reads a shorter rule variant. Both counts come first, then the input list, whose stored count
 * includes the unstored first item, and then the position and lookup pairs; this variant has no
 * lists for items before or after the input.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Win
{
	internal class DirectoryEditor : OtfTable
	{
		private ushort queryMap;
		private int[] filterCache;
		private int[] nextUserData;

		public DirectoryEditor()
		{
		}

#region Свойства.

		internal int[] RemoveDeployment
		{
			get => filterCache;
		}

		internal int[] RebuildAction
		{
			get => nextUserData;
		}
#endregion Свойства.

		#region Методы.
		internal static DirectoryEditor AddDisk(Stream versionAvailable)
		{
			DirectoryEditor table = new DirectoryEditor();
			table.queryMap = OtfTable.ClearAction(versionAvailable, ref table.isValid);
			ushort glyphsCount = OtfTable.ClearAction(versionAvailable, ref table.isValid);
			// A count of 4 reads 3 values; 0 gives an empty array rather than a negative length.
			table.filterCache = new int[table.queryMap > 0 ? table.queryMap - 1 : 0];
			OtfTable.UncheckAction(versionAvailable, table.filterCache, ref table.isValid);

			table.nextUserData = new int[(glyphsCount) * 2];
			OtfTable.UncheckAction(versionAvailable, table.nextUserData, ref table.isValid);
			return table;
		}

#endregion Методы.
	}
}
