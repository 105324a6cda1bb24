/*
 * Parses and applies a context substitution subtable in which a coverage table gates the first
 * glyph and a FormResolver maps glyphs to the values that rules are written in.
 * DisconnectAssistant reads the header and follows the coverage, FormResolver and rule-set
 * offsets, all relative to the subtable start. BuildDisk scans a glyph run, and where a rule's
 * values match the following glyphs it sends chosen glyphs through other lookups taken from
 * AttachNode.OpenProject.PrintOptions.
 */
using System.Collections.Generic;
using System.Linq;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Wpf
{
	internal class DirectoryAttribute : DatabaseToken
	{
		private DirectoryQueue m_envIDTable;

		private FormResolver m_glyphSet;

		/// <summary>
		/// Rule sets indexed by the FormResolver value of the first glyph.
		/// </summary>
		private CommandAttribute[][] m_substTable;

		internal DirectoryAttribute()
		{
		}

		internal FormResolver ToggleAddin
		{
			get
			{
				return this.m_glyphSet;
			}
		}

		internal CommandAttribute[][] ResolveConfig
		{
			get
			{
				return this.m_substTable;
			}
		}

		internal static DirectoryAttribute DisconnectAssistant(System.IO.Stream src)
		{
			// Every later Seek adds an offset to this position, so the stream must sit at the
			// subtable start when this is called.
			long pos = src.Position;
			DirectoryAttribute gsub = new DirectoryAttribute();
			gsub.m_header = OtfTable.SelectForm(src, ref gsub.isValid);
			ushort scriptListOffset = OtfTable.SelectForm(src, ref gsub.isValid);
			ushort featureListOffset = OtfTable.SelectForm(src, ref gsub.isValid);
			ushort lookupCount = OtfTable.SelectForm(src, ref gsub.isValid);
			ushort[] lookupOffsets = new ushort[lookupCount];
			OtfTable.QuoteForm(src, lookupOffsets, ref gsub.isValid);
			if (scriptListOffset > 0)
			{
				src.Seek(pos + scriptListOffset, System.IO.SeekOrigin.Begin);
				gsub.m_envIDTable = DirectoryQueue.ReplaceProcess(src);
			}
			if (featureListOffset > 0)
			{
				src.Seek(pos + featureListOffset, System.IO.SeekOrigin.Begin);
				gsub.m_glyphSet = FormResolver.ReplaceProcess(src);
			}
			gsub.m_substTable = new CommandAttribute[lookupCount][];
			for (int i = 0; i < lookupCount; i++)
			{
				// A zero offset means no rule set, and that slot of m_substTable is left null.
				if (lookupOffsets[i] != 0)
				{
					src.Seek(pos + lookupOffsets[i], System.IO.SeekOrigin.Begin);
					ushort subtableCount = OtfTable.SelectForm(src, ref gsub.isValid);
					ushort[] subtableOffsets = new ushort[subtableCount];
					OtfTable.QuoteForm(src, subtableOffsets, ref gsub.isValid);
					gsub.m_substTable[i] = new CommandAttribute[subtableCount];
					for (int j = 0; j < subtableCount; j++)
					{
						// Rule offsets are relative to their rule set, so both offsets are added
						// to the subtable start.
						src.Seek(pos + lookupOffsets[i] + subtableOffsets[j], System.IO.SeekOrigin.Begin);
						gsub.m_substTable[i][j] = CommandAttribute.ReplaceProcess(src);
					}
				}
			}
			return gsub;
		}

		// return true if this instance contains the glyph id 
		internal override bool JoinAspect(int gid)
		{
			return m_envIDTable.JoinAspect(gid);
		}

		internal override ushort[] BuildDisk(params ushort[] gids)
		{
			List<ushort> subGids = new List<ushort>(gids.Length);
			for (int i = 0; i < gids.Length; i++)
			{
				bool beenSubstituted = false;
				int script_index = m_envIDTable.ViewMemory(gids[i]);
				// The coverage index only gates the glyph; the rule set is picked by the
				// FormResolver value held in lang_index.
				if (script_index != -1 && script_index < m_substTable.Length)
				{
					int lang_index = m_glyphSet.BatchBuildCondition(gids[i]);
					{
						if (lang_index != -1 && lang_index < m_substTable.Length)
						{
							foreach (CommandAttribute sub in m_substTable[lang_index])
							{
								int j = 0;
								// Each following glyph's FormResolver value must equal the next
								// DeployBitmap entry; for example DeployBitmap [2, 5] matches when
								// gids[i+1] gives 2 and gids[i+2] gives 5, leaving j at 2.
								for (int k = i + 1; k < gids.Length && j < sub.DeployBitmap.Length; k++)
								{
									lang_index = m_glyphSet.BatchBuildCondition(gids[k]);
									if (lang_index != sub.DeployBitmap[j])
										break;
									j++;
								}

								if (j == sub.DeployBitmap.Length)
								{
									int[] pos = sub.AllocateStream;
									// Each pair in AllocateStream is a position relative to i and
									// an index into PrintOptions; the glyph at that position is
									// run through that lookup and written.
									for (j = 0; j + 1 < pos.Length; j += 2)
									{
										int index1 = pos[j];
										int index2 = pos[j + 1];
										if (index1 < 0 || index1 > sub.DeployBitmap.Length)
											continue;
										int gid = gids[i + index1];
										gid = (ushort)(AttachNode.OpenProject.PrintOptions[index2] as DirectoryToken).UpdateAssembly(gid);
										subGids.Add((ushort)gid);
									}
									beenSubstituted = true;
									// Skips the matched following glyphs; the loop's own i++ moves
									// past the first one.
									i += sub.DeployBitmap.Length;
									break;
								}
							}
						}
					}
				}
				if (!beenSubstituted)
				{
					subGids.Add(gids[i]);
				}
			}
			return subGids.ToArray();
		}

		public override string ToString()
		{
			return "AnalyseExpressionKey9";
		}
	}
}
