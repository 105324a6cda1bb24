/*
 * Holds one ligature read from an OpenType font: the glyph that replaces the sequence and the
 * component glyph IDs that must follow the first glyph.
 */
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Wpf
{
	internal class ConfigList : OtfTable
	{
		private int m_substGlyphID;
		private int[] m_coverageGlyphIDs;

		public ConfigList()
		{
		}

		internal int SortAddin
		{
			get
			{
				return m_substGlyphID;
			}
			set
			{
				m_substGlyphID = value;
			}
		}

		internal int[] InsertClient
		{
			get
			{
				return m_coverageGlyphIDs;
			}
			set
			{
				m_coverageGlyphIDs = value;
			}
		}

		internal static ConfigList ReplaceProcess(System.IO.Stream st)
		{
			ConfigList gas = new ConfigList();
			gas.m_substGlyphID = OtfTable.SelectForm(st, ref gas.isValid);
			ushort glyphCount = OtfTable.SelectForm(st, ref gas.isValid);
			if (glyphCount == 0)
			{
				gas.isValid = false;
				gas.m_coverageGlyphIDs = new int[0];
			}
			else
			{
				// glyphCount includes the first glyph, which coverage already matched, so a count
				// of 3 reads 2 component IDs.
				gas.m_coverageGlyphIDs = new int[glyphCount - 1];
				OtfTable.QuoteForm(st, gas.m_coverageGlyphIDs, ref gas.isValid);
			}
			return gas;
		}
	}
}
