/*
 * Reads a ushort count and then that many ushort values into ReplaceBookmark. A count of zero
 * reads nothing more and leaves ReplaceBookmark null rather than an empty array.
 */
using System.IO;

using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Win
{
	internal class ProcessList : OtfTable
	{
		// props

		private ushort[] childLog;

		// end fields

		internal ProcessList()
		{
		}


		// props

		internal ushort[] ReplaceBookmark
		{
			get { return childLog; }
			set { childLog = value; }
		}


		// static methods
		internal static ProcessList DisposeActivator(Stream dataSet)
		{
			ProcessList act = new ProcessList();

			ushort count = PrintActivator(dataSet, ref act.isValid);

			if (count > 0)
			{
				act.childLog = new ushort[count];

				DisableToolbox(dataSet, act.childLog, ref act.isValid);
			}

			return act;
		}
	}

}
