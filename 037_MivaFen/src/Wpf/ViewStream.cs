/*
 * Supplies per-code glyph widths and vertical metrics on top of PdfFontMetrics, each looked up in
 * a dictionary with a default for missing codes. Setting the encoding through FreeConfig also
 * records whether it is a QueueTree, which makes PublishCommand halve the default width for some
 * codes.
 */
using System.Collections.Generic;
using MivaFen.Graphics;
using MivaFen.Core;
using MivaFen.Core.Encodings;

namespace MivaFen.Wpf
{
    internal class ViewStream : PdfFontMetrics
    {
        private Dictionary<int, double> widths;
        private Dictionary<int, double[]> verticalMetrics;
        private bool isHalfWidthEncoding;
        private PdfEncoding encoding;
        private double defaultWidth;
        private double[] defaultVerticalMetrics;

        internal ViewStream(string fontName, double metric1, double metric2, double metric3, double metric4, double metric5, double metric6, double metric7, double metric8, double metric9, double[] boundingBox)
            : base(fontName, metric1, metric2, metric3, metric4, metric5, metric6, metric7, metric8, metric9, boundingBox)
        {
            this.widths = new Dictionary<int, double>();
            this.isHalfWidthEncoding = false;
            // RemoveServer returns this same three-entry array for every code that has no entry of
            // its own.
            this.defaultVerticalMetrics = new double[] { -1000.0, 500.0, 880.0 };
        }

        /// <summary>
        /// Stays false until a vertical-metrics dictionary is assigned; RemoveServer needs that
        /// dictionary to be non-null.
        /// </summary>
        internal override bool ReduceControl
        {
            get
            {
                return this.verticalMetrics != null;
            }
        }

        internal Dictionary<int, double> ReduceTreeNode
        {
            get
            {
                return this.widths;
            }

            set
            {
                this.widths = value;
            }
        }

        internal Dictionary<int, double[]> ViewIcon
        {
            get
            {
                return this.verticalMetrics;
            }

            set
            {
                this.verticalMetrics = value;
            }
        }

        internal PdfEncoding FreeConfig
        {
            get
            {
                return this.encoding;
            }

            set
            {
                this.encoding = value;
                // Recomputed on each assignment; a null encoding gives false.
                this.isHalfWidthEncoding = this.encoding is QueueTree;
            }
        }

        internal double ReplaceGroup
        {
            get
            {
                return this.defaultWidth;
            }

            set
            {
                this.defaultWidth = value;
            }
        }

        internal double[] DeleteDirectory
        {
            get
            {
                return this.defaultVerticalMetrics;
            }

            set
            {
                this.defaultVerticalMetrics = value;
            }
        }

        /// <summary>
        /// Widths found in the dictionary are returned as stored. Only the default is halved, and
        /// only for codes below 0x80 or from 0xA1 to 0xDF. With a default of 1000, code 0x41 gives
        /// 500, 0xB0 gives 500 and 0x8140 gives 1000.
        /// </summary>
        internal override int PublishCommand(int code)
        {
            double width = 0.0;

            if (!this.widths.TryGetValue(code, out width))
            {
                width = this.defaultWidth;

                if (this.isHalfWidthEncoding)
                {
                    if (code < 0x80 || (0xA1 <= code && code <= 0xDF))
                    {
                        width /= 2;
                    }
                }
            }

            // The cast truncates toward zero, so a halved default of 999 gives 499.
            return (int)width;
        }

        internal override double[] RemoveServer(int code)
        {
            double[] metrics = null;

            if (!this.verticalMetrics.TryGetValue(code, out metrics))
            {
                metrics = this.defaultVerticalMetrics;
            }

            return metrics;
        }
    }
}
