/*
 * Holds one parsed glyph: its bounding box, the end point index of each contour, the outline
 * points with one flag byte each, and, for glyphs built from others, a list of CompositeGlyph
 * components.
 */
using System;
using System.ComponentModel;

namespace MivaFen.Graphics.Fonts.TrueType {
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    public class CompositeGlyph {
        public int    Flags;
        public int    GlyphIndex;
        public int    Argument1;
        public int    Argument2;
        public double XScale;
        public double YScale;
        public double Scale01;
        public double Scale10;
    }

    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    public class GlyfTable {
        public int            NumberOfContours;
        public int            XMin;
        public int            YMin;
        public int            XMax;
        public int            YMax;
        public ushort[]       EndPtsOfContours;
        public PdfPoint[]     Points;
        public byte[]         Flags;
        public CompositeGlyph[] Composites;

        /// <summary>
        /// Adds nothing to the base implementation, so the result is the type name.
        /// </summary>
        public override string ToString()
        {
            return base.ToString();
        }
    }
} // namespace
