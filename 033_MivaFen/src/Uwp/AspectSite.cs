using System.Collections.Generic;
using MivaFen.Core.Encodings;
using MivaFen.Graphics;

namespace MivaFen.Uwp
{
    // Font metrics with per-code width and glyph box maps and defaults for missing codes.
    internal class AspectSite : MivaFen.Graphics.PdfFontMetrics
    {
        private Dictionary<int, double> charWidths;

        private Dictionary<int, double[]> charBoxes;

        // Set when the encoding is a TreeNodeLayout; then default widths of narrow codes are halved.
        private bool halveNarrowWidths;

        private MivaFen.Core.Encodings.PdfEncoding encoding;

        private double defaultWidth;

        private double[] defaultBox;

        internal AspectSite(string fontName, double ascent, double descent,
                     double leading, double capHeight, double xHeight,
                     double stemV, double stemH, double avgWidth,
                     double maxWidth, double[] fontBBox)
            : base(fontName, ascent, descent, leading, capHeight, xHeight,
                   stemV, stemH, avgWidth, maxWidth, fontBBox)
        {
            charWidths = new Dictionary<int, double>();
            halveNarrowWidths = false;
            // Three-value box used for codes missing from the box map.
            defaultBox = new double[3] { -1000.0, 500.0, 880.0 };
        }

        /// <summary>
        /// Only when boxes have been assigned can SelectFile be used, since it reads the map
        /// without a null check.
        /// </summary>
        internal override bool BuildActivator => charBoxes != null;

        internal Dictionary<int, double> SelectEmulator { get => charWidths; set => charWidths = value; }
        internal Dictionary<int, double[]> OrderReference { get => charBoxes; set => charBoxes = value; }

        internal MivaFen.Core.Encodings.PdfEncoding ChangeView
        {
            get => encoding;
            set
            {
                encoding = value;
                // Recomputed on every assignment. A null or other encoding clears the halving.
                halveNarrowWidths = encoding is TreeNodeLayout;
            }
        }

        internal double OpenMemory { get => defaultWidth; set => defaultWidth = value; }
        internal double[] ConnectAspect { get => defaultBox; set => defaultBox = value; }

        // Width of the code, or the default width when the code is not in the map.
        internal override int UpdateFile(int charCode)
        {
            double result = 0;
            if (!charWidths.TryGetValue(charCode, out result))
            {
                result = defaultWidth;
                if (halveNarrowWidths)
                {
                    // Halving applies only to the default width, for codes below 0x80 and codes
                    // 0xA1 to 0xDF. Widths found in the map are used unchanged.
                    if (charCode < 0x80 || (charCode >= 0xA1 && charCode <= 0xDF))
                        result /= 2;
                }
            }
            // The fractional part is truncated, so a default of 1001 halved gives 500.
            return (int)result;
        }

        // Glyph box of the code, or the default box when the code is not in the map.
        internal override double[] SelectFile(int charCode)
        {
            double[] result = null;
            // A null map throws here, because the default box is used only for missing keys.
            if (!charBoxes.TryGetValue(charCode, out result))
            {
                // Returns the shared default array itself, so callers that modify it change the
                // default for every missing code.
                result = defaultBox;
            }
            return result;
        }
    }
}
