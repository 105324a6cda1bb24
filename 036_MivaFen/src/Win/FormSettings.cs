/*
 * Reads a ushort count followed by that many ActivatorSite records, each parsed with the table
 * start as its base so that offsets inside them are relative to this table. A positive length
 * argument marks the object invalid when the table would run past the end of the stream; zero
 * skips that check.
 */
using System.IO;

using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Win
{
	internal class FormSettings : OtfTable
	{
		// props

		private ushort outputList;

		private ActivatorSite[] generatorCache;

		// end fields

		internal FormSettings()
		{
		}


		// props

		internal ushort FindTemplate
		{
			get { return outputList; }
			set { outputList = value; }
		}

		internal ActivatorSite[] RebuildAssembly
		{
			get { return generatorCache; }
			set { generatorCache = value; }
		}


		// static methods
		internal static FormSettings DisposeActivator(Stream dataSet, int keywordsList)
		{
			long s = dataSet.Position;

			FormSettings act = new FormSettings();

			if (keywordsList > 0)
				act.IsValid = (s + keywordsList <= dataSet.Length);

			act.outputList = PrintActivator(dataSet, ref act.isValid);


			act.generatorCache = new ActivatorSite[act.outputList];

			for (int i = 0; i < act.outputList; i++)
			{
				act.generatorCache[i] = ActivatorSite.DisposeActivator(dataSet, 0, s);
			}

			return act;
		}
	}

}
