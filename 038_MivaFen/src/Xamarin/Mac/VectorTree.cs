/*
 * Maintains a PDF name tree stored in COS dictionaries: keys and values alternate in Names arrays,
 * inner nodes hold Kids arrays, and each node below the root carries a two-entry Limits array with
 * its lowest and highest key. Each lookup, insert and removal first checks whether the root itself
 * has a Names array and works on that flat list; otherwise it walks Kids by comparing the key with
 * each node's Limits. OrderBitmap flattens the tree into the root's Names, DetachStream sorts that
 * list, and ShowMethod regroups it into a new balanced tree, so those two and BuildToolbar expect
 * the root to hold Names. Keys compare with String.CompareOrdinal throughout.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Xamarin.Mac
{
    internal class VectorTree
    {
        /// <summary>
        /// Top node of the tree; ShowMethod replaces it with the newly built top node.
        /// </summary>
        private PdfCosDictionary root;

        internal VectorTree()
        {
            // Builds a root whose Kids holds one leaf with an empty Names array and a Limits pair,
            // so the first AttachForm takes the nested branch, descends into that leaf and widens
            // its limits.
            PdfCosDictionaryContainer dic = new PdfCosDictionaryContainer();
            dic[PdfNames.Names] = new PdfCosArray();
            dic[PdfNames.Limits] = new PdfCosArray(new PdfCosObject[] { new PdfCosString(""), new PdfCosString("") });

            PdfCosArray arr = new PdfCosArray();
            arr.Add(dic);
            root = new PdfCosDictionaryContainer();
            root[PdfNames.Kids] = arr;
        }

        internal VectorTree(PdfCosDictionary root)
        {
            this.root = root;
        }

        /// <summary>
        /// Exposes the root dictionary; AddConnection reads the other tree's root Names through it.
        /// </summary>
        internal PdfCosDictionary CleanContext
        {
            get { return root; }
        }

        internal void AttachForm(string name, PdfCosObject value)
        {
            if (this.root[PdfNames.Names] != null)
            {
                InsertName(this.root[PdfNames.Names] as PdfCosArray, name, value);
            }
            else
            {
                // Nested case: find the leaf to insert into, widen Limits on every node along the
                // way, then insert into the last node, creating its Names array if it has none.
                PdfCosArray kids = this.root[PdfNames.Kids] as PdfCosArray;
                List<PdfCosDictionary> arrList = FindInsertPath(kids, name);
                UpdateLimits(arrList, name);
                PdfCosDictionary lastItem = arrList[arrList.Count - 1];
                PdfCosArray arr = lastItem[PdfNames.Names] as PdfCosArray;
                if (arr == null)
                {
                    arr = new PdfCosArray();
                    lastItem[PdfNames.Names] = arr;
                }
                InsertName(arr, name, value);
            }
        }

        internal void LoadPlugin(string name)
        {
            if (this.root[PdfNames.Names] != null)
            {
                RemoveName(this.root[PdfNames.Names] as PdfCosArray, name);
            }
            else
            {
                PdfCosArray arr = this.root[PdfNames.Kids] as PdfCosArray;
                // FindPath ends the list with null when no node's limits contain the name, so a
                // missing key leaves the tree unchanged.
                var arrList = FindPath(arr, name);
                PdfCosDictionary match = arrList[arrList.Count - 1];
                if (match != null)
                {
                    PdfCosArray names = match[PdfNames.Names] as PdfCosArray;
                    RemoveName(names, name);
                }
            }
        }

        internal PdfCosObject ListTreeNode(string name)
        {
            PdfCosObject value = null;
            if (this.root[PdfNames.Names] != null)
            {
                value = FindValue(this.root[PdfNames.Names] as PdfCosArray, name);
            }
            else
            {
                PdfCosArray arr = this.root[PdfNames.Kids] as PdfCosArray;
                
                // The last path entry is the deepest node whose limits contain the name, or null
                // when the search failed at some level.
                List<PdfCosDictionary> arrList = FindPath(arr, name);
                PdfCosDictionary match = arrList[arrList.Count - 1];
                if (match != null)
                {
                    PdfCosArray names = match[PdfNames.Names] as PdfCosArray;
                    value = FindValue(names, name);
                }
            }

            return value;
        }

        internal void AddConnection(VectorTree other)
        {
            // Only the other tree's root Names is taken, not entries held under its Kids; when
            // both exist the other's pairs are appended after this tree's as they are, with no
            // ordering applied.
            PdfCosArray source = this.root[PdfNames.Names] as PdfCosArray;
            PdfCosArray otherNames = other.CleanContext[PdfNames.Names] as PdfCosArray;
            if (otherNames != null)
            {
                if (source == null)
                {
                    this.root[PdfNames.Names] = otherNames;
                }
                else
                {
                    source.AddRange(otherNames);
                }
            }
        }

        #region ----Private methods----

        /// <summary>
        /// Scans keys in steps of two and stops at the first key ordinally greater than the name,
        /// so the new pair goes before it and after any equal key. Example: keys a, c and name b
        /// stop at index 2, giving a, va, b, vb, c, vc.
        /// </summary>
        private void InsertName(PdfCosArray names, string name, PdfCosObject value)
        {
            int i = 0;
            for (; i < names.Length; i += 2)
            {
                if (String.CompareOrdinal((names[i] as PdfCosString).Value, name) > 0)
                {
                    break;
                }
            }

            names.Insert(i, new PdfCosString(name));
            names.Insert(i + 1, value);
        }

        private void RemoveName(PdfCosArray names, string name)
        {
            for (int i = 0; i < names.Length; i += 2)
            {
                if (String.CompareOrdinal((names[i] as PdfCosString).Value, name) == 0)
                {
                    // The value at i + 1 is removed before the key so that index i still points at
                    // the key; removing the key first would shift the value into i. Only the first
                    // matching pair is removed.
                    names.RemoveAt(i + 1);
                    names.RemoveAt(i);
                    return;
                }
            }
        }

        /// <summary>
        /// Returns the value after the first key equal to the name, or null when no key matches.
        /// </summary>
        private PdfCosObject FindValue(PdfCosArray names, string name)
        {
            PdfCosObject value = null;
            for (int i = 0; i < names.Length; i += 2)
            {
                if (String.CompareOrdinal((names[i] as PdfCosString).Value, name) == 0)
                {
                    value = names[i + 1];
                    break;
                }
            }

            return value;
        }

        private List<PdfCosDictionary> FindInsertPath(PdfCosArray kids, string name)
        {
            List<PdfCosDictionary> arrList = new List<PdfCosDictionary>();
            FindInsertPath(kids, name, arrList);
            return arrList;
        }

        /// <summary>
        /// At each level picks the first kid whose upper limit is not below the name, or the last
        /// kid when the name is past all of them, adds it to the path and descends into its Kids;
        /// the search stops at a node without Kids, which becomes the insertion leaf.
        /// </summary>
        private void FindInsertPath(PdfCosArray kidsArray, string name, List<PdfCosDictionary> path)
		{
			PdfCosDictionary match = null;
			for (int i = 0; i < kidsArray.Length; i++)
			{
				match = null;
				PdfCosDictionary kidDic = kidsArray[i] as PdfCosDictionary;
				PdfCosArray limits = kidDic[PdfNames.Limits] as PdfCosArray;
				string first = (limits[0] as PdfCosString).Value;
				string last = (limits[1] as PdfCosString).Value;
				if (String.CompareOrdinal(name, last) <= 0)
				{
					match = kidDic;
				}
				else if (i == kidsArray.Length - 1)
				{
                    match = kidDic;
                }
                if (match != null)
				{
					path.Add(match);
					PdfCosArray kids = match[PdfNames.Kids] as PdfCosArray;
					if (kids == null)
					{
						break;
					}
					FindInsertPath(kids, name, path);
					return;
				}
			}
        }

        /// <summary>
        /// Widens each node's Limits on the path so they include the new name, setting JoinEditor
        /// on the array whenever an end is replaced.
        /// </summary>
        private void UpdateLimits(List<PdfCosDictionary> path, string name)
        {
            for (int i = 0; i < path.Count; i++)
            {
                PdfCosArray limits = path[i][PdfNames.Limits] as PdfCosArray;
                string first = (limits[0] as PdfCosString).Value;
                string last = (limits[1] as PdfCosString).Value;

                if (String.CompareOrdinal(name, first) < 0)
                {
                    limits[0] = new PdfCosString(name);
                    limits.JoinEditor = true;
                }

                if (String.CompareOrdinal(name, last) > 0)
                {
                    limits[1] = new PdfCosString(name);
                    limits.JoinEditor = true;
                }
            }
        }

        private List<PdfCosDictionary> FindPath(PdfCosArray kids, string name)
        {
            List<PdfCosDictionary> arrList = new List<PdfCosDictionary>();
            FindPath(kids, name, arrList);
            return arrList;
        }

        /// <summary>
        /// Picks the first kid whose Limits range contains the name and descends into its Kids.
        /// Example: kids with limits a..f and g..m; h goes into the second, while fz falls between
        /// them, so null is appended.
        /// </summary>
        private void FindPath(PdfCosArray kidsArray, string name, List<PdfCosDictionary> path)
        {
			bool matchFound = false;
			for (int i = 0; i < kidsArray.Length; i++)
			{
				PdfCosDictionary kidDic = kidsArray[i] as PdfCosDictionary;
				PdfCosArray limits = kidDic[PdfNames.Limits] as PdfCosArray;
				string first = (limits[0] as PdfCosString).Value;
				string last = (limits[1] as PdfCosString).Value;
				if (String.CompareOrdinal(name, first) >= 0 && String.CompareOrdinal(name, last) <= 0)
				{
					path.Add(kidDic);
					PdfCosArray kids = kidDic[PdfNames.Kids] as PdfCosArray;
					if (kids != null)
					{
						FindPath(kids, name, path);
					}
					matchFound = true;
					break;
				}
			}
			if (!matchFound)
			{
				path.Add(null);
			}
		}

        /// <summary>
        /// Gathers all pairs depth first, each node's own Names before those of its kids, into a
        /// new array set as the root's Names; the root's Kids entry stays, but later calls see
        /// Names and take the flat branch.
        /// </summary>
        internal void OrderBitmap()
        {
            PdfCosArray arr = new PdfCosArray();
            CollectNames(arr, root);
            root[PdfNames.Names] = arr;
        }

        private void CollectNames(PdfCosArray target, PdfCosDictionary node)
		{
			PdfCosArray names = node[PdfNames.Names] as PdfCosArray;
			if (names != null)
			{
				int length = names.Length / 2;
				for (int i = 0; i < length; i++)
				{
					PdfCosString key = names[2 * i] as PdfCosString;
					PdfCosDictionary value = names[2 * i + 1] as PdfCosDictionary;
					// Only pairs whose key is a string and whose value is a dictionary are copied;
					// any other pair is dropped.
					if (key != null && value != null)
					{
						target.Add(key);
						target.Add(value);
					}
				}
			}
			PdfCosArray kids = node[PdfNames.Kids] as PdfCosArray;
			if (kids != null)
			{
				for (int i = 0; i < kids.Length; i++)
				{
					PdfCosDictionary kid = kids[i] as PdfCosDictionary;
					CollectNames(target, kid);
				}
			}
        }

        /// <summary>
        /// True when the root's Names array holds no entries; the root must have a Names array.
        /// </summary>
        internal bool BuildToolbar()
        {
            return (this.root[PdfNames.Names] as PdfCosArray).Length == 0;
        }

        /// <summary>
        /// Bubble sort over key and value pairs, repeating passes until one pass makes no swap.
        /// Each swap moves the key at i - 2 and its value at i - 1 together with the pair at i and
        /// i + 1. Example: b, vb, a, va becomes a, va, b, vb.
        /// </summary>
        internal void DetachStream()
        {
            PdfCosArray lst = root[PdfNames.Names] as PdfCosArray;
            bool sorted = false;
            while (!sorted)
            {
                sorted = true;
                for (int i = 2; i < lst.Length; i += 2)
                {
                    if (String.CompareOrdinal((lst[i - 2] as PdfCosString).Value, (lst[i] as PdfCosString).Value) > 0)
                    {
                        PdfCosObject tmp = lst[i - 2];
                        lst[i - 2] = lst[i];
                        lst[i] = tmp;

                        tmp = lst[i - 1];
                        lst[i - 1] = lst[i + 1];
                        lst[i + 1] = tmp;

                        sorted = false;
                    }
                }
            }
        }

        /// <summary>
        /// Splits the root's Names into leaves of maxItems pairs, then groups nodes maxItems at a
        /// time into parents until a single node remains, which becomes the root. maxItems must be
        /// positive, since it is used as a modulus, and Names must hold at least one pair, since
        /// each leaf reads arr[0].
        /// </summary>
        internal void ShowMethod(int maxItems)
        {
            PdfCosArray names = this.root[PdfNames.Names] as PdfCosArray;
            int length = names.Length / 2;
            List<PdfCosDictionaryContainer> cList = new List<PdfCosDictionaryContainer>();
            List<PdfCosDictionaryContainer> newILst = new List<PdfCosDictionaryContainer>();

            PdfCosArray arr = new PdfCosArray();
            PdfCosDictionaryContainer dic = new PdfCosDictionaryContainer(new PdfCosObject[] { PdfNames.Names, arr });

            for (int i = 0; i < length; i++)
            {
                if (i != 0 && (i % maxItems) == 0)
                {
                    // A leaf's limits are the first and last key of its chunk as they lie
                    // (arr[Length - 2] is the last key), so they bound the chunk only when Names
                    // is sorted, as after DetachStream.
                    dic[PdfNames.Limits] = new PdfCosArray(new PdfCosObject[] { arr[0], arr[arr.Length - 2] });
                    cList.Add(dic);

                    arr = new PdfCosArray();
                    dic = new PdfCosDictionaryContainer(new PdfCosObject[] { PdfNames.Names, arr });
                }

                arr.Add(names[2 * i]);
                arr.Add(names[2 * i + 1]);
            }
            dic[PdfNames.Limits] = new PdfCosArray(new PdfCosObject[] { arr[0], arr[arr.Length - 2] });
            cList.Add(dic);

            // Example with five pairs and maxItems 2: leaves hold 2, 2 and 1 pairs; the next pass
            // groups them into parents of 2 and 1 leaves; the pass after that joins those two into
            // one node, which ends the loop.
            while (cList.Count > 1)
            {
                PdfCosArray kids = new PdfCosArray();
                dic = new PdfCosDictionaryContainer(new PdfCosObject[] { PdfNames.Kids, kids });

                for (int i = 0; i < cList.Count; i++)
                {
                    if (i != 0 && (i % maxItems) == 0)
                    {
                        // A parent's limits run from the lower limit of its first kid to the upper
                        // limit of its last.
                        PdfCosString first = (((kids[0] as PdfCosDictionary)[PdfNames.Limits] as PdfCosArray)[0] as PdfCosString);
                        PdfCosString last = (((kids[kids.Length - 1] as PdfCosDictionary)[PdfNames.Limits] as PdfCosArray)[1] as PdfCosString);
                        dic[PdfNames.Limits] = new PdfCosArray(new PdfCosObject[] { first, last });
                        newILst.Add(dic);

                        dic = null;

                        if (i < cList.Count)
                        {
                            kids = new PdfCosArray();
                            dic = new PdfCosDictionaryContainer(new PdfCosObject[] { PdfNames.Kids, kids });
                        }
                    }
                    kids.Add(cList[i]);
                }

                // Closes the last partly filled group of this level, which the modulus check
                // inside the loop does not reach.
                if (dic != null)
                {
                    PdfCosString first = (((kids[0] as PdfCosDictionary)[PdfNames.Limits] as PdfCosArray)[0] as PdfCosString);
                    PdfCosString last = (((kids[kids.Length - 1] as PdfCosDictionary)[PdfNames.Limits] as PdfCosArray)[1] as PdfCosString);
                    dic[PdfNames.Limits] = new PdfCosArray(new PdfCosObject[] { first, last });
                    newILst.Add(dic);
                }

                cList = newILst;
                newILst = new List<PdfCosDictionaryContainer>();
            }
            this.root = cList[0];
        }
        #endregion
    }
}
