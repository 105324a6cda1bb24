/*
 * Holds a set of settings behind plain get/set properties, looks up rows of values for an int code
 * in sorted range tables, and maps codes through a lookup table. LoadConfig does every table
 * lookup. DisposeStream searches the three-wide table DeployActivity against the three-wide
 * default row. SaveTemplate searches the five-wide table BatchBuildOutline and, on a miss, derives
 * element 3 from the three-wide lookup. CloneMemory passes a code through the SplitPartition
 * editor and the ClearServer object, then through the DisposeProject table. Both range tables
 * start null, so until they are set every lookup returns its default row.
 */
using System;

namespace MivaFen.Render.Mono
{
    internal class AssistantOptions {
        private int idHeader;
        private double windowCount;
        private double sessionCache;
        private double rootGenerator;
        private double valuesList;
        private double parentCancel;
        private double urlCount;
        private DiskAttribute outputMap;
        private bool filterHeader;
        private bool userDataCollection;
        private PluginEditor generatorCount;
        private PluginEditor handlerPosition;
        private PluginEditor wrapperSet;
        private ushort[] namesList;
        private ushort[] valuesHeader;
        private int[] previousVariable;
        private int[] nextId;
        private int[] optionsCollection;
        private int[] syncObjectEnabled;

        /// <summary>
        /// Both default rows begin with the full range 0 to 65535, the same start/end layout
        /// LoadConfig reads from table rows: {0, 65535, 1000} is three wide and {0, 65535, -1000,
        /// 500, 880} is five wide.
        /// </summary>
        internal AssistantOptions() {
            previousVariable = new int[] {
                0,
                65535,
                1000
            };
            optionsCollection = new int[] {
                0,
                65535,
                -1000,
                500,
                880
            };
            valuesHeader = new ushort[0];
            userDataCollection = true;
        }

        internal int CopyPartition {
            get { return idHeader; }
            set { idHeader = value; }
        }

        internal double DetachDirectory {
            get { return windowCount; }
            set { windowCount = value; }
        }

        internal double LoadBookmark {
            get { return sessionCache; }
            set { sessionCache = value; }
        }

        internal double InsertContext {
            get { return rootGenerator; }
            set { rootGenerator = value; }
        }

        internal double DisableBuilder {
            get { return valuesList; }
            set { valuesList = value; }
        }

        internal double PublishBitmap {
            get { return parentCancel; }
            set { parentCancel = value; }
        }

        internal double ChangeQueue {
            get { return urlCount; }
            set { urlCount = value; }
        }

        internal DiskAttribute ClearServer {
            get { return outputMap; }
            set { outputMap = value; }
        }

        internal bool GenerateOptions {
            get { return filterHeader; }
            set { filterHeader = value; }
        }

        internal bool UncheckActivity {
            get { return userDataCollection; }
            set { userDataCollection = value; }
        }

        internal PluginEditor DisconnectMemory {
            get { return generatorCount; }
            set { generatorCount = value; }
        }

        internal PluginEditor QuoteAspect {
            get { return handlerPosition; }
            set { handlerPosition = value; }
        }

        internal PluginEditor SplitPartition {
            get { return wrapperSet; }
            set { wrapperSet = value; }
        }

        internal ushort[] DisposeProject {
            get { return namesList; }
            set { namesList = value; }
        }

        internal ushort[] TogglePlugin {
            get { return valuesHeader; }
            set { valuesHeader = value; }
        }

        internal int[] DisposePartition {
            get { return previousVariable; }
            set { previousVariable = value; }
        }

        /// <summary>
        /// Flat table of three-int rows used by DisposeStream, each starting with an inclusive
        /// start and end. Rows must be sorted by start and must not overlap, or the binary search
        /// can miss a match.
        /// </summary>
        internal int[] DeployActivity {
            get { return nextId; }
            set { nextId = value; }
        }

        internal int[] CloseConnection {
            get { return optionsCollection; }
            set { optionsCollection = value; }
        }

        /// <summary>
        /// Flat table of five-int rows used by SaveTemplate, with the same start/end layout and
        /// sort order that LoadConfig requires.
        /// </summary>
        internal int[] BatchBuildOutline {
            get { return syncObjectEnabled; }
            set { syncObjectEnabled = value; }
        }

        /// <summary>
        /// windowCount needs at least 3 elements. It receives the matching DeployActivity row or
        /// the default row, and the result is true only when a table row matched.
        /// </summary>
        internal bool DisposeStream (int idHeader, double[] windowCount)
        {
            return LoadConfig (idHeader, windowCount, nextId, previousVariable);
        }

        internal void SaveTemplate (int idHeader, double[] windowCount)
        {
            // windowCount needs at least 5 elements here. Element 3 is recomputed only on a miss.
            // For example, if the three-wide lookup yields {0, 65535, 1000}, windowCount[3]
            // becomes 500 and the other elements keep the five-wide default row.
            if (!LoadConfig (idHeader, windowCount, syncObjectEnabled, optionsCollection)) {
                double[] array = new double[3];
                bool flag = LoadConfig (idHeader, array, nextId, previousVariable);
                windowCount [3] = array [2] / 2.0;
            }
        }

        /// <summary>
        /// Binary search over sessionCache, read as rows of rootGenerator.Length ints whose first
        /// two entries form an inclusive [start, end] range. The matching row, bounds included, is
        /// widened from int to double and copied into windowCount. A null table or a miss copies
        /// the default row and returns false.
        /// </summary>
        internal bool LoadConfig (int idHeader, double[] windowCount, int[] sessionCache, int[] rootGenerator)
        {
            int num = rootGenerator.Length;
            bool result = false;
            if (sessionCache == null) {
                Array.Copy (rootGenerator, windowCount, num);
            } else {
                int num2 = 0;
                // Index of the last whole row; a trailing partial row is ignored. For example,
                // width 3 with 10 ints gives rows 0 to 2.
                int num3 = sessionCache.Length / num - 1;
                while (num2 <= num3) {
                    // Midpoint row. The search goes left when idHeader is below the row's start,
                    // right when it is above the row's end, and otherwise idHeader lies inside
                    // that range.
                    int num4 = (num2 + num3) >> 1;
                    if (idHeader < sessionCache [num * num4]) {
                        num3 = num4 - 1;
                        continue;
                    }
                    if (idHeader > sessionCache [num * num4 + 1]) {
                        num2 = num4 + 1;
                        continue;
                    }
                    Array.Copy (sessionCache, num * num4, windowCount, 0, num);
                    result = true;
                    break;
                }
                if (!result) {
                    Array.Copy (rootGenerator, windowCount, num);
                }
            }
            return result;
        }

        /// <summary>
        /// ClearServer must be set before this is called. When its PublishOptions exists and
        /// SplitPartition is set, the code goes through RebuildEmulator and then SelectFunction.
        /// The result then indexes DisposeProject. A null table or an out-of-range index returns
        /// the code as mapped so far.
        /// </summary>
        internal int CloneMemory (int idHeader)
        {
            if (outputMap.PublishOptions != null) {
                if (wrapperSet != null) {
                    idHeader = wrapperSet.RebuildEmulator (idHeader);
                    idHeader = outputMap.PublishOptions.SelectFunction (idHeader);
                }
                if (namesList != null && idHeader < namesList.Length && idHeader >= 0) {
                    return namesList [idHeader];
                }
                return idHeader;
            }
            return idHeader;
        }
    }
}
