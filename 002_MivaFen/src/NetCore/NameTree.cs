/*
 * Maintains a PDF name tree mapping string keys to objects, stored as COS dictionaries whose Names
 * arrays hold alternating key/value pairs and whose Kids arrays hold child nodes bounded by Limits
 * arrays. A root that has Names is handled as one flat leaf. Otherwise lookups and edits descend
 * through Kids, comparing the key ordinally against each child's Limits. To rebuild a tree,
 * Flatten gathers all pairs into the root's Names, Sort orders them, and Balance regroups them
 * into nodes of at most maxKids entries and replaces the root.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.NetCore
{
    internal class NameTree
    {
        /// <summary>
        /// Root node; whether it has a Names entry decides between the flat path and the Kids
        /// descent in every public operation.
        /// </summary>
        private PdfCosDictionary root;

        /// <summary>
        /// Starts with a root holding one empty leaf under Kids with placeholder Limits, so the
        /// first AddNode has a leaf to descend into.
        /// </summary>
        internal NameTree()
        {
            PdfCosDictionaryContainer value = new PdfCosDictionaryContainer();
            value[PdfNames.Names] = new PdfCosArray();
            value[PdfNames.Limits] = new PdfCosArray(new PdfCosObject[] { new PdfCosString(""), new PdfCosString("") });

            PdfCosArray arr = new PdfCosArray();
            arr.Add(value);

            root = new PdfCosDictionaryContainer();
            root[PdfNames.Kids] = arr;
        }

        /// <summary>
        /// Wraps an existing dictionary as the root as is; its shape decides which path later calls
        /// take.
        /// </summary>
        internal NameTree(PdfCosDictionary root)
        {
            this.root = root;
        }

        internal PdfCosDictionary CosDictionary { get { return root; } }

        /// <summary>
        /// Within the chosen leaf the pair is placed in ordinal key order. Duplicates are not
        /// checked, so adding an existing key inserts a second pair after the first.
        /// </summary>
        internal void AddNode(string name, PdfCosObject value)
        {
            if (root[PdfNames.Names] != null)
            {
                InsertName(root[PdfNames.Names] as PdfCosArray, name, value);
                return;
            }

            PdfCosArray kids = root[PdfNames.Kids] as PdfCosArray;
            List<PdfCosDictionary> namesList = FindInsertionPath(kids, name);
            // Limits are widened on every node of the path before inserting, so each ancestor's
            // range covers the new key.
            UpdateLimits(namesList, name);

            // The last node on the path is the deepest one chosen, which receives the pair.
            PdfCosDictionary node = namesList[namesList.Count - 1];
            PdfCosArray pdfCosArray2 = node[PdfNames.Names] as PdfCosArray;

            if (pdfCosArray2 == null)
            {
                pdfCosArray2 = new PdfCosArray();
                node[PdfNames.Names] = pdfCosArray2;
            }

            InsertName(pdfCosArray2, name, value);
        }

        /// <summary>
        /// Removes the first pair whose key matches; an absent name leaves the tree unchanged, and
        /// Limits are not narrowed afterwards.
        /// </summary>
        internal void RemoveNode(string name)
        {
            if (root[PdfNames.Names] != null)
            {
                RemoveName(root[PdfNames.Names] as PdfCosArray, name);
                return;
            }
            else
            {
                PdfCosArray kids = root[PdfNames.Kids] as PdfCosArray;
                List<PdfCosDictionary> stack = FindLeafPath(kids, name);
                PdfCosDictionary pdfCosDictionary = stack[stack.Count - 1];
                // FindLeafPath ends the path with null when no child's Limits contain the name,
                // which is how a miss shows here.
                if (pdfCosDictionary != null)
                {
                    PdfCosArray names = pdfCosDictionary[PdfNames.Names] as PdfCosArray;
                    RemoveName(names, name);
                }
            }
        }

        /// <summary>
        /// Returns the value of the first matching key, or null when the name is absent or lies
        /// outside every child's Limits.
        /// </summary>
        internal PdfCosObject GetValue(string name)
        {
            PdfCosObject pdfCosObject = null;
            if (root[PdfNames.Names] != null)
            {
                pdfCosObject = FindValue(root[PdfNames.Names] as PdfCosArray, name);
            }
            else
            {
                PdfCosArray kids = root[PdfNames.Kids] as PdfCosArray;
                List<PdfCosDictionary> stack = FindLeafPath(kids, name);
                PdfCosDictionary pdfCosDictionary = stack[stack.Count - 1];
                if (pdfCosDictionary != null)
                {
                    PdfCosArray names = pdfCosDictionary[PdfNames.Names] as PdfCosArray;
                    pdfCosObject = FindValue(names, name);
                }

            }
            return pdfCosObject;
        }

        /// <summary>
        /// Merges only the root-level Names arrays: the other tree's pairs are appended after this
        /// tree's without reordering, and Kids of either tree are ignored. If this root has no
        /// Names, the other tree's array is assigned as its Names.
        /// </summary>
        internal void Append(NameTree other)
        {
            PdfCosArray pdfCosArray = root[PdfNames.Names] as PdfCosArray;
            PdfCosArray pdfCosArray2 = other.CosDictionary[PdfNames.Names] as PdfCosArray;

            if (pdfCosArray2 != null)
            {
                if (pdfCosArray == null)
                {
                    root[PdfNames.Names] = pdfCosArray2;
                    return;
                }

                pdfCosArray.AddRange(pdfCosArray2);
            }
        }

        /// <summary>
        /// Scans key slots at even indices and inserts before the first key ordinally greater than
        /// the name, so a sorted array stays sorted. For example, keys A and C with name B stop at
        /// i = 2. With no greater key, i ends at Length and the pair is appended.
        /// </summary>
        private void InsertName(PdfCosArray names, string name, PdfCosObject value)
        {
            int i = 0;
            for (i = 0; i < names.Length; i = i + 2)
            {
                if (string.CompareOrdinal(((PdfCosString)names[i]).Value, name) > 0)
                    break;
            }

            names.Insert(i, new PdfCosString(name));
            names.Insert(i + 1, value);
        }

        private void RemoveName(PdfCosArray names, string name)
        {
            int i = 0;
            for (i = 0; i < names.Length; i = i + 2)
            {
                if (string.CompareOrdinal(((PdfCosString)names[i]).Value, name) == 0)
                {
                    // The value is removed before the key so that index i still points at the key.
                    names.RemoveAt(i + 1);
                    names.RemoveAt(i);
                    return;
                }
            }
        }

        /// <summary>
        /// Linear scan of key slots that stops at the first ordinal match; null means no key
        /// matched.
        /// </summary>
        private PdfCosObject FindValue(PdfCosArray names, string name)
        {
            PdfCosObject result = null;

            for (int i = 0; i < names.Length; i += 2)
            {
                if (string.CompareOrdinal(((PdfCosString)names[i]).Value, name) == 0)
                {
                    result = names[i + 1];
                    break;
                }
            }

            return result;
        }

        private List<PdfCosDictionary> FindInsertionPath(PdfCosArray kids, string name)
        {
            List<PdfCosDictionary> namesList = new List<PdfCosDictionary>();
            FindInsertionPath(kids, name, namesList);
            return namesList;
        }

        /// <summary>
        /// Takes the first child whose upper limit is at or above the name, or the last child when
        /// the name is above them all. It appends that child to path and recurses into its Kids
        /// until a node without Kids is reached. Example: children limited [A,F] and [G,M] with
        /// name H give H &gt; F and H &lt;= M, so the second child is taken; name Z also takes the
        /// last child.
        /// </summary>
        private void FindInsertionPath(PdfCosArray kids, string name, List<PdfCosDictionary> path)
        {
            PdfCosDictionary node = null;

            for (int i = 0; i < kids.Length; i++)
            {
                node = null;
                PdfCosDictionary child = (PdfCosDictionary)kids[i];
                PdfCosArray limits = (PdfCosArray)child[PdfNames.Limits];
                string mediaBox = ((PdfCosString)limits[0]).Value;
                string cropBox = ((PdfCosString)limits[1]).Value;

                if (string.CompareOrdinal(name, cropBox) <= 0)
                    node = child;
                else if (i == kids.Length - 1)
                    node = child;

                if (node != null)
                {
                    path.Add(node);

                    PdfCosArray childKids = node[PdfNames.Kids] as PdfCosArray;

                    if (childKids == null)
                        break;

                    FindInsertionPath(childKids, name, path);
                    break;
                }
            }
        }

        /// <summary>
        /// Widens each node's Limits so the name lies inside them: a name below the lower limit
        /// replaces it and one above the upper limit replaces it. For example, limits [G,M] with
        /// name Z become [G,Z].
        /// </summary>
        private void UpdateLimits(List<PdfCosDictionary> path, string name)
        {
            for (int i = 0; i < path.Count; i++)
            {
                PdfCosArray limits = (PdfCosArray)path[i][PdfNames.Limits];
                string mediaBox = ((PdfCosString)limits[0]).Value;
                string cropBox = ((PdfCosString)limits[1]).Value;

                if (string.CompareOrdinal(name, mediaBox) < 0)
                {
                    limits[0] = new PdfCosString(name);
                    limits.MayContainReferences = true;

                }
                if (string.CompareOrdinal(name, cropBox) > 0)
                {
                    limits[1] = new PdfCosString(name);
                    limits.MayContainReferences = true;

                }
            }
        }

        private List<PdfCosDictionary> FindLeafPath(PdfCosArray kids, string name)
        {
            List<PdfCosDictionary> namesList = new List<PdfCosDictionary>();
            FindLeafPath(kids, name, namesList);
            return namesList;
        }

        /// <summary>
        /// Follows only a child whose Limits contain the name inclusively, recursing through its
        /// Kids. When no child at a level contains the name, null is appended. Example: with
        /// children [A,F] and [G,M], name F5 is ordinally above F and below G, so null ends the
        /// path.
        /// </summary>
        private void FindLeafPath(PdfCosArray kids, string name, List<PdfCosDictionary> path)
        {
            bool found = false;

            for (int i = 0; i < kids.Length; i++)
            {
                PdfCosDictionary node = (PdfCosDictionary)kids[i];
                PdfCosArray limits = (PdfCosArray)node[PdfNames.Limits];
                string mediaBox = ((PdfCosString)limits[0]).Value;
                string cropBox = ((PdfCosString)limits[1]).Value;

                if (string.CompareOrdinal(name, mediaBox) >= 0)
                {
                    if (string.CompareOrdinal(name, cropBox) <= 0)
                    {
                        path.Add(node);
                        PdfCosArray childKids = node[PdfNames.Kids] as PdfCosArray;

                        if (childKids != null)
                            FindLeafPath(childKids, name, path);

                        found = true;
                        break;
                    }
                }
            }

            if (!found)
                path.Add(null);
        }

        /// <summary>
        /// Copies the pairs of the root and every descendant, depth first with a node's own Names
        /// before its Kids, into a new array set as the root's Names. Pairs whose value is not a
        /// dictionary are dropped, and the Kids entry stays on the root. The root then has Names,
        /// so later calls take the flat path.
        /// </summary>
        internal void Flatten() //flattening the name tree
        {
            PdfCosArray elements = new PdfCosArray();
            CollectNames(elements, root);
            root[PdfNames.Names] = elements;
        }

        private void CollectNames(PdfCosArray target, PdfCosDictionary source)
        {
            PdfCosArray pdfCosArray = source[PdfNames.Names] as PdfCosArray;
            if (pdfCosArray != null)
            {
                // Integer division ignores a trailing element without a partner.
                int num = pdfCosArray.Length / 2;
                for (int i = 0; i < num; i++)
                {
                    PdfCosString pdfCosString = pdfCosArray[2 * i] as PdfCosString;
                    PdfCosDictionary pdfCosDictionary = pdfCosArray[2 * i + 1] as PdfCosDictionary;
                    if (pdfCosString != null && pdfCosDictionary != null)
                    {
                        target.Add(pdfCosString);
                        target.Add(pdfCosDictionary);
                    }
                }
            }
            PdfCosArray pdfCosArray2 = source[PdfNames.Kids] as PdfCosArray;
            if (pdfCosArray2 != null)
            {
                for (int j = 0; j < pdfCosArray2.Length; j++)
                {
                    PdfCosDictionary node = pdfCosArray2[j] as PdfCosDictionary;
                    CollectNames(target, node);
                }
            }
        }

        /// <summary>
        /// Counts only the root's own Names array, as produced by Flatten or by Balance when
        /// everything fits in one leaf.
        /// </summary>
        internal bool HasNames()
        {
            return ((PdfCosArray)root[PdfNames.Names]).Length > 0;
        }

        /// <summary>
        /// Repeated passes swap adjacent pairs whose keys are out of ordinal order, moving each
        /// value with its key, until a pass makes no swap. Example: keys B, A become A, B in the
        /// first pass; the second pass finds nothing to swap and ends the loop.
        /// </summary>
        internal void Sort() //enforcing name order
        {
            PdfCosArray elements = (PdfCosArray)root[PdfNames.Names];
            bool sorted = false;
            while (sorted == false)
            {
                sorted = true;
                for (int i = 2; i < elements.Length; i += 2)
                {
                    if (string.CompareOrdinal(((PdfCosString)elements[i - 2]).Value, ((PdfCosString)elements[i]).Value) > 0)
                    {
                        var temp = elements[i - 2];
                        elements[i - 2] = elements[i];
                        elements[i] = temp;
                        temp = elements[i - 1];
                        elements[i - 1] = elements[i + 1];
                        elements[i + 1] = temp;
                        sorted = false;
                    }
                }
            }
        }


        /// <summary>
        /// Expects a flat, sorted Names array on the root. Pairs are cut into leaves of maxKids
        /// pairs, then nodes are grouped maxKids at a time under new parents, level by level, until
        /// one node remains as the new root. Example: 5 pairs with maxKids 2 give leaves of 2, 2
        /// and 1 pairs, then parents of 2 and 1 leaves, then one root over those two.
        /// </summary>
        internal void Balance(int maxKids) //balancing the tree 
        {
            PdfCosArray names = (PdfCosArray)root[PdfNames.Names];
            int count = names.Length / 2;
            List<PdfCosDictionaryContainer> namesList = new List<PdfCosDictionaryContainer>();
            List<PdfCosDictionaryContainer> nextStack = new List<PdfCosDictionaryContainer>();

            PdfCosArray entries = new PdfCosArray();
            PdfCosDictionaryContainer node = new PdfCosDictionaryContainer(new PdfCosObject[] { PdfNames.Names, entries });

            for (int i = 0; i < count; i++)
            {
                // At each nonzero multiple of maxKids the current leaf is closed; its Limits are
                // its first key and, at Length - 2, its last key.
                if (i != 0 && i % maxKids == 0)
                {
                    node[PdfNames.Limits] = new PdfCosArray(new PdfCosObject[] { entries[0], entries[entries.Length - 2] });

                    namesList.Add(node);
                    node = null;

                    if (i < count)
                    {
                        entries = new PdfCosArray();
                        node = new PdfCosDictionaryContainer(new PdfCosObject[] { PdfNames.Names, entries });
                    }
                }

                entries.Add(names[2 * i]);
                entries.Add(names[2 * i + 1]);
            }

            if (node != null)
            {
                // A lone leaf becomes the root without Limits. With zero pairs that leaf has an
                // empty Names array.
                if (namesList.Count > 0)
                    node[PdfNames.Limits] = new PdfCosArray(new PdfCosObject[] { entries[0], entries[entries.Length - 2] });

                namesList.Add(node);
            }

            // Each pass builds one level of parents; nextStack gathers them and then becomes the
            // list for the next pass.
            while (namesList.Count > 1)
            {
                PdfCosArray kids = new PdfCosArray();
                node = new PdfCosDictionaryContainer(new PdfCosObject[] { PdfNames.Kids, kids });

                for (int i = 0; i < namesList.Count; i++)
                {
                    if (i != 0 && i % maxKids == 0)
                    {

                        // A parent's Limits reuse the string objects from its first child's lower
                        // limit and its last child's upper limit.
                        PdfCosString min = (PdfCosString)((PdfCosArray)((PdfCosDictionary)kids[0])[PdfNames.Limits])[0];
                        PdfCosString max = (PdfCosString)((PdfCosArray)((PdfCosDictionary)kids[kids.Length - 1])[PdfNames.Limits])[1];
                        node[PdfNames.Limits] = new PdfCosArray(new PdfCosObject[] { min, max });

                        nextStack.Add(node);
                        node = null;

                        if (i < namesList.Count)
                        {
                            kids = new PdfCosArray();
                            node = new PdfCosDictionaryContainer(new PdfCosObject[] { PdfNames.Kids, kids });
                        }
                    }

                    kids.Add(namesList[i]);
                }

                if (node != null)
                {
                    PdfCosString min = (PdfCosString)((PdfCosArray)((PdfCosDictionary)kids[0])[PdfNames.Limits])[0];
                    PdfCosString max = (PdfCosString)((PdfCosArray)((PdfCosDictionary)kids[kids.Length - 1])[PdfNames.Limits])[1];
                    node[PdfNames.Limits] = new PdfCosArray(new PdfCosObject[] { min, max });

                    nextStack.Add(node);
                }

                namesList = nextStack;
                nextStack = new List<PdfCosDictionaryContainer>();
            }

            // After Balance the root has Kids unless all pairs fit in one leaf, in which case it
            // has Names.
            root = namesList[0];
        }
    }
}
