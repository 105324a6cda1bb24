/*
 * Reads and applies an OpenType ligature substitution subtable. ReplaceProcess reads the format,
 * the coverage offset and one offset per ligature set, then each set's ConfigList entries, whose
 * offsets are relative to their set. BuildDisk scans a glyph run and, where a glyph's coverage
 * index picks a set, replaces the first ligature whose components follow it by that ligature's
 * single glyph.
 */
using System.Collections.Generic;
using System.Linq;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Wpf
{
	internal class OutlineCollection : SolutionLoader
	{
		private DirectoryQueue m_envIDTable;
		/// <summary>
		/// One ConfigList array per coverage index, listing the ligatures that start with that
		/// glyph.
		/// </summary>
		private ConfigList[][] m_substTable0;

		public OutlineCollection()
		{
		}

		internal DirectoryQueue RebuildMemory
		{
			get
			{
				return m_envIDTable;
			}
			set
			{
				m_envIDTable = value;
			}
		}

		internal ConfigList[][] LoadSymbol
		{
			get
			{
				return m_substTable0;
			}
			set
			{
				m_substTable0 = value;
			}
		}

		internal static OutlineCollection ReplaceProcess(System.IO.Stream st)
		{
			long pos = st.Position;
			OutlineCollection gsub = new OutlineCollection();
			// The format word is read only to advance the stream and is not stored.
			ushort lookupType = OtfTable.SelectForm(st, ref gsub.isValid);
			int scriptListOffset = OtfTable.SelectForm(st, ref gsub.isValid);
			ushort substitutionCount = OtfTable.SelectForm(st, ref gsub.isValid);
			ushort[] substitutionOffsets = new ushort[substitutionCount];
			OtfTable.QuoteForm(st, substitutionOffsets, ref gsub.isValid);
			if (scriptListOffset > 0)
			{
				st.Seek(pos + scriptListOffset, System.IO.SeekOrigin.Begin);
				gsub.m_envIDTable = DirectoryQueue.ReplaceProcess(st);
			}

			gsub.m_substTable0 = new ConfigList[substitutionCount][];
			for (int i = 0; i < substitutionCount; i++)
			{
				st.Seek(pos + substitutionOffsets[i], System.IO.SeekOrigin.Begin);
				ushort itemCount = OtfTable.SelectForm(st, ref gsub.isValid);
				ushort[] itemOffsets = new ushort[itemCount];
				OtfTable.QuoteForm(st, itemOffsets, ref gsub.isValid);
				gsub.m_substTable0[i] = new ConfigList[itemCount];
				for (int j = 0; j < itemCount; j++)
				{
					st.Seek(pos + substitutionOffsets[i] + itemOffsets[j], System.IO.SeekOrigin.Begin);
					gsub.m_substTable0[i][j] = ConfigList.ReplaceProcess(st);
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
			List<ushort> subGids = new List<ushort>();
			// With no coverage table the input array is returned unchanged.
			if (m_envIDTable != null)
			{
				for (int i = 0; i < gids.Length; i++)
				{
					int index = m_envIDTable.ViewMemory(gids[i]);
					if (index >= 0 && index < m_substTable0.Length)
					{
						ConfigList[] subs = m_substTable0[index];
						bool beenSubstituted = false;
						// Ligatures are tried in stored order and the first full match wins.
						for (int j = 0; j < subs.Length; j++)
						{
							int k = 0;
							for (int l = i + 1; l < gids.Length && k < subs[j].InsertClient.Length; l++, k++)
							{
								if (gids[l] != subs[j].InsertClient[k])
									break;
							}
							// For example, with gids [5, 7, 9] where 5 is covered and a ligature
							// has SortAddin 42 and components [7], k reaches 1, 42 is emitted, i
							// moves to 1 and the loop continues at 9, giving [42, 9].
							if (k == subs[j].InsertClient.Length)
							{
								beenSubstituted = true;
								subGids.Add((ushort)subs[j].SortAddin);
								i += k;
								break;
							}
						}
						if (!beenSubstituted)
						{
							subGids.Add(gids[i]);
						}
					}
					else
					{
						subGids.Add(gids[i]);
					}
				}

				gids = subGids.ToArray();
			}

			return gids;
		}

		public override string ToString()
		{
			return "AnalyseExpressionKey13";
		}
	}
}
