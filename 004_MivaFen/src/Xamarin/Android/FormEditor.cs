/*
 * Maintains a PDF number tree that maps integer keys to COS objects, with insert, remove and
 * lookup by key. The root either holds its own Nums array of alternating key/value entries, or has
 * a Kids array that leads through intermediate nodes down to leaves, with each node carrying a
 * two-number Limits array. An insert follows a path chosen by each node's upper limit, widens the
 * Limits of every node on that path and adds the pair to the last node. Removals and lookups
 * follow only nodes whose Limits contain the key.
 */
using System.Collections.Generic;
using MivaFen.Core.Cos;

namespace MivaFen.Xamarin.Android
{
    internal class FormEditor
    {

        /// <summary>
        /// Root dictionary of the tree. Each operation first checks whether the root holds Nums
        /// directly and otherwise descends through its Kids.
        /// </summary>
        private PdfCosDictionary numberTree;
        /// <summary>
        /// Builds an empty tree: a root whose Kids holds one leaf with an empty Nums array and
        /// Limits [0, 0]. Because the limits start at 0, a first insert of key 5 widens them to [0,
        /// 5] rather than [5, 5], and key -3 widens them to [-3, 0].
        /// </summary>
        internal FormEditor()
        {
            PdfCosDictionaryContainer leaf = new PdfCosDictionaryContainer();
            leaf[Core.PdfNames.Nums] = new PdfCosArray();

            PdfCosArray limits = new PdfCosArray();
            limits.Add(new PdfCosNumber(0));
            limits.Add(new PdfCosNumber(0));

            leaf[Core.PdfNames.Limits] = limits;

            PdfCosArray kids = new PdfCosArray();
            kids.Add(leaf);

            numberTree = new PdfCosDictionaryContainer();
            numberTree[Core.PdfNames.Kids] = kids;
        }
        /// <summary>
        /// Wraps an existing tree dictionary, so edits made through this instance change that same
        /// dictionary object.
        /// </summary>
        internal FormEditor(PdfCosDictionary numberTree)
        {
            this.numberTree = numberTree;
        }

        /// <summary>
        /// Returns the root dictionary, including every change made by inserts and removals.
        /// </summary>
        internal PdfCosDictionary ShowDomain
        {
            get
            {
                return numberTree;
            }
        }

        /// <summary>
        /// Adds the key/value pair without checking for an existing key. Inserting a key twice
        /// therefore leaves two entries, and within one Nums array a lookup returns the earlier
        /// one.
        /// </summary>
        internal void JoinImage(int key, PdfCosObject value)
        {
            if (this.numberTree[Core.PdfNames.Nums] != null)
            {
                this.InsertNumber(this.numberTree[Core.PdfNames.Nums] as PdfCosArray, key, value);
            }
            else
            {
                PdfCosArray kids = this.numberTree[Core.PdfNames.Kids] as PdfCosArray;

                // Kids must hold at least one node. Otherwise the path is empty and reading its
                // last element fails.
                List<PdfCosDictionary> queue = FindInsertPath(kids, key);


                // Limits are widened on every node of the path before the insert, so each node's
                // range covers the new key. The last node on the path is the leaf that receives
                // the pair.
                UpdateLimits(queue, key);

                PdfCosDictionary dict = queue[queue.Count - 1];
                PdfCosArray nums = dict[Core.PdfNames.Nums] as PdfCosArray;
                // A leaf that has no Nums array gets a new empty one, stored back into it.
                if (nums == null)
                {
                    nums = new PdfCosArray();
                    dict[Core.PdfNames.Nums] = nums;
                }

                InsertNumber(nums, key, value);
            }
        }


        /// <summary>
        /// Removes the first entry with the key, if there is one. Limits are not narrowed
        /// afterwards, so a node's range may still cover keys it no longer holds.
        /// </summary>
        internal void ReduceOutline(int key)
        {
            if (this.numberTree[Core.PdfNames.Nums] != null)
            {
                RemoveNumber(this.numberTree[Core.PdfNames.Nums] as PdfCosArray, key);
            }
            else
            {
                PdfCosArray kids = this.numberTree[Core.PdfNames.Kids] as PdfCosArray;

                List<PdfCosDictionary> queue = FindLookupPath(kids, key);

                // A null last element means that at some level no node had Limits containing the
                // key, so there is nothing to remove.
                PdfCosDictionary dict = queue[queue.Count - 1];
                if (dict != null)
                {
                    PdfCosArray nums = dict[Core.PdfNames.Nums] as PdfCosArray;
                    RemoveNumber(nums, key);
                }
            }
        }


        /// <summary>
        /// Returns the value for the key, or null when the key is absent or lies outside every
        /// node's Limits at some level.
        /// </summary>
        internal PdfCosObject ConnectServer(int key)
        {
            PdfCosObject content = null;
            if (this.numberTree[Core.PdfNames.Nums] != null)
            {
                content = this.FindNumber(this.numberTree[Core.PdfNames.Nums] as PdfCosArray, key);
            }
            else
            {
                PdfCosArray kids = this.numberTree[Core.PdfNames.Kids] as PdfCosArray;

                List<PdfCosDictionary> queue = FindLookupPath(kids, key);

                PdfCosDictionary dict = queue[queue.Count - 1];
                if (dict != null)
                {
                    PdfCosArray nums = dict[Core.PdfNames.Nums] as PdfCosArray;
                    content = this.FindNumber(nums, key);
                }
            }
            return content;
        }

