using System.Collections.Generic;

namespace MivaFen.Win
{
	/// <summary>
	/// Contains font metrics information.
	/// </summary>
	internal partial class ReferenceSet
	{

		/// <summary>
		/// Returns font metrics information for the italic font.
		/// </summary>
		/// <returns>FontMetricsInfo.</returns>
		private static ReferenceSet ClearTemplate()
		{
			// Builds the metrics for this one italic face; each call returns a new instance,
			// filled by the steps below.
			ReferenceSet metricsInfo = new ReferenceSet();
			metricsInfo.IncreaseStream = "Arial-Italic";
			metricsInfo.DetachPane = true;

			metricsInfo.ReplaceEmulator.Add(new BitmapDesigner(0, 0, 0));
			// Each row holds a character code, a packed value and a width. The packed value keeps
			// the StubSet kind in the low two bits and a count in the bits above it, so (7 << 2) +
			// LineBreak unpacks to 7 and LineBreak.
			ushort[,] chars = new ushort[,]
				{
					{0x2014, (0 << 2) + ((int)StubSet.UnicodeNoFlip), 598},//0x2014, EmDash
					{0x2026, (0 << 2) + ((int)StubSet.UnicodeNoFlip), 599},//0x2026, HorizontalEllipsis,
					{0x2225, (0 << 2) + ((int)StubSet.UnicodeNoFlip), 7708},//0x2225, ParallelTo
					{0x3001, (1 << 2) + ((int)StubSet.Others), 0},//0x3001, ,
					{0x3008, (7 << 2) + ((int)StubSet.LineBreak), 584},//0x3008
					{0x3010, (1 << 2) + ((int)StubSet.LineBreak), 594},//0x3010
					{0x3013, (0 << 2) + ((int)StubSet.UnicodeNoFlip), 7706},//0x3013
					{0x3014, (1 << 2) + ((int)StubSet.LineBreak), 582},//0x3014
					{0x3016, (1 << 2) + ((int)StubSet.LineBreak), 592},//0x3016
					{0xFF01, (0 << 2) + ((int)StubSet.UnicodeNoFlip), 578},//0xFF01, ExclamantionMark
					{0xFF08, (1 << 2) + ((int)StubSet.LineBreak), 580},//0xFF08
					{0xFF0C, (0 << 2) + ((int)StubSet.UnicodeNoFlip), 573},//0xFF0C, Comma
					{0xFF0E, (0 << 2) + ((int)StubSet.UnicodeNoFlip), 7707},//0xFF0E, Period
					{0xFF1A, (1 << 2) + ((int)StubSet.LineBreak), 576},//0xFF1A, Colon
					{0xFF1D, (0 << 2) + ((int)StubSet.UnicodeNoFlip), 7708},//0xFF1D, EqualsSign
					{0xFF1F, (0 << 2) + ((int)StubSet.UnicodeNoFlip), 579},//0xFF1F, QuestionMark
					{0xFF3B, (0 << 2) + ((int)StubSet.UnicodeNoFlip), 7709},//0xFF3B
					{0xFF3D, (0 << 2) + ((int)StubSet.UnicodeNoFlip), 7710},//0xFF3D
					{0xFF3F, (0 << 2) + ((int)StubSet.UnicodeNoFlip), 600},//0xFF3F
					{0xFF5B, (0 << 2) + ((int)StubSet.UnicodeNoFlip), 596},//0xFF5B
					{0xFF5D, (1 << 2) + ((int)StubSet.Others), 2},//0xFF5D
					{0xFFE3, (0 << 2) + ((int)StubSet.UnicodeNoFlip), 7711}//0xFFE3
				};
			int numChars, i;
			// Rows are read in table order, so the entries in ReplaceMenuItem keep the same order
			// as the table.
			for (numChars = chars.GetLength(0), i = 0; i < numChars; ++i)
				metricsInfo.ReplaceMenuItem.Add(new BuilderConverter((ushort)chars[i, 0], (ushort)((chars[i, 1] >> 2) & 0xFFFF), (StubSet)(chars[i, 1] & 3), chars[i, 2]));

			// These glyph codes are the ones treated as white space.
			ushort[] spaces = new ushort[]
			{
				575, 574, 597, 7704
			} ;
			metricsInfo.PublishDatabase.AddRange(spaces);

			return metricsInfo;
		}

	}
}
