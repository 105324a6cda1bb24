/*
 * Parses a list of tagged records. The list holds a count, then for each record a 32-bit tag and a
 * ushort offset relative to the start position. One NetworkSettings is built per record:
 * ExitSolution gets the tag cast to OptionsScope, and AttachEmulator gets a ConnectionEditor
 * parsed at the offset.
 */
using MivaFen.Graphics.Fonts;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Graphics;
using System.IO;

namespace MivaFen.Wpf
{
	internal class StubDictionary : OtfTable
	{
		internal StubDictionary()
		{
		}

		internal NetworkSettings[] DeployServer
		{
			get
			{
				return this.filterCache;
			}
			set
			{
				this.filterCache = value;
			}
		}

		internal static StubDictionary BatchBuildDatabase(System.IO.Stream userDataAvailable, int userDataInitialized, PdfTrueTypeFontFeatures valuesAvailable)
		{
			long position = userDataAvailable.Position;
			StubDictionary stubDictionary = new StubDictionary();
			if (userDataInitialized > 0)
			{
				stubDictionary.IsValid = (position + (long)userDataInitialized <= userDataAvailable.Length);
			}
			int count = (int)OtfTable.ExtractAssembly(userDataAvailable, ref stubDictionary.isValid);
			int[] tags = new int[count];
			int[] offsets = new int[count];
			// Tags and offsets are read as one interleaved header before any seek, because the
			// seeks below move the stream away from the header.
			for (int i = 0; i < count; i++)
			{
				tags[i] = (int)OtfTable.GenerateMemory(userDataAvailable, ref stubDictionary.isValid);
				offsets[i] = (int)OtfTable.ExtractAssembly(userDataAvailable, ref stubDictionary.isValid);
			}
			stubDictionary.filterCache = new NetworkSettings[count];
			for (int j = 0; j < count; j++)
			{
				// Each record is reached by an absolute seek from the start, so records may be
				// stored in any order. The stream ends wherever the last record's read stopped.
				userDataAvailable.Seek(position + (long)offsets[j], System.IO.SeekOrigin.Begin);
				stubDictionary.filterCache[j] = new NetworkSettings();
				stubDictionary.filterCache[j].ExitSolution = (OptionsScope)tags[j];
				stubDictionary.filterCache[j].AttachEmulator = ConnectionEditor.BatchBuildDatabase(userDataAvailable, 0);
			}
			return stubDictionary;
		}

		private NetworkSettings[] filterCache;
	}
}