        /// <summary>
        /// Keeps the array sorted by key by finding the first key greater than the new one and
        /// inserting the pair before it. The scan steps by 2 because keys sit at even indices and
        /// values at odd ones. With [1, a, 5, b] and key 3, the scan stops at index 2 and yields
        /// [1, a, 3, v, 5, b]. With key 7, it runs off the end at index 4 and appends. An equal key
        /// does not stop the scan, so the new pair goes after it.
        /// </summary>
        private void InsertNumber(PdfCosArray nums, int key, PdfCosObject value)
        {
            int i = 0;

            for (i = 0; i < nums.Length; i += 2)
            {
                PdfCosNumber num = nums[i] as PdfCosNumber;

                if (num.Value > key)
                {
                    break;
                }
            }

            nums.Insert(i, new PdfCosNumber(key));

            nums.Insert(i + 1, value);

        }

        /// <summary>
        /// Removes only the first pair whose key matches. An absent key leaves the array unchanged.
        /// </summary>
        private void RemoveNumber(PdfCosArray nums, int key)
        {
            int i = 0;

            for (i = 0; i < nums.Length; i += 2)
            {
                PdfCosNumber num = nums[i] as PdfCosNumber;

                if (num.Value == key)
                {
                    // The value at i + 1 is removed before the key at i, because removing index i
                    // first would shift the value down to i.
                    nums.RemoveAt(i + 1);
                    nums.RemoveAt(i);
                    break;
                }
            }

        }

        /// <summary>
        /// Linear scan over the even indices. It returns the value of the first matching key, or
        /// null when none matches.
        /// </summary>
        private PdfCosObject FindNumber(PdfCosArray nums, int key)
        {
            PdfCosObject content = null;
            for (int i = 0; i < nums.Length; i += 2)
            {
                PdfCosNumber num = nums[i] as PdfCosNumber;

                if (num.Value == key)
                {
                    content = nums[i + 1];
                    break;
                }
            }
            return content;
        }

        /// <summary>
        /// Collects one node per level, from the top down, for inserting the key.
        /// </summary>
        private List<PdfCosDictionary> FindInsertPath(PdfCosArray kids, int key)
        {
            List<PdfCosDictionary> path = new List<PdfCosDictionary>();

            this.FindInsertPath(kids, key, path);

            return path;
        }

        /// <summary>
        /// At each level it picks the first node whose upper limit is at least the key, or the last
        /// node when every upper limit is below it; the lower limit is never compared. With
        /// siblings limited to [0, 10] and [20, 30], key 15 picks the second, key 40 also picks the
        /// second because it is last, and key -5 picks the first. It then descends into the chosen
        /// node's Kids and stops at a node without Kids.
        /// </summary>
        private void FindInsertPath(PdfCosArray nodes, int key, List<PdfCosDictionary> path)
        {
            PdfCosDictionary value = null;
            for (int i = 0; i < nodes.Length; i++)
            {
                value = null;

                PdfCosDictionary obj = nodes[i] as PdfCosDictionary;
                PdfCosArray limits = obj[Core.PdfNames.Limits] as PdfCosArray;
                int low = (int)(limits[0] as PdfCosNumber).Value;
                int high = (int)(limits[1] as PdfCosNumber).Value;
                if (key <= high)
                {
                    value = obj;
                }
                else if (i == nodes.Length - 1)
                {
                    value = obj;
                }

                if (value != null)
                {

                    path.Add(value);

                    PdfCosArray kids = value[Core.PdfNames.Kids] as PdfCosArray;

                    if (kids != null)
                    {
                        this.FindInsertPath(kids, key, path);
                        return;
                    }
                    else
                    {
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Widens each node's Limits in place so that low is at most the key and high is at least
        /// the key. It sets the PublishFunction flag only on Limits arrays it changes; unchanged
        /// arrays keep their flag as it was.
        /// </summary>
        private void UpdateLimits(List<PdfCosDictionary> path, int key)
        {
            for (int i = 0; i < path.Count; i++)
            {
                PdfCosArray limits = path[i][Core.PdfNames.Limits] as PdfCosArray;
                int low = (int)(limits[0] as PdfCosNumber).Value;
                int high = (int)(limits[1] as PdfCosNumber).Value;
                if (key < low)
                {
                    (limits[0] as PdfCosNumber).Value = key;
                    limits.PublishFunction = true;
                }
                if (key > high)
                {
                    (limits[1] as PdfCosNumber).Value = key;
                    limits.PublishFunction = true;
                }

            }
        }

        /// <summary>
        /// Collects the nodes whose Limits contain the key, one per level, ending with null when
        /// some level has no such node.
        /// </summary>
        private List<PdfCosDictionary> FindLookupPath(PdfCosArray kids, int key)
        {
            List<PdfCosDictionary> path = new List<PdfCosDictionary>();

            this.FindLookupPath(kids, key, path);

            return path;
        }

        /// <summary>
        /// Unlike the insert path, a node is chosen only when low &lt;= key &lt;= high. A key that
        /// falls between two siblings' ranges, such as 15 with [0, 10] and [20, 30], finds nothing
        /// and appends null.
        /// </summary>
        private void FindLookupPath(PdfCosArray nodes, int key, List<PdfCosDictionary> path)
        {
            bool found = false;
            for (int i = 0; i < nodes.Length; i++)
            {
                PdfCosDictionary obj = nodes[i] as PdfCosDictionary;
                PdfCosArray limits = obj[Core.PdfNames.Limits] as PdfCosArray;
                int low = (int)(limits[0] as PdfCosNumber).Value;
                int high = (int)(limits[1] as PdfCosNumber).Value;
                if (low <= key && key <= high)
                {
                    path.Add(obj);
                    PdfCosArray kids = obj[Core.PdfNames.Kids] as PdfCosArray;
                    if (kids != null)
                    {
                        this.FindLookupPath(kids, key, path);
                    }
                    found = true;
                    break;
                }
            }

            if (!found)
            {
                path.Add(null);
            }
        }
    }
}
