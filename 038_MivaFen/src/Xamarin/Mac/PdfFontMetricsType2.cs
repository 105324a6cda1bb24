/*
 * Stores metrics for a composite font as sparse dictionaries filled by
 * PdfFontMetrics.BuildInstance: a width for each CID and, when present, three vertical values for
 * each CID. Lookups for CIDs with no entry fall back to DefaultWidth or DefaultVerticalMetrics. An
 * ImageStack encoding halves that default width for certain code ranges.
 */
using System.Collections.Generic;
using MivaFen.Core.Encodings;

namespace MivaFen.Xamarin.Mac
{
    internal class PdfFontMetricsType2 : MivaFen.Graphics.PdfFontMetrics
    {
        private Dictionary<int, double> _widths;
        private Dictionary<int, double[]> _verticalMetrics;
        private bool _isIdentityEncoding = false;
        private PdfEncoding _encoding = null;

        private double _defaultWidth = 0;
        /// <summary>
        /// The fallback vertical metric, in the order w1y, vx, vy that BuildInstance also uses.
        /// </summary>
        private double[] _defaultVerticalMetrics = { -1000, 500, 880 };

        internal PdfFontMetricsType2(string name, double ascent, double descent, double leading, double capHeight, double xHeight,
            double stemV, double stemH, double averageWidth, double maxWidth, double[] boundingBox)
            : base(name, ascent, descent, leading, capHeight, xHeight, stemV, stemH, averageWidth, maxWidth, boundingBox)
        {
            _widths = new Dictionary<int, double>();
            _isIdentityEncoding = false;
        }

        internal override bool IsFontEmbedded
        {
            // True once BuildInstance has created the vertical-metric dictionary, whether from W2
            // or in the OpenView case.
            get { return _verticalMetrics != null; }
        }

        internal Dictionary<int, double> Widths
        {
            get { return _widths; }
            set { _widths = value; }
        }

        internal Dictionary<int, double[]> VerticalMetrics
        {
            get { return _verticalMetrics; }
            set { _verticalMetrics = value; }
        }

        internal PdfEncoding Encoding
        {
            get { return _encoding; }
            set
            {
                _encoding = value;
                // Recomputed on every assignment so the flag always matches the current encoding.
                _isIdentityEncoding = _encoding is ImageStack;
            }
        }

        internal double DefaultWidth
        {
            get { return _defaultWidth; }
            set { _defaultWidth = value; }
        }

        internal double[] DefaultVerticalMetrics
        {
            get { return _defaultVerticalMetrics; }
            set { _defaultVerticalMetrics = value; }
        }

        internal override int GetCharWidth(int charCode)
        {
            double w = 0;

            // An explicit W entry always wins, and only a missing entry is subject to the halving
            // below.
            if (!_widths.TryGetValue(charCode, out w))
            {
                // If font doesn't have width def, set default width.
                w = _defaultWidth;

                if (_isIdentityEncoding)
                {
                    // E.g. with DefaultWidth 1000, code 65 gets 500 and code 300 gets 1000.
                    if (charCode < 128 || (charCode >= 161 && charCode <= 223))
                    {
                        w = w / 2;
                    }
                }
            }

            // Truncates toward zero, so a width of 500.9 returns 500.
            return (int)w;
        }

        internal override double[] GetCharsWidth(int charCode)
        {
            double[] vm = null;

            // Entries from W2 win; otherwise the shared default array itself is returned, so a
            // caller that edits it changes the default for every CID.
            if (!_verticalMetrics.TryGetValue(charCode, out vm))
            {
                vm = _defaultVerticalMetrics;
            }

            return vm;
        }
    }
}
