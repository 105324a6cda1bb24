/*
 * Font metrics with per-glyph widths: a code found in the widths dictionary gets its stored width,
 * and any other code falls back to defaultWidth.
 */
using System.Collections.Generic;



namespace MivaFen.Win

{
    internal class ProjectListAddinService : Graphics.PdfFontMetrics

    {

        private Dictionary<int, double> widths;

        private double defaultWidth;



        internal ProjectListAddinService (string fontName, double ascent, double descent, double leading,

            double capHeight, double xHeight, double stemV, double stemH,

            double avgWidth, double maxWidth, double[] fontBBox)

            : base (fontName, ascent, descent, leading, capHeight, xHeight, stemV, stemH, avgWidth, maxWidth, fontBBox)

        {

            // Starts empty, and defaultWidth starts at 0, so every code yields 0 until entries or
            // IncreaseStore are set.
            widths = new Dictionary<int, double>();

        }



        /// <summary>

        /// Stores glyphs with non-standard width.

        /// </summary>

        internal Dictionary<int, double> ExtractQueue

        {

            get { return widths; }

            set { widths = value; }

        }



        internal double IncreaseStore

        {

            get { return defaultWidth; }

            set { defaultWidth = value; }

        }



        /// <summary>
        /// A code missing from the dictionary gets defaultWidth, and the width is truncated toward
        /// zero on return, so 556.7 gives 556 and -0.5 gives 0.
        /// </summary>
        internal override int UnregisterCondition (int code)

        {

            double width = 0;



            if (!widths.TryGetValue (code, out width))

            {

                width = defaultWidth;

            }



            return ((int) width);

        }

    }

}
