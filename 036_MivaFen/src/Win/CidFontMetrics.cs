/*
 * Width and vertical metrics for CID-keyed fonts, looked up by character code with fallbacks.
 * DisposeSymbol returns a stored width or the default width. The default is halved for codes below
 * 128 and for codes from 161 to 223 when the assigned Encoding is a PaneStream. Assigning Encoding
 * is what updates that flag. UpdateTemplate returns stored vertical metrics or the shared default
 * array.
 */
using System.Collections.Generic;

using MivaFen.Core.Encodings;
using MivaFen.Graphics;

namespace MivaFen.Win
{
    internal class CidFontMetrics : PdfFontMetrics
    {
        private Dictionary<int, double> widths;
        private Dictionary<int, double[]> verticalMetrics;
        /// <summary>
        /// Set only by the Encoding setter.
        /// </summary>
        private bool halveDefaultWidth;
        private PdfEncoding encoding;
        private double defaultWidth;
        private double[] defaultVerticalMetrics;

        internal CidFontMetrics(string name, double value1, double value2, double value3, double value4, double value5, double value6, double value7, double value8, double value9, double[] values) : base(name, value1, value2, value3, value4, value5, value6, value7, value8, value9, values)
        {
            widths = new Dictionary<int, double>();
            halveDefaultWidth = false;
            // Fallback vertical metrics for any code without an entry.
            defaultVerticalMetrics = new double[] { -1000, 500, 880 };
        } // CidFontMetrics(string, double, double, double, double, double, double, double, double, double, double[])

        /// <summary>
        /// True only once VerticalMetrics is assigned. UpdateTemplate depends on it, since
        /// TryGetValue on a null dictionary throws.
        /// </summary>
        internal override bool EditDatabase
        {
            get { return verticalMetrics != null; }
        } // EditDatabase

        internal Dictionary<int, double> Widths
        {
            get { return widths; }
            set { widths = value; }
        } // Widths

        internal Dictionary<int, double[]> VerticalMetrics
        {
            get { return verticalMetrics; }
            set { verticalMetrics = value; }
        } // VerticalMetrics

        internal PdfEncoding Encoding
        {
            get { return encoding; }
            set { encoding = value; halveDefaultWidth = encoding is PaneStream; }
        } // Encoding

        internal double DefaultWidth
        {
            get { return defaultWidth; }
            set { defaultWidth = value; }
        } // DefaultWidth

        internal double[] DefaultVerticalMetrics
        {
            get { return defaultVerticalMetrics; }
            set { defaultVerticalMetrics = value; }
        } // DefaultVerticalMetrics

        /// <summary>
        /// Example: a default of 1000 with a PaneStream encoding gives 500 for code 65 or 200 but
        /// 1000 for code 300; stored widths are never halved. The result is truncated to int, so
        /// 500.7 becomes 500.
        /// </summary>
        internal override int DisposeSymbol(int charCode)
        {
            double result;

            if (!widths.TryGetValue(charCode, out result))
            {
                result = defaultWidth;
                if (halveDefaultWidth)
                {
                    if (charCode < 128 || (charCode >= 161 && charCode <= 223))
                    {
                        result = result / 2.0;
                    } // if
                } // if
            } // if

            return (int)result;
        } // DisposeSymbol(int)

        internal override double[] UpdateTemplate(int charCode)
        {
            double[] result = null;

            // The default array itself is returned, so changing it alters the fallback for every
            // later lookup.
            if (!verticalMetrics.TryGetValue(charCode, out result))
            {
                result = defaultVerticalMetrics;
            } // if

            return result;
        } // UpdateTemplate(int)
    } // class CidFontMetrics
} // namespace MivaFen.Win
