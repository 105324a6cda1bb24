/*
 * Holds one rule made of four arrays read back to back. lockEnabled is a counted list, and
 * filterCache is a list whose stored count includes one item that is not in the data. parentId is
 * another counted list, and nextUserData holds index pairs. TreeNodeInvoker matches these through
 * ViewComponent (items before), RemoveDeployment (items after the first), ChangeMethod (lookahead)
 * and RebuildAction (position and lookup pairs).
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Win
{
	internal class DeploymentDesigner : OtfTable
	{
		private int[] lockEnabled;
		private ushort queryMap;
		private int[] filterCache;
		private int[] parentId;
		private int[] nextUserData;

		public DeploymentDesigner()
		{
		}

#region Свойства.

		internal int[] ViewComponent
		{
			get => lockEnabled;
		}

		internal int[] RemoveDeployment
		{
			get => filterCache;
		}

		internal int[] ChangeMethod
		{
			get => parentId;
		}

		internal int[] RebuildAction
		{
			get => nextUserData;
		}
#endregion Свойства.

		#region Методы.
		internal static DeploymentDesigner AddDisk(Stream versionAvailable)
		{
			DeploymentDesigner table = new DeploymentDesigner();
			ushort numberOfBaseClassRecords = OtfTable.ClearAction(versionAvailable, ref table.isValid);
			table.lockEnabled = new int[numberOfBaseClassRecords];
			OtfTable.UncheckAction(versionAvailable, table.lockEnabled, ref table.isValid);

			table.queryMap = OtfTable.ClearAction(versionAvailable, ref table.isValid);
			// The count includes the first matched item, which is not stored, so a count of 3
			// gives 2 entries; a count of 0 is clamped to an empty array instead of length -1.
			table.filterCache = new int[table.queryMap > 0 ? table.queryMap - 1 : 0];
			OtfTable.UncheckAction(versionAvailable, table.filterCache, ref table.isValid);
			
			ushort numberOfBaseRecords = OtfTable.ClearAction(versionAvailable, ref table.isValid);
			table.parentId = new int[numberOfBaseRecords];
			OtfTable.UncheckAction(versionAvailable, table.parentId, ref table.isValid);

			ushort glyphsCount = OtfTable.ClearAction(versionAvailable, ref table.isValid);
			// Each entry is a pair of sequence position and lookup index, so a count of 2 reads 4
			// ints.
			table.nextUserData = new int[(glyphsCount) * 2];
			OtfTable.UncheckAction(versionAvailable, table.nextUserData, ref table.isValid);
			return table;
		}

#endregion Методы.
	}
}
