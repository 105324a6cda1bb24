/*
 * Fields read from a font's head table: versions, flags, units per em, split creation and
 * modification stamps, bounds, style bits and the format numbers for glyph location and data.
 */
using System;
using System.ComponentModel;

namespace MivaFen.Graphics.Fonts.TrueType {
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    public class HeadTable {
        public double   Version;
        public double   FontRevision;
        public ushort   Flags;
        public ushort   UnitsPerEm;
        public int      Created1;
        public int      Created2;
        public int      Modified1;
        public int      Modified2;
        public double[] Bounds;
        public ushort   MacStyle;
        public short    FontDirection;
        public int      IndexToLocFormat;
        public int      GlyphDataFormat;
    }
} // namespace
