/*
 * Holds one component record as public fields only: integer flags, a glyph index and two integer
 * arguments, then four Double scale values; it has no logic, so what the fields mean is set by the
 * code that fills and reads them.
 */
using System;
using System.ComponentModel;
using MivaFen.Core;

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
