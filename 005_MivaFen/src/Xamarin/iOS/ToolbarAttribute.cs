namespace MivaFen.Xamarin.iOS
{
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using MivaFen.Core;
    using MivaFen.Core.Encodings;
    using MivaFen.Graphics;

    /// <summary>
    /// Metrics for multi-byte fonts, stored sparsely by code. Unlisted codes fall back to a default
    /// width and to default vertical metrics.
    /// </summary>
    internal class SolutionContext : PdfFontMetrics
    {
        private Dictionary<int, double> widths;
        private Dictionary<int, double[]> verticalMetrics;
        private bool useHalfWidths;
        private PdfEncoding encoding;
        private double defaultWidth;
        private double[] defaultVerticalMetrics;

        /// <summary>
        /// Initializes a new instance of the <see cref="SolutionContext"/> class.
        /// </summary>
        /// <param name="name">The name of the font.</param>
        /// <param name="ascent">The ascent, maximum distance above the baseline reached by glyphs.</param>
        /// <param name="descent">The descent, maximum distance below the baseline reached by glyphs.</param>
        /// <param name="leading">The leading, natural line spacing of this font.</param>
        /// <param name="capHeight">The height of glyphs in this font.</param>
        /// <param name="xHeight">The x-height, height of lower case letters.</param>
        /// <param name="stemV">The StemV, vertical stem thickness.</param>
        /// <param name="stemH">The StemH, horizontal stem thickness.</param>
        /// <param name="averageWidth">The average glyph width.</param>
        /// <param name="maxWidth">The maximum glyph width.</param>
        /// <param name="boundingBox">The coordinates of bounding rectangle [left, bottom, right, top].</param>
        internal SolutionContext(string name, double ascent, double descent, double leading, double capHeight, double xHeight, double stemV, double stemH, double averageWidth, double maxWidth, double[] boundingBox)
            : base(name, ascent, descent, leading, capHeight, xHeight, stemV, stemH, averageWidth, maxWidth, boundingBox)
        {
            this.widths = new Dictionary<int, double>();
            this.useHalfWidths = false;
            // The defaults are height -1000 and origin (500, 880), used for every code missing
            // from the vertical table.
            this.defaultVerticalMetrics = new double[] { -1000d, 500d, 880d };
        }

        /// <summary>
        /// Gets value indicating whether character code is defined.
        /// </summary>
        internal override bool ConnectDeployment
        {
            get
            {
                // This is true only once a vertical table exists, even an empty one.
                return this.verticalMetrics != null;
            }
        }

        /// <summary>
        /// Gets or sets the array of widths for specified char codes.
        /// </summary>
        internal Dictionary<int, double> DisposeServer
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

        /// <summary>
        /// Gets or sets the array of BBox for specified char codes.
        /// </summary>
        internal Dictionary<int, double[]> HideTextFile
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

        /// <summary>
        /// Gets or sets the font encoding.
        /// </summary>
        internal PdfEncoding SortContext
        {
            get
            {
                return this.encoding;
            }

            set
            {
                this.encoding = value;
                // The flag is recomputed on every assignment, so it always matches the current
                // encoding.
                this.useHalfWidths = this.encoding is ServerEventArgs;
            }
        }

        /// <summary>
        /// Gets or sets the default font width.
        /// </summary>
        internal double ReduceOutline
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

        /// <summary>
        /// Gets or sets the default BBox.
        /// </summary>
        internal double[] OpenPath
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
        /// Returns the character width for specified character code.
        /// </summary>
        /// <param name="charCode">The character code.</param>
        /// <returns>The character width for specified character code.</returns>
        internal override int NavigateForm(int charCode)
        {
            double width = 0d;
            // Only codes that are not listed fall back to the default. Listed widths are never
            // halved.
            if (!this.widths.TryGetValue(charCode, out width))
            {
                width = this.defaultWidth;
                if (this.useHalfWidths)
                {
                    // With the half-width encoding, codes below 128 and from 161 to 223 get half
                    // the default. Example: a default of 1000 gives 500.
                    if (charCode < 128 || (charCode >= 161 && charCode <= 223))
                    {
                        width /= 2;
                    }
                }
            }

            // The value is truncated toward zero, so 500.7 becomes 500.
            return (int)width;
        }

        /// <summary>
        /// Returns the character BBox for specified character code.
        /// </summary>
        /// <param name="charCode">The character code.</param>
        /// <returns>The character BBox for specified character code.</returns>
        internal override double[] InsertWindow(int charCode)
        {
            double[] metrics = null;
            // This throws when no vertical table was ever set. Check the flag above before
            // calling.
            if (!this.verticalMetrics.TryGetValue(charCode, out metrics))
            {
                // The shared default array is returned, not a copy, so a caller that changes it
                // changes the defaults for every code.
                metrics = this.defaultVerticalMetrics;
            }

            return metrics;
        }
    }

    /// <summary>
    /// Metrics for one-byte fonts, with widths in a plain array indexed by code.
    /// </summary>
    internal class DockingPaneFactory : PdfFontMetrics
    {
        private int[] widths;

        /// <summary>
        /// Initializes a new instance of the <see cref="DockingPaneFactory"/> class.
        /// </summary>
        /// <param name="name">The name of the font.</param>
        /// <param name="ascent">The ascent, maximum distance above the baseline reached by glyphs.</param>
        /// <param name="descent">The descent, maximum distance below the baseline reached by glyphs.</param>
        /// <param name="leading">The leading, natural line spacing of this font.</param>
        /// <param name="capHeight">The height of glyphs in this font.</param>
        /// <param name="xHeight">The x-height, height of lower case letters.</param>
        /// <param name="stemV">The StemV, vertical stem thickness.</param>
        /// <param name="stemH">The StemH, horizontal stem thickness.</param>
        /// <param name="averageWidth">The average glyph width.</param>
        /// <param name="maxWidth">The maximum glyph width.</param>
        /// <param name="boundingBox">The coordinates of bounding rectangle [left, bottom, right, top].</param>
        internal DockingPaneFactory(string name, double ascent, double descent, double leading, double capHeight, double xHeight, double stemV, double stemH, double averageWidth, double maxWidth, double[] boundingBox)
            : base(name, ascent, descent, leading, capHeight, xHeight, stemV, stemH, averageWidth, maxWidth, boundingBox)
        {
            this.widths = new int[256];
        }

        /// <summary>
        /// Gets or sets the array of widths for specified char codes.
        /// </summary>
        internal int[] DisposeServer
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

        /// <summary>
        /// Returns the character width for specified character code.
        /// </summary>
        /// <param name="charCode">The character code.</param>
        /// <returns>The character width for specified character code.</returns>
        internal override int NavigateForm(int charCode)
        {
            int width = 0;
            // Negative codes, and codes past the table's end, give width 0 instead of throwing.
            if (charCode >= 0)
            {
                if (charCode < this.widths.Length)
                {
                    width = this.widths[charCode];
                }
            }

            return width;
        }
    }
}
