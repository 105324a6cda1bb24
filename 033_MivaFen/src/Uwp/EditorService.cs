using System.Collections.Generic;
using MivaFen.Core.Encodings;
using MivaFen.Graphics;

namespace MivaFen.Uwp
{
    internal class EditorService: PdfFontMetrics
    {
        private Dictionary<int, double> charWidths;
        private Dictionary<int, double[]> verticalMetrics;
        private bool halveDefaultWidth;
        private PdfEncoding fontEncoding;
        private double defaultCharWidth;
        private double[] defaultVerticalMetrics;

        internal EditorService(string fontName, double ascent, double descent, double leading, double capHeight, double xHeight, double stemV, double stemH, double averageWidth, double maxWidth, double[] boundingBox)
            :base(fontName, ascent, descent, leading, capHeight, xHeight, stemV, stemH, averageWidth, maxWidth, boundingBox)
        {
            charWidths = new Dictionary<int, double>();
            halveDefaultWidth = false;
            // Used for every code missing from LoadActivity.
            defaultVerticalMetrics = new double[] { -1000.0, 500.0, 880.0 };
        }

        /// <summary>
        /// True only once a vertical metrics table is set. FindBuilder reads that table without a
        /// null check.
        /// </summary>
        internal override bool CheckIcon
        {
            get
            {
                return verticalMetrics != null;
            }
        }

        internal Dictionary<int, double> ConnectDirectory
        {
            get
            {
                return charWidths;
            }
            set
            {
                charWidths = value;
            }
        }

        internal Dictionary<int, double[]> LoadActivity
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

        internal PdfEncoding CheckMethod
        {
            get
            {
                return fontEncoding;
            }
            set
            {
                fontEncoding = value;
                // The encoding type decides whether OpenResource halves the default width.
                halveDefaultWidth = fontEncoding is WindowManager;
            }
        }

        internal double ConnectControl
        {
            get
            {
                return defaultCharWidth;
            }
            set
            {
                defaultCharWidth = value;
            }
        }

        internal double[] FormatMemory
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
        /// Listed codes return their table width. Unlisted codes get the default width, which is
        /// halved under a WindowManager encoding for codes below 128 or in 161..223, so 1000
        /// becomes 500. The result is truncated to int.
        /// </summary>
        internal override int OpenResource(int charCode)
        {
            double width = 0.0;
            if (!charWidths.TryGetValue(charCode, out width))
            {
                width = defaultCharWidth;
                if (halveDefaultWidth)
                {
                    if (charCode < 128 || (charCode >= 161 && charCode <= 223))
                    {
                        width /= 2.0;
                    }
                }
            }
            return (int)width;
        }

        /// <summary>
        /// Unlisted codes get the shared default array itself, so changing the returned array
        /// changes the value for every such code.
        /// </summary>
        internal override double[] FindBuilder(int charCode)
        {
            double[] metrics = null;
            if (!verticalMetrics.TryGetValue(charCode, out metrics))
            {
                metrics = defaultVerticalMetrics;
            }
            return metrics;
        }
    }
}
