/*
 * Keeps per-code glyph widths and vertical metrics for a font and answers lookups with fallbacks.
 * CleanBuilder returns a stored width or else the default width, and halves that default for low
 * codes when the assigned encoding is a ContextDictionary. BuildResource returns a stored vertical
 * triple or else the default one. OrderContext becomes true once a vertical map is assigned, and
 * BuildResource reads that map, so the map is set before any vertical lookup.
 */
using System.Collections.Generic;
using MivaFen.Core.Encodings;
using MivaFen.Graphics;

namespace MivaFen.Wpf
{
    class FileLoader : PdfFontMetrics
    {
        private Dictionary<int, double> widths = new Dictionary<int, double>();
        private Dictionary<int, double[]> verticalMetrics;

        private bool halfWidthEncoding = false;
        private PdfEncoding encoding;

        private double defaultWidth;

        private double[] defaultVerticalMetrics = new double[] { -1000d, 500d, 880d };

        internal FileLoader(string fontName, double ascent, double capHeight, double descent, double flags, double italicAngle, double stemV, double stemH, double avgWidth, double maxWidth, double[] fontBBox)
            : base(fontName, ascent, capHeight, descent, flags, italicAngle, stemV, stemH, avgWidth, maxWidth, fontBBox) { }

        internal override bool OrderContext
        {
            get { return this.verticalMetrics != null; }
        }

        internal Dictionary<int, double> ReduceNode
        {
            get { return widths; }
            set { widths = value; }
        }

        internal Dictionary<int, double[]> ReduceMenuItem
        {
            get { return verticalMetrics; }
            set { verticalMetrics = value; }
        }

        internal PdfEncoding PrintDrive
        {
            get { return encoding; }
            set
            {
                encoding = value;
                // The half-width flag is recomputed from the encoding's type on every assignment,
                // so it goes back to false when another kind of encoding is set.
                halfWidthEncoding = encoding is ContextDictionary;
            }
        }

        internal double ViewXmlFile
        {
            get { return defaultWidth; }
            set { defaultWidth = value; }
        }

        internal double[] ViewAspect
        {
            get { return defaultVerticalMetrics; }
            set { defaultVerticalMetrics = value; }
        }

        /// <summary>
        /// Only the default width is halved; explicit widths are returned as stored. With a default
        /// of 1000 under a ContextDictionary encoding, a missing code 65 or 200 gives 500 and a
        /// missing code 300 gives 1000. The cast truncates, so 500.7 becomes 500.
        /// </summary>
        internal override int CleanBuilder(int code)
        {
            double result;
            if (!widths.TryGetValue(code, out result))
            {
                result = defaultWidth;
                if (halfWidthEncoding)
                {
                    if (code < 128 || (code >= 161 && code <= 223))
                    {
                        result = result / 2;
                    }
                }
            }
            return (int)result;
        }

        internal override double[] BuildResource(int code)
        {
            double[] result = null;
            if (!verticalMetrics.TryGetValue(code, out result))
            {
                // Hands out the shared default array itself, so changing the returned array
                // changes the answer for every missing code.
                result = defaultVerticalMetrics;
            }
            return result;
        }
    }
}
