/*
 * Looks up integer codes in flat int tables of range records and maps codes through an optional
 * chain of lookups. NavigateBookmark is the shared binary search. CopyAddin runs it over
 * ExitServer with ExitContext as the fallback, and NavigateWindow runs it over ListPath with
 * ExitDisk as the fallback, patching one slot from ExitServer when ListPath misses. CheckPlugin
 * reads the loader of the RebuildDialog editor before anything else, so that editor must be set
 * first.
 */
using System;
namespace MivaFen.Render.Win
{
    internal class DomainScope {
        private int nextPropStore;
        private double currentNames, firstLock, sessionCache, userDataCache, propStoreAvailable, optionsID;
        private DomainEditor generatorDisposed;
        private bool nodeEnabled = false;
        private bool captionDisposed = true;
        private MivaFen.Render.Win.TreeNodeList windowHeader, keywordsMap, cancelAvailable;
        private ushort[] urlAvailable, idPosition;
        private int[] namesEnabled, messageSet, queryLength, lineCache;
        internal DomainScope() {
            // These are the fallback records used when a lookup misses. Their lengths, 3 and 5,
            // also fix the record stride when ExitServer and ListPath are searched.
            namesEnabled = new int[] { 0, 65535, 1000 };
            queryLength  = new int[] { 0, 65535, -1000, 500, 880};
            idPosition = new ushort[] { };
        }
        internal int ResolveDevice {
            get {
                return nextPropStore;
            }
            set {
                nextPropStore = value;
            }
        }
        internal double OpenAspect {
            get {
                return currentNames;
            }
            set {
                currentNames = value;
            }
        }
        internal double NavigateTreeNode {
            get {
                return firstLock;
            }
            set {
                firstLock = value;
            }
        }
        internal double ListPackage {
            get {
                return sessionCache;
            }
            set {
                sessionCache = value;
            }
        }
        internal double NavigateSolution {
            get {
                return userDataCache;
            }
            set {
                userDataCache = value;
            }
        }
        internal double SelectRegistry {
            get {
                return propStoreAvailable;
            }
            set {
                propStoreAvailable = value;
            }
        }
        internal double FreePage {
            get {
                return optionsID;
            }
            set {
                optionsID = value;
            }
        }
        internal MivaFen.Render.Win.DomainEditor RebuildDialog {
            get {
                return generatorDisposed;
            }
            set {
                generatorDisposed = value;
            }
        }
        internal bool SortMethod {
            get {
                return nodeEnabled;
            }
            set {
                nodeEnabled = value;
            }
        }
        internal bool FindDeployment {
            get {
                return captionDisposed;
            }
            set {
                captionDisposed = value;
            }
        }
        internal TreeNodeList JoinAddin {
            get {
                return windowHeader;
            }
            set {
                windowHeader = value;
            }
        }
        internal TreeNodeList CopyProcess {
            get {
                return keywordsMap;
            }
            set {
                keywordsMap = value;
            }
        }
        internal TreeNodeList ExtractBitmap {
            get {
                return cancelAvailable;
            }
            set {
                cancelAvailable = value;
            }
        }
        internal ushort[] CheckAssembly {
            get {
                return urlAvailable;
            }
            set {
                urlAvailable = value;
            }
        }
        internal ushort[] DisposeControl {
            get {
                return idPosition;
            }
            set {
                idPosition = value;
            }
        }
        internal int[] ExitContext {
            get {
                return namesEnabled;
            }
            set {
                namesEnabled = value;
            }
        }
        internal int[] ExitServer {
            get {
                return messageSet;
            }
            set {
                messageSet = value;
            }
        }
        internal int[] ExitDisk {
            get {
                return queryLength;
            }
            set {
                queryLength = value;
            }
        }
        internal int[] ListPath {
            get {
                return lineCache;
            }
            set {
                lineCache = value;
            }
        }
        /// <summary>
        /// Records are three ints wide here, so currentNames needs at least three slots.
        /// </summary>
        internal bool CopyAddin(int nextPropStore, double[] currentNames)
        {
            return NavigateBookmark(nextPropStore, currentNames, messageSet, namesEnabled);
        }
        internal void NavigateWindow(int nextPropStore, double[] currentNames)
        {
            // On a miss, currentNames already holds the five ExitDisk values. Slot 3 is then
            // replaced by half of the third value found for the same code in ExitServer, or in
            // ExitContext if that also misses. With the constructor defaults this gives 1000 / 2.0
            // = 500, and currentNames needs at least five slots.
            if (!NavigateBookmark(nextPropStore, currentNames, lineCache, queryLength))
            {
                double[] tempArray = new double[3];
                bool result = NavigateBookmark(nextPropStore, tempArray, messageSet, namesEnabled);
                currentNames[3] = tempArray[2] / 2.0;
            }
        }
        /// <summary>
        /// Searches a flat table of fixed-size records whose stride is the fallback's length. Each
        /// record covers codes from its entry 0 to its entry 1 inclusive, and records must be
        /// sorted by range without overlap. A match copies the whole record into currentNames and
        /// returns true. Otherwise the fallback is copied and false is returned.
        /// </summary>
        internal bool NavigateBookmark(int nextPropStore, double[] currentNames, int[] firstLock, int[] sessionCache)
        {
            int cubicCount = sessionCache.Length;
            bool correctMatch = false;
            if (firstLock == null)
            {
                Array.Copy(sessionCache, currentNames, cubicCount);
            }
            else
            {
                int low = 0;
                // Integer division drops any trailing partial record, and an empty table gives
                // high = -1, so the fallback is used. Example: with stride 3, table {0,9,7,
                // 10,19,8} and code 15, middle 0 fails because 15 > 9, so low becomes 1. Middle 1
                // then matches and {10,19,8} is copied.
                int high = firstLock.Length / cubicCount - 1;
                while (low <= high) {
                    int middle = (low + high) / 2;
                    if (nextPropStore < firstLock[cubicCount * middle + 0])
                    {
                        high = middle - 1;
                    }
                    else if (nextPropStore > firstLock[cubicCount * middle + 1])
                    {
                        low = middle + 1;
                    }
                    else
                    {
                        Array.Copy(firstLock, cubicCount * middle, currentNames, 0 ,cubicCount);
                        correctMatch = true;
                        break;
                    }
                }
                if (!correctMatch)
                {
                    Array.Copy(sessionCache, currentNames, cubicCount);
                }
            }
            return correctMatch;
        }
        internal int CheckPlugin(int nextPropStore)
        {
            // Without a loader the code comes back unchanged, and RebuildDialog must be non-null.
            // With ExtractBitmap set, the code passes through ExtractBitmap.DisposeReference and
            // then the loader's BuildNode, in that order.
            if (generatorDisposed.InsertMenuItem != null)
            {
                if (cancelAvailable != null)
                {
                    nextPropStore = cancelAvailable.DisposeReference(nextPropStore);
                    nextPropStore = generatorDisposed.InsertMenuItem.BuildNode(nextPropStore);
                }
                // The mapped code indexes CheckAssembly only when it is in range. A negative or
                // too-large code, or a missing table, returns the code itself.
                if (urlAvailable != null && nextPropStore < urlAvailable.Length && nextPropStore >= 0)
                {
                    return urlAvailable[nextPropStore];
                }
                return nextPropStore;
            }
            return nextPropStore;
        }
    }
}
