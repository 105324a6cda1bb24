/*
 * Parses a subtable that maps each covered glyph to a sequence of replacement glyphs: a format, a
 * coverage offset and one offset per sequence, all relative to the subtable start. SortOutline
 * uses each input glyph's coverage index to pick a sequence and splices that sequence into the
 * output in place of the glyph.
 */
namespace MivaFen.Xamarin.Android
{
	internal class FunctionTable : DirectoryFactory
	{
		private ushort substFormat;
		private ushort coverageOffset;
		private NodeStream coverage;
		private int[][] sequences;

		public FunctionTable()
		{

		}

		internal ushort ReplaceSymbol
		{
			get { return substFormat; }
			set { substFormat = value; }
		}

		internal ushort CleanTeltanex
		{
			get { return coverageOffset; }
			set { coverageOffset = value; }
		}

		internal NodeStream CloseNetwork
		{
			get { return coverage; }
			set { coverage = value; }
		}

		internal int[][] BuildNode
		{
			get { return sequences; }
			set { sequences = value; }
		}

		internal static FunctionTable UnregisterAssembly(System.IO.Stream stream)
		{
			long start = stream.Position;
			FunctionTable table = new FunctionTable();

			table.substFormat = Graphics.Fonts.Otf.OtfTable.ToggleEmulator(stream, ref table.isValid);
			table.coverageOffset = Graphics.Fonts.Otf.OtfTable.ToggleEmulator(stream, ref table.isValid);

			ushort sequenceCount = Graphics.Fonts.Otf.OtfTable.ToggleEmulator(stream, ref table.isValid);
			ushort[] sequenceOffsets = new ushort[sequenceCount];
			// All sequence offsets are read in one run while the stream still sits in the header,
			// because the seeks that follow move it away.
			Graphics.Fonts.Otf.OtfTable.ExtractPartition(stream, sequenceOffsets, ref table.isValid);

			// A zero coverage offset leaves coverage null, and SortOutline then returns its input
			// unchanged.
			if (table.coverageOffset > 0)
			{
				stream.Seek((start + table.coverageOffset), System.IO.SeekOrigin.Begin);
				table.coverage = NodeStream.UnregisterAssembly(stream);
			}

			table.sequences = new int[sequenceCount][];
			for (int i = 0; i < sequenceCount; i++)
			{
				// Each sequence is a glyph count followed by that many glyph ids.
				stream.Seek((start + sequenceOffsets[i]), System.IO.SeekOrigin.Begin);
				ushort glyphCount = Graphics.Fonts.Otf.OtfTable.ToggleEmulator(stream, ref table.isValid);
				table.sequences[i] = new int[glyphCount];
				Graphics.Fonts.Otf.OtfTable.ExtractPartition(stream, table.sequences[i], ref table.isValid);
			}

			return table;
		}

		internal override bool DisconnectMemory(int glyph)
		{
			return coverage.DisconnectMemory(glyph);
		}

		internal override ushort[] SortOutline(params ushort[] glyphs)
		{
			if (coverage != null)
			{
				System.Collections.Generic.List<ushort> result = new System.Collections.Generic.List<ushort>();

				for (int i = 0; i < glyphs.Length; i++)
				{
					// Example: if glyph 50 has coverage index 1 and sequences[1] is {60, 61}, the
					// output holds 60, 61 where 50 was. An index of -1 or past the last sequence
					// copies the glyph unchanged, and an empty sequence drops it.
					int coverageIndex = coverage.CheckDeployment(glyphs[i]);
					if (coverageIndex >= 0 && coverageIndex < sequences.Length)
					{
						for (int j = 0; j < sequences[coverageIndex].Length; j++)
						{
							result.Add((ushort)sequences[coverageIndex][j]);
						}
					}
					else
					{
						result.Add(glyphs[i]);
					}
				}

				glyphs = result.ToArray();
			}

			return glyphs;
		}

		public override string ToString()
		{
			return FunctionResolver.OpenNode(131448);
		}
	}
}
