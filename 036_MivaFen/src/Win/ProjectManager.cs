/*
 * Reads a range-to-class table: a count, then that many triples of start, end and class.
 * SelectBookmark returns the class of the first range holding the value, or -1. The constructor
 * sets the inherited format to 2.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Win
{
	internal class ProjectManager : DeploymentType
	{
		#region  Поля

		private ushort[] nextAddress;

		#endregion Поля

		#region Конструкторы.

		internal ProjectManager()
		{
			timerToken = 2;
		}
		#endregion Конструкторы.


		#region Методы.

		internal static ProjectManager DisableServer(Stream versionAvailable)
		{
			ProjectManager table = new ProjectManager();
			ushort ruleSetCount = OtfTable.ClearAction(versionAvailable, ref table.isValid);

			if (table.isValid)
			{
				table.nextAddress = new ushort[ruleSetCount * 3];
				OtfTable.UncheckAction(versionAvailable, table.nextAddress, ref table.isValid);
			}

			return table;
		}

		internal override int SelectBookmark(int versionAvailable)
		{
			// Ranges are tested in stored order with both ends inclusive: with the triple (10, 20,
			// 3), value 20 returns 3 and value 21 returns -1.
			for (int k = 0; k < nextAddress.Length; k += 3)
				if (nextAddress[k] <= versionAvailable && versionAvailable <= (nextAddress[k + 1]))
					return nextAddress[k + 2];

			return -1;
		}

		#endregion Методы.
	}
}
