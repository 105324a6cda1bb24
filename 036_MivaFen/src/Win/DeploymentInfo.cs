/*
 * Keeps a PDF-style name tree of COS objects. The root dictionary holds either a flat Names array
 * of alternating key strings and values, or a Kids array of child dictionaries whose Limits arrays
 * give the first and last key each covers. Insert, remove and lookup check the root for Names
 * first; only if it has none do they walk Kids by ordinal key, and insertion widens Limits on the
 * way down. ResolveConfig flattens every entry into the root's Names, DisableTextFile sorts that
 * array, and UncheckImage rebuilds Kids pages from it. UncheckImage's Limits bound each page only
 * when those names are already sorted.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MivaFen.Core.Cos;
using MivaFen.Core;

namespace MivaFen.Win
{
    /// <summary>
    /// Represents a name tree that maps strings to objects.
    /// </summary>
    internal class DeploymentInfo
    {
        /// <summary>
        /// The current root. UncheckImage replaces it with a newly built node; every other method
        /// reads or edits it in place.
        /// </summary>
        private PdfCosDictionary root;

        /// <summary>
        /// Initializes a new empty name tree.
        /// </summary>
        internal DeploymentInfo()
        {
            // The new tree has one empty leaf under Kids, with Limits of two empty strings. Every
            // key compares ordinally at or above the empty string, so insertion only ever raises
            // the last limit: adding "b" turns the limits into "" and "b".
            PdfCosDictionaryContainer mapProtocol = new PdfCosDictionaryContainer();
            mapProtocol[PdfNames.Names] = new PdfCosArray();
            mapProtocol[PdfNames.Limits] =
                new PdfCosArray(new[] { new PdfCosString(""), new PdfCosString("") });
            PdfCosArray cNode = new PdfCosArray();
            cNode.Add(mapProtocol);

            root = new PdfCosDictionaryContainer();
            root[PdfNames.Kids] = cNode;
        }

        /// <summary>
        /// Initializes a name tree from an existing root node.
        /// </summary>
        /// <param name="root">The root node.</param>
        internal DeploymentInfo(PdfCosDictionary root)
        {
            // The given dictionary is kept by reference, so later inserts and removals change it
            // for any other holder as well.
            this.root = root;
        }

        /// <summary>
        /// Gets the root node of the tree.
        /// </summary>
        internal PdfCosDictionary OpenNode
        {
            get
            {
                // Returns the live root rather than a copy, which lets EditResource read another
                // tree's Names through it.
                return root;
            }
        }

        /// <summary>
        /// Adds an entry with the given key and value.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="value">The value.</param>
        internal void LoadAspect(string key, PdfCosObject value)
        {
            // A Names entry on the root takes precedence, so once it exists any Kids on the root
            // are ignored here, as in UpdatePage and ExitSolution.
            if (root[PdfNames.Names] != null)
            {
                InsertEntry(root[PdfNames.Names] as PdfCosArray, key, value);
            }
            else
            {
                PdfCosArray cNode = root[PdfNames.Kids] as PdfCosArray;
                // The path runs from a child of the root down to a node without Kids, and the new
                // pair goes into that last node.
                List<PdfCosDictionary> nf = FindInsertPath(cNode, key);
                // Limits on every node along the path are widened before the insert, so later
                // FindPath lookups for this key fall inside them.
                UpdateLimits(nf, key);
                PdfCosDictionary pmap = nf[nf.Count - 1];
                PdfCosArray pNames = pmap[PdfNames.Names] as PdfCosArray;
                // The leaf reached may not carry Names yet, so one is created and stored on it.
                if (pNames == null)
                {
                    pNames = new PdfCosArray();
                    pmap[PdfNames.Names] = pNames;
                }
                InsertEntry(pNames, key, value);
            }
        }

        /// <summary>
        /// Removes the entry with the given key.
        /// </summary>
        /// <param name="key">The key.</param>
        internal void UpdatePage(string key)
        {
            // Only the pair is deleted; Limits along the path are not narrowed, and an emptied
            // leaf stays in place.
            if (root[PdfNames.Names] != null)
            {
                RemoveEntry(root[PdfNames.Names] as PdfCosArray, key);
            }
            else
            {
                PdfCosArray cNode = root[PdfNames.Kids] as PdfCosArray;
                // FindPath ends with null when no child range holds the key, and in that case
                // nothing is removed.
                List<PdfCosDictionary> nf = FindPath(cNode, key);
                PdfCosDictionary npNode = nf[nf.Count - 1] as PdfCosDictionary;
                if (npNode != null)
                {
                    PdfCosArray pNames = npNode[PdfNames.Names] as PdfCosArray;
                    RemoveEntry(pNames, key);
                }
            }
        }

        /// <summary>
        /// Gets the value stored for the given key.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <returns>The value, or null if the key is not found.</returns>
        internal PdfCosObject ExitSolution(string key)
        {
            // Stays null when the key is absent from the flat Names or falls outside every Limits
            // range on the way down.
            PdfCosObject view = null;

            if (root[PdfNames.Names] != null)
            {
                view = FindEntry(root[PdfNames.Names] as PdfCosArray, key);
            }
            else
            {
                PdfCosArray cNode = root[PdfNames.Kids] as PdfCosArray;
                List<PdfCosDictionary> nf = FindPath(cNode, key);
                PdfCosDictionary npNode = nf[nf.Count - 1] as PdfCosDictionary;
                if (npNode != null)
                {
                    PdfCosArray pNames = npNode[PdfNames.Names] as PdfCosArray;
                    view = FindEntry(pNames, key);
                }
            }

            return view;
        }

        /// <summary>
        /// Appends the root names of another tree to the root names of this tree.
        /// </summary>
        /// <param name="other">The other tree.</param>
        internal void EditResource(DeploymentInfo other)
        {
            // Only the Names arrays of the two roots are involved; entries under either tree's
            // Kids are left out.
            PdfCosArray names = root[PdfNames.Names] as PdfCosArray;
            PdfCosArray newNames = other.OpenNode[PdfNames.Names] as PdfCosArray;

            if (newNames != null)
            {
                if (names == null)
                {
                    // With no Names of its own, this root takes the other tree's array object, so
                    // both trees then hold the same array.
                    root[PdfNames.Names] = newNames;
                }
                else
                {
                    // Appended pairs go at the end without merging by key, so the result can be
                    // out of order until DisableTextFile sorts it.
                    names.AddRange(newNames);
                }
            }
        }

        /// <summary>
        /// Keeps Names ordered by scanning the keys at even indices for the first one ordinally
        /// greater than key, then inserting the pair there. With keys "a","c", adding "b" passes
        /// "a", stops at "c" at index 2, and gives "a","b","c". An equal key does not stop the
        /// scan, so a duplicate lands after existing equal keys. A key above all goes at the end.
        /// Keys are cast to PdfCosString.
        /// </summary>
        private void InsertEntry(PdfCosArray names, string key, PdfCosObject value)
        {
            int index = 0;

            for (index = 0; index < names.Length; index += 2)
            {
                if (string.CompareOrdinal(((PdfCosString)names[index]).Value, key) > 0)
                {
                    break;
                }
            }
            names.Insert(index, new PdfCosString(key));
            names.Insert(index + 1, value);
        }

        /// <summary>
        /// Removes only the first pair whose key matches exactly; a missing key leaves the array
        /// unchanged.
        /// </summary>
        private void RemoveEntry(PdfCosArray names, string key)
        {
            int index = 0;
            for (index = 0; index < names.Length; index += 2)
            {
                if (string.CompareOrdinal(((PdfCosString)names[index]).Value, key) == 0)
                {
                    // The value is removed before the key so that index still points at the key
                    // for the second removal.
                    names.RemoveAt(index + 1);
                    names.RemoveAt(index);
                    return;
                }
            }
        }

        /// <summary>
        /// Returns the value of the first exact ordinal match, or null when none matches.
        /// </summary>
        private PdfCosObject FindEntry(PdfCosArray names, string key)
        {
            PdfCosObject view = null;
            for (int index = 0; index < names.Length; index += 2)
            {
                if (string.CompareOrdinal(((PdfCosString)names[index]).Value, key) == 0)
                {
                    view = names[index + 1];
                    break;
                }
            }

            return view;
        }

        private List<PdfCosDictionary> FindInsertPath(PdfCosArray kids, string key)
        {
            List<PdfCosDictionary> lsHandle = new List<PdfCosDictionary>();
            FindInsertPath(kids, key, lsHandle);
            return lsHandle;
        }

        /// <summary>
        /// At each level this picks the first kid whose last limit is ordinally at or above the
        /// key, or the last kid if none is, and descends until a node without Kids. With kids [a,c]
        /// and [e,g], "d" picks the second kid and "z" falls through to the last. First limits are
        /// not checked, so a key below "a" goes to the first kid.
        /// </summary>
        private void FindInsertPath(PdfCosArray kids, string key, List<PdfCosDictionary> path)
        {
            PdfCosDictionary next = null;
            for (int index = 0; index < kids.Length; index++)
            {
                // Reset on each pass so that only a kid chosen in this pass triggers the descent
                // below.
                next = null;
                PdfCosDictionary fNode = kids[index] as PdfCosDictionary;
                PdfCosArray fLimits = fNode[PdfNames.Limits] as PdfCosArray;
                string pFirst = (fLimits[0] as PdfCosString).Value;
                string pLast = (fLimits[1] as PdfCosString).Value;

                if (string.CompareOrdinal(key, pLast) <= 0)
                {
                    next = fNode;
                }
                else
                {
                    if (index == kids.Length - 1)
                    {
                        next = fNode;
                    }
                }

                if (next != null)
                {
                    path.Add(next);
                    PdfCosArray candidate = next[PdfNames.Kids] as PdfCosArray;
                    if (candidate == null)
                    {
                        // A node without Kids ends the path.
                        break;
                    }
                    else
                    {
                        FindInsertPath(candidate, key, path); //resolve recursively
                        // Returning after the recursion keeps this level's loop from descending
                        // into a second kid.
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Lowers a node's first limit or raises its last when the key lies outside them, editing
        /// the existing Limits arrays and setting FormatView whenever one changes.
        /// </summary>
        private void UpdateLimits(List<PdfCosDictionary> path, string key)
        {
            for (int index = 0; index < path.Count; index++)
            {
                PdfCosArray limits = path[index][PdfNames.Limits] as PdfCosArray;
                string first = (limits[0] as PdfCosString).Value;
                string last = (limits[1] as PdfCosString).Value;

                if (string.CompareOrdinal(key, first) < 0)
                {
                    limits[0] = new PdfCosString(key);
                    limits.FormatView = true;
                }

                if (string.CompareOrdinal(key, last) > 0)
                {
                    limits[1] = new PdfCosString(key);
                    limits.FormatView = true;
                }
            }
        }

        private List<PdfCosDictionary> FindPath(PdfCosArray kids, string key)
        {
            List<PdfCosDictionary> sHandle = new List<PdfCosDictionary>();
            FindPath(kids, key, sHandle);
            return sHandle;
        }

        /// <summary>
        /// Unlike FindInsertPath, a kid is chosen only when the key lies between its first and last
        /// limits inclusive. A key in a gap, such as "d" between [a,c] and [e,g], matches no kid,
        /// so this level appends null, which callers treat as not found.
        /// </summary>
        private void FindPath(PdfCosArray kids, string key, List<PdfCosDictionary> path)
        {
            bool termSolution = false;
            for (int index = 0; index < kids.Length; index++)
            {
                PdfCosDictionary fNode = kids[index] as PdfCosDictionary;
                PdfCosArray fLimits = fNode[PdfNames.Limits] as PdfCosArray;
                string pFirst = (fLimits[0] as PdfCosString).Value;
                string pLast = (fLimits[1] as PdfCosString).Value;

                if (string.CompareOrdinal(key, pFirst) >= 0)
                {
                    if (string.CompareOrdinal(key, pLast) <= 0)
                    {
                        path.Add(fNode);
                        PdfCosArray fKids = fNode[PdfNames.Kids] as PdfCosArray;
                        if (fKids != null)
                        {
                            // The recursion may itself append null when no grandchild covers the
                            // key.
                            FindPath(fKids, key, path);
                        }

                        termSolution = true;
                        break;
                    }
                }
            }

            if (termSolution == false)
            {
                path.Add(null);
            }
        }

        /// <summary>
        /// Collects all entries of the tree into the names array of the root node.
        /// </summary>
        internal void ResolveConfig()
        {
            // The array is built fully before it is stored, so the root's existing Names are still
            // read and included. The root keeps its Kids, but the Names now present make later
            // insert, remove and lookup take the flat path.
            PdfCosArray res = new PdfCosArray();
            CollectEntries(res, root);
            root[PdfNames.Names] = res;
        }

        private void CollectEntries(PdfCosArray result, PdfCosDictionary node)
        {
            PdfCosArray names = node[PdfNames.Names] as PdfCosArray;
            if (names != null)
            {
                // Length / 2 drops a trailing unpaired element, and pairs whose key is not a
                // string or whose value is not a dictionary are skipped.
                int max = names.Length / 2;
                for (int index = 0; index < max; index += 1)
                {
                    PdfCosString first = names[2 * index] as PdfCosString;
                    PdfCosDictionary second = names[2 * index + 1] as PdfCosDictionary;
                    if ((first != null) && (second != null))
                    {
                        result.Add(first);
                        result.Add(second);
                    }
                }
            }

            // A node's own pairs come before those of its kids, which are visited depth first in
            // array order.
            PdfCosArray kids = node[PdfNames.Kids] as PdfCosArray;
            if (kids != null)
            {
                for (int index = 0; index < kids.Length; index++)
                {
                    PdfCosDictionary kidPNode = kids[index] as PdfCosDictionary;
                    CollectEntries(result, kidPNode);
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether the names array of the root node is empty.
        /// </summary>
        /// <returns>True if the root node has no entries, false otherwise.</returns>
        internal bool ConnectStore()
        {
            // Expects a Names array on the root; entries under Kids are not counted.
            return ((root[PdfNames.Names] as PdfCosArray).Length == 0);
        }

        /// <summary>
        /// Sorts the entries of the root node by key.
        /// </summary>
        internal void DisableTextFile()
        {
            // Bubble sort over pairs: each pass compares keys two slots apart and swaps both key
            // and value when the left key is ordinally greater, repeating until a pass makes no
            // swap. For example, "c",x,"a",y becomes "a",y,"c",x after one swapping pass and one
            // clean pass. Equal keys are never swapped, so they keep their order.
            PdfCosArray names = root[PdfNames.Names] as PdfCosArray;
            bool sortOk = false;

            while (sortOk == false)
            {
                sortOk = true;
                for (int index = 2; index < names.Length; index += 2)
                {
                    if (string.CompareOrdinal((names[index - 2] as PdfCosString).Value, (names[index] as PdfCosString).Value) > 0)
                    {
                        PdfCosObject tmp = names[index - 2];
                        names[index - 2] = names[index];
                        names[index] = tmp;
                        tmp = names[index - 1];
                        names[index - 1] = names[index + 1];
                        names[index + 1] = tmp;
                        sortOk = false;
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds the tree from the entries of the root node, with at most the given number of items per node.
        /// </summary>
        /// <param name="pageSize">The maximum number of entries or kids per node.</param>
        internal void UncheckImage(int pageSize)
        {
            PdfCosArray prev = root[PdfNames.Names] as PdfCosArray;
            // Counts key/value pairs, not array elements.
            int length = prev.Length / 2;


            List<PdfCosDictionaryContainer> curr = new List<PdfCosDictionaryContainer>();
            List<PdfCosDictionaryContainer> next = new List<PdfCosDictionaryContainer>();
            PdfCosArray leaves = new PdfCosArray();
            PdfCosDictionaryContainer leaf = new PdfCosDictionaryContainer(PdfNames.Names, leaves);

            for (int i = 0; i < length; i++)
            {
                // Every pageSize pairs, the current leaf is closed with Limits of its first and
                // last key, where leaves[Length - 2] is the last key, and a new leaf is started.
                if ((i != 0) && ((i % pageSize) == 0))
                {
                    leaf[PdfNames.Limits] = new PdfCosArray(leaves[0], leaves[leaves.Length - 2]);
                    curr.Add(leaf);

                    leaves = new PdfCosArray();
                    leaf = new PdfCosDictionaryContainer(PdfNames.Names, leaves);
                }

                leaves.Add(prev[2 * i]);
                leaves.Add(prev[2 * i + 1]);
            }

            // The last leaf, which may be shorter, is closed after the loop.
            leaf[PdfNames.Limits] = new PdfCosArray(leaves[0], leaves[leaves.Length - 2]);
            curr.Add(leaf);

            // Each pass groups pageSize nodes under a new Kids node whose Limits take the first
            // kid's first limit and the last kid's last limit, until one node is left. For
            // example, 5 pairs with pageSize 2 give leaves of 2, 2 and 1 pairs, then 2 nodes, then
            // a single root with 2 kids.
            while (curr.Count > 1)
            {
                PdfCosArray nodeKids = new PdfCosArray();
                PdfCosDictionaryContainer treeNode = new PdfCosDictionaryContainer(PdfNames.Kids, nodeKids);

                for (int i = 0; i < curr.Count; i++)
                {
                    if ((i != 0) && ((i % pageSize) == 0))
                    {
                        PdfCosString first = ((nodeKids[0] as PdfCosDictionary)[PdfNames.Limits] as PdfCosArray)[0] as PdfCosString;
                        PdfCosString last = ((nodeKids[nodeKids.Length - 1] as PdfCosDictionary)[PdfNames.Limits] as PdfCosArray)[1] as PdfCosString;
                        treeNode[PdfNames.Limits] = new PdfCosArray(first, last);

                        next.Add(treeNode);
                        treeNode = null;
                        if (i < curr.Count)
                        {
                            nodeKids = new PdfCosArray();
                            treeNode = new PdfCosDictionaryContainer(PdfNames.Kids, nodeKids);
                        }
                    }

                    nodeKids.Add(curr[i]);
                }

                if (treeNode != null)
                {
                    PdfCosString first = ((nodeKids[0] as PdfCosDictionary)[PdfNames.Limits] as PdfCosArray)[0] as PdfCosString;
                    PdfCosString last = ((nodeKids[nodeKids.Length - 1] as PdfCosDictionary)[PdfNames.Limits] as PdfCosArray)[1] as PdfCosString;
                    treeNode[PdfNames.Limits] = new PdfCosArray(first, last);

                    next.Add(treeNode);
                }

                curr = next;
                next = new List<PdfCosDictionaryContainer>();
            }

            // The single remaining node becomes the root, replacing the old root together with its
            // Names.
            root = curr[0];

            // When all pairs fit in one leaf, the root is that leaf and its Limits entry is set to
            // null; the other methods read such a root through its Names alone.
            if (root[PdfNames.Kids] == null)
            {
                root[PdfNames.Limits] = null;
            }
        }
    }
}
