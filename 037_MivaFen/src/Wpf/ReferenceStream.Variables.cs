/*
 * Parses a table built from three arrays of StubEditor objects plus pair records. It applies the
 * table as a contextual rule where each glyph position is tested by its own StubEditor rather than
 * a fixed glyph id. DetachConnection first reads all counts, offsets and records, then seeks to
 * each nonzero offset from the table start. A zero offset leaves a null entry. QuoteToolbar tries
 * every start position against FindTreeNode going forward, AddIcon going backward and AttachGroup
 * beyond the run. A full match emits ExitCommand output.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Wpf
{
	internal class ReferenceStream : DatabaseHelper
	{
		private StubEditor[] versionHandle;
		private StubEditor[] queryInstance;
		private StubEditor[] lastManager;
		private int[] fontEnabled;

		internal ReferenceStream()
		{
		}

		internal StubEditor[] AddIcon
		{
			get { return versionHandle; }
		}

		internal StubEditor[] FindTreeNode
		{
			get { return queryInstance; }
		}

		internal StubEditor[] AttachGroup
		{
			get { return lastManager; }
		}

		internal int[] ExitCommand
		{
			get { return fontEnabled; }
		}

		internal static ReferenceStream DetachConnection(Stream source)
		{
			long position = source.Position;
			ReferenceStream table = new ReferenceStream();

			table.firstId = OtfTable.BuildTreeNode(source, ref table.isValid);

			ushort inputCoverageCount = OtfTable.BuildTreeNode(source, ref table.isValid);
			ushort[] inputCoverageOffsets = new ushort[inputCoverageCount];
			OtfTable.EnableMethod(source, inputCoverageOffsets, ref table.isValid);
			table.versionHandle = new StubEditor[inputCoverageCount];

			ushort backtrackCoverageCount = OtfTable.BuildTreeNode(source, ref table.isValid);
			ushort[] backtrackCoverageOffsets = new ushort[backtrackCoverageCount];
			OtfTable.EnableMethod(source, backtrackCoverageOffsets, ref table.isValid);
			table.queryInstance = new StubEditor[backtrackCoverageCount];

			ushort lookaheadCoverageCount = OtfTable.BuildTreeNode(source, ref table.isValid);
			ushort[] lookaheadCoverageOffsets = new ushort[lookaheadCoverageCount];
			OtfTable.EnableMethod(source, lookaheadCoverageOffsets, ref table.isValid);
			table.lastManager = new StubEditor[lookaheadCoverageCount];

			ushort lookupRecordCount = OtfTable.BuildTreeNode(source, ref table.isValid);
			table.fontEnabled = new int[lookupRecordCount * 2];
			// All records are read in one call before any seeking, since the later seeks move the
			// stream away from the header.
			OtfTable.DisposeSelection(source, table.fontEnabled, ref table.isValid);

			for (int i = 0; i < inputCoverageCount; i++)
			{
				if (inputCoverageOffsets[i] > 0)
				{
					source.Seek(position + inputCoverageOffsets[i], SeekOrigin.Begin);
					table.versionHandle[i] = StubEditor.UncheckOutline(source);
				}
			}

			for (int i = 0; i < backtrackCoverageCount; i++)
			{
				if (backtrackCoverageOffsets[i] > 0)
				{
					source.Seek(position + backtrackCoverageOffsets[i], SeekOrigin.Begin);
					table.queryInstance[i] = StubEditor.UncheckOutline(source);
				}
			}

			for (int i = 0; i < lookaheadCoverageCount; i++)
			{
				if (lookaheadCoverageOffsets[i] > 0)
				{
					source.Seek(position + lookaheadCoverageOffsets[i], SeekOrigin.Begin);
					table.lastManager[i] = StubEditor.UncheckOutline(source);
				}
			}

			return table;
		}

		internal override ushort[] QuoteToolbar(params ushort[] glyphIds)
		{
			List<ushort> resultGlyphIds = new List<ushort>(glyphIds.Length);

			for (int i = 0; i < glyphIds.Length; ++i)
			{
				bool applied = false;

				int ii = 0, inputGlyphIndex = i;
				while (inputGlyphIndex < glyphIds.Length && ii < queryInstance.Length)
				{
					if (queryInstance[ii].RegisterSolution(glyphIds[inputGlyphIndex]) == -1)
						break;

					ii++;
					inputGlyphIndex++;
				}

				// An empty FindTreeNode array matches at every position, with a run of length
				// zero.
				if (ii == queryInstance.Length)
				{
					ii = 0;
					// Backward context: AddIcon[0] tests glyph i-1, AddIcon[1] tests i-2, and so
					// on, stopping at the start of the input.
					inputGlyphIndex = i - 1;
					while (inputGlyphIndex >= 0 && ii < versionHandle.Length)
					{
						if (versionHandle[ii].RegisterSolution(glyphIds[inputGlyphIndex]) == -1)
							break;

						inputGlyphIndex--;
						ii++;
					}

					if (ii == versionHandle.Length)
					{
						ii = 0;
						// Forward context starts right after the run matched by FindTreeNode.
						inputGlyphIndex = i + queryInstance.Length;
						while (inputGlyphIndex < glyphIds.Length && ii < lastManager.Length)
						{
							if (lastManager[ii].RegisterSolution(glyphIds[inputGlyphIndex]) == -1)
								break;

							inputGlyphIndex++;
							ii++;
						}

						if (ii == lastManager.Length)
						{
							ii = 0;
							for (; ii < fontEnabled.Length; ii += 2)
							{
								// The mask keeps the low 16 bits, so a value like -1 becomes 65535
								// rather than a negative index.
								int position = fontEnabled[ii] & 0xffff;
								int lookupListIndex = fontEnabled[ii + 1] & 0xffff;

								// Positions are offsets from i, so record (1, 4) takes glyph i+1
								// and runs it through lookup 4. Records pointing past the end are
								// skipped.
								if (i + position >= glyphIds.Length)
									continue;

								int sourceGlyphId = glyphIds[i + position];

								FunctionQueue substitution = DisposeContext.ResolveAssistant.QuoteNode.ElementAtOrDefault(lookupListIndex) as FunctionQueue;
								if (substitution != null)
									sourceGlyphId = (ushort)substitution.ChangeStream(sourceGlyphId);

								resultGlyphIds.Add((ushort)sourceGlyphId);
							}


							applied = true;
							// The minus one offsets the loop's ++i so scanning resumes just after
							// the run. For example, a run of 3 from i=2 resumes at 5.
							i = i + queryInstance.Length - 1;
						}
					}
				}

				if (!applied)
				{
					resultGlyphIds.Add(glyphIds[i]);
				}
			}

			return resultGlyphIds.ToArray();
		}

		internal override bool CloneTextFile(int logPosition)
		{
			// Delegates to the first FindTreeNode entry, which must exist and be loaded.
			return queryInstance[0].CloneTextFile(logPosition);
		}

		public override string ToString()
		{
			return FunctionContext.SearchEditor(131794);
		}
	}
}
