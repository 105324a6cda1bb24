/*
 * Holds per-font metric and code-mapping state and answers lookups from it. Width and
 * vertical-metric queries go through one binary search over flat range tables. When no table is
 * set or no range covers the code, they fall back to built-in default entries. RegisterComponent
 * turns a character code into a glyph id: it passes the code through the optional encoding stack
 * and the WindowTree held by the attached SelectionAttribute, then through an optional glyph map.
 * The remaining properties are plain storage.
 */
using MivaFen.GlobalProfilerOptions;
using MivaFen.Internal;
using System;
using System.Drawing.Imaging;
using System.Security.Cryptography;

namespace MivaFen.Render.Win
{
    internal class TemplateEventArgs
    {
        private int previousMessage;
        private double wrapperInitialized;
        private double fontCollection;
        private double handlerDisposed;
        private double windowCollection;
        private double uriLength;
        private double captionEnabled;
        private SelectionAttribute fontProgram;
        private bool namesMap;
        private bool uriInstance;
        private StreamStack activeSession;
        private StreamStack activeName;
        private StreamStack encoding;
        private ushort[] glyphMap;
        private ushort[] lastReason;
        private int[] defaultWidths;
        private int[] widths;
        private int[] defaultVerticalMetrics;
        private int[] verticalMetrics;
        /// <summary>
        /// The defaults begin with the range 0 to 65535, so they cover every 16-bit code. The width
        /// default yields 1000, and the vertical default yields -1000, 500 and 880. The width and
        /// vertical tables stay null until set, so lookups return these defaults. AllocatePartition
        /// starts true.
        /// </summary>
        internal TemplateEventArgs()
        {
            defaultWidths = new int[] { 0, 65535, 1000 };
            defaultVerticalMetrics = new int[] { 0, 65535, -1000, 500, 880 };
            lastReason = new ushort[0];
            uriInstance = true;
        }
        internal int EditDialog
        {
            get
            {
                return previousMessage;
            }

            set
            {
                previousMessage = value;
            }
        }
        internal double ToggleRegistry
        {
            get
            {
                return wrapperInitialized;
            }

            set
            {
                wrapperInitialized = value;
            }
        }
        internal double UnregisterEmulator
        {
            get
            {
                return fontCollection;
            }

            set
            {
                fontCollection = value;
            }
        }
        internal double CloseMemory
        {
            get
            {
                return handlerDisposed;
            }

            set
            {
                handlerDisposed = value;
            }
        }
        internal double ClearToolbox
        {
            get
            {
                return windowCollection;
            }

            set
            {
                windowCollection = value;
            }
        }
        internal double ExitContext
        {
            get
            {
                return uriLength;
            }

            set
            {
                uriLength = value;
            }
        }
        internal double HideMethod
        {
            get
            {
                return captionEnabled;
            }

            set
            {
                captionEnabled = value;
            }
        }
        internal SelectionAttribute TestPage
        {
            get
            {
                return fontProgram;
            }

            set
            {
                fontProgram = value;
            }
        }
        internal bool DisposeMethod
        {
            get
            {
                return namesMap;
            }

            set
            {
                namesMap = value;
            }
        }
        internal bool AllocatePartition
        {
            get
            {
                return uriInstance;
            }

            set
            {
                uriInstance = value;
            }
        }
        internal StreamStack BatchBuildDialog
        {
            get
            {
                return activeSession;
            }

            set
            {
                activeSession = value;
            }
        }
        internal StreamStack OpenBuilder
        {
            get
            {
                return activeName;
            }

            set
            {
                activeName = value;
            }
        }
        internal StreamStack SearchDisk
        {
            get
            {
                return encoding;
            }

            set
            {
                encoding = value;
            }
        }
        internal ushort[] DeployEmulator
        {
            get
            {
                return glyphMap;
            }

            set
            {
                glyphMap = value;
            }
        }
        internal ushort[] RegisterDeployment
        {
            get
            {
                return lastReason;
            }

            set
            {
                lastReason = value;
            }
        }
        /// <summary>
        /// The length of this array sets the entry size OrderDisk uses to read UpdateFunction.
        /// Replacing it with an array of another length changes how the width table is split into
        /// entries.
        /// </summary>
        internal int[] OrderBitmap
        {
            get
            {
                return defaultWidths;
            }

            set
            {
                defaultWidths = value;
            }
        }
        /// <summary>
        /// A flat width table read in entries of OrderBitmap's length: start code, end code, then
        /// the values. Entries must be sorted by start code and must not overlap, or the binary
        /// search can miss them.
        /// </summary>
        internal int[] UpdateFunction
        {
            get
            {
                return widths;
            }

            set
            {
                widths = value;
            }
        }
        internal int[] IncreaseAssistant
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
        /// A flat vertical table read in entries of IncreaseAssistant's length, sorted and
        /// non-overlapping like UpdateFunction.
        /// </summary>
        internal int[] FindActivity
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
        /// <summary>
        /// Fills widthEntry with the matching width entry, or with the default one, and reports
        /// whether a real range matched. widthEntry needs at least as many slots as OrderBitmap
        /// has.
        /// </summary>
        internal bool CheckView(int code, double[] widthEntry)
        {
            return OrderDisk(code, widthEntry, widths, defaultWidths);
        }
        /// <summary>
        /// On a miss, metricsEntry already holds the default vertical entry, and slot 3 is then
        /// replaced by half the code's width. A width of 600 gives 300; with no width table, 1000
        /// gives 500. metricsEntry needs at least five slots.
        /// </summary>
        internal void ProcessRegistry(int code, double[] metricsEntry)
        {
            if (!OrderDisk(code, metricsEntry, verticalMetrics, defaultVerticalMetrics))
            {
                double[] widthEntry = new double[3];
                bool found = OrderDisk(code, widthEntry, widths, defaultWidths);
                metricsEntry[3] = widthEntry[2] / 2;
            }
        }
        /// <summary>
        /// Binary search over fixed-size entries whose first two slots form an inclusive code
        /// range. Example with entry size 3 and ranges {32,126,500, 200,300,700}: high starts at
        /// 6/3-1 = 1. For code 250, middle 0 has 250 &gt; 126, so low becomes 1; middle 1 covers
        /// 200..300, so 200, 300 and 700 are copied. Integer division drops any trailing partial
        /// entry.
        /// </summary>
        internal bool OrderDisk(int code, double[] result, int[] ranges, int[] defaults)
        {
            int entrySize = defaults.Length;
            bool found = false;
            if (ranges == null)
            {
                Array.Copy(defaults, result, entrySize);
            }
            else
            {
                int low = 0;
                int high = ranges.Length / entrySize - 1;
                while (low <= high)
                {
                    int middle = (low + high) >> 1;
                    if (code < ranges[entrySize * middle])
                    {
                        high = middle - 1;
                    }
                    else if (code > ranges[entrySize * middle + 1])
                    {
                        low = middle + 1;
                    }
                    else
                    {
                        Array.Copy(ranges, entrySize * middle, result, 0, entrySize);
                        found = true;
                        break;
                    }
                }
                // A code that falls between ranges or outside all of them gets the default entry,
                // but the method still returns false.
                if (!found)
                {
                    Array.Copy(defaults, result, entrySize);
                }
            }
            return found;
        }
        /// <summary>
        /// TestPage must be set, because its BuildSelection is read first. With no WindowTree, the
        /// code is returned unchanged and the glyph map is skipped.
        /// </summary>
        internal int RegisterComponent(int code)
        {
            if (fontProgram.BuildSelection != null)
            {
                // The encoding stack and the WindowTree are applied only together, and in this
                // order.
                if (encoding != null)
                {
                    code = encoding.GenerateDeployment(code);
                    code = fontProgram.BuildSelection.QuoteWindow(code);
                }
                // Codes outside the glyph map, including negative ones, pass through as they are.
                if (glyphMap != null && code < glyphMap.Length && code >= 0)
                {
                    return glyphMap[code];
                }
                return code;
            }
            return code;
        }
    }
}
