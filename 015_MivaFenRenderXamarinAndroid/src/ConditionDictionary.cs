/*
 * Holds a font's descriptor values and the lookup tables used to measure and map character codes.
 * Width and vertical-metric queries both go through FindRange, which binary-searches a flat array
 * of fixed-size range records and falls back to a default record. Vertical lookups borrow the
 * width table when a code has no vertical entry. MapToGlyph turns a code into a glyph index only
 * when the Font property's BuildAspect is set; otherwise the code passes through unchanged.
 */
using System;

namespace MivaFen.Render.Xamarin.Android
{
    /// <summary>
    ///  复合字体的字宽与竖排度量信息
    /// </summary>
    internal class ConditionDictionary
	{
        private int fontKind;
        private double italicAngle;
        private double ascent;
        private double descent;
        private double capHeight;
        private double stemV;
        private double missingWidth;
        private QueueResolver font;
        private bool isVertical;
        private bool useIdentity;
        private SolutionInfo encoding;
        private SolutionInfo toUnicode;
        private SolutionInfo codeMap;
        private ushort[] cidToGidMap;
        private ushort[] glyphIds;
        /// <summary>
        /// One range record: first code, last code, then the value(s); its length fixes the record
        /// size FindRange uses for the matching table.
        /// </summary>
        private int[] defaultWidth;
        /// <summary>
        /// Null until assigned, in which case every width lookup returns the default record.
        /// </summary>
        private int[] widths;
        private int[] defaultVerticalMetrics;
        private int[] verticalMetrics;

        internal ConditionDictionary()
        {
            // The default record covers codes 0 to 65535 with width 1000.
            defaultWidth = new int[] { 0, 65535, 1000 };
            defaultVerticalMetrics = new int[] { 0, 65535, -1000, 500, 880 };
            // An empty array, so GlyphIds is not null before it is assigned.
            glyphIds = new ushort[0];
            useIdentity = true;
        }

        internal int FontKind { get { return fontKind; } set { fontKind = value; } }

        internal double ItalicAngle { get { return italicAngle; } set { italicAngle = value; } }

        internal double Ascent { get { return ascent; } set { ascent = value; } }

        internal double Descent { get { return descent; } set { descent = value; } }

        internal double CapHeight { get { return capHeight; } set { capHeight = value; } }

        internal double StemV { get { return stemV; } set { stemV = value; } }

        internal double MissingWidth { get { return missingWidth; } set { missingWidth = value; } }

        internal QueueResolver Font { get { return font; } set { font = value; } }

        internal bool IsVertical { get { return isVertical; } set { isVertical = value; } }

        internal bool UseIdentity { get { return useIdentity; } set { useIdentity = value; } }

        internal SolutionInfo Encoding { get { return encoding; } set { encoding = value; } }

        internal SolutionInfo ToUnicode { get { return toUnicode; } set { toUnicode = value; } }

        internal SolutionInfo CodeMap { get { return codeMap; } set { codeMap = value; } }

        internal ushort[] CidToGidMap { get { return cidToGidMap; } set { cidToGidMap = value; } }

        internal ushort[] GlyphIds { get { return glyphIds; } set { glyphIds = value; } }

        internal int[] DefaultWidth { get { return defaultWidth; } set { defaultWidth = value; } }

        internal int[] Widths { get { return widths; } set { widths = value; } }

        internal int[] DefaultVerticalMetrics { get { return defaultVerticalMetrics; } set { defaultVerticalMetrics = value; } }

        internal int[] VerticalMetrics { get { return verticalMetrics; } set { verticalMetrics = value; } }

        /// <summary>
        ///  取得编码的字宽，找到时返回true
        /// </summary>
        internal bool GetWidth(int code, double[] result)
        {
            return FindRange(code, result, widths, defaultWidth);
        }

        /// <summary>
        ///  取得编码的竖排度量，未找到时以字宽的一半作为原点横坐标
        /// </summary>
        internal void GetVerticalMetrics(int code, double[] result)
        {
            if (!FindRange(code, result, verticalMetrics, defaultVerticalMetrics))
            {
                double[] width = new double[3];
                FindRange(code, width, widths, defaultWidth);
                // Only index 3 is replaced, so the other values stay from the default record; a
                // width of 1000 gives 500.
                result[3] = width[2] / 2d;
            }
        }

        /// <summary>
        ///  在按区间排序的数组中二分查找编码，未找到时复制默认值
        /// </summary>
        internal bool FindRange(int code, double[] result, int[] ranges, int[] defaults)
        {
            // The defaults array sets the record length (3 for widths, 5 for vertical metrics),
            // and result needs at least that many slots.
            int size = defaults.Length;
            bool found = false;
            if (ranges == null)
            {
                Array.Copy(defaults, result, size);
            }
            else
            {
                int low = 0;
                // Ranges must be sorted by first code, must not overlap, and must hold whole
                // records.
                int high = ranges.Length / size - 1;
                while (low <= high)
                {
                    // Addition binds tighter than the shift, so this is (low + high) / 2; with
                    // ranges {10,20,500, 30,40,600} and code 35, record 0 is passed and record 1
                    // matches.
                    int middle = low + high >> 1;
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
                        // The whole record is copied, bounds included, so a found width lands at
                        // result[2]; Array.Copy widens each int to double.
                        Array.Copy(ranges, size * middle, result, 0, size);
                        found = true;
                        break;
                    }
                }
                if (!found)
                {
                    Array.Copy(defaults, result, size);
                }
            }
            return found;
        }

        /// <summary>
        ///  将字符编码映射为字形索引
        /// </summary>
        internal int MapToGlyph(int code)
        {
            // Font must be set before this call; without BuildAspect no table is applied.
            if (font.BuildAspect != null)
            {
                if (codeMap != null)
                {
                    // Codes are converted through codeMap and then BuildAspect only when codeMap
                    // is present.
                    code = codeMap.IncreaseConfig(code);
                    code = font.BuildAspect.UncheckMenuItem(code);
                }
                // A result outside the CID-to-GID table is returned as is instead of indexing past
                // its end.
                if (cidToGidMap != null && code < cidToGidMap.Length && code >= 0)
                {
                    return cidToGidMap[code];
                }
                return code;
            }
            return code;
        }
    }
}
