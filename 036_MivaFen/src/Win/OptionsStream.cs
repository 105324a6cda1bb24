/*
 * Reads a header of two signed values around an offset, and parses an ActivityLoader right after
 * it using the second signed value. It then follows the offset, measured from the header start, to
 * a NodeList stored in the inherited rootFont. A zero offset leaves rootFont unset.
 */
using System.IO;

using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Win
{
	internal class OptionsStream : AddinTable
	{
		private ActivityLoader previousLine;

		internal OptionsStream()
		{
		}


		internal ActivityLoader InsertActivator
		{
			get { return previousLine; }
		}






		// static methods
		internal static OptionsStream OpenNetwork(Stream dataSet)
		{
			long s = dataSet.Position;

			OptionsStream act = new OptionsStream();

			act.containerMap = AllocateToolbar(dataSet, ref act.isValid);
			ushort offset = PrintActivator(dataSet, ref act.isValid);
			act.firstLog = AllocateToolbar(dataSet, ref act.isValid);

			act.previousLine = ActivityLoader.ToggleWindow(dataSet, act.firstLog);


			if (offset > 0)
			{
				dataSet.Seek(s + offset, SeekOrigin.Begin);
				act.rootFont = NodeList.DisposeActivator(dataSet);
			}

			return act;
		}



		public override string ToString()
		{
			string name = "Original";

			return name;
		}
	}

}
