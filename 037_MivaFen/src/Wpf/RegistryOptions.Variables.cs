/*
 * Parses a table of a StubEditor and lookup lists of ToolboxSettings rules, and uses it to merge a
 * run of glyphs into one. UncheckOutline reads a version, the StubEditor offset and the lookup
 * offsets. It then follows every lookup offset, zero included, to a counted list of rule offsets
 * relative to that lookup. QuoteToolbar maps each glyph through the StubEditor to a rule list. It
 * takes the first rule whose TestImage equals the following glyphs.
 */
using System.Collections.Generic;
using System.Linq;
using System.IO;
using MivaFen.Graphics.Fonts;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Wpf
{
	internal class RegistryOptions : DeviceSet
	{
		private StubEditor nameToken;

		private ToolboxSettings[][] versionAvailable; 

		public RegistryOptions()
		{
		}

		internal StubEditor EditPackage
		{
			get { return nameToken; }
			set { nameToken = value; }
		}

		internal ToolboxSettings[][] ExitView
		{
			get { return versionAvailable; }
			set { versionAvailable = value; }
		}

		internal static RegistryOptions UncheckOutline(Stream source)
		{
			long position = source.Position;
			RegistryOptions table = new RegistryOptions();

			// The version value is read only to advance past it.
			var version = OtfTable.BuildTreeNode(source, ref table.isValid);
			int scriptListOffset = OtfTable.BuildTreeNode(source, ref table.isValid);
			ushort lookupCount = OtfTable.BuildTreeNode(source, ref table.isValid);
			ushort[] lookupOffsets = new ushort[lookupCount];
			OtfTable.EnableMethod(source, lookupOffsets, ref table.isValid);

			if (scriptListOffset > 0)
			{
				source.Seek(position + scriptListOffset, SeekOrigin.Begin);
				table.nameToken = StubEditor.UncheckOutline(source);
			}

			
			table.versionAvailable = new ToolboxSettings[lookupCount][];

			for (int i = 0; i < lookupCount; i++)
			{
				source.Seek(position + lookupOffsets[i], SeekOrigin.Begin);

				ushort subTableCount = OtfTable.BuildTreeNode(source, ref table.isValid);
				ushort[] subTableOffsets = new ushort[subTableCount];
				OtfTable.EnableMethod(source, subTableOffsets, ref table.isValid);
				table.versionAvailable[i] = new ToolboxSettings[subTableCount];

				for (int j = 0; j < subTableCount; j++)
				{
					source.Seek(position + lookupOffsets[i] + subTableOffsets[j], SeekOrigin.Begin);
					table.versionAvailable[i][j] = ToolboxSettings.UncheckOutline(source);
				}
			}

			return table;
		}

		internal override bool CloneTextFile(int logPosition)
		{
			// A missing StubEditor reports false instead of throwing.
			return nameToken != null && nameToken.CloneTextFile(logPosition);
		}

		internal override ushort[] QuoteToolbar(params ushort[] glyphIds)
		{
			List<ushort> replacedGlyphIds = new List<ushort>();

			// With no StubEditor the input array is returned as is; with one, a new array is built
			// even when nothing matches.
			if (nameToken != null)
			{
				// For every glyph id.
				for (int i = 0; i < glyphIds.Length; ++i)
				{
					int lookupListIndex = nameToken.RegisterSolution(glyphIds[i]);

					// An unknown glyph or an index outside ExitView keeps the glyph unchanged.
					if (lookupListIndex >= 0 && lookupListIndex < versionAvailable.Length)
					{
						ToolboxSettings[] lookupTables = versionAvailable[lookupListIndex];
						bool replaced = false;

						// Chack each lookup table.
						for (int j = 0; j < lookupTables.Length; j++)
						{
							int ii = 0;
							for (int inputGlyphIndex = i + 1; inputGlyphIndex < glyphIds.Length && ii < lookupTables[j].TestImage.Length; inputGlyphIndex++, ii++)
							{
								if (glyphIds[inputGlyphIndex] != lookupTables[j].TestImage[ii])
									break;
							}

							// Example: glyph 10 maps to a list whose rule has TestImage {11, 12}
							// and DisablePartition 50, so input [10, 11, 12, 13] becomes [50, 13].
							// An empty TestImage matches right away and replaces the single glyph.
							if (ii == lookupTables[j].TestImage.Length)
							{
								replaced = true;
								// Emit only substitution glyph id.
								replacedGlyphIds.Add((ushort)lookupTables[j].DisablePartition);
								// Adds the count of matched following glyphs so the loop's ++i
								// resumes after the run.
								i = i + ii;
								break;
							}
						}

						if (!replaced)
						{
							replacedGlyphIds.Add(glyphIds[i]); 
						} 
					}
					else
					{
						replacedGlyphIds.Add(glyphIds[i]);
					}
				}

				glyphIds = replacedGlyphIds.ToArray();
			}

			return glyphIds;
		}

		public override string ToString()
		{
			return FunctionContext.SearchEditor(132045);
		}
	}
}
