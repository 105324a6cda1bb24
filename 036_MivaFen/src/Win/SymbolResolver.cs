/*
 * Maps string keys to COS objects in a PDF-style name tree. The root dictionary holds either a
 * flat Names array of alternating key/value entries, or a Kids array of nodes that each carry a
 * Limits pair (lowest and highest key) and in turn hold Kids or Names. Insert, Get and ReduceStack
 * use the root's Names directly when it is present; otherwise they walk down the tree by Limits to
 * a leaf. Clear flattens every leaf into the root's Names, Sort orders those pairs, and Optimize
 * rebuilds a tree from them, relying on both having run first. All key comparisons are ordinal.
 */
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Win
{
    internal class SymbolResolver
    {
        /// <summary>
        /// Root of the tree; Optimize replaces it with a newly built root, so anything holding the
        /// old dictionary from Names no longer sees later changes.
        /// </summary>
        private PdfCosDictionary m_names;

        /// <summary>
        /// Starts as a one-level tree: the root has only Kids, holding a single leaf with an empty
        /// Names array and a Limits pair, so the first Insert takes the tree path.
        /// </summary>
        internal SymbolResolver()
        {
            var names = new PdfCosDictionaryContainer();
            names[PdfNames.Names] = new PdfCosArray();
            names[PdfNames.Limits] = new PdfCosArray(new PdfCosObject[] { new PdfCosString(""), new PdfCosString("") });
            var kids = new PdfCosArray();
            kids.Add(names);
            m_names = new PdfCosDictionaryContainer();
            m_names[PdfNames.Kids] = kids;
        }

        internal SymbolResolver(PdfCosDictionary names)
        {
            this.m_names = names;
        }

        internal PdfCosDictionary Names
        {
            get { return m_names; }
        }

        /// <summary>
        /// A root with its own Names is treated as flat. Otherwise the path is chosen first, its
        /// Limits are widened to cover the key, and the pair goes into the last node on the path,
        /// which gets a Names array if it has none.
        /// </summary>
        internal void Insert(string keyword, PdfCosObject cosObject)
        {
            if (m_names[PdfNames.Names] != null)
            {
                Insert(m_names[PdfNames.Names] as PdfCosArray, keyword, cosObject);
            }
            else
            {
                PdfCosArray kids = m_names[PdfNames.Kids] as PdfCosArray;
                List<PdfCosDictionary> vector = FindTree(kids, keyword);
                Reduce(vector, keyword);
                PdfCosDictionary path = vector[vector.Count - 1];
                PdfCosArray names = path[PdfNames.Names] as PdfCosArray;
                if (names == null)
                {
                    names = new PdfCosArray();
                    path[PdfNames.Names] = names;
                }

                Insert(names, keyword, cosObject);
            }
        }

        /// <summary>
        /// Deletes the first pair whose key matches. Limits on the path are not narrowed
        /// afterwards. If GetTree finds no node whose Limits cover the key, the null marker at the
        /// end of the path skips the removal.
        /// </summary>
        internal void ReduceStack(string keyword)
        {
            if (m_names[PdfNames.Names] != null)
            {
                Remove(m_names[PdfNames.Names] as PdfCosArray, keyword);
            }
            else
            {
                PdfCosArray kids = m_names[PdfNames.Kids] as PdfCosArray;
                List<PdfCosDictionary> vector = GetTree(kids, keyword);
                PdfCosDictionary path = vector[vector.Count - 1];
                if (path != null)
                {
                    PdfCosArray names = path[PdfNames.Names] as PdfCosArray;
                    Remove(names, keyword);
                }
            }
        }

        /// <summary>
        /// Returns the value of the first matching key, or null when the key is absent or no Limits
        /// range along the path contains it.
        /// </summary>
        internal PdfCosObject Get(string keyword)
        {
            PdfCosObject result = null;

            if (m_names[PdfNames.Names] != null)
            {
                result = Get(m_names[PdfNames.Names] as PdfCosArray, keyword);
            }
            else
            {
                PdfCosArray kids = m_names[PdfNames.Kids] as PdfCosArray;
                List<PdfCosDictionary> vector = GetTree(kids, keyword);
                PdfCosDictionary path = vector[vector.Count - 1];
                if (path != null)
                {
                    PdfCosArray names = path[PdfNames.Names] as PdfCosArray;
                    result = Get(names, keyword);
                }
            }

            return result;
        }

        /// <summary>
        /// Merges only the other resolver's root Names; a tree held under its Kids is ignored. When
        /// this root has no Names array, it takes the other's array. Otherwise the entries are
        /// appended unsorted, so Sort is needed to restore key order.
        /// </summary>
        internal void Link(SymbolResolver names)
        {
            PdfCosArray myNames = m_names[PdfNames.Names] as PdfCosArray;
            PdfCosArray additionalNames = names.Names[PdfNames.Names] as PdfCosArray;

            if (additionalNames != null)
            {
                if (myNames == null)
                {
                    m_names[PdfNames.Names] = additionalNames;
                }
                else
                {
                    myNames.AddRange(additionalNames);
                }
            }
        }

        /// <summary>
        /// Scans the keys at even indexes and stops at the first one greater than the new key, so
        /// the pair lands in ordinal order; a duplicate goes after existing equal keys. Example:
        /// keys a, c and new key b stop at index 2, giving a, va, b, vb, c, vc.
        /// </summary>
        private void Insert(PdfCosArray names, string keyword, PdfCosObject cosObject)
        {
            int index = 0;

            for (index = 0; index < names.Length; index += 2)
            {
                if (string.CompareOrdinal((names[index] as PdfCosString).Value, keyword) > 0)
                {
                    break;
                }
            }

            names.Insert(index, new PdfCosString(keyword));
            names.Insert(index + 1, cosObject);
        }

        /// <summary>
        /// Removes the value before the key, because removing index i first would shift the value
        /// down to i and make i + 1 point at the next key.
        /// </summary>
        private void Remove(PdfCosArray names, string keyword)
        {
            int i = 0;
            for (i = 0; i < names.Length; i += 2)
            {
                if (string.CompareOrdinal((names[i] as PdfCosString).Value, keyword) == 0)
                {
                    names.RemoveAt(i + 1);
                    names.RemoveAt(i);
                    break;
                }
            }
        }

        /// <summary>
        /// Linear scan of the even (key) positions; the value sits at the following odd index.
        /// </summary>
        private PdfCosObject Get(PdfCosArray names, string keyword)
        {
            PdfCosObject result = null;

            for (int i = 0; i < names.Length; i += 2)
            {
                if (string.CompareOrdinal((names[i] as PdfCosString).Value, keyword) == 0)
                {
                    result = names[i + 1];
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// Collects the nodes from the top level down to a leaf for inserting the key.
        /// </summary>
        private List<PdfCosDictionary> FindTree(PdfCosArray kids, string keyword)
        {
            List<PdfCosDictionary> vector = new List<PdfCosDictionary>();
            FindTree(kids, keyword, vector);
            return vector;
        }

        /// <summary>
        /// At each level it picks the first kid whose right limit is not below the key, or the last
        /// kid when the key is above every range. It then descends into that kid's Kids. The return
        /// after the recursive call stops this level's loop so only one node per level is added; a
        /// node without Kids is a leaf and ends the walk.
        /// </summary>
        private void FindTree(PdfCosArray kids, string keyword, List<PdfCosDictionary> vector)
        {
            PdfCosDictionary item = null;
            for (int i = 0; i < kids.Length; i++)
            {
                item = null;
                PdfCosDictionary container = kids[i] as PdfCosDictionary;
                PdfCosArray limits = container[PdfNames.Limits] as PdfCosArray;
                string leftLimit = (limits[0] as PdfCosString).Value;
                string rightLimit = (limits[1] as PdfCosString).Value;

                if (string.CompareOrdinal(keyword, rightLimit) <= 0)
                {
                    // find path to keyword
                    item = container;
                }
                else if (i == kids.Length - 1)
                {
                    // path not found, put to last
                    item = container;
                }

                if (item != null)
                {
                    vector.Add(item);

                    PdfCosArray nextKids = item[PdfNames.Kids] as PdfCosArray;
                    if (nextKids == null) // names
                    {
                        break;
                    }

                    FindTree(nextKids, keyword, vector);
                    return;     //recursive call happens - should be last
                }
            }
        }

        /// <summary>
        /// Widens every node on the path so its Limits still span all keys once the new key is
        /// inserted. Example: limits (c, f) with key a become (a, f); key k makes them (c, k).
        /// Modified is set only when a bound changes.
        /// </summary>
        private void Reduce(List<PdfCosDictionary> vector, string keyword)
        {
            for (int i = 0; i < vector.Count; i++)
            {
                PdfCosArray limits = vector[i][PdfNames.Limits] as PdfCosArray;
                string leftLimit = (limits[0] as PdfCosString).Value;
                string rightLimit = (limits[1] as PdfCosString).Value;

                if (string.CompareOrdinal(keyword, leftLimit) < 0)
                {
                    limits[0] = new PdfCosString(keyword);
                    limits.Modified = true;
                }

                if (string.CompareOrdinal(keyword, rightLimit) > 0)
                {
                    limits[1] = new PdfCosString(keyword);
                    limits.Modified = true;
                }
            }
        }

        /// <summary>
        /// Unlike FindTree, this accepts a node only if the key lies within its Limits, so the last
        /// entry is null whenever the key cannot be in the tree.
        /// </summary>
        private List<PdfCosDictionary> GetTree(PdfCosArray kids, string keyword)
        {
            List<PdfCosDictionary> vector = new List<PdfCosDictionary>();
            GetTree(kids, keyword, vector);
            return vector;
        }

        /// <summary>
        /// Descends through the first kid whose Limits contain the key and appends null at any
        /// level where none does. Callers therefore inspect only the last element to tell a leaf
        /// from a miss.
        /// </summary>
        private void GetTree(PdfCosArray kids, string keyword, List<PdfCosDictionary> vector)
        {
            bool isFound = false;
            for (int i = 0; i < kids.Length; i++)
            {
                PdfCosDictionary container = kids[i] as PdfCosDictionary;
                PdfCosArray limits = container[PdfNames.Limits] as PdfCosArray;
                string leftLimit = (limits[0] as PdfCosString).Value;
                string rightLimit = (limits[1] as PdfCosString).Value;

                if (string.CompareOrdinal(keyword, leftLimit) >= 0)
                {
                    if (string.CompareOrdinal(keyword, rightLimit) <= 0)
                    {
                        vector.Add(container);

                        PdfCosArray nextKids = container[PdfNames.Kids] as PdfCosArray;
                        if (nextKids != null)
                        {
                            GetTree(nextKids, keyword, vector);
                        }
                        isFound = true;
                        break;
                    }
                }
            }

            if (!isFound)
            {
                vector.Add(null);
            }
        }

        /// <summary>
        /// Gathers every well-formed pair from the root and all descendants in depth-first order
        /// into one array stored as the root's Names. The Kids entry stays, but the root now has
        /// Names, so later calls take the flat path.
        /// </summary>
        internal void Clear()
        {
            PdfCosArray kids = new PdfCosArray();
            FindNames(kids, m_names);
            m_names[PdfNames.Names] = kids;
        }

        /// <summary>
        /// Reads pairs by count (length / 2), so an odd trailing element is ignored. Pairs whose
        /// key is not a string or whose value is not a dictionary are skipped.
        /// </summary>
        private void FindNames(PdfCosArray kids, PdfCosDictionary item)
        {
            //prepare content
            PdfCosArray children = item[PdfNames.Names] as PdfCosArray;
            if (children != null)
            {
                int length = children.Length / 2;
                for (int i = 0; i < length; i++)
                {
                    PdfCosString keyword = children[2 * i] as PdfCosString;
                    PdfCosDictionary value = children[2 * i + 1] as PdfCosDictionary;
                    if (keyword != null && value != null)
                    {
                        kids.Add(keyword);
                        kids.Add(value);
                    }
                }
            }

            //recursive call
            children = item[PdfNames.Kids] as PdfCosArray;
            if (children != null)
            {
                for (int k = 0; k < children.Length; k++)
                {
                    PdfCosDictionary container = children[k] as PdfCosDictionary;
                    FindNames(kids, container);
                }
            }
        }

        /// <summary>
        /// Reads the root's Names, which exist after Clear or on a flat tree.
        /// </summary>
        internal bool IsEmpty()
        {
            PdfCosArray names = m_names[PdfNames.Names] as PdfCosArray;
            return names.Length == 0;
        }

        /// <summary>
        /// Bubble sort over pairs: the key swap at i - 2 and i is mirrored on the values at i - 1
        /// and i + 1, so each value stays with its key. Passes repeat until one makes no swap.
        /// Example: b, vb, a, va becomes a, va, b, vb after one pass, and a second pass confirms
        /// the order.
        /// </summary>
        internal void Sort()
        {
            PdfCosArray names = m_names[PdfNames.Names] as PdfCosArray;
            bool sortCompleted = false;
            while (!sortCompleted)
            {
                sortCompleted = true;
                for (int i = 2; i < names.Length; i += 2)
                {
                    if (string.CompareOrdinal((names[i - 2] as PdfCosString).Value, (names[i] as PdfCosString).Value) > 0)
                    {
                        var t = names[i - 2];
                        names[i - 2] = names[i];
                        names[i] = t;

                        t = names[i - 1];
                        names[i - 1] = names[i + 1];
                        names[i + 1] = t;

                        sortCompleted = false;
                    }
                }
            }
        }

        /// <summary>
        /// Splits the root's Names into leaves of at most limit pairs and then groups nodes limit
        /// at a time under Kids parents, level by level, until one node is left to become the root.
        /// limit must be at least 2 for each level to be smaller than the one below. Example: 5
        /// pairs with limit 2 give 3 leaves, then 2 parents, then 1 root.
        /// </summary>
        internal void Optimize(int limit)
        {
            PdfCosArray names = m_names[PdfNames.Names] as PdfCosArray;
            int length = names.Length / 2;
            List<PdfCosDictionaryContainer> vector = new List<PdfCosDictionaryContainer>();
            List<PdfCosDictionaryContainer> kidV = new List<PdfCosDictionaryContainer>();

            //group creation
            PdfCosArray nms = new PdfCosArray();
            PdfCosDictionaryContainer item = new PdfCosDictionaryContainer(new PdfCosObject[] {PdfNames.Names, nms } );

            for (int i = 0; i < length; i++)
            {
                if (i != 0 && i % limit == 0)
                {
                    // A leaf's Limits are its first key and its last key (second-last element).
                    // They bound the leaf only because Sort has already ordered the pairs.
                    item[PdfNames.Limits] = new PdfCosArray(new PdfCosObject[] { nms[0], nms[nms.Length - 2] });
                    vector.Add(item);
                    nms = new PdfCosArray();
                    item = new PdfCosDictionaryContainer(new PdfCosObject[] { PdfNames.Names, nms });
                }

                nms.Add(names[2 * i]);
                nms.Add(names[2 * i + 1]);
            }
            // Closes the final, possibly shorter, leaf after the loop.
            item[PdfNames.Limits] = new PdfCosArray(new PdfCosObject[] { nms[0], nms[nms.Length - 2] });
            vector.Add(item);

            while (vector.Count > 1)
            {
                PdfCosArray kids = new PdfCosArray();
                item = new PdfCosDictionaryContainer(new PdfCosObject[] { PdfNames.Kids, kids });

                for (int i = 0; i < vector.Count; i++)
                {
                    if (i != 0 && i % limit == 0)
                    {
                        // A parent's Limits run from its first child's low limit to its last
                        // child's high limit.
                        PdfCosString left = ((kids[0] as PdfCosDictionary)[PdfNames.Limits] as PdfCosArray)[0] as PdfCosString;
                        PdfCosString right = ((kids[kids.Length - 1] as PdfCosDictionary)[PdfNames.Limits] as PdfCosArray)[1] as PdfCosString;
                        item[PdfNames.Limits] = new PdfCosArray(new PdfCosObject[] { left, right });
                        kidV.Add(item);
                        item = null;

                        if (i < vector.Count)
                        {
                            kids = new PdfCosArray();
                            item = new PdfCosDictionaryContainer(new PdfCosObject[] { PdfNames.Kids, kids });
                        }
                    }

                    kids.Add(vector[i]);
                }


                // Closes the last group of this level, which may hold fewer than limit nodes.
                if (item != null)
                {
                    PdfCosString left = ((kids[0] as PdfCosDictionary)[PdfNames.Limits] as PdfCosArray)[0] as PdfCosString;
                    PdfCosString right = ((kids[kids.Length - 1] as PdfCosDictionary)[PdfNames.Limits] as PdfCosArray)[1] as PdfCosString;
                    item[PdfNames.Limits] = new PdfCosArray(new PdfCosObject[] { left, right });
                    kidV.Add(item);
                }

                vector = kidV;
                kidV = new List<PdfCosDictionaryContainer>();
            }
            m_names = vector[0];

            // When every pair fits in one leaf, the new root holds Names directly and drops its
            // Limits, so later lookups take the flat path.
            if (m_names[PdfNames.Kids] == null)
            {
                m_names[PdfNames.Limits] = null;
            }
        }
    }
}
