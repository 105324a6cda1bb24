/*
 * Maps integer keys to COS objects in a PDF number tree made of dictionaries with Nums, Kids and
 * Limits entries. When the root holds Nums directly, inserts, removals and lookups work on that
 * flat array. Otherwise they walk Kids by their Limits ranges. Each Nums array alternates key and
 * value, and InsertPair keeps the keys ascending. Inserts follow FindInsertPath and widen Limits
 * along that path, while removal and lookup follow FindPath.
 */
namespace MivaFen.Wpf
{
    using MivaFen.Core;
    using MivaFen.Core.Cos;
    using System.Collections.Generic;

    internal class FunctionManager
    {
        private PdfCosDictionary root;

        /// <summary>
        /// A new tree has a root with Kids holding one leaf, whose Nums is empty and whose Limits
        /// are [0 0]. The root has no Nums, so every operation goes through the Kids path.
        /// </summary>
        internal FunctionManager()
        {
            PdfCosDictionaryContainer nums = new PdfCosDictionaryContainer();
            nums[PdfNames.Nums] = new PdfCosArray();
            PdfCosArray limits = new PdfCosArray();
            limits.Add(new PdfCosNumber(0));
            limits.Add(new PdfCosNumber(0));
            nums[PdfNames.Limits] = limits;
            PdfCosArray kids = new PdfCosArray();
            kids.Add(nums);
            root = new PdfCosDictionaryContainer();
            root[PdfNames.Kids] = kids;
        }

        internal FunctionManager(PdfCosDictionary root)
        {
            this.root = root;
        }

        internal PdfCosDictionary BatchBuildMethod
        {
            get { return root; }
        }

        /// <summary>
        /// The first key inserted into a new tree shows the flow. Inserting 5 picks the only leaf,
        /// because it is the last kid, and raises its Limits from [0 0] to [0 5], so 0 stays the
        /// minimum. A root with Nums gets the pair directly, and no Limits are updated.
        /// </summary>
        internal void GenerateIcon(int key, PdfCosObject value)
        {
            if (root[PdfNames.Nums] != null)
            {
                InsertPair(root[PdfNames.Nums] as PdfCosArray, key, value);
                return;
            }

            PdfCosArray kids = root[PdfNames.Kids] as PdfCosArray;

            List<PdfCosDictionary> dics = FindInsertPath(kids, key);

            // Limits are widened before the pair is added. Every node on the path ends up covering
            // the new key.
            UpdateLimits(dics, key);

            PdfCosDictionary lastDic = dics[dics.Count - 1];
            PdfCosArray nums = lastDic[PdfNames.Nums] as PdfCosArray;

            if (nums == null)
            {
                nums = new PdfCosArray();
                lastDic[PdfNames.Nums] = nums;
            }

            InsertPair(nums, key, value);
        }

        /// <summary>
        /// Nothing is removed when no node's range covers the key, or when the key is missing from
        /// the leaf. Limits are left unchanged after a removal.
        /// </summary>
        internal void AttachEmulator(int key)
        {
            if (root[PdfNames.Nums] != null)
            {
                RemovePair(root[PdfNames.Nums] as PdfCosArray, key);
                return;
            }

            PdfCosArray kids = root[PdfNames.Kids] as PdfCosArray;

            List<PdfCosDictionary> dics = FindPath(kids, key);

            PdfCosDictionary lastDic = dics[dics.Count - 1];

            if (lastDic != null)
            {
                PdfCosArray nums = lastDic[PdfNames.Nums] as PdfCosArray;
                RemovePair(nums, key);
            }
        }

        /// <summary>
        /// Returns null when the key is absent or no range covers it. With duplicate keys, the
        /// value of the first one is returned.
        /// </summary>
        internal PdfCosObject LoadDisk(int key)
        {
            PdfCosObject obj = null;
            if (root[PdfNames.Nums] != null)
            {
                obj = FindValue(root[PdfNames.Nums] as PdfCosArray, key);
            }
            else
            {
                PdfCosArray kids = root[PdfNames.Kids] as PdfCosArray;

                List<PdfCosDictionary> dics = FindPath(kids, key);

                PdfCosDictionary lastDic = dics[dics.Count - 1];

                if (lastDic != null)
                {
                    PdfCosArray nums = lastDic[PdfNames.Nums] as PdfCosArray;
                    obj = FindValue(nums, key);
                }
            }
            return obj;
        }

        /// <summary>
        /// Scans the key slots at even indices and stops at the first key greater than the new one.
        /// For example, inserting 3 into [1 a 4 b] stops at index 2 and gives [1 a 3 v 4 b]. An
        /// equal key is passed over, so a duplicate lands after the existing pair and both stay.
        /// Every even slot must hold a PdfCosNumber.
        /// </summary>
        private void InsertPair(PdfCosArray nums, int key, PdfCosObject value)
        {
            int index = 0;
            while (index < nums.Length)
            {
                if ((nums[index] as PdfCosNumber).Value > key)
                {
                    break;
                }
                index += 2;
            }

            nums.Insert(index, new PdfCosNumber(key));
            nums.Insert(index + 1, value);
        }

