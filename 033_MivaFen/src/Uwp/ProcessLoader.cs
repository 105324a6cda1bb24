/*
 * Maintains a PDF name tree built from dictionaries: a Names array holds alternating string keys
 * and values, Kids holds child nodes, and Limits holds the lowest and highest key beneath a node.
 * Insert, remove and lookup first check the root. If the root has its own Names array, the entries
 * are handled as one flat list; otherwise the Kids are walked down to a leaf. The rebuild methods
 * all work on the root's Names: one gathers every pair of the tree into it, one appends another
 * loader's root pairs, one sorts them by key, and one splits the list into a balanced tree of a
 * given node size that becomes the new root.
 */
using System;
using System.Collections.Generic;
using MivaFen;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Uwp
{
    internal class ProcessLoader
    {
        /// <summary>
        /// Root node of the tree. Whether it has a Names entry decides the flat or tree branch of
        /// each operation, and DisconnectMenuItem replaces it.
        /// </summary>
        private PdfCosDictionary root;

        /// <summary>
        /// Starts an empty tree: a root whose Kids holds one leaf with an empty Names array and a
        /// two-element Limits array. The first insert takes the tree branch and always reaches this
        /// leaf, because it is the last kid.
        /// </summary>
        internal ProcessLoader()
        {
            PdfCosDictionaryContainer leaf = new PdfCosDictionaryContainer();
            leaf[PdfNames.Names] = new PdfCosArray();
            leaf[PdfNames.Limits] = new PdfCosArray(new PdfCosObject[] { new PdfCosString(string.Empty), new PdfCosString(string.Empty) });
            PdfCosArray kids = new PdfCosArray();
            kids.Add(leaf);
            root = new PdfCosDictionaryContainer();
            root[PdfNames.Kids] = kids;
        }

        /// <summary>
        /// Wraps an existing root as it is; later calls expect it to carry either a Names array or
        /// a Kids array.
        /// </summary>
        internal ProcessLoader(PdfCosDictionary root)
        {
            this.root = root;
        }

        /// <summary>
        /// Exposes the current root, which is a different object after DisconnectMenuItem.
        /// </summary>
        internal PdfCosDictionary JoinDeployment
        {
            get
            {
                return root;
            }
        }

        internal void OrderPane(string name, PdfCosObject value)
        {
            // A root with its own Names is treated as a single flat list, and its Limits are not
            // adjusted here.
            if (root[PdfNames.Names] != null)
            {
                InsertEntry(root[PdfNames.Names] as PdfCosArray, name, value);
            }
            else
            {
                PdfCosArray kids = root[PdfNames.Kids] as PdfCosArray;
                // Limits are widened along the whole path before inserting, so every ancestor
                // still covers the new key. Example: kids with Limits a..f and g..m, inserting f1,
                // pick the second kid (f1 > f, f1 <= m) and lower its lower limit to f1.
                List<PdfCosDictionary> path = GetInsertPath(kids, name);
                UpdateLimits(path, name);
                PdfCosDictionary leaf = path[path.Count - 1];
                PdfCosArray names = leaf[PdfNames.Names] as PdfCosArray;
                // A leaf reached by the path may have no Names yet, so one is created and attached
                // before the pair is stored.
                if (names == null)
                {
                    names = new PdfCosArray();
                    leaf[PdfNames.Names] = names;
                }
                InsertEntry(names, name, value);
            }
        }

        /// <summary>
        /// Removes the first pair whose key equals name. Limits are left unchanged and may still
        /// cover the removed key.
        /// </summary>
        internal void CloseConfig(string name)
        {
            if (root[PdfNames.Names] != null)
            {
                RemoveEntry(root[PdfNames.Names] as PdfCosArray, name);
            }
            else
            {
                PdfCosArray kids = root[PdfNames.Kids] as PdfCosArray;
                List<PdfCosDictionary> path = GetLookupPath(kids, name);
                PdfCosDictionary leaf = path[path.Count - 1];
                // GetLookupPath ends the path with null when no range contains the name, so a
                // missing key changes nothing.
                if (leaf != null)
                {
                    PdfCosArray names = leaf[PdfNames.Names] as PdfCosArray;
                    RemoveEntry(names, name);
                }
            }
        }

        /// <summary>
        /// Returns the value stored under name, or null when no pair matches or no leaf range
        /// contains it.
        /// </summary>
        internal PdfCosObject DisconnectBitmap(string name)
        {
            PdfCosObject value = null;
            if (root[PdfNames.Names] != null)
            {
                value = FindEntry(root[PdfNames.Names] as PdfCosArray, name);
            }
            else
            {
                PdfCosArray kids = root[PdfNames.Kids] as PdfCosArray;
                List<PdfCosDictionary> path = GetLookupPath(kids, name);
                PdfCosDictionary leaf = path[path.Count - 1];
                if (leaf != null)
                {
                    PdfCosArray names = leaf[PdfNames.Names] as PdfCosArray;
                    value = FindEntry(names, name);
                }
            }
            return value;
        }

        /// <summary>
        /// Appends the other loader's root-level Names pairs after this root's pairs, or stores
        /// that same array object when this root has none. The other root's Kids are ignored, and
        /// no re-sorting happens here.
        /// </summary>
        internal void CleanAspect(ProcessLoader other)
        {
            PdfCosArray names = root[PdfNames.Names] as PdfCosArray;
            PdfCosArray otherNames = other.JoinDeployment[PdfNames.Names] as PdfCosArray;
            if (otherNames != null)
            {
                if (names == null)
                {
                    root[PdfNames.Names] = otherNames;
                }
                else
                {
                    names.AddRange(otherNames);
                }
            }
        }

        /// <summary>
        /// Keys sit at even indexes with each value right after its key. The scan stops at the
        /// first key ordinally greater than name, so a sorted array stays sorted and a duplicate
        /// key goes after its equals. Example: with keys a and c, inserting b stops at index 2,
        /// giving a, b, c.
        /// </summary>
        private void InsertEntry(PdfCosArray names, string name, PdfCosObject value)
        {
            int index = 0;
            for (index = 0; index < names.Length; index = index + 2)
            {
                if (string.CompareOrdinal((names[index] as PdfCosString).Value, name) > 0)
                {
                    break;
                }
            }
            names.Insert(index, new PdfCosString(name));
            names.Insert(index + 1, value);
        }

        private void RemoveEntry(PdfCosArray names, string name)
        {
            int index = 0;
            for (index = 0; index < names.Length; index = index + 2)
            {
                if (string.CompareOrdinal((names[index] as PdfCosString).Value, name) == 0)
                {
                    // The value is removed first so that index still points at the key; only the
                    // first match is removed.
                    names.RemoveAt(index + 1);
                    names.RemoveAt(index);
                    break;
                }
            }
        }

        /// <summary>
        /// Linear scan over the even indexes: the first equal key wins, and null means no match.
        /// </summary>
        private PdfCosObject FindEntry(PdfCosArray names, string name)
        {
            PdfCosObject value = null;
            for (int index = 0; index < names.Length; index = index + 2)
            {
                if (string.CompareOrdinal((names[index] as PdfCosString).Value, name) == 0)
                {
                    value = names[index + 1];
                    break;
                }
            }
            return value;
        }

        private List<PdfCosDictionary> GetInsertPath(PdfCosArray kids, string name)
        {
            List<PdfCosDictionary> path = new List<PdfCosDictionary>();
            GetInsertPath(kids, name, path);
            return path;
        }

        /// <summary>
        /// At each level this picks the first kid whose upper limit is ordinally at or above name,
        /// or the last kid when name is above every upper limit; lower limits play no part. It then
        /// descends until a node without Kids, so the path lists one chosen node per level, from
        /// top to leaf.
        /// </summary>
        private void GetInsertPath(PdfCosArray kids, string name, List<PdfCosDictionary> path)
        {
            PdfCosDictionary selected = null;
            for (int index = 0; index < kids.Length; index++)
            {
                selected = null;
                PdfCosDictionary node = kids[index] as PdfCosDictionary;
                PdfCosArray limits = node[PdfNames.Limits] as PdfCosArray;
                string lowerLimit = (limits[0] as PdfCosString).Value;
                string upperLimit = (limits[1] as PdfCosString).Value;
                if (string.CompareOrdinal(name, upperLimit) <= 0)
                {
                    selected = node;
                }
                else if (index == kids.Length - 1)
                {
                    selected = node;
                }
                if (selected != null)
                {
                    path.Add(selected);
                    PdfCosArray childKids = selected[PdfNames.Kids] as PdfCosArray;
                    if (childKids == null)
                    {
                        break;
                    }
                    GetInsertPath(childKids, name, path);
                    break;
                }
            }
        }

        /// <summary>
        /// Makes each node on the path span name: the lower limit becomes name if name sorts before
        /// it, and the upper limit becomes name if name sorts after it.
        /// </summary>
        private void UpdateLimits(List<PdfCosDictionary> path, string name)
        {
            for (int index = 0; index < path.Count; index++)
            {
                PdfCosArray limits = path[index][PdfNames.Limits] as PdfCosArray;
                string lowerLimit = (limits[0] as PdfCosString).Value;
                string upperLimit = (limits[1] as PdfCosString).Value;
                if (string.CompareOrdinal(name, lowerLimit) < 0)
                {
                    limits[0] = new PdfCosString(name);
                    // Marks the limits array as changed after its strings are replaced.
                    limits.GenerateDisk = true;
                }
                if (string.CompareOrdinal(name, upperLimit) > 0)
                {
                    limits[1] = new PdfCosString(name);
                    limits.GenerateDisk = true;
                }
            }
        }

        private List<PdfCosDictionary> GetLookupPath(PdfCosArray kids, string name)
        {
            List<PdfCosDictionary> path = new List<PdfCosDictionary>();
            GetLookupPath(kids, name, path);
            return path;
        }

        /// <summary>
        /// A kid is chosen only if name lies within both its limits, inclusive, and the first such
        /// kid is searched further. If no kid at a level matches, null is appended. The path is
        /// therefore never empty, and it ends in null for a missing name even when upper levels
        /// matched.
        /// </summary>
        private void GetLookupPath(PdfCosArray kids, string name, List<PdfCosDictionary> path)
        {
            bool found = false;
            for (int index = 0; index < kids.Length; index++)
            {
                PdfCosDictionary node = kids[index] as PdfCosDictionary;
                PdfCosArray limits = node[PdfNames.Limits] as PdfCosArray;
                string lowerLimit = (limits[0] as PdfCosString).Value;
                string upperLimit = (limits[1] as PdfCosString).Value;
                if (string.CompareOrdinal(name, lowerLimit) >= 0)
                {
                    if (string.CompareOrdinal(name, upperLimit) <= 0)
                    {
                        path.Add(node);
                        PdfCosArray childKids = node[PdfNames.Kids] as PdfCosArray;
                        if (childKids != null)
                        {
                            GetLookupPath(childKids, name, path);
                        }
                        found = true;
                        break;
                    }
                }
            }
            if (!found)
            {
                path.Add(null);
            }
        }

        /// <summary>
        /// Flattens the whole tree into a new array stored as the root's Names, so later calls take
        /// the flat branch. Existing Kids stay on the root.
        /// </summary>
        internal void CheckGroup()
        {
            PdfCosArray names = new PdfCosArray();
            CollectEntries(names, root);
            root[PdfNames.Names] = names;
        }

        /// <summary>
        /// Walks depth first: the node's own pairs in order, then each kid in Kids order. Only
        /// pairs with a string key and a dictionary value are copied. An odd trailing element is
        /// dropped by the integer division.
        /// </summary>
        private void CollectEntries(PdfCosArray target, PdfCosDictionary node)
        {
            PdfCosArray names = node[PdfNames.Names] as PdfCosArray;
            if (names != null)
            {
                int count = names.Length / 2;
                for (int index = 0; index < count; index++)
                {
                    PdfCosString key = names[2 * index] as PdfCosString;
                    PdfCosDictionary value = names[2 * index + 1] as PdfCosDictionary;
                    if (key != null && value != null)
                    {
                        target.Add(key);
                        target.Add(value);
                    }
                }
            }
            PdfCosArray kids;
            kids = node[PdfNames.Kids] as PdfCosArray;
            if (kids != null)
            {
                for (int index = 0; index < kids.Length; index++)
                {
                    PdfCosDictionary child = kids[index] as PdfCosDictionary;
                    CollectEntries(target, child);
                }
            }
        }

        /// <summary>
        /// True when the root's Names array has no elements. It reads the root's Names directly, so
        /// it applies to the flat form.
        /// </summary>
        internal bool DisconnectQueue()
        {
            return (root[PdfNames.Names] as PdfCosArray).Length == 0;
        }

        /// <summary>
        /// Bubble sort of the root's pairs by ordinal key order, moving each value together with
        /// its key, and repeating passes until one makes no swap. Example: b, vb, a, va becomes a,
        /// va, b, vb after one swapping pass and one clean pass.
        /// </summary>
        internal void CloneFunction()
        {
            PdfCosArray names = root[PdfNames.Names] as PdfCosArray;
            bool sorted = false;
            while (!sorted)
            {
                sorted = true;
                for (int index = 2; index < names.Length; index = index + 2)
                {
                    if (string.CompareOrdinal((names[index - 2] as PdfCosString).Value, (names[index] as PdfCosString).Value) > 0)
                    {
                        PdfCosObject temp = names[index - 2];
                        names[index - 2] = names[index];
                        names[index] = temp;
                        temp = names[index - 1];
                        names[index - 1] = names[index + 1];
                        names[index + 1] = temp;
                        sorted = false;
                    }
                }
            }
        }

        /// <summary>
        /// Splits the root's pairs, in their current order, into leaves of nodeSize pairs, then
        /// groups nodes nodeSize at a time into parents until one node is left, which becomes the
        /// root. Each Limits comes from the first and last key beneath its node, so it is only
        /// right when Names is sorted. Example: 5 pairs with nodeSize 2 give leaves of 2, 2 and 1
        /// pairs, then parents over 2 and 1 leaves, then one root over those 2 parents.
        /// </summary>
        internal void DisconnectMenuItem(int nodeSize)
        {
            PdfCosArray names = root[PdfNames.Names] as PdfCosArray;
            int entryCount = names.Length / 2;
            List<PdfCosDictionaryContainer> level = new List<PdfCosDictionaryContainer>();
            List<PdfCosDictionaryContainer> nextLevel = new List<PdfCosDictionaryContainer>();
            PdfCosArray leafNames = new PdfCosArray();
            PdfCosDictionaryContainer node = new PdfCosDictionaryContainer(new PdfCosObject[] { PdfNames.Names, leafNames });
            for (int index = 0; index < entryCount; index++)
            {
                // A leaf is closed when the pair count reaches a multiple of nodeSize;
                // leafNames.Length - 2 is the index of its last key.
                if (index != 0 && index % nodeSize == 0)
                {
                    node[PdfNames.Limits] = new PdfCosArray(new PdfCosObject[] { leafNames[0], leafNames[leafNames.Length - 2] });
                    level.Add(node);
                    leafNames = new PdfCosArray();
                    node = new PdfCosDictionaryContainer(new PdfCosObject[] { PdfNames.Names, leafNames });
                }
                leafNames.Add(names[2 * index]);
                leafNames.Add(names[2 * index + 1]);
            }
            node[PdfNames.Limits] = new PdfCosArray(new PdfCosObject[] { leafNames[0], leafNames[leafNames.Length - 2] });
            level.Add(node);
            // Each pass builds the level above the current one. A parent's limits come from its
            // first kid's lower limit and its last kid's upper limit.
            while (level.Count > 1)
            {
                PdfCosArray kids = new PdfCosArray();
                node = new PdfCosDictionaryContainer(new PdfCosObject[] { PdfNames.Kids, kids });
                int index = 0;
                while (index < level.Count)
                {
                    if (index != 0 && index % nodeSize == 0)
                    {
                        PdfCosString lowerLimit = ((kids[0] as PdfCosDictionary)[PdfNames.Limits] as PdfCosArray)[0] as PdfCosString;
                        PdfCosString upperLimit = ((kids[kids.Length - 1] as PdfCosDictionary)[PdfNames.Limits] as PdfCosArray)[1] as PdfCosString;
                        node[PdfNames.Limits] = new PdfCosArray(new PdfCosObject[] { lowerLimit, upperLimit });
                        nextLevel.Add(node);
                        node = null;
                        if (index < level.Count)
                        {
                            kids = new PdfCosArray();
                            node = new PdfCosDictionaryContainer(new PdfCosObject[] { PdfNames.Kids, kids });
                        }
                    }
                    kids.Add(level[index]);
                    index++;
                }
                // Closes the last parent of this level, which may be only partly filled.
                if (node != null)
                {
                    PdfCosString lowerLimit = ((kids[0] as PdfCosDictionary)[PdfNames.Limits] as PdfCosArray)[0] as PdfCosString;
                    PdfCosString upperLimit = ((kids[kids.Length - 1] as PdfCosDictionary)[PdfNames.Limits] as PdfCosArray)[1] as PdfCosString;
                    node[PdfNames.Limits] = new PdfCosArray(new PdfCosObject[] { lowerLimit, upperLimit });
                    nextLevel.Add(node);
                }
                level = nextLevel;
                nextLevel = new List<PdfCosDictionaryContainer>();
            }
            root = level[0];
            // When every pair fits in one leaf, that leaf becomes the root. Its Limits entry is
            // set to null, and its Names sends later calls down the flat branch.
            if (root[PdfNames.Kids] == null)
            {
                root[PdfNames.Limits] = null;
            }
        }
    }
}
