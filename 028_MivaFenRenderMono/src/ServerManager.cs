/*
 * Looks up fixed-length entries by code in range tables and maps codes through optional lookup
 * steps. Each table is a flat int array of entries, and the first two values of each entry bound
 * an inclusive code range. PublishAssistant binary-searches such a table and falls back to a
 * default entry. EditFile and PrintRegistry choose which table and default to search, and
 * PrintRegistry borrows a value from the first table when the second has no match. SplitAssembly
 * passes a code through the map stack, the attached TreeNodeTable's loader and an index array.
 */
using System;
using MivaFen.Implementation;
using MivaFen.Rendering.Core;
using MivaFen.Graphics;

namespace MivaFen.Render.Mono
{
    internal class ServerManager
    {
        private int code;
        private double firstValue;
        private double secondValue;
        private double thirdValue;
        private double fourthValue;
        private double fifthValue;
        private double sixthValue;
        private TreeNodeTable table;
        private bool firstFlag;
        private bool secondFlag;
        private ActivatorStack firstStack;
        private ActivatorStack secondStack;
        private ActivatorStack mapStack;
        private ushort[] indexMap;
        private ushort[] secondIndexMap;
        private int[] defaultWidths;
        private int[] widths;
        private int[] defaultVerticalMetrics;
        private int[] verticalMetrics;
        /// <summary>
        /// widths, verticalMetrics and indexMap start as null, so until they are assigned every
        /// lookup copies a default entry and SplitAssembly skips the index array. The lengths of
        /// the two default arrays, 3 and 5, also set the entry length used to search the matching
        /// tables.
        /// </summary>
        internal ServerManager()
        {
            defaultWidths = new int[] { 0, 65535, 1000 };
            defaultVerticalMetrics =
            new int[] { 0, 65535, -1000, 500, 880 };
            secondIndexMap = new ushort[0] { };
            secondFlag = true;
        }
        internal int ReduceEditor
        {
            get
            {
                return code;
            }
            set
            {
                code = value;
            }
        }
        internal double OpenIcon
        {
            get
            {
                return firstValue;
            }
            set
            {
                firstValue = value;
            }
        }
        internal double FreeStore
        {
            get
            {
                return secondValue;
            }
            set
            {
                secondValue = value;
            }
        }
        internal double EditXmlFile
        {
            get
            {
                return thirdValue;
            }
            set
            {
                thirdValue = value;
            }
        }
        internal double HideSymbol
        {
            get
            {
                return fourthValue;
            }
            set
            {
                fourthValue = value;
            }
        }
        internal double ExitEditor
        {
            get
            {
                return fifthValue;
            }
            set
            {
                fifthValue = value;
            }
        }
        internal double SortDomain
        {
            get
            {
                return sixthValue;
            }
            set
            {
                sixthValue = value;
            }
        }
        internal TreeNodeTable ConnectAddin
        {
            get
            {
                return table;
            }
            set
            {
                table = value;
            }
        }
        internal bool LoadConnection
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
        internal bool DisableStream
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
        internal ActivatorStack FormatAssembly
        {
            get
            {
                return firstStack;
            }
            set
            {
                firstStack = value;
            }
        }
        internal ActivatorStack ClearAssistant
        {
            get
            {
                return secondStack;
            }
            set
            {
                secondStack = value;
            }


        }
        internal ActivatorStack ReplaceTextFile
        {
            get
            {
                return mapStack;
            }
            set
            {
                mapStack = value;
            }
        }
        /// <summary>
        /// SplitAssembly reads this array after any stack and loader mapping, and only for codes
        /// that fall inside its bounds.
        /// </summary>
        internal ushort[] BatchBuildEditor
        {
            get
            {
                return indexMap;
            }
            set
            {
                indexMap = value;
            }
        }
        internal ushort[] InsertDrive
        {
            get
            {
                return secondIndexMap;
            }
            set
            {
                secondIndexMap = value;
            }
        }
        internal int[] SelectProject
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
        /// Searched against SelectProject, so its entries must be SelectProject.Length long and
        /// sorted by their lower bound with no overlaps; null sends every lookup to the default.
        /// </summary>
        internal int[] BatchBuildStub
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
        internal int[] CopyPath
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
        /// Searched against CopyPath with entries of CopyPath.Length ints, under the same sorting
        /// rule as BatchBuildStub.
        /// </summary>
        internal int[] JoinBookmark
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
        /// Returns true only when a range in widths contains code; otherwise result holds the
        /// default entry, so result needs at least defaultWidths.Length slots.
        /// </summary>
        internal bool EditFile(int code, double[] result)
        {
            return PublishAssistant(code, result, widths, defaultWidths);
        }
        /// <summary>
        /// When no vertical entry matches, result already holds the default vertical entry, and
        /// only slot 3 is replaced by half of the third value of the width entry for the same code.
        /// </summary>
        internal void PrintRegistry(int code, double[] result)
        {
            if (!PublishAssistant(code, result, verticalMetrics, defaultVerticalMetrics))
            {
                double[] widthEntry = new double[3];
                bool found = PublishAssistant(code, widthEntry, widths, defaultWidths);
                // For example, a width entry of {0, 65535, 1000} sets result[3] to 500.
                result[3] = widthEntry[2] / 2.0;
            }
        }
        /// <summary>
        /// Treats ranges as consecutive entries of defaults.Length ints and binary-searches them by
        /// their [low, high] pair. It copies the matching entry, or defaults when ranges is null or
        /// nothing matches, into result, widening ints to doubles. It returns whether a match was
        /// found.
        /// </summary>
        internal bool PublishAssistant(int code, double[] result, int[] ranges, int[] defaults)
        {
            int entryLength = defaults.Length;
            bool found = false;
            if (ranges == null)
            {
                Array.Copy(defaults, result, entryLength);
            }
            else
            {
                // Integer division ignores any incomplete trailing entry. For example, length 6
                // with entry length 3 gives entries 0 and 1, so high is 1.
                int low = 0, high = ranges.Length / entryLength - 1;
                while (low <= high)
                {
                    int middle = ((low + high) >> 1);
                    // Tracing ranges {10,20,500, 30,40,600} with code 35: middle 0 has 35 > 20, so
                    // low becomes 1. Middle 1 then has 30 <= 35 <= 40, which is a match.
                    if (code < ranges[entryLength * middle])
                    {
                        high = middle - 1;
                    }
                    else if (code > ranges[entryLength * middle + 1])
                    {
                        low = middle + 1;
                    }
                    else
                    {
                        // The whole entry is copied, including its two bounds, so the values of
                        // interest start at result[2].
                        Array.Copy(ranges, entryLength * middle, result, 0, entryLength);
                        found = true;
                        break;
                    }
                }
                if (!found)
                {
                    Array.Copy(defaults, result, entryLength);
                }
            }
            return found;
        }
        /// <summary>
        /// Requires ConnectAddin to be set, because table is dereferenced without a check. When the
        /// table has no loader, the code is returned unmapped.
        /// </summary>
        internal int SplitAssembly(int code)
        {
            if (table.EnablePath != null)
            {
                if (mapStack != null)
                {
                    // The stack mapping runs before the loader mapping, and both are skipped
                    // together when mapStack is null.
                    code = mapStack.DisconnectDomain(code);
                    code = table.EnablePath.DisconnectStore(code);
                }
                // Codes outside the index array, including negative ones, pass through unchanged
                // rather than throwing.
                if (indexMap != null && code < indexMap.Length && code >= 0)
                {
                    return indexMap[code];
                }
                return code;
            }
            return code;
        }
    }
}
