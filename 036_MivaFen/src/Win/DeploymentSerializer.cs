/*
 * Reads a table header of a uint value, an entry count and another ushort, followed by that many
 * StubCollection entries. Every entry receives the table's start position as its base, so offsets
 * inside entries resolve against the table start rather than the entry. The properties expose the
 * parsed header and entries and can also be set.
 */
using System.IO;

using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Win
{
	// 1146308935
	internal class DeploymentSerializer : OtfTable
	{
		// props

		private uint sessionToken;
		private ushort windowCache;
		private ushort childNode;

		private StubCollection[] dataPosition;

		// end fileds

		internal DeploymentSerializer() : base()
		{
			tag = 0x44534947;
		}


		// props

		internal uint ReduceFile
		{
			get { return sessionToken; }
			set { sessionToken = value; }
		}

		internal ushort CleanSolution
		{
			get { return windowCache; }
			set { windowCache = value; }
		}

		internal ushort IncreaseSymbol
		{
			get { return childNode; }
			set { childNode = value; }
		}

		internal StubCollection[] EditWindow
		{
			get { return dataPosition; }
			set { dataPosition = value; }
		}



		// static methods
		internal static DeploymentSerializer DisposeActivator(Stream dataSet, uint keywordsList)
		{
			DeploymentSerializer act = new DeploymentSerializer();

			// With a length of zero the bounds check is skipped; otherwise the table must fit in
			// the remaining stream.
			if (keywordsList > 0)
				act.IsValid = (dataSet.Position + keywordsList <= dataSet.Length);

			long s = dataSet.Position;

			act.sessionToken = CopyPane(dataSet, ref act.isValid);
			act.windowCache = PrintActivator(dataSet, ref act.isValid);
			act.childNode = PrintActivator(dataSet, ref act.isValid);


			// windowCache is the entry count; zero gives an empty array.
			act.dataPosition = new StubCollection[act.windowCache];

			for (int i = 0; i < act.windowCache; i++)
			{
				act.dataPosition[i] = StubCollection.DisposeActivator(dataSet, 0, s);
			}

			return act;
		}
	}

}
