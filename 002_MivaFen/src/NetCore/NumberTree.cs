/*
 * Stores integer keys mapped to PDF objects in a PDF number tree. The root either holds one flat
 * Nums array of key and value pairs, or a Kids hierarchy whose nodes carry Limits with the lowest
 * and highest key below them. AddNode descends with FindMatchingDictionaries, widens the Limits of
 * every node on the path and inserts into the leaf's Nums array in key order. RemoveNode and
 * GetValue descend with InsertMatchingDictionaries, which follows only nodes whose Limits contain
 * the key.
 */
namespace MivaFen.NetCore
{
    using System;
    using System.Collections.Generic;
    using MivaFen.Core;
    using MivaFen.Core.Cos;

    /// <summary>
    /// Represents a PDF number tree.
    /// </summary>
    internal class NumberTree
    {
        private readonly PdfCosDictionary _cosDictionary;

        /// <summary>
        /// Builds a root with a single Kids entry: a leaf holding an empty Nums array and Limits of
        /// 0 and 0, so the first AddNode finds that leaf.
        /// </summary>
        internal NumberTree()
        {
            var limits = new PdfCosDictionaryContainer();
            limits[PdfNames.Nums] = new PdfCosArray();
            var pdfCosArray = new PdfCosArray();
            pdfCosArray.Add(new PdfCosNumber(0));
            pdfCosArray.Add(new PdfCosNumber(0));
            limits[PdfNames.Limits] = pdfCosArray;
            var pdfCosArray2 = new PdfCosArray();
            pdfCosArray2.Add(limits);
            _cosDictionary = new PdfCosDictionaryContainer();
            _cosDictionary[PdfNames.Kids] = pdfCosArray2;
        }

        /// <summary>
        /// Wraps an existing tree dictionary, and edits go straight into it.
        /// </summary>
        internal NumberTree(PdfCosDictionary cosDictionary)
        {
            _cosDictionary = cosDictionary;
        }

        internal PdfCosDictionary CosDictionary
        {
            get
            {
                return _cosDictionary;
            }
        }

        internal void AddNode(int key, PdfCosObject value)
        {
            // A root with its own Nums is treated as a single flat array, and Kids is not
            // consulted.
            if (_cosDictionary[PdfNames.Nums] != null)
            {
                AddToNumsArray(_cosDictionary[PdfNames.Nums] as PdfCosArray, key, value);
                return;
            }

            var kids = _cosDictionary[PdfNames.Kids] as PdfCosArray;
            var list = FindMatchingDictionaries(kids, key);
            UpdateLimits(list, key);
            // The last dictionary on the descent path is the deepest node chosen, and a Nums array
            // is created there when it is missing.
            var pdfCosDictionary = list[list.Count - 1];
            var pdfCosArray = pdfCosDictionary[PdfNames.Nums] as PdfCosArray;
            if (pdfCosArray == null)
            {
                pdfCosArray = new PdfCosArray();
                pdfCosDictionary[PdfNames.Nums] = pdfCosArray;
            }

            AddToNumsArray(pdfCosArray, key, value);
        }

        internal void RemoveNode(int key)
        {
            if (_cosDictionary[PdfNames.Nums] != null)
            {
                RemoveFromNumsArray(_cosDictionary[PdfNames.Nums] as PdfCosArray, key);
                return;
            }

            var kids = _cosDictionary[PdfNames.Kids] as PdfCosArray;
            var list = InsertMatchingDictionaries(kids, key);
            var pdfCosDictionary = list[list.Count - 1];
            if (pdfCosDictionary != null)
            {
                var pdfCosArray = pdfCosDictionary[PdfNames.Nums] as PdfCosArray;
                RemoveFromNumsArray(pdfCosArray, key);
            }
        }

        internal PdfCosObject GetValue(int key)
        {
            PdfCosObject pdfCosObject = null;
            if (_cosDictionary[PdfNames.Nums] != null)
            {
                pdfCosObject = FindInNumsArray(_cosDictionary[PdfNames.Nums] as PdfCosArray, key);
            }
            else
            {
                var kids = _cosDictionary[PdfNames.Kids] as PdfCosArray;
                var list = InsertMatchingDictionaries(kids, key);
                var pdfCosDictionary = list[list.Count - 1];
                if (pdfCosDictionary != null)
                {
                    var pdfCosArray = pdfCosDictionary[PdfNames.Nums] as PdfCosArray;
                    pdfCosObject = FindInNumsArray(pdfCosArray, key);
                }
            }

            return pdfCosObject;
        }

        private void AddToNumsArray(PdfCosArray numsArray, int key, PdfCosObject value)
        {
            var num = 0;
            // Steps over keys only, two slots at a time, and stops at the first key larger than
            // the new one, so equal keys stay in insertion order. Example: with Nums 1 a 3 b,
            // adding 2 stops at slot 2 and gives 1 a 2 x 3 b, while adding 3 runs to the end and
            // gives 1 a 3 b 3 x.
            for (num = 0; num < numsArray.Length; num += 2)
            {
                if (((PdfCosNumber)numsArray[num]).Value > key)
                {
                    break;
                }
            }

            numsArray.Insert(num, new PdfCosNumber(key));
            numsArray.Insert(num + 1, value);
        }

