/*
 * Maintains a sorted map from integer keys to COS objects in the layout of a PDF number tree.
 * Key/value pairs sit side by side in flat Nums arrays, either on the root dictionary itself or in
 * leaves reached through Kids arrays whose Limits give each subtree's key range. Each public
 * operation first checks whether the root has its own Nums array and, if so, works on it directly.
 * Otherwise it walks Kids to a leaf. Inserts go through FindInsertPath and UpdateLimits, while
 * removals and lookups go through FindLeafPath.
 */
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Xamarin.iOS
{
    internal class StubSet
    {
        #region member variables

        /// <summary>
        /// Root of the tree. It holds either its own Nums array or a Kids array, and every public
        /// method branches on which of the two is present.
        /// </summary>
        PdfCosDictionary pdfCosDictionary;

        #endregion

        #region constructors

        internal StubSet()
        {
            // Builds a root whose Kids holds one leaf with an empty Nums and Limits of [0, 0].
            // Because UpdateLimits only ever widens a range, later keys stretch it from 0;
            // inserting 5 makes it [0, 5].
            PdfCosDictionary limitsDict = new PdfCosDictionaryContainer();
            limitsDict[PdfNames.Nums] = new PdfCosArray();
            PdfCosArray limitsArray = new PdfCosArray();
            limitsArray.Add(new PdfCosNumber(0));
            limitsArray.Add(new PdfCosNumber(0));
            limitsDict[PdfNames.Limits] = limitsArray;
            PdfCosArray kidsArray = new PdfCosArray();
            kidsArray.Add(limitsDict);
            pdfCosDictionary = new PdfCosDictionaryContainer();
            pdfCosDictionary[PdfNames.Kids] = kidsArray;
        }

        internal StubSet(PdfCosDictionary pdfCosDictionary)
        {
            this.pdfCosDictionary = pdfCosDictionary;
        }

        #endregion

        #region properties

        /// <summary>
        /// Exposes the root dictionary that every edit is applied to, whether it was built here or
        /// passed in.
        /// </summary>
        internal PdfCosDictionary SplitClient
        {
            get
            {
                return pdfCosDictionary;
            }
        }

        #endregion

        #region methods

        /// <summary>
        /// Adds a key/value pair. In a tree, every node on the path first has its Limits widened to
        /// cover the key, and then the pair goes into the last node's Nums array, which is created
        /// if that node has none.
        /// </summary>
        internal void UncheckTemplate(int key, PdfCosObject value)
        {
            if (pdfCosDictionary[PdfNames.Nums] != null)
            {
                InsertEntry(pdfCosDictionary[PdfNames.Nums] as PdfCosArray, key, value);
                return;
            }

            PdfCosArray kidsArray = pdfCosDictionary[PdfNames.Kids] as PdfCosArray;

            List<PdfCosDictionary> list = FindInsertPath(kidsArray, key);

            UpdateLimits(list, key);

            PdfCosDictionary limitsDictionary = list[list.Count - 1];

            PdfCosArray array = limitsDictionary[PdfNames.Nums] as PdfCosArray;

            if (array == null)
            {
                array = new PdfCosArray();
                limitsDictionary[PdfNames.Nums] = array;
            }

            InsertEntry(array, key, value);
        }

        /// <summary>
        /// Removes the pair for the key. A null at the end of the path means no leaf range covers
        /// the key, so nothing is removed.
        /// </summary>
        internal void AttachServer(int key)
        {
            if (pdfCosDictionary[PdfNames.Nums] != null)
            {
                RemoveEntry(pdfCosDictionary[PdfNames.Nums] as PdfCosArray, key);
                return;
            }

            PdfCosArray array = pdfCosDictionary[PdfNames.Kids] as PdfCosArray;

            List<PdfCosDictionary> list = FindLeafPath(array, key);

            PdfCosDictionary value = list[list.Count - 1];
            if (value != null)
            {
                PdfCosArray array2 = value[PdfNames.Nums] as PdfCosArray;
                RemoveEntry(array2, key);
            }
        }

        /// <summary>
        /// Returns the value stored for the key, or null when the key's range or entry is not
        /// found.
        /// </summary>
        internal PdfCosObject EnableToolbar(int key)
        {
            PdfCosObject value = null;
            if (pdfCosDictionary[PdfNames.Nums] != null)
            {
                value = FindEntry(pdfCosDictionary[PdfNames.Nums] as PdfCosArray, key);
            }
            else
            {
                PdfCosArray array = pdfCosDictionary[PdfNames.Kids] as PdfCosArray;

                List<PdfCosDictionary> list = FindLeafPath(array, key);

                PdfCosDictionary dict = list[list.Count - 1];
                if (dict != null)
                {
                    PdfCosArray array2 = dict[PdfNames.Nums] as PdfCosArray;
                    value = FindEntry(array2, key);
                }
            }
            return value;
        }

        /// <summary>
        /// Keeps each Nums array sorted by inserting before the first key greater than the new one.
        /// For [1,a,4,b], inserting 3 stops at i=2 and gives [1,a,3,v,4,b]. An equal key is placed
        /// after the existing one rather than replacing it.
        /// </summary>
        void InsertEntry(PdfCosArray array, int key, PdfCosObject value)
        {
            int i = 0;
            for (i = 0; i < array.Length; i += 2)
            {
                if ((array[i] as PdfCosNumber).Value > key)
                {
                    break;
                }
            }

            array.Insert(i, new PdfCosNumber(key));
            array.Insert(i + 1, value);
        }

        /// <summary>
        /// Only the first matching pair is removed, and an absent key leaves the array unchanged.
        /// </summary>
        void RemoveEntry(PdfCosArray array, int key)
        {
            int i = 0;
            for (i = 0; i < array.Length; i += 2)
            {
                if ((array[i] as PdfCosNumber).Value == key)
                {
                    // The value is removed before the key so that index i still points at the key
                    // afterwards.
                    array.RemoveAt(i + 1);
                    array.RemoveAt(i);
                    break;
                }
            }
        }

        /// <summary>
        /// Steps through even indices only, since odd ones hold values, and returns the value after
        /// the first matching key, or null.
        /// </summary>
        PdfCosObject FindEntry(PdfCosArray array, int key)
        {
            PdfCosObject value = null;
            for (int i = 0; i < array.Length; i += 2)
            {
                if ((array[i] as PdfCosNumber).Value == key)
                {
                    value = array[i + 1];
                    break;
                }
            }

            return value;
        }

        List<PdfCosDictionary> FindInsertPath(PdfCosArray kids, int key)
        {
            List<PdfCosDictionary> list = new List<PdfCosDictionary>();
            FindInsertPath(kids, key, list);
            return list;
        }

        /// <summary>
        /// At each level it takes the first kid whose upper limit is at least the key, or else the
        /// last kid. With kid limits [1,10] and [11,20], key 25 falls through to the last kid. It
        /// then descends until it reaches a node without Kids.
        /// </summary>
        void FindInsertPath(PdfCosArray kids, int key, List<PdfCosDictionary> list)
        {
            PdfCosDictionary dictionary = null;
            for (int i = 0; i < kids.Length; i++)
            {
                dictionary = null;
                PdfCosDictionary kid = kids[i] as PdfCosDictionary;
                PdfCosArray limits = kid[PdfNames.Limits] as PdfCosArray;

                double first = (limits[0] as PdfCosNumber).Value;
                int second = (int)(limits[1] as PdfCosNumber).Value;

                if (key <= second)
                {
                    dictionary = kid;
                }
                else if (i == kids.Length - 1)
                {
                    dictionary = kid;
                }

                if (dictionary != null)
                {
                    // Stops if this exact dictionary is already on the path, so a node reachable
                    // from itself cannot cause endless recursion.
                    if (ContainsNode(list, dictionary))
                    {
                        break;
                    }

                    list.Add(dictionary);
                    PdfCosArray kidsArray = dictionary[PdfNames.Kids] as PdfCosArray;
                    if (kidsArray == null)
                    {
                        break;
                    }

                    FindInsertPath(kidsArray, key, list);
                    break;
                }
            }
        }

        /// <summary>
        /// Widens the Limits of every node on the path so that each range includes the key. For
        /// [3,8], key 1 gives [1,8] and key 12 gives [3,12], and in either case ConnectAssistant is
        /// set on the changed array.
        /// </summary>
        void UpdateLimits(List<PdfCosDictionary> list, int key)
        {
            for (int i = 0; i < list.Count; i++)
            {
                PdfCosArray limits = list[i][PdfNames.Limits] as PdfCosArray;

                int first = (int)(limits[0] as PdfCosNumber).Value;
                int second = (int)(limits[1] as PdfCosNumber).Value;

                if (key < first)
                {
                    (limits[0] as PdfCosNumber).Value = key;
                    limits.ConnectAssistant = true;
                }

                if (key > second)
                {
                    (limits[1] as PdfCosNumber).Value = key;
                    limits.ConnectAssistant = true;
                }
            }
        }

        List<PdfCosDictionary> FindLeafPath(PdfCosArray kids, int key)
        {
            List<PdfCosDictionary> list = new List<PdfCosDictionary>();
            FindLeafPath(kids, key, list);
            return list;
        }

        /// <summary>
        /// Follows the kid whose inclusive range contains the key. When no kid at a level matches,
        /// it appends null, so callers can test only the last element of the list to learn whether
        /// a leaf was found.
        /// </summary>
        void FindLeafPath(PdfCosArray kids, int key, List<PdfCosDictionary> list)
        {
            bool find = false;
            for (int i = 0; i < kids.Length; i++)
            {
                PdfCosDictionary kid = kids[i] as PdfCosDictionary;
                PdfCosArray limits = kid[PdfNames.Limits] as PdfCosArray;
                int first = (int)(limits[0] as PdfCosNumber).Value;
                int second = (int)(limits[1] as PdfCosNumber).Value;

                if (key >= first && key <= second)
                {
                    if (ContainsNode(list, kid))
                    {
                        break;
                    }

                    list.Add(kid);
                    PdfCosArray kidsArray = kid[PdfNames.Kids] as PdfCosArray;
                    if (kidsArray != null)
                    {
                        FindLeafPath(kidsArray, key, list);
                    }

                    find = true;
                    break;
                }
            }

            if (!find)
            {
                list.Add(null);
            }
        }

        /// <summary>
        /// Compares by reference rather than by value, so the path check detects the very same
        /// dictionary object.
        /// </summary>
        static bool ContainsNode(List<PdfCosDictionary> list, PdfCosDictionary node)
        {
            foreach (PdfCosDictionary item in list)
            {
                if (ReferenceEquals(item, node))
                {
                    return true;
                }
            }

            return false;
        }

        #endregion
    }
}
