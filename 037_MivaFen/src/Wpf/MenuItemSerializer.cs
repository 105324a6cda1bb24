/*
 * Reads and applies an OpenType single substitution subtable, where each covered glyph is replaced
 * by exactly one glyph. ReplaceProcess reads the format, then either a signed delta (format 1) or
 * a replacement array indexed by coverage position (format 2), then the coverage table;
 * UpdateAssembly maps one glyph and BuildDisk maps a whole run.
 */
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Wpf
{
	internal class MenuItemSerializer : SolutionLoader
	{
		private ushort m_substFormat;
		private ushort m_coverageOffset;
		private DirectoryQueue m_envIDTable;
		private short m_deltaGlyphID;
		private ushort m_sequenceCount;
		private int[] m_substGlyphIDs;

		public MenuItemSerializer()
		{
		}

		internal ushort TestAssistant
		{
			get
			{
				return m_substFormat;
			}
			set
			{
				m_substFormat = value;
			}
		}

		internal ushort DisconnectMemory
		{
			get
			{
				return m_coverageOffset;
			}
			set
			{
				m_coverageOffset = value;
			}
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

		internal short ViewQueue
		{
			get
			{
				return m_deltaGlyphID;
			}
			set
			{
				m_deltaGlyphID = value;
			}
		}

		internal ushort RebuildImage
		{
			get
			{
				return m_sequenceCount;
			}
			set
			{
				m_sequenceCount = value;
			}
		}

		internal int[] ClearQueue
		{
			get
			{
				return m_substGlyphIDs;
			}
			set
			{
				m_substGlyphIDs = value;
			}
		}

		internal static MenuItemSerializer ReplaceProcess(System.IO.Stream st)
		{
			long pos = st.Position;
			MenuItemSerializer gsub = new MenuItemSerializer();
			gsub.m_substFormat = OtfTable.SelectForm(st, ref gsub.isValid);
			gsub.m_coverageOffset = OtfTable.SelectForm(st, ref gsub.isValid);
			if (gsub.m_substFormat == 1)
			{
				gsub.m_deltaGlyphID = OtfTable.CloseXmlFile(st, ref gsub.isValid);
			}
			else if (gsub.m_substFormat == 2)
			{
				gsub.m_sequenceCount = OtfTable.SelectForm(st, ref gsub.isValid);
				gsub.m_substGlyphIDs = new int[gsub.m_sequenceCount];
				OtfTable.QuoteForm(st, gsub.m_substGlyphIDs, ref gsub.isValid);
			}
			else
			{
				// Any other format marks the subtable invalid, but the coverage table is still
				// read.
				gsub.isValid = false;
			}
			if (gsub.m_coverageOffset > 0)
			{
				st.Seek(pos + gsub.m_coverageOffset, System.IO.SeekOrigin.Begin);
				gsub.m_envIDTable = DirectoryQueue.ReplaceProcess(st);
			}
			return gsub;
		}

		internal override bool JoinAspect(int gid)
		{
			return m_envIDTable.JoinAspect(gid);
		}

		internal override int UpdateAssembly(int gid)
		{
			int result = gid;
			if (m_substFormat == 1)
			{
				// Format 1 adds the delta without consulting coverage: gid 100 with a delta of -3
				// gives 97.
				result = gid + m_deltaGlyphID;
			}
			else if (m_substFormat == 2)
			{
				if (m_envIDTable != null)
				{
					// Format 2 replaces by coverage position, so a glyph at coverage index 2
					// becomes m_substGlyphIDs[2]; an uncovered glyph or an out-of-range index
					// keeps gid.
					int index = m_envIDTable.ViewMemory(gid);
					if (index >= 0 && index < m_substGlyphIDs.Length)
					{
						result = m_substGlyphIDs[index];
					}
				}
			}
			return result;
		}

		internal override ushort[] BuildDisk(params ushort[] gids)
		{
			// Overwrites the caller's array in place and returns that same array.
			for (int i = 0; i < gids.Length; i++)
			{
				gids[i] = (ushort)UpdateAssembly(gids[i]);
			}

			return gids;
		}

		public override string ToString()
		{
			return "AnalyseExpressionKey6";
		}
	}
}
