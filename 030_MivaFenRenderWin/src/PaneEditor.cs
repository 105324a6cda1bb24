/*
 * Maps an integer code through range tables and settings held on one object that callers fill
 * through its properties. DeleteOptions and CleanDialog search sorted tables of fixed-width
 * records with InsertComponent and fall back to a default record when no range matches.
 * AllocateAssistant sends a code through the PathToken set in SortSolution, its TreeNodeContext
 * and an optional remap array. SortSolution must be set before AllocateAssistant runs.
 */
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using System;

namespace MivaFen.Render.Win
{
    internal class PaneEditor
    {
        internal PaneEditor()
        { }

        int lastFont;
        double lastPath;
        double wrapperCount;
        double propStoreHeader;
        double handlerHandle;
        double wrapperMap;
        double rootUrl;
        PathToken urlHandle;
        bool previousNode;
        bool handlerInstance = true;
        ConnectionDictionary nameHandle;
        ConnectionDictionary pathSet;
        ConnectionDictionary lockEnabled;
        ushort[] versionEnabled;
        /// <summary>
        /// Starts as an empty array rather than null, so reading DisconnectPartition before it is
        /// assigned gives a zero-length array.
        /// </summary>
        ushort[] userDataCollection = new ushort[0];
        /// <summary>
        /// Fallback record for sessionPosition lookups; its length (3) sets the record width, so
        /// every record in GenerateSelection must also be 3 ints wide.
        /// </summary>
        int[] lastManager = { 0, 0xFFFF, 1000 };
        int[] sessionPosition;
        /// <summary>
        /// Fallback record for currentReason lookups, 5 ints wide, so each DeployEmulator record
        /// must hold 5 ints and the caller's output array at least 5 slots.
        /// </summary>
        int[] fontInitialized = { 0, 0xFFFF, -1000, 500, 880 };
        int[] currentReason;

        internal int EditDatabase {
            get { return lastFont; }
            set { lastFont = value; }
        }
        internal double DisposeSymbol {
            get { return lastPath; }
            set { lastPath = value; }
        }
        internal double UpdateTemplate {
            get { return wrapperCount; }
            set { wrapperCount = value; }
        }
        internal double FindSolution {
            get { return propStoreHeader; }
            set { propStoreHeader = value; }
        }
        internal double RemoveAssistant {
            get { return handlerHandle; }
            set { handlerHandle = value; }
        }
        internal double RegisterGroup {
            get { return wrapperMap; }
            set { wrapperMap = value; }
        }
        internal double PrintToolbar {
            get { return rootUrl; }
            set { rootUrl = value; }
        }
        internal PathToken SortSolution {
            get { return urlHandle; }
            set { urlHandle = value; }
        }
        internal bool AttachStream {
            get { return previousNode; }
            set { previousNode = value; }
        }
        internal bool SortControl {
            get { return handlerInstance; }
            set { handlerInstance = value; }
        }
        internal ConnectionDictionary ListComponent {
            get { return nameHandle; }
            set { nameHandle = value; }
        }
        internal ConnectionDictionary AttachSolution {
            get { return pathSet; }
            set { pathSet = value; }
        }
        internal ConnectionDictionary ReplaceStream {
            get { return lockEnabled; }
            set { lockEnabled = value; }
        }
        internal ushort[] EnableTemplate {
            get { return versionEnabled; }
            set { versionEnabled = value; }
        }
        internal ushort[] DisconnectPartition {
            get { return userDataCollection; }
            set { userDataCollection = value; }
        }
        internal int[] LoadOptions {
            get { return lastManager; }
            set { lastManager = value; }
        }
        internal int[] GenerateSelection {
            get { return sessionPosition; }
            set { sessionPosition = value; }
        }
        internal int[] SearchMenu {
            get { return fontInitialized; }
            set { fontInitialized = value; }
        }
        internal int[] DeployEmulator {
            get { return currentReason; }
            set { currentReason = value; }
        }
        /// <summary>
        /// Fills lastPath (at least 3 slots) with the matching 3-wide record or the LoadOptions
        /// default, and returns true only when the table held a match.
        /// </summary>
        internal bool DeleteOptions(int lastFont, double[] lastPath) {
            return InsertComponent(lastFont, lastPath, sessionPosition, lastManager);
        }

        internal void CleanDialog(int lastFont, double[] lastPath) {
            // When the 5-wide table has no match, slot 3 comes from the 3-wide lookup, halved.
            // With both tables empty, slot 3 takes 500 from the default, then 1000 / 2 = 500
            // replaces it.
            if (!InsertComponent(lastFont, lastPath, currentReason, fontInitialized)) {
                double[] wrapperCount = new double[3];
                bool propStoreHeader = InsertComponent(lastFont, wrapperCount, sessionPosition, lastManager);
                lastPath[3] = wrapperCount[2] / 2.0;
            }
        }

        /// <summary>
        /// Binary search over a flat int table whose records are as wide as the default array and
        /// start with an inclusive low and high bound, sorted and not overlapping. The matching
        /// record, or else the default, is widened into the double array, which must hold at least
        /// that many slots or Array.Copy throws.
        /// </summary>
        internal bool InsertComponent(int lastFont, double[] lastPath, int[] wrapperCount, int[] propStoreHeader) {
            int handlerHandle = propStoreHeader.Length;
            bool wrapperMap = false;
            // With no table, the default record is written and the result is false.
            if (wrapperCount == null) {
                Array.Copy(propStoreHeader, lastPath, handlerHandle);
            }
            else {
                // Integer division drops any trailing partial record. For a 6-int table of width
                // 3, the index runs 0..1.
                int rootUrl = 0, urlHandle = wrapperCount.Length / handlerHandle - 1;
                while (rootUrl <= urlHandle) {
                    int previousNode = (rootUrl + urlHandle) >> 1;
                    // Example with width 3, table {0,31,7, 32,126,9} and code 40: mid 0 gives 40 >
                    // 31, so the search moves right, and mid 1 matches and copies {32,126,9}.
                    if (lastFont < wrapperCount[handlerHandle * previousNode]) {
                        urlHandle = previousNode - 1;
                    }
                    else if (lastFont > wrapperCount[handlerHandle * previousNode + 1]) {
                        rootUrl = previousNode + 1;
                    }
                    else {
                        Array.Copy(wrapperCount, handlerHandle * previousNode, lastPath, 0, handlerHandle);
                        wrapperMap = true;
                        break;
                    }
                }
                // A code outside every range, or an empty table, also gets the default record, but
                // the result stays false.
                if (!wrapperMap) {
                    Array.Copy(propStoreHeader, lastPath, handlerHandle);
                }
            }
            return wrapperMap;
        }
        /// <summary>
        /// Without a TreeNodeContext on SortSolution, the code comes back unchanged and even
        /// EnableTemplate is skipped. SortSolution itself must not be null here.
        /// </summary>
        internal int AllocateAssistant(int lastFont) {
            if (urlHandle.SelectDisk != null) {
                // Both mapping steps run only when ReplaceStream is set, and ConnectMemory runs
                // before ViewGroup.
                if (lockEnabled != null) {
                    lastFont = lockEnabled.ConnectMemory(lastFont);
                    lastFont = urlHandle.SelectDisk.ViewGroup(lastFont);
                }
                // An index that is negative or past the end of EnableTemplate, or a null array,
                // returns the mapped code itself instead of a table entry.
                if (versionEnabled != null && lastFont < versionEnabled.Length && lastFont >= 0) {
                    return versionEnabled[lastFont];
                }
                else {
                    return lastFont;
                }
            }
            return lastFont;
        }
    }
}
