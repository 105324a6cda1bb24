/*
 * Extends PdfFontMetrics with per-code width and vertical-metric lookups for fonts built from
 * DescendantFonts, each falling back to a default when a code has no entry. NavigatePage fills
 * CleanSolution from W, SortBuilder from W2, and also sets AttachConfig and ClearServer;
 * CloneReference and TestAction then serve lookups, and ExitActivity reports whether vertical
 * metrics exist.
 */
using System.Collections.Generic;
using MivaFen.Core.Encodings;
using MivaFen.Graphics;

namespace MivaFen.Mono
{
    internal class ActionResolver : PdfFontMetrics
    {
        private Dictionary<int, double> widths;
        private Dictionary<int, double[]> verticalMetrics;
        /// <summary>
        /// Set by ClearServer; when true, default widths for some single-byte code ranges are
        /// halved.
        /// </summary>
        private bool halveNarrowCodes;
        private PdfEncoding encoding;
        private double defaultWidth;
        private double[] defaultVerticalMetrics;

        internal ActionResolver(string name, double ascent, double descent, double leading, double capHeight, double xHeight,
            double stemV, double stemH, double averageWidth, double maxWidth, double[] boundingBox)
            : base(name, ascent, descent, leading, capHeight, xHeight, stemV, stemH, averageWidth, maxWidth, boundingBox)
        {
            widths = new Dictionary<int, double>();
            halveNarrowCodes = false;
            // Widths start empty and vertical metrics stay null until SortBuilder is assigned.
            defaultVerticalMetrics = new double[3] { -1000, 500, 880 };
        }

        internal override bool ExitActivity
        {
            get { return verticalMetrics != null; }
        }

        internal Dictionary<int, double> CleanSolution
        {
            get
            {
                return widths;
            }
            set
            {
                widths = value;
            }
        }

        internal Dictionary<int, double[]> SortBuilder
        {
            get
            {
                return verticalMetrics;
            }
            set
            {
                verticalMetrics = value;
            }
        }

        internal PdfEncoding ClearServer
        {
            get
            {
                return encoding;
            }
            set
            {
                encoding = value;
                // Recomputed on every assignment, so replacing the encoding updates the halving
                // rule; a null encoding turns it off.
                halveNarrowCodes = encoding is FunctionTree;
            }
        }

        internal double AttachConfig
        {
            get
            {
                return defaultWidth;
            }
            set
            {
                defaultWidth = value;
            }
        }

        internal double[] ReduceResource
        {
            get
            {
                return defaultVerticalMetrics;
            }
            set
            {
                defaultVerticalMetrics = value;
            }
        }

        /// <summary>
        /// An explicit width is returned as is. Otherwise defaultWidth is used, halved for codes
        /// below 128 or from 161 to 223 when halving is on: with defaultWidth 1000, code 65 gives
        /// 500 and code 300 gives 1000. The cast truncates fractions.
        /// </summary>
        internal override int CloneReference(int code)
        {
            double value = 0;

            if (!widths.TryGetValue(code, out value))
            {
                value = defaultWidth;

                if (halveNarrowCodes && ((code < 128) || (code >= 161 && code <= 223)))
                {
                    value /= 2;
                }
            }

            return (int)value;
        }

        /// <summary>
        /// Dereferences verticalMetrics, so it needs SortBuilder set, which ExitActivity reports;
        /// codes without an entry get the ReduceResource array.
        /// </summary>
        internal override double[] TestAction(int code)
        {
            double[] value = null;

            if (!verticalMetrics.TryGetValue(code, out value))
            {
                value = defaultVerticalMetrics;
            }

            return value;
        }
    }
}