        private void RemoveFromNumsArray(PdfCosArray numsArray, int key)
        {
            var num = 0;
            for (num = 0; num < numsArray.Length; num += 2)
            {
                if (((PdfCosNumber)numsArray[num]).Value == key)
                {
                    // The value is removed before the key so that slot num still points at the
                    // key; only the first pair with this key is removed.
                    numsArray.RemoveAt(num + 1);
                    numsArray.RemoveAt(num);
                    break;
                }
            }
        }

        private PdfCosObject FindInNumsArray(PdfCosArray numsArray, int key)
        {
            PdfCosObject pdfCosObject = null;
            // Returns the value of the first pair with the key, or null when none matches; with
            // duplicate keys, the pair earliest in the array wins.
            for (var i = 0; i < numsArray.Length; i += 2)
            {
                if (((PdfCosNumber)numsArray[i]).Value == key)
                {
                    pdfCosObject = numsArray[i + 1];
                    break;
                }
            }

            return pdfCosObject;
        }

        private List<PdfCosDictionary> FindMatchingDictionaries(PdfCosArray kidsArray, int key)
        {
            var list = new List<PdfCosDictionary>();
            FindMatchingDictionaries(kidsArray, key, list);
            return list;
        }

        /// <summary>
        /// Descends one level per call, picking the first kid whose upper limit is at least the
        /// key, or the last kid when the key is above every upper limit. Example: for kids with
        /// Limits 1 to 10 and 20 to 30, key 5 picks the first, while 15 and 35 pick the second. The
        /// descent ends at a kid without Kids.
        /// </summary>
        private void FindMatchingDictionaries(PdfCosArray kidsArray, int key, List<PdfCosDictionary> result)
        {
            PdfCosDictionary pdfCosDictionary = null;
            var i = 0;
            while (i < kidsArray.Length)
            {
                pdfCosDictionary = null;
                var pdfCosDictionary2 = kidsArray[i] as PdfCosDictionary;
                var pdfCosArray = pdfCosDictionary2[PdfNames.Limits] as PdfCosArray;
                var value = ((PdfCosNumber)pdfCosArray[0]).Value;
                var num = (int)((PdfCosNumber)pdfCosArray[1]).Value;
                if (key <= num)
                {
                    pdfCosDictionary = pdfCosDictionary2;
                }
                else if (i == kidsArray.Length - 1)
                {
                    pdfCosDictionary = pdfCosDictionary2;
                }

                if (pdfCosDictionary != null)
                {
                    result.Add(pdfCosDictionary);
                    var kids = pdfCosDictionary[PdfNames.Kids] as PdfCosArray;
                    if (kids == null)
                    {
                        break;
                    }

                    FindMatchingDictionaries(kids, key, result);
                    return;
                }

                i++;
            }
        }

        /// <summary>
        /// Widens each node's Limits on the path to include the key. Example: the default leaf with
        /// Limits 0 and 0 becomes 0 and 5 after adding 5, and a node of 20 to 30 becomes 15 to 30
        /// after adding 15.
        /// </summary>
        private void UpdateLimits(List<PdfCosDictionary> matchingKids, int key)
        {
            var i = 0;
            while (i < matchingKids.Count)
            {
                var pdfCosArray = matchingKids[i][PdfNames.Limits] as PdfCosArray;
                var num = (int)((PdfCosNumber)pdfCosArray[0]).Value;
                var num2 = (int)((PdfCosNumber)pdfCosArray[1]).Value;
                if (key < num)
                {
                    ((PdfCosNumber)pdfCosArray[0]).Value = key;
                    // MayContainReferences is set on any array whose bounds changed.
                    pdfCosArray.MayContainReferences = true;
                }

                if (key > num2)
                {
                    ((PdfCosNumber)pdfCosArray[1]).Value = key;
                    pdfCosArray.MayContainReferences = true;
                }

                i++;
            }
        }

        private List<PdfCosDictionary> InsertMatchingDictionaries(PdfCosArray kidsArray, int key)
        {
            var list = new List<PdfCosDictionary>();
            InsertMatchingDictionaries(kidsArray, key, list);
            return list;
        }

        /// <summary>
        /// Follows only a kid whose Limits contain the key inclusively. When no kid at a level
        /// matches, a null is appended, so a null at the end of the list means the key is not in
        /// the tree and callers skip the lookup.
        /// </summary>
        private void InsertMatchingDictionaries(PdfCosArray kidsArray, int key, List<PdfCosDictionary> result)
        {
            var flag = false;
            var i = 0;
            while (i < kidsArray.Length)
            {
                var pdfCosDictionary = kidsArray[i] as PdfCosDictionary;
                var pdfCosArray = pdfCosDictionary[PdfNames.Limits] as PdfCosArray;
                var num = (int)((PdfCosNumber)pdfCosArray[0]).Value;
                var num2 = (int)((PdfCosNumber)pdfCosArray[1]).Value;
                if (key >= num && key <= num2)
                {
                    result.Add(pdfCosDictionary);
                    var pdfCosArray2 = pdfCosDictionary[PdfNames.Kids] as PdfCosArray;
                    if (pdfCosArray2 != null)
                    {
                        InsertMatchingDictionaries(pdfCosArray2, key, result);
                    }

                    flag = true;
                    break;
                }

                i++;
            }

            if (!flag)
            {
                result.Add(null);
            }
        }
    }
}
