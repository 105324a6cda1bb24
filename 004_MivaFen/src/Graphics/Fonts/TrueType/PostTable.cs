/*
 * Fields of the post table: version, italic angle, underline position and thickness, a fixed pitch
 * flag and the glyph names.
 */
using System;
using System.ComponentModel;

namespace MivaFen.Graphics.Fonts.TrueType {
	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
	public class PostTable {
        public double    Version;
        public double    ItalicAngle;
        public int       UnderlinePosition;
        public int       UnderlineThickness;
        public uint      IsFixedPitch;
        public string[]  GlyphNames;
    }
} // namespace
