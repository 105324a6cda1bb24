/*
 * Parses a subtable that matches a run of consecutive glyphs, one coverage per position, and
 * applies nested lookups to each matched run. The header holds a format word stored in address, a
 * glyph count, a record count, the coverage offsets and then the flat lookup records, each a
 * sequence index and a lookup index.
 */
namespace MivaFen.Xamarin.Android
{
	internal class MemoryInvoker : EditorCollection
	{
		private NodeStream[] coverages;
		private int[] lookupRecords;

		internal MemoryInvoker()
		{

		}

		internal NodeStream[] JoinConnection
		{
			get { return coverages; }
		}

		internal int[] ExtractQueue
		{
			get { return lookupRecords; }
		}

		internal static MemoryInvoker UnregisterSolution(System.IO.Stream stream)
		{
			long start = stream.Position;
			MemoryInvoker table = new MemoryInvoker();

			table.address = Graphics.Fonts.Otf.OtfTable.ToggleEmulator(stream, ref table.isValid);

			ushort glyphCount = Graphics.Fonts.Otf.OtfTable.ToggleEmulator(stream, ref table.isValid);
			ushort recordCount = Graphics.Fonts.Otf.OtfTable.ToggleEmulator(stream, ref table.isValid);
			ushort[] coverageOffsets = new ushort[glyphCount];
			Graphics.Fonts.Otf.OtfTable.ExtractPartition(stream, coverageOffsets, ref table.isValid);

			table.coverages = new NodeStream[glyphCount];
			// Two ints per record, so a record count of 3 gives six entries: sequence indexes in
			// the even slots, lookup indexes in the odd ones.
			table.lookupRecords = new int[recordCount * 2];

			Graphics.Fonts.Otf.OtfTable.ExtractPartition(stream, table.lookupRecords, ref table.isValid);

			// A zero offset leaves that position's coverage null.
			for (int i = 0; i < coverageOffsets.Length; i++)
			{
				if (coverageOffsets[i] > 0)
				{
					stream.Seek((start + coverageOffsets[i]), System.IO.SeekOrigin.Begin);
					table.coverages[i] = NodeStream.UnregisterAssembly(stream);
				}
			}

			return table;
		}

		internal override bool DisconnectMemory(int glyph)
		{
			// Only the first position's coverage is consulted.
			return coverages[0].DisconnectMemory(glyph);
		}

		internal override ushort[] SortOutline(params ushort[] glyphs)
		{
			System.Collections.Generic.List<ushort> result = new System.Collections.Generic.List<ushort>(glyphs.Length);

			bool matched;
			for (int position = 0; position < glyphs.Length; position++)
			{
				matched = false;
				int index = 0;
				// Walks forward from position while each coverage accepts its glyph. index reaches
				// coverages.Length only if every position matched; for example, with three
				// coverages at position 4, glyphs 4, 5 and 6 must all be covered.
				for (int next = position; next < glyphs.Length && index < coverages.Length; next++, index++)
				{
					if (coverages[index].CheckDeployment(glyphs[next]) == -1)
					{
						break;
					}
				}

				if (coverages.Length > 0 && index == coverages.Length)
				{
					index = 0;
					// Each record sends the glyph at position + sequenceIndex through the entry at
					// lookupIndex in DisableAssistant.EditStore.CopyXmlFile when that entry is a
					// DirectoryEditor. The output gets one glyph per record, not one per matched
					// position.
					for (; index < lookupRecords.Length; index += 2)
					{
						int sequenceIndex = lookupRecords[index];
						int lookupIndex = lookupRecords[index + 1];
						int sequencePosition = position + sequenceIndex;
						if (sequenceIndex < 0 || sequencePosition >= glyphs.Length)
						{
							continue;
						}

						int glyph = glyphs[sequencePosition];

						System.Collections.IList lookups = (object)DisableAssistant.EditStore.CopyXmlFile as System.Collections.IList;
						if (lookups == null || (lookupIndex >= 0 && lookupIndex < lookups.Count))
						{
							DirectoryEditor lookup = (object)DisableAssistant.EditStore.CopyXmlFile[lookupIndex] as DirectoryEditor;
							if (lookup != null)
							{
								glyph = lookup.FormatActivity(glyph);
							}
						}

						result.Add((ushort)glyph);
					}
					matched = true;
					// Skips past the matched run, and the loop increment supplies the last step:
					// with three coverages at position 4, the next check starts at 7.
					position = (position + coverages.Length) - 1;
				}

				if (!matched)
				{
					// A glyph that starts no match is copied through unchanged.
					result.Add(glyphs[position]);
				}
			}

			return result.ToArray();
		}

		public override string ToString()
		{
			return FunctionResolver.OpenNode(131056);
		}
	}
}
