/*
 * Maintains a PDF name tree: a root dictionary whose Names array holds key/value pairs, or whose
 * Kids array holds child nodes that each carry a two-string Limits range. Insertion, removal and
 * lookup use the root's Names if it has one and otherwise walk Kids to a leaf. For insertion,
 * SelectControl picks a leaf and PrintDisk widens Limits along the path; for lookup and removal,
 * DeployOutline follows only nodes whose range covers the key. UpdateWindow reads only the root's
 * Names and keeps their order, so a tree with Kids must first be flattened by TestAssembly, and
 * ClearDisk puts the pairs in ordinal key order. All key comparisons are ordinal.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Wpf
{
    internal class SymbolQueue
    {
        /// <summary>
        /// The root node of the tree; every operation starts here, and UpdateWindow replaces it
        /// with a newly built root.
        /// </summary>
        private PdfCosDictionary logPosition;

        /// <summary>
        /// Builds an empty tree: a root whose Kids holds one leaf with an empty Names array and two
        /// placeholder Limits strings, which PrintDisk widens as keys arrive.
        /// </summary>
        internal SymbolQueue()
        {
            var names = new PdfCosDictionaryContainer();
            names[PdfNames.Names] = new PdfCosArray();
            names[PdfNames.Limits] = new PdfCosArray(new PdfCosObject[] {new PdfCosString(""), new PdfCosString("")});

            var kidsAr = new PdfCosArray();
            kidsAr.Add(names);

            logPosition = new PdfCosDictionaryContainer();
            logPosition[PdfNames.Kids] = kidsAr;
        }

        /// <summary>
        /// The given dictionary is stored as is, so edits made through this object show up in it.
        /// </summary>
        internal SymbolQueue(PdfCosDictionary logPosition)
        {
            this.logPosition = logPosition;
        }

        /// <summary>
        /// After UpdateWindow this returns a different dictionary from the one held before.
        /// </summary>
        internal PdfCosDictionary SearchEditor
        {
            get
            {
                return logPosition;
            }
        }

        /// <summary>
        /// Adds a key/value pair. A flat root takes it directly. Otherwise the pair goes into the
        /// leaf that SelectControl reaches, after every node on that path has had its Limits
        /// widened to cover the key. An existing equal key is kept and the new pair is added after
        /// it.
        /// </summary>
        internal void SortAddin(string logPosition, PdfCosObject managerInitialized)
        {
            if (this.logPosition[PdfNames.Names] != null)
            {
                ProcessAssistant(this.logPosition[PdfNames.Names] as PdfCosArray, logPosition, managerInitialized);
            }
            else
            {
                var kidsAr = this.logPosition[PdfNames.Kids] as PdfCosArray;

                var pathHeader = SelectControl(kidsAr, logPosition);
                PrintDisk(pathHeader, logPosition);

                // The last node in the path is the deepest one reached, which has no Kids and
                // serves as the leaf.
                var target = pathHeader[pathHeader.Count - 1];
                var children = target[PdfNames.Names] as PdfCosArray;
                // That leaf may have no Names array yet, so an empty one is attached before
                // inserting.
                if (children == null)
                {
                    children = new PdfCosArray();
                    target[PdfNames.Names] = children;
                }

                ProcessAssistant(children, logPosition, managerInitialized);
            }
        }

        /// <summary>
        /// Removes the first pair whose key equals the argument. It does nothing when the key is
        /// absent or no leaf's range covers it, and it leaves every Limits range unchanged.
        /// </summary>
        internal void CopyAddin(string logPosition)
        {
            if (this.logPosition[PdfNames.Names] != null)
            {
                PublishComponent(this.logPosition[PdfNames.Names] as PdfCosArray, logPosition);
            }
            else
            {
                var kidsAr = this.logPosition[PdfNames.Kids] as PdfCosArray;

                var pathHeader = DeployOutline(kidsAr, logPosition);

                var target = pathHeader[pathHeader.Count - 1];
                // A null last entry is how DeployOutline reports that no node at some level
                // covered the key.
                if (target != null)
                {
                    var children = target[PdfNames.Names] as PdfCosArray;

                    PublishComponent(children, logPosition);
                }
            }
        }

        /// <summary>
        /// Returns the value of the first pair with an equal key, or null when the key is absent or
        /// lies outside every leaf range.
        /// </summary>
        internal PdfCosObject ProcessSelection(string logPosition)
        {
            PdfCosObject result = null;
            if (this.logPosition[PdfNames.Names] != null)
            {
                result = BatchBuildPage(this.logPosition[PdfNames.Names] as PdfCosArray, logPosition);
            }
            else
            {
                var kidsAr = this.logPosition[PdfNames.Kids] as PdfCosArray;

                var pathHeader = DeployOutline(kidsAr, logPosition);
                var target = pathHeader[pathHeader.Count - 1];

                if (target != null)
                {
                    var names = target[PdfNames.Names] as PdfCosArray;
                    result = BatchBuildPage(names, logPosition);
                }
            }

            return result;
        }

        /// <summary>
        /// Appends the other tree's root-level pairs to this root's Names without re-sorting, so
        /// ClearDisk may be needed afterwards. When this root has no Names, the other tree's array
        /// object itself is stored. The other tree's Kids are ignored.
        /// </summary>
        internal void ShowCondition(SymbolQueue logPosition)
        {
            var kidsAr = this.logPosition[PdfNames.Names] as PdfCosArray;
            var newChildren = logPosition.SearchEditor[PdfNames.Names] as PdfCosArray;

            if (newChildren != null)
            {
                if (kidsAr == null)
                {
                    this.logPosition[PdfNames.Names] = newChildren;
                }
                else
                {
                    kidsAr.AddRange(newChildren);
                }
            }
        }

        /// <summary>
        /// Linear insertion that keeps the pairs ordered: it scans keys at even indices and stops
        /// at the first key greater than the new one. For keys [b, d], inserting c stops at index
        /// 2, giving [b, _, c, _, d, _]. An empty array or a largest key puts the pair at the end.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Reviewed. Suppression is OK here.")]
        private void ProcessAssistant(PdfCosArray logPosition, string managerInitialized, PdfCosObject pathHeader)
        {
            int i;
            for (i = 0; i < logPosition.Length; i += 2)
            {
                if (string.CompareOrdinal(((PdfCosString)logPosition[i]).Value, managerInitialized) > 0)
                {
                    break;
                }
            }

            // The key goes in before the value so keys stay at even positions and values at odd
            // ones.
            logPosition.Insert(i, new PdfCosString(managerInitialized));
            logPosition.Insert(i + 1, pathHeader);
        }

        /// <summary>
        /// Removes only the first pair whose key equals the argument, then stops.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Reviewed. Suppression is OK here.")]
        private void PublishComponent(PdfCosArray logPosition, string managerInitialized)
        {
            for (int i = 0; i < logPosition.Length; i += 2)
            {
                if (string.CompareOrdinal(((PdfCosString)logPosition[i]).Value, managerInitialized) == 0)
                {
                    // The value is removed first so that index i still points at the key for the
                    // second removal.
                    logPosition.RemoveAt(i + 1);
                    logPosition.RemoveAt(i);
                    break;
                }
            }
        }

        /// <summary>
        /// Linear scan over the even-index keys. It returns the value after the first equal key, or
        /// null when no key matches.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Reviewed. Suppression is OK here.")]
        private PdfCosObject BatchBuildPage(PdfCosArray logPosition, string managerInitialized)
        {
            PdfCosObject result = null;
            for (int i = 0; i < logPosition.Length; i += 2)
            {
                if (string.CompareOrdinal(((PdfCosString)logPosition[i]).Value, managerInitialized) == 0)
                {
                    result = logPosition[i + 1];
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// Returns the chain of nodes from the top level down to the leaf chosen for inserting the
        /// key.
        /// </summary>
        private List<PdfCosDictionary> SelectControl(PdfCosArray logPosition, string managerInitialized)
        {
            var pathHeader = new List<PdfCosDictionary>();
            SelectControl(logPosition, managerInitialized, pathHeader);
            return pathHeader;
        }

        /// <summary>
        /// At each level it chooses the first kid whose upper limit is at least the key, or the
        /// last kid if none is. It then descends into that kid's Kids. With kids ranged [a,c] and
        /// [d,f], key e picks the second kid, and key z also picks the second kid because it is
        /// last. PrintDisk later raises that kid's upper limit to z.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Reviewed. Suppression is OK here.")]
        private void SelectControl(PdfCosArray logPosition, string managerInitialized, List<PdfCosDictionary> pathHeader)
        {
            PdfCosDictionary branch = null;

            for (int i = 0; i < logPosition.Length; i++)
            {
                branch = null;

                var current = logPosition[i] as PdfCosDictionary;
                var currentLimits = current[PdfNames.Limits] as PdfCosArray;
                string currLowerLimit = ((PdfCosString)currentLimits[0]).Value;
                string currUpperLimit = ((PdfCosString)currentLimits[1]).Value;

                // Only the upper limit is tested, so a key below a kid's lower limit still lands
                // in that kid; PrintDisk then lowers that limit.
                if (string.CompareOrdinal(managerInitialized, currUpperLimit) <= 0)
                {
                    branch = current;
                }
                else if (i == logPosition.Length - 1)
                {
                    branch = current;
                }

                if (branch != null)
                {
                    // If a node already on the path comes up again, descent stops, so a cycle of
                    // Kids references cannot recurse forever.
                    if (ContainsNode(pathHeader, branch))
                    {
                        break;
                    }

                    pathHeader.Add(branch);

                    var childAr = branch[PdfNames.Kids] as PdfCosArray;
                    if (childAr == null)
                    {
                        break;
                    }

                    // Only one branch is followed per level; the break ends the scan once the
                    // recursion returns.
                    SelectControl(childAr, managerInitialized, pathHeader);
                    break;
                }
            }
        }

        /// <summary>
        /// Widens every Limits range on the insertion path so that it includes the new key.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Reviewed. Suppression is OK here.")]
        private void PrintDisk(List<PdfCosDictionary> logPosition, string managerInitialized)
        {
            for (int i = 0; i < logPosition.Count; i++)
            {
                var limits = logPosition[i][PdfNames.Limits] as PdfCosArray;
                string lowerLimit = ((PdfCosString)limits[0]).Value;
                string upperLimit = ((PdfCosString)limits[1]).Value;

                // For limits [d, f], key b sets the lower limit to b; key z sets the upper limit
                // to z.
                if (string.CompareOrdinal(managerInitialized, lowerLimit) < 0)
                {
                    limits[0] = new PdfCosString(managerInitialized);
                    // The limits array is flagged after its entry is replaced, because the array
                    // object itself is not replaced.
                    limits.ToggleDevice = true;
                }

                if (string.CompareOrdinal(managerInitialized, upperLimit) > 0)
                {
                    limits[1] = new PdfCosString(managerInitialized);
                    limits.ToggleDevice = true;
                }
            }
        }

        /// <summary>
        /// Returns the chain of nodes whose ranges contain the key. Its last entry is null when the
        /// search failed.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Reviewed. Suppression is OK here.")]
        private List<PdfCosDictionary> DeployOutline(PdfCosArray logPosition, string managerInitialized)
        {
            var result = new List<PdfCosDictionary>();
            DeployOutline(logPosition, managerInitialized, result);
            return result;
        }

        /// <summary>
        /// Unlike SelectControl, this accepts a kid only when lower ≤ key ≤ upper, so keys outside
        /// all ranges are never matched. With kids [a,c] and [d,f], key e descends into the second
        /// kid, while key cc adds null. A repeated node also ends the search without a match.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Reviewed. Suppression is OK here.")]
        private void DeployOutline(PdfCosArray logPosition, string managerInitialized, List<PdfCosDictionary> pathHeader)
        {
            bool found = false;
            for (int i = 0; i < logPosition.Length; i += 1)
            {
                var current = logPosition[i] as PdfCosDictionary;
                var currentLimits = current[PdfNames.Limits] as PdfCosArray;
                string currLowerLimit = ((PdfCosString)currentLimits[0]).Value;
                string currUpperLimit = ((PdfCosString)currentLimits[1]).Value;

                if (string.CompareOrdinal(managerInitialized, currLowerLimit) >= 0)
                {
                    if (string.CompareOrdinal(managerInitialized, currUpperLimit) <= 0)
                    {
                        if (ContainsNode(pathHeader, current))
                        {
                            break;
                        }

                        pathHeader.Add(current);
                        var childAr = current[PdfNames.Kids] as PdfCosArray;
                        if (childAr != null)
                        {
                            DeployOutline(childAr, managerInitialized, pathHeader);
                        }

                        found = true;
                        break;
                    }
                }
            }

            // When no kid at this level matched, null is appended, so callers can check just the
            // last entry.
            if (!found)
            {
                pathHeader.Add(null);
            }
        }

        /// <summary>
        /// Collects every pair in the tree, depth-first, into a new array and sets it as the root's
        /// Names. The root's Kids entry is left in place.
        /// </summary>
        internal void TestAssembly()
        {
            var array = new PdfCosArray();
            RegisterMemory(array, logPosition);
            logPosition[PdfNames.Names] = array;
        }

        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Reviewed. Suppression is OK here.")]
        private void RegisterMemory(PdfCosArray logPosition, PdfCosDictionary managerInitialized)
        {
            RegisterMemory(logPosition, managerInitialized, new List<PdfCosDictionary>());
        }

        /// <summary>
        /// The path list holds only the current chain of ancestors. A node is skipped if it is
        /// already an ancestor, but a node reached by two separate branches is visited twice.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Reviewed. Suppression is OK here.")]
        private void RegisterMemory(PdfCosArray logPosition, PdfCosDictionary managerInitialized, List<PdfCosDictionary> pathHeader)
        {
            if (ContainsNode(pathHeader, managerInitialized))
            {
                return;
            }

            var names = managerInitialized[PdfNames.Names] as PdfCosArray;
            if (names != null)
            {
                // Integer division ignores a trailing unpaired element.
                var nargs = names.Length / 2;
                for (int i = 0; i < nargs; i++)
                {
                    var key = names[2 * i] as PdfCosString;
                    var value = names[(2 * i) + 1] as PdfCosDictionary;
                    // Only pairs with a string key and a dictionary value are copied; any other
                    // pair is dropped from the flattened array.
                    if (key != null && value != null)
                    {
                        logPosition.Add(key);
                        logPosition.Add(value);
                    }
                }
            }

            var kids = managerInitialized[PdfNames.Kids] as PdfCosArray;
            if (kids != null)
            {
                // The node is pushed before its kids are visited and popped afterwards, so
                // siblings do not see each other as ancestors.
                pathHeader.Add(managerInitialized);
                for (int k = 0; k < kids.Length; k++)
                {
                    var child = kids[k] as PdfCosDictionary;
                    RegisterMemory(logPosition, child, pathHeader);
                }

                pathHeader.RemoveAt(pathHeader.Count - 1);
            }
        }

        /// <summary>
        /// Compares by reference, so two distinct dictionaries with equal contents still count as
        /// different nodes.
        /// </summary>
        private static bool ContainsNode(List<PdfCosDictionary> pathHeader, PdfCosDictionary node)
        {
            foreach (var item in pathHeader)
            {
                if (ReferenceEquals(item, node))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// True when the root's Names array has no entries; it expects that array to be present.
        /// </summary>
        internal bool ListCondition()
        {
            var kidsAr = logPosition[PdfNames.Names] as PdfCosArray;
            return kidsAr.Length == 0;
        }

        /// <summary>
        /// Bubble sort over the root's pairs by ordinal key. Passes repeat until one pass makes no
        /// swap, and equal keys keep their relative order.
        /// </summary>
        internal void ClearDisk()
        {
            var kidsAr = logPosition[PdfNames.Names] as PdfCosArray;

            var sorted = false;
            while (!sorted)
            {
                sorted = true;
                for (var i = 2; i < kidsAr.Length; i += 2)
                {
                    // The key and its value are swapped together so each pair stays intact.
                    if (string.CompareOrdinal(((PdfCosString)kidsAr[i - 2]).Value, ((PdfCosString)kidsAr[i]).Value) > 0)
                    {
                        var tmp = kidsAr[i - 2];
                        kidsAr[i - 2] = kidsAr[i];
                        kidsAr[i] = tmp;
                        tmp = kidsAr[i - 1];
                        kidsAr[i - 1] = kidsAr[i + 1];
                        kidsAr[i + 1] = tmp;
                        sorted = false;
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds a balanced tree from the root's Names, with at most the given number of pairs
        /// per leaf and kids per parent. For 5 pairs and a size of 2: leaves hold 2, 2 and 1 pairs,
        /// the next level groups them into parents of 2 and 1 leaves, and a final root holds those
        /// two parents.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Reviewed. Suppression is OK here.")]
        internal void UpdateWindow(int logPosition)
        {
            var kidsAr = this.logPosition[PdfNames.Names] as PdfCosArray;

            int num = kidsAr.Length / 2;

            var oldList = new List<PdfCosDictionaryContainer>();
            var newList = new List<PdfCosDictionaryContainer>();
            var tmpKidsAr = new PdfCosArray();
            var kid = new PdfCosDictionaryContainer(PdfNames.Names, tmpKidsAr);
            for (int i = 0; i < num; i++)
            {
                // Every multiple of the size starts a new leaf, and the filled leaf is closed off
                // first.
                if (i != 0 && (i % logPosition) == 0)
                {
                    // The range runs from the first key to the last key; Length - 2 is the last
                    // key because the final element is its value.
                    kid[PdfNames.Limits] = new PdfCosArray(tmpKidsAr[0], tmpKidsAr[tmpKidsAr.Length - 2]);
                    oldList.Add(kid);
                    tmpKidsAr = new PdfCosArray();
                    kid = new PdfCosDictionaryContainer(PdfNames.Names, tmpKidsAr);
                }

                tmpKidsAr.Add(kidsAr[2 * i]);
                tmpKidsAr.Add(kidsAr[(2 * i) + 1]);
            }

            kid[PdfNames.Limits] = new PdfCosArray(tmpKidsAr[0], tmpKidsAr[tmpKidsAr.Length - 2]);
            oldList.Add(kid);

            // Each pass groups the current level into parents until a single node remains.
            while (oldList.Count > 1)
            {
                tmpKidsAr = new PdfCosArray();
                kid = new PdfCosDictionaryContainer(PdfNames.Kids, tmpKidsAr);
                for (int i = 0; i < oldList.Count; i++)
                {
                    if (i != 0 && (i % logPosition) == 0)
                    {
                        var limitLeft = ((PdfCosDictionary)tmpKidsAr[0])[PdfNames.Limits] as PdfCosArray;
                        var limitRight = ((PdfCosDictionary)tmpKidsAr[tmpKidsAr.Length - 1])[PdfNames.Limits] as PdfCosArray;
                        // A parent's range runs from its first child's lower limit to its last
                        // child's upper limit.
                        kid[PdfNames.Limits] = new PdfCosArray((PdfCosString)limitLeft[0], (PdfCosString)limitRight[1]);
                        newList.Add(kid);
                        kid = null;
                        if (i < oldList.Count)
                        {
                            tmpKidsAr = new PdfCosArray();
                            kid = new PdfCosDictionaryContainer(PdfNames.Kids, tmpKidsAr);
                        }
                    }

                    tmpKidsAr.Add(oldList[i]);
                }

                // The final group, which may be partly filled, still needs its range and its place
                // in the level.
                if (kid != null)
                {
                    var limitLeft = ((PdfCosDictionary)tmpKidsAr[0])[PdfNames.Limits] as PdfCosArray;
                    var limitRight = ((PdfCosDictionary)tmpKidsAr[tmpKidsAr.Length - 1])[PdfNames.Limits] as PdfCosArray;
                    kid[PdfNames.Limits] = new PdfCosArray((PdfCosString)limitLeft[0], (PdfCosString)limitRight[1]);
                    newList.Add(kid);
                }

                oldList = newList;
                newList = new List<PdfCosDictionaryContainer>();
            }

            // The single remaining node becomes the root. If it is a leaf, its Limits are removed,
            // leaving a flat root that uses Names alone.
            this.logPosition = oldList[0];
            if (this.logPosition[PdfNames.Kids] == null)
            {
                this.logPosition[PdfNames.Limits] = null;
            }
        }
    }
}
