/*
 * Reads two values through PrintConnection into the double properties RemoveFile and ExitNode. The
 * reads can be preceded by a check that the given length fits in the stream from the current
 * position.
 */
using MivaFen.Graphics.Fonts;
using MivaFen.Graphics.Fonts.Otf;
using System.IO;

namespace MivaFen.Wpf
{
	internal class DatabaseSet : OtfTable
	{
		internal DatabaseSet()
		{
		}

		internal double RemoveFile
		{
			get
			{
				return this.namesCache;
			}
			set
			{
				this.namesCache = value;
			}
		}

		internal double ExitNode
		{
			get
			{
				return this.optionsCount;
			}
			set
			{
				this.optionsCount = value;
			}
		}

		internal static DatabaseSet BatchBuildDatabase(System.IO.Stream userDataAvailable, int userDataInitialized)
		{
			DatabaseSet databaseSet = new DatabaseSet();
			// A zero or negative length skips the check, so IsValid is not set here and the reads
			// decide it alone.
			if (userDataInitialized > 0)
			{
				databaseSet.IsValid = (userDataAvailable.Position + (long)userDataInitialized <= userDataAvailable.Length);
			}
			databaseSet.namesCache = OtfTable.PrintConnection(userDataAvailable, ref databaseSet.isValid);
			databaseSet.optionsCount = OtfTable.PrintConnection(userDataAvailable, ref databaseSet.isValid);
			return databaseSet;
		}

		private double namesCache;

		private double optionsCount;
	}
}
