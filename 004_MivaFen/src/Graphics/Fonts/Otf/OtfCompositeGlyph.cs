/*
 * Holds one component of a composite glyph as public mutable fields: flags, the referenced glyph
 * index, two integer arguments and four double scale values. There is no logic here, and every
 * member is hidden from editor browsing, so whoever fills the fields defines their contents.
 */
using System;
using System.ComponentModel;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Graphics.Fonts.Otf
{
    [EditorBrowsable(EditorBrowsableState.Never)]
	public class OtfCompositeGlyph
	{
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Int32 Flags;
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Int32 GlyphIndex;
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Int32 Argument1;
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Int32 Argument2;
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Double XScale;
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Double YScale;
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Double Scale01;
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Double Scale10;
    }
}
