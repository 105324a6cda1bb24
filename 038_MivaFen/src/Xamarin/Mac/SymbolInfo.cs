/*
 * Parses a table that maps covered glyphs to sets of rules, and applies those rules to glyph
 * sequences. PrintDeployment reads the header, a coverage subtable, and offset arrays for rule
 * sets and rules. Every offset is resolved against the table's start position. CloseContext walks
 * the input glyphs, finds the rule set for each covered glyph, and substitutes glyphs inside the
 * first rule whose sequence matches.
 */
using System.Collections.Generic;
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.Mac
{
	internal class SymbolInfo : ComponentList
	{
		private ServerDictionary coverage;

		private EmulatorCollection[][] ruleSets;

		internal ServerDictionary CloneImage => coverage;

		internal EmulatorCollection[][] CheckControl => ruleSets;

		internal static SymbolInfo PrintDeployment(Stream stream)
		{
			long position = stream.Position;
			SymbolInfo symbolInfo = new SymbolInfo();
			symbolInfo.sessionCollection = OtfTable.CloseView(stream, ref symbolInfo.isValid);
			ushort num = OtfTable.CloseView(stream, ref symbolInfo.isValid);
			ushort num2 = OtfTable.CloseView(stream, ref symbolInfo.isValid);
			ushort[] destinationArray = new ushort[num2];
			OtfTable.BuildDeployment(stream, destinationArray, ref symbolInfo.isValid);
			// A zero offset means there is nothing to read, so both the coverage and any empty
			// rule-set slot are skipped and left null.
			if (num > 0)
			{
				stream.Seek(position + num, SeekOrigin.Begin);
				symbolInfo.coverage = ServerDictionary.TestForm(stream);
			}
			symbolInfo.ruleSets = new EmulatorCollection[num2][];
			for (int i = 0; i < num2; i++)
			{
				if (destinationArray[i] == 0)
				{
					continue;
				}
				stream.Seek(position + destinationArray[i], SeekOrigin.Begin);
				ushort num3 = OtfTable.CloseView(stream, ref symbolInfo.isValid);
				ushort[] array = new ushort[num3];
				OtfTable.BuildDeployment(stream, array, ref symbolInfo.isValid);
				symbolInfo.ruleSets[i] = new EmulatorCollection[num3];
				for (int j = 0; j < num3; j++)
				{
					// Rule offsets are relative to their rule set, so the table start and both
					// offsets are added together.
					stream.Seek(position + destinationArray[i] + array[j], SeekOrigin.Begin);
					symbolInfo.ruleSets[i][j] = EmulatorCollection.TestForm(stream);
				}
			}
			return symbolInfo;
		}

		internal override bool SearchContext(int glyphID)
		{
			return coverage.SearchContext(glyphID);
		}

		internal override ushort[] CloseContext(params ushort[] originalGlyphIDs)
		{
			List<ushort> list = new List<ushort>(originalGlyphIDs.Length);
			for (int i = 0; i < originalGlyphIDs.Length; i++)
			{
				bool flag = false;
				// The glyph's coverage index selects the rule set. Glyphs that are not covered, or
				// whose index falls beyond the parsed sets, pass through unchanged.
				int num = coverage.SplitBitmap(originalGlyphIDs[i]);
				if (num != -1 && num < ruleSets.Length && ruleSets[num] != null)
				{
					EmulatorCollection[] array = ruleSets[num];
					foreach (EmulatorCollection emulatorCollection in array)
					{
						// A rule matches only when the glyphs after position i equal its
						// CheckAssembly sequence in full. If the input ends first, j stays short
						// and the rule fails. The first matching rule in the set wins.
						int j = 0;
						int num2 = i + 1;
						for (; num2 < originalGlyphIDs.Length; num2++, j++)
						{
							if (j >= emulatorCollection.CheckAssembly.Length || originalGlyphIDs[num2] != emulatorCollection.CheckAssembly[j])
							{
								break;
							}
						}
						if (j == emulatorCollection.CheckAssembly.Length)
						{
							int[] selectVector = emulatorCollection.SelectVector;
							ushort[] array2 = new ushort[emulatorCollection.CheckAssembly.Length + 1];
							System.Array.Copy(originalGlyphIDs, i, array2, 0, array2.Length);
							// SelectVector holds pairs of a position within the matched run and a
							// lookup index. For example, with i = 2, a two-glyph sequence and the
							// pair [1, 5], glyphs 2 to 4 are copied and glyph 3 is replaced
							// through lookup 5.
							for (j = 0; j < selectVector.Length; j += 2)
							{
								int num3 = selectVector[j];
								int num4 = selectVector[j + 1];
								ushort num5 = array2[num3];
								num5 = (ushort)(ProcessView.EnableCondition.DeployStream[num4] as WindowLayout).CleanAssistant(num5);
								array2[num3] = num5;
							}
							list.AddRange(array2);
							flag = true;
							// This skips the consumed glyphs, so after the loop increment the next
							// glyph examined is the one after the matched run.
							i += emulatorCollection.CheckAssembly.Length;
							break;
						}
					}
				}
				if (!flag)
				{
					list.Add(originalGlyphIDs[i]);
				}
			}
			return list.ToArray();
		}

		public override string ToString()
		{
			return AddinEditor.InsertForm(130545);
		}
	}
}
