/*
 * Reads a count and that many offsets, measured from the table start, then parses one EditorStream
 * entry at each offset. The context passed in decides which reader builds the entries: an
 * OptionsService selects StreamHelper, otherwise an OutlineContext selects TeltanexOptions, and
 * when both are null ClearConfig stays an array of nulls. All offsets are read before any seek,
 * because the seeks move the stream away from the offset list.
 */
using System.IO;

using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Win
{
	internal class XmlFileLoader : OtfTable
	{
		// props

		private ushort containerCache;
		private ushort[] childManager;
		private EditorStream[] timerEnabled;

		// end fiels

		internal XmlFileLoader()
		{
		}

		internal ushort RemoveDomain
		{
			get { return containerCache; }
			set { containerCache = value; }
		}

		internal ushort[] AddMemory
		{
			get { return childManager; }
			set { childManager = value; }
		}

		internal EditorStream[] ClearConfig
		{
			get { return timerEnabled; }
			set { timerEnabled = value; }
		}


		// static methods
		internal static XmlFileLoader DisposeActivator(Stream dataSet, int keywordsList, OptionsService lineList, 
			OutlineContext valuesHandle)
		{
			long s = dataSet.Position;

			XmlFileLoader act = new XmlFileLoader();

			if (keywordsList > 0)
				act.IsValid = (s + keywordsList) <= dataSet.Length;

			act.containerCache = PrintActivator(dataSet, ref act.isValid);

			act.childManager = new ushort[act.containerCache];

			DisableToolbox(dataSet, act.childManager, ref act.isValid);


			// When both contexts are supplied, only the OptionsService branch runs.
			act.timerEnabled = new EditorStream[act.containerCache];


			// navigate to result list;
			if (lineList != null)
			{
				for (int i = 0; i < act.containerCache; i++)
				{
					long s1 = dataSet.Seek(s + act.childManager[i], SeekOrigin.Begin);
					act.timerEnabled[i] = StreamHelper.DisposeActivator(dataSet, 0, lineList);
				}
			}
			else if (valuesHandle != null)
			{
				for (int i = 0; i < act.containerCache; i++)
				{
					// navigate to result list
					dataSet.Seek(s + act.childManager[i], SeekOrigin.Begin);
					act.timerEnabled[i] = TeltanexOptions.DisposeActivator(dataSet, 0, valuesHandle);
				}
			}

			return act;
		}
	}
}
