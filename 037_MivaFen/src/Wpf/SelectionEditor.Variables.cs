/*
 * Parses a table pairing a StubEditor with lookup lists of FormCollection rules, and applies them
 * as chained matches on literal glyph ids. HideSymbol resolves every offset from the table start
 * and skips lookups whose offset is zero. For the current glyph, QuoteToolbar uses the StubEditor
 * to pick a rule list. Each rule checks ShowTemplate against the next glyphs, ClosePage going
 * backward and ReduceMemory beyond the run. The first rule passing all three emits its ExitCommand
 * output and consumes the matched run.
 */
using System.Collections.Generic;
using System.Linq;
using System.IO;
using MivaFen.Graphics.Fonts;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Wpf
{
	internal class SelectionEditor : DatabaseHelper
	{
		private StubEditor nameToken;
		private FormCollection[][] firstData;

		internal SelectionEditor()
		{
		}


		internal StubEditor EditPackage
		{
			get { return nameToken; }
		}


		internal FormCollection[][] AttachMemory
		{
			get { return firstData; }
		}

		internal static SelectionEditor HideSymbol(Stream source)
		{
			long position = source.Position;
			SelectionEditor table = new SelectionEditor();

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

			table.firstData = new FormCollection[lookupCount][];

			for (int i = 0; i < lookupCount; i++)
			{
				if (lookupOffsets[i] != 0)
				{
					source.Seek(position + lookupOffsets[i], SeekOrigin.Begin);

					ushort subTableCount = OtfTable.BuildTreeNode(source, ref table.isValid);
					ushort[] subTableOffsets = new ushort[subTableCount];
					OtfTable.EnableMethod(source, subTableOffsets, ref table.isValid);
					table.firstData[i] = new FormCollection[subTableCount];

					for (int j = 0; j < subTableCount; j++)
					{
						source.Seek(position + lookupOffsets[i] + subTableOffsets[j], SeekOrigin.Begin);
						table.firstData[i][j] = FormCollection.UncheckOutline(source);
					}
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

				int lookupListIndex = nameToken.RegisterSolution(glyphIds[i]); 
				if (lookupListIndex != -1 && lookupListIndex < firstData.Length)
				{
					foreach (var lookupTable in firstData[lookupListIndex])
					{
						int ii = 0, inputGlyphIndex = i + 1;
						while (inputGlyphIndex < glyphIds.Length && ii < lookupTable.ShowTemplate.Length)
						{
							if (glyphIds[inputGlyphIndex] != lookupTable.ShowTemplate[ii])
								break;

							ii++;
							inputGlyphIndex++;
						}

						if (ii == lookupTable.ShowTemplate.Length)
						{
							ii = 0;
							inputGlyphIndex = i - 1;
							// ClosePage[0] is compared with glyph i-1 and ClosePage[1] with i-2,
							// so the array lists the nearest glyph first.
							while (inputGlyphIndex >= 0 && ii < lookupTable.ClosePage.Length)
							{
								if (glyphIds[inputGlyphIndex] != lookupTable.ClosePage[ii])
									break;

								inputGlyphIndex--;
								ii++;
							}

							if (ii == lookupTable.ClosePage.Length)
							{
								ii = 0;
								// The matched run is glyph i plus ShowTemplate.Length following
								// glyphs. With i=3 and length 2, the run covers 3 to 5, and
								// ReduceMemory is checked from 6.
								inputGlyphIndex = i + lookupTable.ShowTemplate.Length + 1;
								while (inputGlyphIndex < glyphIds.Length && ii < lookupTable.ReduceMemory.Length)
								{
									if (glyphIds[inputGlyphIndex] != lookupTable.ReduceMemory[ii])
										break;

									ii++;
									inputGlyphIndex++;
								}

								if (ii == lookupTable.ReduceMemory.Length)
								{
									int[] lookupRecords = lookupTable.ExitCommand;
									ii = 0;

									for (; ii < lookupRecords.Length; ii += 2)
									{
										int position = lookupRecords[ii];
										int lookupListIndex2 = lookupRecords[ii + 1];
										// Positions above ShowTemplate.Length fall outside the
										// matched run and are skipped.
										if (position < 0 || position > lookupTable.ShowTemplate.Length)
											continue;
										// Position 0 is glyph i; position p reads
										// ShowTemplate[p-1], which equals the matched input glyph.
										int sourceGlyphId = position == 0 ? glyphIds[i] : lookupTable.ShowTemplate[position - 1];
										FunctionQueue substitution = DisposeContext.ResolveAssistant.QuoteNode.ElementAtOrDefault(lookupListIndex2) as FunctionQueue;
										if (substitution != null)
											sourceGlyphId = (ushort)substitution.ChangeStream(sourceGlyphId);
										resultGlyphIds.Add((ushort)sourceGlyphId);
									}

									applied = true;
									// Skips the ShowTemplate glyphs; the loop's ++i consumes glyph
									// i itself.
									i = i + lookupTable.ShowTemplate.Length;
									break;
								}
							}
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
			// Relies on the StubEditor that HideSymbol loads when the script offset is nonzero.
			return nameToken.CloneTextFile(logPosition);
		}

		public override string ToString()
		{
			return FunctionContext.SearchEditor(131656);
		}
	}
}
