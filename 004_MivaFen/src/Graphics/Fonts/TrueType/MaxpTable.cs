/*
 * The maxp table's version and the font's glyph count.
 */
using System;
using System.ComponentModel;

namespace MivaFen.Graphics.Fonts.TrueType {
	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
	public class MaxpTable {
		public double Version;
		public uint   NumGlyphs;
	}
} // namespace
