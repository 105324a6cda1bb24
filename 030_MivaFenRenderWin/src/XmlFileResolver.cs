/*
 * Holds settings as get/set properties and answers two lookups: metrics for a code, and a glyph
 * index for a code. Metric tables are flat int arrays of fixed-length entries whose first two
 * slots are an inclusive code range. SaveDialog and BuildTreeNode both go through
 * SelectDeployment's binary search. There, the defaults array fixes the entry length: 3 for
 * horizontal, 5 for vertical. ClearReference chains codeMap, owner.CheckLine and glyphMap.
 */
using System;

namespace MivaFen.Render.Win
{
    internal class XmlFileResolver
    {
        private int identifier;

        private double metric1;

        private double metric2;

        private double metric3;

        private double metric4;

        private double metric5;

        private double metric6;

        private DirectoryQueue owner;

        private bool option;

        private bool isEnabled;

        private StreamSettings primarySettings;

        private StreamSettings secondarySettings;

        private StreamSettings codeMap;

        private ushort[] glyphMap;

        private ushort[] codes;

        /// <summary>
        /// Default horizontal metrics.
        /// </summary>
        private int[] defaultWidths;

        /// <summary>
        /// Horizontal metrics by code range.
        /// </summary>
        private int[] widths;

        /// <summary>
        /// Default vertical metrics.
        /// </summary>
        private int[] defaultVerticalMetrics;

        /// <summary>
        /// Vertical metrics by code range.
        /// </summary>
        private int[] verticalMetrics;

        /// <summary>
        /// Each default entry spans 0–0xFFFF, giving it the same shape as a table entry. The
        /// horizontal default holds 1000 in slot 2, and the vertical default holds -1000, 500 and
        /// 880 in slots 2–4. codes starts empty rather than null, and isEnabled starts true.
        /// </summary>
        internal XmlFileResolver()
        {
            defaultWidths = new int[] {0, 0xFFFF, 1000};
            defaultVerticalMetrics = new int[] {0, 0xFFFF, -1000, 500, 880};

            codes = new ushort[0];
            isEnabled = true;
        }

        /// <summary>
        /// These properties read and write their fields directly, with no checks. Arrays are stored
        /// by reference, so callers share the same instances.
        /// </summary>
        internal int RebuildImage
        {
            get
            {
                return identifier;
            }

            set
            {
                identifier = value;
            }
        }

        internal double JoinPath
        {
            get
            {
                return metric1;
            }

            set
            {
                metric1 = value;
            }
        }

        internal double UpdatePath
        {
            get
            {
                return metric2;
            }

            set
            {
                metric2 = value;
            }
        }

        internal double CleanReference
        {
            get
            {
                return metric3;
            }

            set
            {
                metric3 = value;
            }
        }

        internal double SplitBookmark
        {
            get
            {
                return metric4;
            }
            set
            {
                metric4 = value;
            }
        }

        internal double CloseProcess
        {
            get
            {
                return metric5;
            }

            set
            {
                metric5 = value;
            }
        }

        internal double ReplaceSymbol
        {
            get
            {
                return metric6;
            }

            set
            {
                metric6 = value;
            }
        }

        internal DirectoryQueue ProcessWindow
        {
            get { return owner; }

            set { owner = value; }
        }

        internal bool ResolveXmlFile
        {
            get { return option; }

            set { option = value; }
        }

        internal bool FindOutline
        {
            get { return isEnabled; }
            set { isEnabled = value; }
        }

        internal StreamSettings UpdateConnection
        {
            get { return primarySettings; }
            set { primarySettings = value; }
        }

        internal StreamSettings OrderXmlFile
        {
            get { return secondarySettings; }

            set { secondarySettings = value; }
        }

        internal StreamSettings AddPane
        {
            get { return codeMap; }

            set { codeMap = value; }
        }

        internal ushort[] CleanLine
        {
            get { return glyphMap; }

            set { glyphMap = value; }
        }

        internal ushort[] AddPlugin
        {
            get { return codes; }

            set { codes = value; }
        }

        /// <summary>
        /// Replacing a defaults array also changes the entry length SelectDeployment uses for the
        /// matching table, so both arrays must keep the same stride.
        /// </summary>
        internal int[] DisconnectDockingPane
        {
            get { return defaultWidths; }

            set { defaultWidths = value; }
        }