        private void RemovePair(PdfCosArray nums, int key)
        {
            int index = 0;
            while (index < nums.Length)
            {
                if ((nums[index] as PdfCosNumber).Value == key)
                {
                    // The value at index+1 is removed before the key, so index still points at the
                    // key. Only the first matching pair is removed.
                    nums.RemoveAt(index + 1);
                    nums.RemoveAt(index);
                    return;
                }
                index += 2;
            }
        }

        private PdfCosObject FindValue(PdfCosArray nums, int key)
        {
            PdfCosObject another = null;

            int index = 0;
            while (index < nums.Length)
            {
                if ((nums[index] as PdfCosNumber).Value == key)
                {
                    another = nums[index + 1];
                    break;
                }
                index += 2;
            }

            return another;
        }

        private List<PdfCosDictionary> FindInsertPath(PdfCosArray kids, int key)
        {
            List<PdfCosDictionary> dics = new List<PdfCosDictionary>();
            FindInsertPath(kids, key, dics);
            return dics;
        }

        /// <summary>
        /// At each level this picks the first kid whose upper limit is at least the key, or the
        /// last kid when none is. It then descends until it reaches a node without Kids. Lower
        /// limits are not checked, so a key below every range goes into the first kid. A key above
        /// every range goes into the last kid, whose Limits UpdateLimits then raises.
        /// </summary>
        private void FindInsertPath(PdfCosArray kidsArray, int key, List<PdfCosDictionary> path)
        {
            PdfCosDictionary parentDic = null;
            for (int i = 0; i < kidsArray.Length; i++)
            {
                parentDic = null;
                PdfCosDictionary childDic = kidsArray[i] as PdfCosDictionary;

                PdfCosArray limits = childDic[PdfNames.Limits] as PdfCosArray;

                int max = (int)(limits[1] as PdfCosNumber).Value;

                if (key <= max)
                {
                    parentDic = childDic;
                }
                // if last kid and nothing found set parent dic to last kid
                // this will change limit later
                else if (i == kidsArray.Length - 1)
                {
                    parentDic = childDic;
                }

                if (parentDic != null)
                {
                    path.Add(parentDic);
                    PdfCosArray kids = parentDic[PdfNames.Kids] as PdfCosArray;
                    if (kids == null)
                    {
                        break;
                    }
                    FindInsertPath(kids, key, path);
                    break;
                }
            }
        }

        /// <summary>
        /// Each bound is changed in place on its PdfCosNumber, and the array is flagged with
        /// BatchBuildDomain. For example, Limits [2 9] with key 12 become [2 12], and key 1 gives
        /// [1 9].
        /// </summary>
        private void UpdateLimits(List<PdfCosDictionary> dics, int key)
        {
            for (int i = 0; i < dics.Count; i++)
            {
                PdfCosArray limits = dics[i][PdfNames.Limits] as PdfCosArray;
                int min = (int)(limits[0] as PdfCosNumber).Value;
                int max = (int)(limits[1] as PdfCosNumber).Value;

                if (key < min)
                {
                    (limits[0] as PdfCosNumber).Value = key;
                    limits.BatchBuildDomain = true;
                }

                if (key > max)
                {
                    (limits[1] as PdfCosNumber).Value = key;
                    limits.BatchBuildDomain = true;
                }
            }
        }

        private List<PdfCosDictionary> FindPath(PdfCosArray kids, int key)
        {
            List<PdfCosDictionary> path = new List<PdfCosDictionary>();
            FindPath(kids, key, path);
            return path;
        }

        /// <summary>
        /// A kid matches only when min &lt;= key &lt;= max, and the search descends through its
        /// Kids. When no kid at a level matches, null is appended, so callers test the last path
        /// entry for null. An empty kids array gives a path of [null].
        /// </summary>
        private void FindPath(PdfCosArray kidsArray, int key, List<PdfCosDictionary> path)
        {
            bool added = false;
            for (int i = 0; i < kidsArray.Length; i++)
            {
                PdfCosDictionary childDic = kidsArray[i] as PdfCosDictionary;

                PdfCosArray limits = childDic[PdfNames.Limits] as PdfCosArray;

                int min = (int)(limits[0] as PdfCosNumber).Value;
                int max = (int)(limits[1] as PdfCosNumber).Value;

                if (key >= min && key <= max)
                {
                    path.Add(childDic);

                    PdfCosArray kids = childDic[PdfNames.Kids] as PdfCosArray;
                    if (kids != null)
                    {
                        FindPath(kids, key, path);
                    }

                    added = true;
                    break;
                }
            }
            if (!added)
            {
                path.Add(null);
            }
        }
    }
}
