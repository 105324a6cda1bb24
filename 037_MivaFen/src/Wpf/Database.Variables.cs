/*
 * Parses a format-1 table, which ViewResolver selects, and applies it to a glyph sequence. The
 * table holds a StubEditor and, per lookup offset, a list of BookmarkToken rules. HideSymbol
 * resolves all offsets from the table start and leaves null entries where a lookup offset is zero.
 * QuoteToolbar walks the glyphs once. The StubEditor picks a rule list for the current glyph, and
 * the first rule whose ShowTemplate equals the following glyphs wins. That rule's ExitCommand
 * pairs emit glyphs, each passed through a lookup from DisposeContext.ResolveAssistant.QuoteNode.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Wpf
{
	internal class Database : ViewResolver
	{
		private StubEditor nameToken;

		private BookmarkToken[][] lastId; 
		
		internal Database()
		{
		}

		internal StubEditor EditPackage
		{
			get { return nameToken; }
		}

		internal BookmarkToken[][] ReplacePackage
		{
			get { return lastId; }
		}

		internal static Database HideSymbol(Stream source)
		{
			long position = source.Position;
			Database table = new Database();

			// ViewResolver rewound two bytes before calling here, so this rereads the format value
			// it switched on into the inherited firstId.
			table.firstId = OtfTable.BuildTreeNode(source, ref table.isValid);
			ushort scriptListOffset = OtfTable.BuildTreeNode(source, ref table.isValid);
			ushort lookupCount = OtfTable.BuildTreeNode(source, ref table.isValid);
			ushort[] lookupOffsets = new ushort[lookupCount];
			OtfTable.EnableMethod(source, lookupOffsets, ref table.isValid);

			if (scriptListOffset > 0)
			{
				source.Seek(position + scriptListOffset, SeekOrigin.Begin);
				table.nameToken = StubEditor.UncheckOutline(source);
			}

			table.lastId = new BookmarkToken[lookupCount][];

			for (int i = 0; i < lookupCount; i++)
			{
				if (lookupOffsets[i] != 0)
				{
					source.Seek(position + lookupOffsets[i], SeekOrigin.Begin);

					ushort subTableCount = OtfTable.BuildTreeNode(source, ref table.isValid);
					ushort[] subTableOffsets = new ushort[subTableCount];
					OtfTable.EnableMethod(source, subTableOffsets, ref table.isValid);
					table.lastId[i] = new BookmarkToken[subTableCount];

					for (int j = 0; j < subTableCount; j++)
					{
						// Rule offsets are relative to their own lookup's start, hence the sum of
						// the table start and both offsets.
						source.Seek(position + lookupOffsets[i] + subTableOffsets[j], SeekOrigin.Begin);
						table.lastId[i][j] = BookmarkToken.UncheckOutline(source);
					}
				}
			}

			return table;
		}

		internal override bool CloneTextFile(int logPosition)
		{
			return nameToken.CloneTextFile(logPosition);
		}

		internal override ushort[] QuoteToolbar(params ushort[] glyphIds)
		{
			List<ushort> resultGlyphIds = new List<ushort>(glyphIds.Length);

			for (int i = 0; i < glyphIds.Length; ++i)
			{
				bool applied = false;

				int lookupListIndex = nameToken.RegisterSolution(glyphIds[i]); 
				if (lookupListIndex != -1 && lookupListIndex < lastId.Length)
				{
					foreach (var lookupTable in lastId[lookupListIndex])
					{
						// Check input glyphs context.
						int ii = 0;
						// Matching stops at the end of the input, so a rule longer than the
						// remaining glyphs leaves ii short of ShowTemplate.Length and is passed
						// over.
						for (int inputGlyphIndex = i + 1; inputGlyphIndex < glyphIds.Length && ii < lookupTable.ShowTemplate.Length; inputGlyphIndex++, ii++)
						{
							if (glyphIds[inputGlyphIndex] != lookupTable.ShowTemplate[ii])
								break;
						}

						if (ii == lookupTable.ShowTemplate.Length)
						{
							// Apply substitution and create new glyphid list.
							int[] lookupRecords = lookupTable.ExitCommand;
							ii = 0;

							for (; ii < lookupRecords.Length; ii += 2)
							{
								int position = lookupRecords[ii];
								int lookupListIndex2 = lookupRecords[ii + 1];
								if (position < 0 || position > lookupTable.ShowTemplate.Length)
									continue;
								// Position 0 addresses the current glyph. A position p above 0
								// takes ShowTemplate[p-1], which equals the matched input glyph.
								// Example: with ShowTemplate {20, 21}, record (2, 5) takes 21 and
								// runs it through lookup 5.
								int sourceGlyphId = position == 0 ? glyphIds[i] : lookupTable.ShowTemplate[position - 1];
								// ElementAtOrDefault gives null for an out-of-range index, and the
								// as cast gives null for other lookup types; either way the glyph
								// goes out unchanged.
								FunctionQueue substitution = DisposeContext.ResolveAssistant.QuoteNode.ElementAtOrDefault(lookupListIndex2) as FunctionQueue;
								if (substitution != null)
									sourceGlyphId = (ushort)substitution.ChangeStream(sourceGlyphId);

								resultGlyphIds.Add((ushort)sourceGlyphId);
							}

							applied = true;
							// Skips the matched following glyphs; the loop's ++i then moves past
							// glyph i. Only glyphs named by ExitCommand records are emitted for
							// the run, so the records decide its output length.
							i = i + lookupTable.ShowTemplate.Length;
							break;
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

		public override string ToString()
		{
			return FunctionContext.SearchEditor(131892);
		}
	}
}
