/*
 * Holds six doubles, two flags, providers and lookup tables behind plain accessors, and answers
 * two kinds of lookup. Width and vertical lookups binary-search flat int tables of fixed-size
 * records keyed by an inclusive code range. They fall back to built-in default records when a
 * table is absent or has no matching range. JoinDisk turns a code into its final value through an
 * optional provider, the scope's mapper and an optional ushort table.
 */
using System;

namespace MivaFen.Render.Mono
{
    internal class RegistryStack
    {
        private int number;

        private double firstMetric;

        private double secondMetric;

        private double thirdMetric;

        private double fourthMetric;

        private double fifthMetric;

        private double sixthMetric;

        private ToolboxScope scope;

        private bool firstFlag;

        private bool secondFlag;

        private MemoryProvider firstProvider;

        private MemoryProvider secondProvider;

        private MemoryProvider codeProvider;

        /// <summary>
        /// Last step of JoinDisk; codes outside its bounds pass through unchanged.
        /// </summary>
        private ushort[] glyphMap;

        private ushort[] extraCodes;

        /// <summary>
        /// Default width record of low code, high code and value; its range 0..65535 covers every
        /// ushort code.
        /// </summary>
        private int[] defaultWidth;

        /// <summary>
        /// Flat records of three ints in the same layout, which must be sorted by code range
        /// without overlap for the binary search; null makes every lookup return the default.
        /// </summary>
        private int[] widths;

        /// <summary>
        /// Default vertical record of five ints; the first two are again the code range.
        /// </summary>
        private int[] defaultVerticalMetrics;

        private int[] verticalMetrics;

        /// <summary>
        /// This and the other properties down to the constructor only read or write their backing
        /// field; arrays are returned as the same reference, so callers share them.
        /// </summary>
        internal int ExtractResource
        {
            get
            {
                return number;
            }
            set
            {
                number = value;
            }
        }

        internal double ExtractTemplate
        {
            get
            {
                return firstMetric;
            }
            set
            {
                firstMetric = value;
            }
        }

        internal double ClearDialog
        {
            get
            {
                return secondMetric;
            }
            set
            {
                secondMetric = value;
            }
        }

        internal double OrderPane
        {
            get
            {
                return thirdMetric;
            }
            set
            {
                thirdMetric = value;
            }
        }

        internal double RebuildSymbol
        {
            get
            {
                return fourthMetric;
            }
            set
            {
                fourthMetric = value;
            }
        }

        internal double UnregisterTreeNode
        {
            get
            {
                return fifthMetric;
            }
            set
            {
                fifthMetric = value;
            }
        }

        internal double DisposeBookmark
        {
            get
            {
                return sixthMetric;
            }
            set
            {
                sixthMetric = value;
            }
        }

        internal ToolboxScope CloseToolbar
        {
            get
            {
                return scope;
            }
            set
            {
                scope = value;
            }
        }

        internal bool ListBookmark
        {
            get
            {
                return firstFlag;
            }
            set
            {
                firstFlag = value;
            }
        }

        internal bool ReplaceVector
        {
            get
            {
                return secondFlag;
            }
            set
            {
                secondFlag = value;
            }
        }

        internal MemoryProvider ClosePlugin
        {
            get
            {
                return firstProvider;
            }
            set
            {
                firstProvider = value;
            }
        }

        internal MemoryProvider InsertPartition
        {
            get
            {
                return secondProvider;
            }
            set
            {
                secondProvider = value;
            }
        }

        internal MemoryProvider AllocateComponent
        {
            get
            {
                return codeProvider;
            }
            set
            {
                codeProvider = value;
            }
        }

        internal ushort[] DisableTreeNode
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

        internal ushort[] EditComponent
        {
            get
            {
                return extraCodes;
            }
            set
            {
                extraCodes = value;
            }
        }

        internal int[] EditAssistant
        {
            get
            {
                return defaultWidth;
            }
            set
            {
                defaultWidth = value;
            }
        }

        internal int[] SaveIcon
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

        internal int[] ReplaceTeltanex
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

        internal int[] PrintActivator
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
        /// Only the default records, an empty extraCodes and secondFlag are set here. widths and
        /// verticalMetrics stay null, so lookups return the defaults until those tables are
        /// assigned.
        /// </summary>
        internal RegistryStack()
        {
            defaultWidth = new int[3]
            {
                0,
                65535,
                1000
            };
            defaultVerticalMetrics = new int[5]
            {
                0,
                65535,
                -1000,
                500,
                880
            };
            extraCodes = new ushort[0];
            secondFlag = true;
        }

        /// <summary>
        /// Fills values with the whole three-int record that covers code and reports whether a real
        /// table entry matched; values needs room for three.
        /// </summary>
        internal bool ResolvePath(int code, double[] values)
        {
            return CleanAssistant(code, values, widths, defaultWidth);
        }

        internal void PublishNetwork(int code, double[] values)
        {
            // On a miss the default vertical record is already copied in, and its fourth slot is
            // then replaced by half the code's width: a width of 1000 gives 500.
            if (!CleanAssistant(code, values, verticalMetrics, defaultVerticalMetrics))
            {
                double[] array = new double[3];
                CleanAssistant(code, array, widths, defaultWidth);
                values[3] = array[2] / 2.0;
            }
        }

        /// <summary>
        /// values must hold at least defaults.Length items, since every path copies a full record;
        /// stride is taken from defaults, so the table must use the same layout.
        /// </summary>
        internal bool CleanAssistant(int code, double[] values, int[] ranges, int[] defaults)
        {
            int stride = defaults.Length;
            bool result = false;
            if (ranges == null)
            {
                Array.Copy(defaults, values, stride);
            }
            else
            {
                int low = 0;
                // Trailing ints that don't form a whole record are ignored by the integer
                // division; for example 7 ints at stride 3 give two records.
                int high = ranges.Length / stride - 1;
                while (low <= high)
                {
                    int middle = (low + high) >> 1;
                    // Compares against the record's low code, then its high code; a code inside
                    // the inclusive range stops the search.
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
                        // The copied record includes its two range ints, so values[0] and
                        // values[1] hold the matched range.
                        Array.Copy(ranges, stride * middle, values, 0, stride);
                        result = true;
                        break;
                    }
                }
                if (!result)
                {
                    Array.Copy(defaults, values, stride);
                }
            }
            return result;
        }

        internal int JoinDisk(int code)
        {
            // scope must be set before calling, because it is read unconditionally. Without its
            // mapper the code is returned unchanged and glyphMap is not consulted.
            if (scope.ClosePartition != null)
            {
                if (codeProvider != null)
                {
                    // The provider's result is passed through the scope's mapper, so both steps
                    // run only when the provider is set.
                    code = codeProvider.DisposeNetwork(code);
                    code = scope.ClosePartition.ViewNetwork(code);
                }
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
