/*
 * Two font measurement subclasses filled by PdfFontMetrics.Create. LineStack answers per-CID
 * widths and triples from dictionaries, falling back to a default width and a default triple.
 * TemplateProvider answers from a flat array indexed by character code.
 */
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Encodings;
using MivaFen.Graphics;

namespace MivaFen.Wpf
{
    internal class LineStack : PdfFontMetrics
    {
        private bool m_fixedWidth;
        private PdfEncoding m_encoding;
        private double m_defaultWidth;
        private double[] m_defaultBoundingBox;

        internal LineStack(string name, double ascent, double descent, double leading, double capHeight, double xHeight,
            double stemV, double stemH, double averageWidth, double maxWidth, double[] boudningBox)
            : base(
            name, ascent, descent, leading, capHeight, xHeight, stemV, stemH, averageWidth, maxWidth, boudningBox)
        {
            WidthsDictionary = new Dictionary<int, double>();
            m_fixedWidth = false;
            // Triple returned by CidBoundingBox for CIDs missing from CidWidthsDictionary.
            m_defaultBoundingBox = new[] {-1000.0, 500.0, 880.0};
        }

        internal override bool HasCidWidths
        {
            // True once Create assigns a dictionary, either parsed from W2 or empty when the
            // encoding has differences.
            get { return CidWidthsDictionary != null; }
        }

        internal Dictionary<int, double> WidthsDictionary { get; set; }

        internal Dictionary<int, double[]> CidWidthsDictionary { get; set; }

        internal PdfEncoding Encoding
        {
            get { return m_encoding; }
            set
            {
                m_encoding = value;
                // A Shift-JIS encoding switches on half-width defaults in CidWidth; any other
                // encoding, or null, switches them off.
                m_fixedWidth = Encoding is PdfShiftJisEncoding;
            }
        }

        internal double DefaultWidth
        {
            get { return m_defaultWidth; }
            set { m_defaultWidth = value; }
        }

        internal double[] DefaultBoundingBox
        {
            get { return m_defaultBoundingBox; }
            set { m_defaultBoundingBox = value; }
        }

        /// <summary>
        /// Explicit W widths take priority. Otherwise DefaultWidth is used, halved under Shift-JIS
        /// for CIDs below 0x80 or in 0xA1–0xDF. With DW 1000, CID 0x41 gives 500 and CID 0x8140
        /// gives 1000. The result is truncated to an int.
        /// </summary>
        internal override int CidWidth(int cid)
        {
            var Width = 0.0;
            if (!WidthsDictionary.TryGetValue(cid, out Width))
            {
                Width = m_defaultWidth;
                if (m_fixedWidth)
                {
                    if ((cid < 0x80) || (cid >= 0xA1) && (cid <= 0xDF))
                    {
                        Width /= 2.0;
                    }
                }
            }
            return (int) Width;
        }

        internal override double[] CidBoundingBox(int cid)
        {
            double[] boundingBox = null;
            // CidWidthsDictionary must be non-null here; HasCidWidths reports whether it is.
            if (!CidWidthsDictionary.TryGetValue(cid, out boundingBox))
            {
                boundingBox = m_defaultBoundingBox;
            }
            return boundingBox;
        }
    }

    internal class TemplateProvider : PdfFontMetrics
    {
        private int[] m_widths;

        internal TemplateProvider(string name, double ascent, double descent, double leading, double capHeight,
            double xHeight, double stemV, double stemH, double averageWidth, double maxWidth, double[] boudningBox)
            : base(
            name, ascent, descent, leading, capHeight, xHeight, stemV, stemH, averageWidth, maxWidth, boudningBox)
        {
            // Starts with 256 zero widths; Create normally replaces this array through Widths.
            m_widths = new int[256];
        }

        internal int[] Widths
        {
            get { return m_widths; }
            set { m_widths = value; }
        }

        /// <summary>
        /// Negative codes and codes past the end of the table give width 0.
        /// </summary>
        internal override int CidWidth(int cid)
        {
            var w = 0;
            if (cid >= 0)
            {
                if (cid < m_widths.Length)
                {
                    w = m_widths[cid];
                }
            }
            return w;
        }
    }
}
