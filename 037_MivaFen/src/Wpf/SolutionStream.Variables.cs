/*
 * Parses a table holding a StubEditor, three MenuService objects and lookup lists of
 * DialogSerializer rules. It matches rules on values from MenuService.CloneActivator rather than
 * on raw glyph ids. SearchTextFile reads five header ushorts and the lookup offsets, then seeks
 * from the table start to each nonzero offset. QuoteToolbar enters only when the StubEditor knows
 * the current glyph, and uses FreeQueue's value for that glyph to pick the rule list. FreeQueue
 * then tests the following glyphs, JoinMenuItem the preceding ones and QuotePath those beyond the
 * run.
 */
using System.Collections.Generic;
using System.Linq;
using System.IO;
using MivaFen.Graphics.Fonts;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Wpf
{
	internal class SolutionStream : DatabaseHelper
	{
		private StubEditor nameToken;
		private MenuService containerPosition;
		private MenuService colorToken;
		private MenuService activeLine;
		private DialogSerializer[][] managerList;

		internal SolutionStream()
		{
		}

		internal StubEditor EditPackage
		{
			get { return nameToken; }
		}

		internal MenuService JoinMenuItem
		{
			get { return containerPosition; }
		}

		internal MenuService FreeQueue
		{
			get { return colorToken; }
		}

		internal MenuService QuotePath
		{
			get { return activeLine; }
		}

		internal DialogSerializer[][] UnregisterAssistant
		{
			get { return managerList; }
		}

		internal static SolutionStream SearchTextFile(Stream source)
		{
			long position = source.Position;
			SolutionStream table = new SolutionStream();

			table.firstId = OtfTable.BuildTreeNode(source, ref table.isValid);
			ushort scriptListOffset = OtfTable.BuildTreeNode(source, ref table.isValid);
			ushort featureListOffset = OtfTable.BuildTreeNode(source, ref table.isValid);
			ushort lookupListOffset = OtfTable.BuildTreeNode(source, ref table.isValid);
			ushort leftClassOffset = OtfTable.BuildTreeNode(source, ref table.isValid);
			ushort lookupCount = OtfTable.BuildTreeNode(source, ref table.isValid);
			ushort[] lookupOffsets = new ushort[lookupCount];
			OtfTable.EnableMethod(source, lookupOffsets, ref table.isValid);

			if (scriptListOffset > 0)
			{
				source.Seek(position + scriptListOffset, SeekOrigin.Begin);
				table.nameToken = StubEditor.UncheckOutline(source);
			}

			if (featureListOffset > 0)
			{
				source.Seek(position + featureListOffset, SeekOrigin.Begin);
				table.containerPosition = MenuService.UncheckOutline(source);
			}

			if (lookupListOffset > 0)
			{
				source.Seek(position + lookupListOffset, SeekOrigin.Begin);
				table.colorToken = MenuService.UncheckOutline(source);
			}

			if (leftClassOffset > 0)
			{
				source.Seek(position + leftClassOffset, SeekOrigin.Begin);
				table.activeLine = MenuService.UncheckOutline(source);
			}

			table.managerList = new DialogSerializer[lookupCount][];

			for (int i = 0; i < lookupCount; i++)
			{
				if (lookupOffsets[i] != 0)
				{
					source.Seek(position + lookupOffsets[i], SeekOrigin.Begin);

					ushort subTableCount = OtfTable.BuildTreeNode(source, ref table.isValid);
					ushort[] subTableOffsets = new ushort[subTableCount];
					OtfTable.EnableMethod(source, subTableOffsets, ref table.isValid);

					table.managerList[i] = new DialogSerializer[subTableCount];

					for (int j = 0; j < subTableCount; j++)
					{
						source.Seek(position + lookupOffsets[i] + subTableOffsets[j], SeekOrigin.Begin);
						table.managerList[i][j] = DialogSerializer.UncheckOutline(source);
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
				if (lookupListIndex != -1 && lookupListIndex < managerList.Length)
				{
					// The rule list is chosen by the FreeQueue value, not by the StubEditor index,
					// which only gates entry. Null lists from zero lookup offsets are skipped
					// here.
					int classIndex = colorToken.CloneActivator(glyphIds[i]);
					if (classIndex != -1 && classIndex < managerList.Length && managerList[classIndex] != null)
					{
						foreach (var lookupTable in managerList[classIndex])
						{
							int ii = 0;
							for (int inputGlyphIndex = i + 1; inputGlyphIndex < glyphIds.Length && ii < lookupTable.ShowTemplate.Length; inputGlyphIndex++, ii++)
							{
								// Overwriting classIndex does not change the iteration, because
								// foreach evaluated managerList[classIndex] once before the loop.
								classIndex = colorToken.CloneActivator(glyphIds[inputGlyphIndex]);
								// ShowTemplate holds CloneActivator values, so different glyphs
								// that share a value match alike.
								if (classIndex != lookupTable.ShowTemplate[ii])
									break;
							}

							if (ii == lookupTable.ShowTemplate.Length)
							{
								ii = 0;
								int classListIndex = i - 1;

								// Backward context: JoinMenuItem values from glyph i-1 downward
								// are compared with ClosePage[0], ClosePage[1], and so on.
								while (classListIndex >= 0 && ii < lookupTable.ClosePage.Length)
								{
									classIndex = containerPosition.CloneActivator(glyphIds[classListIndex]);
									if (classIndex != lookupTable.ClosePage[ii])
										break;

									classListIndex--;
									ii++;
								}

								if (ii == lookupTable.ClosePage.Length)
								{
									ii = 0;
									// With i=4 and a ShowTemplate length of 2, the run covers 4 to
									// 6, and QuotePath values are compared from glyph 7.
									classListIndex = i + lookupTable.ShowTemplate.Length + 1;

									while (classListIndex < glyphIds.Length && ii < lookupTable.ReduceMemory.Length)
									{
										classIndex = activeLine.CloneActivator(glyphIds[classListIndex]);
										if (classIndex != lookupTable.ReduceMemory[ii])
											break;

										classListIndex++;
										ii++;
									}

									if (ii == lookupTable.ReduceMemory.Length)
									{
										int[] lookupRecords = lookupTable.ExitCommand;
										ii = 0;

										for (; ii < lookupRecords.Length; ii += 2)
										{
											int inputIndex = lookupRecords[ii];
											int lookupListIndex2 = lookupRecords[ii + 1];

											if (inputIndex < 0 || inputIndex > lookupTable.ShowTemplate.Length)
												continue;

											// The glyph comes from the input at i + inputIndex,
											// because ShowTemplate holds values, not glyphs.
											// Record (1, 3) takes glyph i+1 through lookup 3. The
											// earlier range check keeps this inside the matched
											// run.
											int sourceGlyphId = glyphIds[i + inputIndex];

											FunctionQueue substitution = DisposeContext.ResolveAssistant.QuoteNode.ElementAtOrDefault(lookupListIndex2) as FunctionQueue;
											if (substitution != null)
												sourceGlyphId = (ushort)substitution.ChangeStream(sourceGlyphId);

											resultGlyphIds.Add((ushort)sourceGlyphId);
										}

										applied = true;
										i = i + lookupTable.ShowTemplate.Length;
										break;
									}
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
			// Relies on the StubEditor that SearchTextFile loads when the script offset is
			// nonzero.
			return nameToken.CloneTextFile(logPosition);
		}

		public override string ToString()
		{
			return FunctionContext.SearchEditor(131725);
		}
	}
}
