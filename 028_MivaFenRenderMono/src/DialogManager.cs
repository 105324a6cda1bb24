/*
 * Holds metric data for a font and maps character codes to glyph codes, widths and vertical
 * metrics. The width and vertical tables are flat int arrays of fixed-size records, and each
 * record begins with an inclusive low and high code. SearchComponent binary-searches one of these
 * tables and falls back to a default record when nothing matches. InsertIcon searches the width
 * table and UnregisterAssistant the vertical table. ShowDatabase resolves a code through the
 * optional mapper, the ToolboxService's font program and the code-to-glyph array.
 */
using System;
using MivaFen.Rendering.Core;
using MivaFen.Graphics;
using MivaFen.Graphics.Text;
using MivaFen.Objects;
using MivaFen.Rendering;
using MivaFen.Graphics.ColorSpace;
using MivaFen.Graphics.Image;

namespace MivaFen.Render.Mono
{
    internal class DialogManager
    {
        private int m_Flags;
        private double m_Metric1;
        private double m_Metric2;
        private double m_Metric3;
        private double m_Metric4;
        private double m_Metric5;
        private double m_Metric6;
        private ToolboxService m_FontService;
        private bool m_FirstOption;
        private bool m_SecondOption;
        private TemplateProvider m_FirstProvider;
        private TemplateProvider m_SecondProvider;
        private TemplateProvider m_CodeMapper;
        private ushort[] m_CodeToGlyph;
        private ushort[] m_GlyphCodes;
        private int[] m_DefaultWidth;
        private int[] m_Widths;
        private int[] m_DefaultVerticalMetrics;
        private int[] m_VerticalMetrics;

        internal DialogManager()
        {
            // Default width record covers codes 0 through 0xffff with width 1000. Its length of 3
            // also sets the record size used when searching m_Widths.
            m_DefaultWidth = new int[] { 0, 0xffff, 1000 };
            // Default vertical record has five values and covers codes 0 through 0xffff. Its
            // length sets the record size for m_VerticalMetrics, so that table must use five-value
            // records.
            m_DefaultVerticalMetrics = new int[] { 0, 0xffff, -1000, 500, 880 };
            m_GlyphCodes = new ushort[0];
            m_SecondOption = true;
        }

        internal int HideDockingPane
        {
            get { return m_Flags; }
            set { m_Flags = value; }
        }

        internal double BuildEditor
        {
            get { return m_Metric1; }
            set { m_Metric1 = value; }
        }

        internal double BuildDatabase
        {
            get { return m_Metric2; }
            set { m_Metric2 = value; }
        }

        internal double AttachDirectory
        {
            get { return m_Metric3; }
            set { m_Metric3 = value; }
        }

        internal double CheckResource
        {
            get { return m_Metric4; }
            set { m_Metric4 = value; }
        }

        internal double AttachDisk
        {
            get { return m_Metric5; }
            set { m_Metric5 = value; }
        }

        internal double QuoteEditor
        {
            get { return m_Metric6; }
            set { m_Metric6 = value; }
        }

        internal ToolboxService SplitView
        {
            get { return m_FontService; }
            set { m_FontService = value; }
        }

        internal bool ViewResource
        {
            get { return m_FirstOption; }
            set { m_FirstOption = value; }
        }

        internal bool DetachMenuItem
        {
            get { return m_SecondOption; }
            set { m_SecondOption = value; }
        }

        internal TemplateProvider FindOutline
        {
            get { return m_FirstProvider; }
            set { m_FirstProvider = value; }
        }

        internal TemplateProvider FreeBitmap
        {
            get { return m_SecondProvider; }
            set { m_SecondProvider = value; }
        }

        internal TemplateProvider CleanAssistant
        {
            get { return m_CodeMapper; }
            set { m_CodeMapper = value; }
        }

        internal ushort[] AllocateDialog
        {
            get { return m_CodeToGlyph; }
            set { m_CodeToGlyph = value; }
        }

