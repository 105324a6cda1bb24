/*
 * Stores integer keys mapped to COS objects in a PDF number tree and supports inserting, looking
 * up and removing entries. The root is either a leaf holding a flat Nums array of alternating
 * key/value items, or a node whose Kids are walked according to each child's two-element Limits
 * range. Insertion picks a path of nodes by key, widens the Limits of every node on that path,
 * then places the pair in sorted position inside the last node's Nums. Lookup and removal follow
 * only children whose Limits contain the key, and stop with a null path end when none does. All
 * changes are made in place on the dictionaries reachable from the root.
 */
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Mono
{
    internal class GroupInfo
    {
        PdfCosDictionary root = null;

        /// <summary>
        /// Builds a root with one leaf child whose Nums is empty and whose Limits are [0, 0].
        /// UpdateLimits only ever widens a range, so this leaf's lower bound stays 0 unless a
        /// negative key is inserted.
        /// </summary>
        internal GroupInfo()
        {
            PdfCosDictionary c = new PdfCosDictionaryContainer();

            c[PdfNames.Nums] = new PdfCosArray();

            PdfCosArray limits = new PdfCosArray();
            limits.Add(new PdfCosNumber(0));
            limits.Add(new PdfCosNumber(0));

            c[PdfNames.Limits] = limits;

            PdfCosArray kids = new PdfCosArray();
            kids.Add(c);

            root = new PdfCosDictionaryContainer();
            root[PdfNames.Kids] = kids;
        }

        /// <summary>
        /// The given dictionary becomes the root itself, so every later insert or removal edits it
        /// directly.
        /// </summary>
        internal GroupInfo(PdfCosDictionary wrapper)
        {
            this.root = wrapper;
        }

        internal PdfCosDictionary ProcessBookmark
        {
            get { return this.root; }
        }

        /// <summary>
        /// Inserts the pair in key order. A root that has Nums is treated as a single leaf;
        /// otherwise the tree is descended by key.
        /// </summary>
        internal void SplitImage(int key, PdfCosObject value)
        {
            if (this.root[PdfNames.Nums] != null)
            {
                InsertEntry(this.root[PdfNames.Nums] as PdfCosArray, key, value);
            }
            else
            {
                PdfCosArray kids = this.root[PdfNames.Kids] as PdfCosArray;

                List<PdfCosDictionary> path = FindInsertPath(kids, key);

                // Limits are widened on every node of the path, the leaf included, before the
                // entry is added, so that later lookups descend into this branch.
                UpdateLimits(path, key);

                PdfCosDictionary c = path[path.Count - 1];

                PdfCosArray nums = c[PdfNames.Nums] as PdfCosArray;

                // A node reached without a Nums array gets a new empty one, so the insert still
                // has a place to go.
                if (nums == null)
                {
                    nums = new PdfCosArray();
                    c[PdfNames.Nums] = nums;
                }

                InsertEntry(nums, key, value);
            }
        }

        /// <summary>
        /// Removes the first pair whose key matches. A key outside every range is silently ignored.
        /// </summary>
        internal void PublishTeltanex(int key)
        {
            if (this.root[PdfNames.Nums] != null)
            {
                RemoveEntry(this.root[PdfNames.Nums] as PdfCosArray, key);
            }
            else
            {
                PdfCosArray kids = this.root[PdfNames.Kids] as PdfCosArray;

                List<PdfCosDictionary> path = FindLookupPath(kids, key);

                // A null last element means that at some level no child's Limits contained the
                // key.
                PdfCosDictionary d = path[path.Count - 1];

                if (d != null)
                {
                    PdfCosArray nums = d[PdfNames.Nums] as PdfCosArray;

                    RemoveEntry(nums, key);
                }
            }
        }

        /// <summary>
        /// Returns the value stored under the key, or null when the key is absent or no range
        /// covers it.
        /// </summary>
        internal PdfCosObject DisposeSelection(int key)
        {
            PdfCosObject ret = null;

            if (this.root[PdfNames.Nums] != null)
            {
                ret = FindEntry(this.root[PdfNames.Nums] as PdfCosArray, key);
            }
            else
            {
                PdfCosArray kids = this.root[PdfNames.Kids] as PdfCosArray;

                List<PdfCosDictionary> path = FindLookupPath(kids, key);

                PdfCosDictionary d = path[path.Count - 1];

                if (d != null)
                {
                    PdfCosArray nums = d[PdfNames.Nums] as PdfCosArray;

                    ret = FindEntry(nums, key);
                }
            }

            return ret;
        }

        /// <summary>
        /// Scans the key slots (even indices) for the first key greater than the new one and
        /// inserts before it. For example, with [1, a, 5, b] and key 3, the scan stops at i = 2,
        /// giving [1, a, 3, v, 5, b]. An equal key does not stop the scan, so a duplicate goes
        /// after the existing one.
        /// </summary>
        private void InsertEntry(PdfCosArray nums, int key, PdfCosObject value)
        {
            int i = 0;
            i = 0;
            while (i < nums.Length)
            {
                if ((nums[i] as PdfCosNumber).Value > key)
                {
                    break;
                }
                i += 2;
            }

            nums.Insert(i, new PdfCosNumber(key));
            nums.Insert(i + 1, value);
        }

        private void RemoveEntry(PdfCosArray nums, int key)
        {
            int i = 0;
            i = 0;
            while (i < nums.Length)
            {
                if ((nums[i] as PdfCosNumber).Value == key)
                {
                    // The value at i + 1 is removed first so that the key still sits at index i.
                    // Removing the key first would shift the value down to i, and the second
                    // removal would then take the next pair's key.
                    nums.RemoveAt(i + 1);
                    nums.RemoveAt(i);
                    break;
                }

                i += 2;
            }
        }

        /// <summary>
        /// Compares only the even (key) slots and returns the object that follows the first match.
        /// </summary>
        private PdfCosObject FindEntry(PdfCosArray nums, int key)
        {
            PdfCosObject result = null;
            int i = 0;
            while (i < nums.Length)
            {
                if ((nums[i] as PdfCosNumber).Value == key)
                {
                    result = nums[i + 1];
                    break;
                }

                i += 2;
            }

            return result;
        }

        private List<PdfCosDictionary> FindInsertPath(PdfCosArray kids, int key)
        {
            List<PdfCosDictionary> ret = new List<PdfCosDictionary>();

            FindInsertPath(kids, key, ret);

            return ret;
        }

        /// <summary>
        /// Chooses the first child whose upper limit is at or above the key, or the last child when
        /// none is, then descends into its Kids. The lower limit plays no part in the choice. With
        /// children [0, 10] and [20, 30], key 15 picks the second child, and key 40 also picks the
        /// second child as the fallback.
        /// </summary>
        private void FindInsertPath(PdfCosArray kids, int key, List<PdfCosDictionary> path)
        {
            PdfCosDictionary them = null;

            int i = 0;
            while (i < kids.Length)
            {
                them = null;

                PdfCosDictionary kid = kids[i] as PdfCosDictionary;

                PdfCosArray limits = kid[PdfNames.Limits] as PdfCosArray;

                double min = (limits[0] as PdfCosNumber).Value;
                int max = (int)(limits[1] as PdfCosNumber).Value;

                if (key <= max)
                {
                    them = kid;
                }
                else if (i == (kids.Length - 1))
                {
                    them = kid;
                }

                if (them != null)
                {
                    path.Add(them);

                    PdfCosArray e = them[PdfNames.Kids] as PdfCosArray;

                    if (e != null)
                    {
                        FindInsertPath(e, key, path);
                    }

                    break;
                }

                i++;
            }
        }

        /// <summary>
        /// Extends each node's [min, max] range to include the key. Nodes whose range already
        /// covers the key are left unchanged.
        /// </summary>
        private void UpdateLimits(List<PdfCosDictionary> path, int key)
        {
            for (int i = 0; i < path.Count; i++)
            {
                PdfCosArray limits = path[i][PdfNames.Limits] as PdfCosArray;

                int min = (int)(limits[0] as PdfCosNumber).Value;
                int max = (int)(limits[1] as PdfCosNumber).Value;

                if (key < min)
                {
                    (limits[0] as PdfCosNumber).Value = key;
                    // SplitQueue is set on the Limits array only when one of its bounds actually
                    // changes.
                    limits.SplitQueue = true;
                }

                if (key > max)
                {
                    (limits[1] as PdfCosNumber).Value = key;
                    limits.SplitQueue = true;
                }
            }
        }

        private List<PdfCosDictionary> FindLookupPath(PdfCosArray kids, int key)
        {
            List<PdfCosDictionary> ret = new List<PdfCosDictionary>();

            FindLookupPath(kids, key, ret);

            return ret;
        }

        /// <summary>
        /// Descends into the first child whose Limits satisfy min &lt;= key &lt;= max at each
        /// level, and records each chosen child in order.
        /// </summary>
        private void FindLookupPath(PdfCosArray kids, int key, List<PdfCosDictionary> path)
        {
            bool found = false;

            int i = 0;
            while (i < kids.Length)
            {
                PdfCosDictionary kid = kids[i] as PdfCosDictionary;

                PdfCosArray limits = kid[PdfNames.Limits] as PdfCosArray;

                int min = (int)(limits[0] as PdfCosNumber).Value;
                int max = (int)(limits[1] as PdfCosNumber).Value;

                if (key >= min)
                {
                    if (key <= max)
                    {
                        path.Add(kid);

                        PdfCosArray childKids = kid[PdfNames.Kids] as PdfCosArray;
                        if (childKids != null)
                        {
                            FindLookupPath(childKids, key, path);
                        }

                        found = true;
                        break;
                    }
                }

                i++;
            }

            if (!found)
            {
                // The null entry marks a miss at this level, so callers can test only the last
                // element of the path.
                path.Add(null);
            }
        }
    }
}
