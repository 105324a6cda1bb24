using System;

namespace MivaFen.Render.Uwp
{
    /// <summary>
    /// Holds per-font settings: range tables searched by code, their fallback rows, and the objects
    /// used to map codes to glyph indices.
    /// </summary>
    internal class LoadedFont
    {
        private int flags;
        private double italicAngle;
        private double ascent;
        private double descent;
        private double capHeight;
        private double xHeight;
        private double missingWidth;
        private RenderingFontInfo fontInfo;
        private bool isEmbedded;
        private bool isHorizontal = true;
        private CMap encoding;
        private CMap toUnicode;
        private CMap codeMap;
        private ushort[] cidToGidMap;
        private ushort[] glyphIds = new ushort[0];
        /// <summary>
        /// Fallback row used when no range matches; its length (3) sets the row width for searches
        /// that use it.
        /// </summary>
        private int[] defaultWidth = new int[] { 0, 65535, 1000 };
        private int[] widths;
        /// <summary>
        /// Fallback row of five values, used when the range table for this lookup has no entry for
        /// the code.
        /// </summary>
        private int[] defaultVerticalMetrics = new int[] { 0, 65535, -1000, 500, 880 };
        private int[] verticalMetrics;


        internal int Flags { get { return flags; } set { flags = value; } }
        internal double ItalicAngle { get { return italicAngle; } set { italicAngle = value; } }
        internal double Ascent { get { return ascent; } set { ascent = value; } }
        internal double Descent { get { return descent; } set { descent = value; } }
        internal double CapHeight { get { return capHeight; } set { capHeight = value; } }
        internal double XHeight { get { return xHeight; } set { xHeight = value; } }
        internal double MissingWidth { get { return missingWidth; } set { missingWidth = value; } }
        internal RenderingFontInfo FontInfo { get { return fontInfo; } set { fontInfo = value; } }
        internal bool IsEmbedded { get { return isEmbedded; } set { isEmbedded = value; } }
        internal bool IsHorizontal { get { return isHorizontal; } set { isHorizontal = value; } }
        // codeMap is the CID -> Unicode map MapToGlyph reads (the other copies assign it the
        // Adobe-*-UCS2 maps, as FontLoader does CodeMap); the encoding CMap is the other field.
        internal CMap CodeMap { get { return codeMap; } set { codeMap = value; } }
        internal CMap ToUnicode { get { return toUnicode; } set { toUnicode = value; } }
        internal CMap Encoding { get { return encoding; } set { encoding = value; } }

        internal ushort[] CidToGidMap { get { return cidToGidMap; } set { cidToGidMap = value; } }
        internal ushort[] GlyphIds { get { return glyphIds; } set { glyphIds = value; } }
        internal int[] DefaultWidth { get { return defaultWidth; } set { defaultWidth = value; } }
        internal int[] Widths { get { return widths; } set { widths = value; } }
        internal int[] DefaultVerticalMetrics { get { return defaultVerticalMetrics; } set { defaultVerticalMetrics = value; } }
        internal int[] VerticalMetrics { get { return verticalMetrics; } set { verticalMetrics = value; } }




        /// <summary>
        /// Fills the row for the code from the range table, or the three-value fallback; returns
        /// true only when a range matched.
        /// </summary>
        internal bool GetWidth(int code, double[] result)
        {
            return FindRange(code, result, widths, defaultWidth);
        }

        /// <summary>
        /// When the five-value table has no match, the fallback row is kept but its fourth value
        /// becomes half of the third value found by the three-value lookup, e.g. 1000 becomes 500.
        /// </summary>
        internal void GetVerticalMetrics(int code, double[] result)
        {
            if (!FindRange(code, result, verticalMetrics, defaultVerticalMetrics))
            {
                double[] width = new double[3];
                bool found = FindRange(code, width, widths, defaultWidth);
                // The result of the lookup is ignored; if it misses, the fallback third value
                // still gives a defined number.
                result[3] = width[2] / 2;
            }
        }
        /// <summary>
        /// Rows of the table are laid out flat, each as wide as the fallback row, with the first
        /// two values the inclusive low and high code. Rows must be sorted by low code and must not
        /// overlap, or the binary search can miss. A null table always yields the fallback.
        /// </summary>
        internal bool FindRange(int code, double[] result, int[] ranges, int[] defaults)
        {
            int size = defaults.Length;
            bool found = false;
            if (ranges == null)
            {
                Array.Copy(defaults, result, size);
            }
            else
            {
                // Row count is the table length divided by the row width; trailing values that do
                // not fill a whole row are never searched.
                int low = 0, high = ranges.Length / size - 1;
                while (low <= high)
                {
                    // Shifting the sum of two non-negative indexes halves it without going
                    // negative.
                    int middle = (low + high) >> 1;
                    if (code < ranges[size * middle])
                    {
                        high = middle - 1;
                    }
                    else if (code > ranges[size * middle + 1])
                    {
                        low = middle + 1;
                    }
                    else
                    {
                        Array.Copy(ranges, size * middle, result, 0, size);
                        found = true;
                        break;
                    }
                }
                if (!found)
                {
                    // On a miss the output is still filled, so callers always read a full row.
                    Array.Copy(defaults, result, size);
                }
            }
            return found;
        }
        /// <summary>
        /// Maps a code to a glyph index; the code comes back unchanged when no font data loaded,
        /// and also when the mapped value falls outside the glyph table.
        /// </summary>
        internal int MapToGlyph(int code)
        {
            if (fontInfo.FontProgram != null)
            {
                if (codeMap != null)
                {
                    code = codeMap.Lookup(code);
                    code = fontInfo.FontProgram.GetGlyphIndexOrFallback(code);
                }
                // The bounds check keeps codes outside the table from throwing; they pass through
                // as they are.
                if (cidToGidMap != null && code < cidToGidMap.Length && code >= 0)
                {
                    return cidToGidMap[code];
                }
                return code;
            }
            else
            {
                return code;
            }
        }
    }
}
