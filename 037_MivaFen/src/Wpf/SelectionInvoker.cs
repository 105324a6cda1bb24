/*
 * Parses and applies a context substitution subtable whose rules are literal glyph sequences.
 * TogglePackage reads the coverage table and one rule set per coverage index, with rule offsets
 * relative to their set. BuildDisk takes each glyph's coverage index, tries that set's rules
 * against the following glyphs, and on the first match writes the glyphs the rule names after
 * sending each through a lookup from AttachNode.OpenProject.PrintOptions.
 */
using System.Collections.Generic;
using System.Linq;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Wpf
{
	internal class SelectionInvoker : DatabaseToken
	{
		private DirectoryQueue m_envIDTable;

		private CommandAttribute[][] m_substTable;

		internal SelectionInvoker()
		{
		}

		internal DirectoryQueue RebuildMemory
		{
			get
			{
				return m_envIDTable;
			}
		}

		internal CommandAttribute[][] ResolveConfig
		{
			get
			{
				return m_substTable;
			}
		}

		internal static SelectionInvoker TogglePackage(System.IO.Stream st)
		{
			long pos = st.Position;
			SelectionInvoker gSub = new SelectionInvoker();
			gSub.m_header = OtfTable.SelectForm(st, ref gSub.isValid);
			ushort scriptListOffset = OtfTable.SelectForm(st, ref gSub.isValid);
			ushort lookupCount = OtfTable.SelectForm(st, ref gSub.isValid);
			ushort[] lookupOffsets = new ushort[lookupCount];
			OtfTable.QuoteForm(st, lookupOffsets, ref gSub.isValid);

			if (scriptListOffset > 0)
			{
				st.Seek(pos + scriptListOffset, System.IO.SeekOrigin.Begin);
				gSub.m_envIDTable = DirectoryQueue.ReplaceProcess(st);
			}

			gSub.m_substTable = new CommandAttribute[lookupCount][];

			for (int i = 0; i < lookupCount; i++)
			{
				// A zero offset leaves that rule set null.
				if (lookupOffsets[i] != 0)
				{
					st.Seek(pos + lookupOffsets[i], System.IO.SeekOrigin.Begin);
					ushort subtableCount = OtfTable.SelectForm(st, ref gSub.isValid);
					ushort[] subtableOffsets = new ushort[subtableCount];
					OtfTable.QuoteForm(st, subtableOffsets, ref gSub.isValid);

					gSub.m_substTable[i] = new CommandAttribute[subtableCount];
					for (int j = 0; j < subtableCount; j++)
					{
						st.Seek(pos + lookupOffsets[i] + subtableOffsets[j], System.IO.SeekOrigin.Begin);
						gSub.m_substTable[i][j] = CommandAttribute.ReplaceProcess(st);
					}
				}
			}
			return gSub;
		}

		// return true if this instance contains the gid 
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
				int index = m_envIDTable.ViewMemory(gids[i]);
				if (index != -1 && index < m_substTable.Length)
				{
					foreach (CommandAttribute sub in m_substTable[index])
					{
						int j = 0;
						// DeployBitmap holds the glyphs expected after gids[i]; for example [7, 9]
						// matches when gids[i+1] is 7 and gids[i+2] is 9.
						for (int k = i + 1; k < gids.Length && j < sub.DeployBitmap.Length; k++, j++)
						{
							if (gids[k] != sub.DeployBitmap[j])
								break;
						}

						if (j == sub.DeployBitmap.Length)
						{
							int[] pos = sub.AllocateStream;
							for (j = 0; j + 1 < pos.Length; j += 2)
							{
								int index1 = pos[j];
								int index2 = pos[j + 1];
								if (index1 < 0 || index1 > sub.DeployBitmap.Length)
									continue;
								// Position 0 is the first glyph itself; other positions are read
								// from DeployBitmap, which equals the input there after a full
								// match.
								int gid = index1 == 0 ? gids[i] : sub.DeployBitmap[index1 - 1];
								// ElementAtOrDefault and the null check keep gid unchanged when
								// the lookup index is out of range or the entry is not a
								// DirectoryToken.
								DirectoryToken lookup = AttachNode.OpenProject.PrintOptions.ElementAtOrDefault(index2) as DirectoryToken;
								if (lookup != null)
									gid = (ushort)lookup.UpdateAssembly(gid);
								subGids.Add((ushort)gid);
							}
							beenSubstituted = true;
							// Skips the matched following glyphs; the loop's i++ then moves past
							// gids[i].
							i += sub.DeployBitmap.Length;
							break;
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
			return "RecoverExpressionKey8";
		}
	}
}
