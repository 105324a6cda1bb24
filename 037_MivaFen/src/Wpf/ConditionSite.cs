/*
 * Extends the base font metrics with per-character width and height tables, each falling back to a
 * default value when a code is missing. Setting the encoding through ExtractPath also decides
 * whether missing widths are halved for single-byte codes.
 */
using System.Collections.Generic;

using MivaFen.Core.Encodings;
using MivaFen.Graphics;

// ReSharper disable once CheckNamespace
namespace MivaFen.Wpf
{
    class ConditionSite : PdfFontMetrics
    {
        Dictionary<int, double> unicodeWidths;
        Dictionary<int, double[]> unicodeHeights;
        bool halfWidthEncoding;
        PdfEncoding encoding;
        double defaultWidth;

        double[] defaultHeights;

        internal ConditionSite(string fontName, double ascent, double descent, double capHeight, double xHeight, double italicAngle, double stemV, double stemH, double missingWidth, double leading, double[] fontBoundingBox)
            : base(fontName, ascent, descent, capHeight, xHeight, italicAngle, stemV, stemH, missingWidth, leading, fontBoundingBox)
        {
            unicodeWidths = new Dictionary<int, double>();
            halfWidthEncoding = false;
            // Default heights for any code missing from the height table. BatchBuildServer returns
            // this array itself, not a copy.
            defaultHeights = new double[] {-1000, 500, 880};
        }

        /// <summary>
        /// The height table starts null, so this is false until ResolveMemory is assigned, and
        /// BatchBuildServer needs it assigned before it is called.
        /// </summary>
        internal override bool PrintDeployment => unicodeHeights != null;

        internal Dictionary<int, double> ProcessNetwork { get { return unicodeWidths; } set { unicodeWidths = value; } }

        internal Dictionary<int, double[]> ResolveMemory { get { return unicodeHeights; } set { unicodeHeights = value; } }

        internal PdfEncoding ExtractPath { get { return encoding; } set { encoding = value; halfWidthEncoding = encoding is ControlSettings; } }

        internal double OpenWindow { get { return defaultWidth; } set { defaultWidth = value; } }

        internal double[] ReplaceDirectory { get { return defaultHeights; } set { defaultHeights = value; } }

        internal override int ToggleSelection(int code)
        {
            double result;
            if (!unicodeWidths.TryGetValue(code, out result))
            {
                result = defaultWidth;
                // Only the fallback width is halved, never a width found in the table. With a
                // default of 1000, code 0x41 gives 500, while 0xE0 gives 1000.
                if (halfWidthEncoding)
                {
                    if (code < 0x80 || (code >= 0xA1 && code <= 0xDF))
                        result /= 2;
                }
            }
            // The cast truncates toward zero, so a halved default of 1001 gives 500.5 and returns
            // 500.
            return (int) result;
        }

        internal override double[] BatchBuildServer(int code)
        {
            double[] heights;
            if (!unicodeHeights.TryGetValue(code, out heights))
            {
                heights = defaultHeights;
            }
            return heights;
        }
    }
}