        internal ushort[] SelectSymbol
        {
            get { return m_GlyphCodes; }
            set { m_GlyphCodes = value; }
        }

        internal int[] PrintPlugin
        {
            get { return m_DefaultWidth; }
            set { m_DefaultWidth = value; }
        }

        internal int[] CopyClient
        {
            get { return m_Widths; }
            set { m_Widths = value; }
        }

        internal int[] UpdateMenuItem
        {
            get { return m_DefaultVerticalMetrics; }
            set { m_DefaultVerticalMetrics = value; }
        }

        internal int[] CleanServer
        {
            get { return m_VerticalMetrics; }
            set { m_VerticalMetrics = value; }
        }

        internal bool InsertIcon(int code, double[] metrics)
        {
            // Fills metrics, which needs at least three elements, with the width record for code.
            // Returns whether a real entry matched rather than the default.
            return SearchComponent(code, metrics, m_Widths, m_DefaultWidth);
        }

        internal void UnregisterAssistant(int code, double[] metrics)
        {
            // When no vertical entry matches, metrics already holds the default vertical record.
            // Only element 3 is then replaced by half the glyph's width: a width of 600 gives 300,
            // and the default 1000 gives 500.
            if (!SearchComponent(code, metrics, m_VerticalMetrics, m_DefaultVerticalMetrics))
            {
                double[] tempPosition = new double[3];
                SearchComponent(code, tempPosition, m_Widths, m_DefaultWidth);
                metrics[3] = tempPosition[2] / 2.0;
            }
        }

        internal bool SearchComponent(int code, double[] metrics, int[] ranges, int[] defaults)
        {
            // Record size comes from the defaults array. The ranges array must therefore hold
            // whole records of the same size, sorted by ascending, non-overlapping code ranges,
            // for the binary search to work.
            int desiredLength = defaults.Length;
            bool found = false;
            if (ranges == null)
            {
                // With no table, the default record is copied and false is returned.
                Array.Copy(defaults, metrics, desiredLength);
            }
            else
            {
                int low = 0;
                // Index of the last whole record. Integer division drops any trailing partial
                // record, and an empty table gives -1, so the loop is skipped.
                int maxHigh = ranges.Length / desiredLength - 1;
                while (low <= maxHigh)
                {
                    int mid = (low + maxHigh) >> 1;
                    // Each record starts with its low code and then its high code, both inclusive.
                    // Example with three-value records {32,126,500, 200,300,700} and code 250: the
                    // search checks record 0 first, finds 250 above 126, moves to record 1 and
                    // copies 200,300,700.
                    if (code < ranges[desiredLength * mid])
                    {
                        maxHigh = mid - 1;
                    }
                    else if (code > ranges[desiredLength * mid + 1])
                    {
                        low = mid + 1;
                    }
                    else
                    {
                        // The whole matched record, including its two range bounds, is copied into
                        // metrics from index 0. Callers therefore find the values after the
                        // bounds, for example the width at index 2.
                        Array.Copy(ranges, desiredLength * mid, metrics, 0, desiredLength);
                        found = true;
                        break;
                    }
                }
                if (!found)
                {
                    Array.Copy(defaults, metrics, desiredLength);
                }
            }
            return found;
        }

        internal int ShowDatabase(int code)
        {
            // Without a font program the code is returned as given. SplitView must be assigned
            // before this call.
            if (m_FontService.SelectClient != null)
            {
                if (m_CodeMapper != null)
                {
                    // The mapper's result is passed through the font program before the glyph
                    // lookup.
                    code = m_CodeMapper.RemoveSymbol(code);
                    code = m_FontService.SelectClient.BuildStream(code);
                }
                // Negative codes and codes beyond the table are returned unchanged instead of
                // indexing outside the array.
                if (m_CodeToGlyph != null && code < m_CodeToGlyph.Length && code >= 0)
                {
                    return m_CodeToGlyph[code];
                }
                return code;
            }
            else
            {
                return code;
            }
        }
    }
}
