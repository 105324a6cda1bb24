/*
 * Holds one glyph from the TrueType glyf table: its contour count and bounding box, the contour
 * end-point indices, its points and per-point flags, or its composite components.
 */
using System.ComponentModel;
using MivaFen.Core;

namespace MivaFen.Graphics.Fonts.TrueType
{
    /// <summary>
    /// PdfTruetypeGlyfTable
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class GlyfTable
    {
        public int NumberOfContours;

        public int XMin;

        public int YMin;

        public int XMax;

        public int YMax;

        public ushort[] EndPtsOfContours;

        public PdfPoint[] Points;

        public byte[] Flags;

        public CompositeGlyph[] Composites;
    }
}
