/*
 * Holds the TrueType head table's values, such as units per em, style bits and the loca offset
 * format, with each timestamp stored across two int fields.
 */
using System.ComponentModel;

namespace MivaFen.Graphics.Fonts.TrueType
{
    /// <summary>
    /// PdfTruetypeHeadTable
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class HeadTable
    {
        public double Version;

        public double FontRevision;

        public ushort Flags;

        public ushort UnitsPerEm;

        public int Created1;

        public int Created2;

        public int Modified1;

        public int Modified2;

        public double[] Bounds;

        public ushort MacStyle;

        public short FontDirection;

        public int IndexToLocFormat;

        public int GlyphDataFormat;
    }
}
