/*
 * Supplies font metrics from lookup tables keyed by character code: horizontal widths and optional
 * vertical metrics, each with a default for codes not in the table. Setting the encoding through
 * ClearConfig also decides whether missing widths are halved, which happens only when the encoding
 * is a DialogToken.
 */
using System.Collections.Generic;
using MivaFen.Core.Encodings;
using MivaFen.Graphics;

namespace MivaFen.Xamarin.iOS
{
    internal class ConnectionConverter : PdfFontMetrics
    {
        private Dictionary<int, double> widths;

        private Dictionary<int, double[]> verticalMetrics;

        private bool isHalfWidthEncoding;

        private PdfEncoding encoding;

        private double defaultWidth;

        private double[] defaultVerticalMetrics;

        internal Dictionary<int, double> JoinLine { get { return widths; } set { widths = value; } }

        internal Dictionary<int, double[]> HideServer { get { return verticalMetrics; } set { verticalMetrics = value; } }

        internal override bool SearchActivity
        {
            get
            {
                return verticalMetrics != null;
            }
        }

        internal PdfEncoding ClearConfig
        {
            get
            {
                return encoding;
            }
            set
            {
                encoding = value;
                // The flag is recomputed on every assignment so it always matches the current
                // encoding; a null encoding clears it.
                isHalfWidthEncoding = encoding is DialogToken;
            }
        }
        internal double ListAddin { get { return defaultWidth; } set { defaultWidth = value; } }

        internal double[] RemoveTemplate { get { return defaultVerticalMetrics; } set { defaultVerticalMetrics = value; } }

        internal ConnectionConverter(string fontName, double fontFamily, double fontStretch, double fontWeight, double flags, double fontBBoxXMin, double fontBBoxYMin, double fontBBoxXMax, double fontBBoxYMax, double italicAngle, double[] fontMatrix) : base(fontName, fontFamily, fontStretch, fontWeight, flags, fontBBoxXMin, fontBBoxYMin, fontBBoxXMax, fontBBoxYMax, italicAngle, fontMatrix)
        {
            widths = new Dictionary<int, double>();
            isHalfWidthEncoding = false;
            defaultVerticalMetrics = new double[] { -1000, 500, 880 };
        }

        internal override int IncreaseTextFile(int code)
        {
            double width = 0;

            if (!widths.TryGetValue(code, out width))
            {
                width = defaultWidth;

                // Only the default width is halved; widths found in the table are returned as
                // stored. For example, with a default of 1000, code 65 or 200 gives 500 while code
                // 150 gives 1000.
                if (isHalfWidthEncoding)
                {
                    if (code < 128 || (code >= 161 && code <= 223))
                    {
                        width /= 2.0;
                    }
                }
            }

            // The cast truncates toward zero, so 333.7 becomes 333.
            return (int)width;
        }

        internal override double[] SaveProcess(int code)
        {
            double[] metrics = null;

            if (!verticalMetrics.TryGetValue(code, out metrics))
            {
                // The shared default array itself is returned, so a caller that writes into it
                // changes the default for every later missing code.
                metrics = defaultVerticalMetrics;
            }

            return metrics;
        }
    }
}