        internal int[] RemoveSymbol
        {
            get { return widths; }

            set { widths = value; }
        }

        internal int[] NavigateAssistant
        {
            get { return defaultVerticalMetrics; }

            set { defaultVerticalMetrics = value; }
        }

        internal int[] ToggleOutline
        {
            get { return verticalMetrics; }

            set { verticalMetrics = value; }
        }

        /// <summary>
        /// Retrieves the horizontal metrics for the code.
        /// </summary>
        /// <param name="code">The code.</param>
        /// <param name="metrics">The buffer receiving the metrics.</param>
        /// <returns>True if the code was found in a range, false if the defaults were used.</returns>
        internal bool SaveDialog(int code, double[] metrics)
        {
            // Returns false and copies defaultWidths when widths is null or no range holds the
            // code.
            return SelectDeployment(code, metrics, widths, defaultWidths);
        }

        /// <summary>
        /// Retrieves the vertical metrics for the code.
        /// </summary>
        /// <param name="code">The code.</param>
        /// <param name="metrics">The buffer receiving the metrics.</param>
        internal void BuildTreeNode(int code, double[] metrics)
        {
            // If no vertical range matches, the vertical defaults are copied and slot 3 is
            // overwritten with half the horizontal slot 2. Width 600 gives 300; with no width
            // ranges, 1000 gives 500. metrics needs at least 5 slots.
            if (!SelectDeployment(code, metrics, verticalMetrics, defaultVerticalMetrics))
            {
                double[] horizontal = new double[3];

                SelectDeployment(code, horizontal, widths, defaultWidths);

                metrics[3] = horizontal[2] / 2.0;
            }
        }

        /// <summary>
        /// Looks up the code in a sorted list of ranges and copies the matching entry.
        /// </summary>
        /// <param name="code">The code.</param>
        /// <param name="result">The buffer receiving the entry.</param>
        /// <param name="ranges">The sorted range entries.</param>
        /// <param name="defaults">The entry used when no range matches.</param>
        /// <returns>True if a range matched.</returns>
        internal bool SelectDeployment(int code, double[] result, int[] ranges, int[] defaults)
        {
            // result must have at least stride slots, or Array.Copy throws.
            int stride = defaults.Length;

            bool found = false;

            if (ranges == null)
            {
                Array.Copy(defaults, result, stride);
            }
            else
            {
                int low = 0;

                // Ranges must be sorted by low bound and must not overlap. Integer division
                // ignores any trailing partial entry, so length 9 with stride 3 gives high = 2.
                int high = ranges.Length / stride - 1;

                while (low <= high)
                {
                    int middle = (low + high) >> 1;

                    // Trace with ranges {0,31,250, 32,126,600} and code 65. Middle 0: 65 > 31, so
                    // low becomes 1. Middle 1: 32 ≤ 65 ≤ 126, so entry 1 is copied.
                    if (code < ranges[stride * middle])
                    {
                        high = middle - 1;
                    }
                    else if (code > ranges[stride * middle + 1])
                    {
                        low = middle + 1;
                    }
                    else
                    {
                        Array.Copy(ranges, stride * middle, result, 0, stride);

                        found = true;

                        break;
                    }
                }

                // A code that lies in a gap between ranges, or outside all of them, gets the
                // defaults.
                if (!found)
                {
                    Array.Copy(defaults, result, stride);
                }
            }

            return found;
        }

        /// <summary>
        /// Maps the code to its glyph index.
        /// </summary>
        /// <param name="code">The code.</param>
        /// <returns>The glyph index.</returns>
        internal int ClearReference(int code)
        {
            // Without owner.CheckLine, the code is returned unchanged and glyphMap is skipped.
            // owner must be set, or this throws NullReferenceException.
            if (owner.CheckLine != null)
            {
                // codeMap translates the code first, and that result feeds BuildDialog. Both steps
                // run only when codeMap is set.
                if (codeMap != null)
                {
                    code = codeMap.DisposeDisk(code);
                    code = owner.CheckLine.BuildDialog(code);
                }

                // A null glyphMap, or a negative or out-of-range code, returns the code as it
                // stands rather than failing.
                if (glyphMap != null && code < glyphMap.Length && code >= 0)
                {
                    return glyphMap[code];
                }
                else
                {
                    return code;
                }
            }
            return code;
        }
    }
}
