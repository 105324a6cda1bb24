/*
 * Parses and applies a context substitution subtable matched by a sequence of coverage tables, one
 * per input position. ConnectGroup reads the header, the coverage offsets and pairs of (position,
 * lookup index), then reads each coverage table relative to the subtable start. BuildDisk finds
 * runs where every glyph falls in its coverage table and sends the named glyphs through lookups
 * from AttachNode.OpenProject.PrintOptions.
 */
using System.Collections.Generic;
using System.Linq;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Wpf
{
	internal class DomainStream : DatabaseToken
	{
		private DirectoryQueue[] m_scripts;

		private int[] m_substMapping;


		internal DomainStream()
		{
		}


		internal DirectoryQueue[] DetachToolbox
		{
			get
			{
				return m_scripts;
			}
		}

		internal int[] AllocateStream
		{
			get
			{
				return m_substMapping;
			}
		}

		internal static DomainStream ConnectGroup(System.IO.Stream st)
		{
			long pos = st.Position;
			DomainStream alSub = new DomainStream();
			alSub.m_header = OtfTable.SelectForm(st, ref alSub.isValid);
			ushort scriptListCount = OtfTable.SelectForm(st, ref alSub.isValid);
			ushort substMappingCount = OtfTable.SelectForm(st, ref alSub.isValid);
			ushort[] anchorListOffsets = new ushort[scriptListCount];
			OtfTable.QuoteForm(st, anchorListOffsets, ref alSub.isValid);
			alSub.m_scripts = new DirectoryQueue[scriptListCount];
			// Two ints per record, so substMappingCount records take twice as many entries.
			alSub.m_substMapping = new int[substMappingCount * 2];
			OtfTable.QuoteForm(st, alSub.m_substMapping, ref alSub.isValid);
			for (int ai = 0; ai < anchorListOffsets.Length; ai++)
			{
				if (anchorListOffsets[ai] > 0)
				{
					st.Seek(pos + anchorListOffsets[ai], System.IO.SeekOrigin.Begin);
					alSub.m_scripts[ai] = DirectoryQueue.ReplaceProcess(st);
				}
			}
			return alSub;
		}

		// return true if this instance contains the glyph id 
		internal override bool JoinAspect(int gid)
		{
			// Only the first coverage table is consulted, since it is the one that must hold the
			// first glyph.
			return m_scripts[0].JoinAspect(gid);
		}

		internal override ushort[] BuildDisk(params ushort[] gids)
		{
			List<ushort> subgids = new List<ushort>(gids.Length);
			for (int i = 0; i < gids.Length; i++)
			{
				bool beenSubstituted = false;
				int j = 0;
				// For example, with two coverage tables and gids [10, 20, 30], a match at i = 0
				// needs 10 in the first table and 20 in the second, leaving j at 2.
				for (int k = i; k < gids.Length && j < m_scripts.Length; k++, j++)
				{
					if (m_scripts[j].ViewMemory(gids[k]) == -1)
						break;
				}
				if (j == m_scripts.Length)
				{
					j = 0;
					while (j < m_substMapping.Length)
					{
						int index1 = m_substMapping[j];
						int index2 = m_substMapping[j + 1];
						if (index1 >= 0 && i + index1 < gids.Length)
						{
							int gid = gids[i + index1];
							gid = (ushort)(AttachNode.OpenProject.PrintOptions[index2] as DirectoryToken).UpdateAssembly(gid);
							subgids.Add((ushort)gid);
						}

						j += 2;
					}
					beenSubstituted = true;
					// Moves to the last matched glyph so the loop's i++ resumes after the run; in
					// the example above i becomes 1 and the next test starts at 30.
					i = i + m_scripts.Length - 1;
				}
				if (!beenSubstituted)
				{
					subgids.Add(gids[i]);
				}
			}
			return subgids.ToArray();
		}

		public override string ToString()
		{
			return "AnalyseExpressionKey12";
		}
	}
}
