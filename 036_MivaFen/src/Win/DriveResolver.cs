/*
 * Maintains a name tree stored in COS dictionaries. The tree is either a flat root Names array of
 * alternating key/value entries or a Kids hierarchy whose nodes carry a two-entry Limits array of
 * lowest and highest key. Insert, remove and lookup use the root Names array when it is present;
 * otherwise they walk down Kids, where insertion picks a child by its upper limit and widens
 * Limits, and lookup requires the key to lie inside a child's range. All keys are compared with
 * string.CompareOrdinal. A rebuild path flattens the tree into root Names (ViewFunction), can
 * merge another resolver's root Names (RemoveFunction), sorts the pairs (PrintOutline) and splits
 * them into a tree of bounded fan-out (DisableEditor).
 */
using System.Collections.Generic;
using MivaFen.Core.Cos;
using MivaFen.Core;

namespace MivaFen.Win
{
    internal class DriveResolver
    {
        /// <summary>
        /// Top node of the tree; whether it has a Names entry decides between the flat and the Kids
        /// branch in every operation.
        /// </summary>
        private PdfCosDictionary root;

        /// <summary>
        /// Starts an empty tree: a root whose only kid is a leaf with an empty Names array and
        /// Limits of two empty strings. No key sorts below "", so the lower limit stays "" after
        /// inserts; inserting "b" turns Limits into ["", "b"].
        /// </summary>
        internal DriveResolver()
        {
            var value = new PdfCosDictionaryContainer();
            value[PdfNames.Names] = new PdfCosArray();
            value[PdfNames.Limits] = new PdfCosArray(new PdfCosObject[] { new PdfCosString(""), new PdfCosString("") });

            var kids = new PdfCosArray();
            kids.Add(value);

            root = new PdfCosDictionaryContainer();
            root[PdfNames.Kids] = kids;
        }

        /// <summary>
        /// Wraps the given dictionary as the root, so later inserts and removals change that same
        /// dictionary.
        /// </summary>
        internal DriveResolver(PdfCosDictionary root)
        {
            this.root = root;
        }

        /// <summary>
        /// Returns the live root dictionary; RemoveFunction reads another resolver's root Names
        /// through it.
        /// </summary>
        internal PdfCosDictionary HideConnection => root;

        /// <summary>
        /// Inserts a key/value pair. On the Kids branch, Limits along the chosen path are widened
        /// before the pair goes in, and a leaf without Names gets a new array.
        /// </summary>
        internal void CloseView(string name, PdfCosObject value)
        {
            if (root[PdfNames.Names] != null)
            {
                InsertName(root[PdfNames.Names] as PdfCosArray, name, value);
            }
            else
            {
                var kids = root[PdfNames.Kids] as PdfCosArray;
                // Example: with kids limited ["a","c"] and ["e","g"], "d" is not <= "c", so the
                // second kid is chosen and UpdateLimits lowers its range to ["d","g"]; "z" exceeds
                // every upper limit and falls to the last kid.
                var dictionaryArray = GetInsertionPath(kids, name);
                UpdateLimits(dictionaryArray, name);

                // The deepest node reached: one without Kids, or the one where the cycle guard
                // stopped the descent.
                var dictionary = dictionaryArray[dictionaryArray.Count - 1];
                var names = dictionary[PdfNames.Names] as PdfCosArray;
                if (names == null)
                {
                    names = new PdfCosArray();
                    dictionary[PdfNames.Names] = names;
                }

                InsertName(names, name, value);
            }
        }

        /// <summary>
        /// Removes the first pair whose key equals name and does nothing if none does; Limits are
        /// not narrowed afterwards.
        /// </summary>
        internal void CheckPath(string name)
        {
            if (root[PdfNames.Names] != null)
            {
                RemoveName(root[PdfNames.Names] as PdfCosArray, name);
            }
            else
            {
                var kids = root[PdfNames.Kids] as PdfCosArray;
                var dictionaryArray = GetLookupPath(kids, name);

                var dictionary = dictionaryArray[dictionaryArray.Count - 1];
                // GetLookupPath ends with null when some level has no kid whose range holds the
                // name, so null here means the key is absent.
                if (dictionary != null)
                {
                    var names = dictionary[PdfNames.Names] as PdfCosArray;
                    RemoveName(names, name);
                }
            }
        }

        /// <summary>
        /// Returns the value of the first pair whose key equals name, or null when there is none.
        /// </summary>
        internal PdfCosObject GeneratePane(string name)
        {
            PdfCosObject result = null;

            if (root[PdfNames.Names] != null)
            {
                result = FindValue(root[PdfNames.Names] as PdfCosArray, name);
            }
            else
            {
                var kids = root[PdfNames.Kids] as PdfCosArray;
                var dictionaryArray = GetLookupPath(kids, name);

                var dictionary = dictionaryArray[dictionaryArray.Count - 1];
                if (dictionary != null)
                {
                    var names = dictionary[PdfNames.Names] as PdfCosArray;
                    result = FindValue(names, name);
                }
            }

            return result;
        }

        /// <summary>
        /// Appends other's root Names to this root Names, so the result may be unsorted and hold
        /// duplicate keys. When this root has no Names, it takes other's array object itself, which
        /// both resolvers then share. Only other's root-level Names is read, so a tree with only
        /// Kids contributes nothing.
        /// </summary>
        internal void RemoveFunction(DriveResolver other)
        {
            var names1 = root[PdfNames.Names] as PdfCosArray;
            var names2 = other.HideConnection[PdfNames.Names] as PdfCosArray;

            if (names2 != null)
            {
                if (names1 == null)
                {
                    root[PdfNames.Names] = names2;
                }
                else
                {
                    names1.AddRange(names2);
                }
            }
        }

        /// <summary>
        /// Scans to the first key ordinally greater than name and puts key then value before it, so
        /// a sorted array stays sorted. Example: ["a",x,"c",y] with "b" stops at index 2 and gives
        /// ["a",x,"b",v,"c",y]. An equal key lands after the existing ones, so duplicates are kept
        /// and FindValue keeps returning the older one.
        /// </summary>
        private void InsertName(PdfCosArray names, string name, PdfCosObject value)
        {
            var index = 0;
            for (index = 0; index < names.Length; index += 2)
            {
                if (string.CompareOrdinal((names[index] as PdfCosString).Value, name) > 0)
                {
                    break;
                }
            }

            names.Insert(index, new PdfCosString(name));
            names.Insert(index + 1, value);
        }

        /// <summary>
        /// The value at index + 1 is removed first so the key is still at index; only the first
        /// match goes.
        /// </summary>
        private void RemoveName(PdfCosArray names, string name)
        {
            var index = 0;
            for (index = 0; index < names.Length; index += 2)
            {
                if (string.CompareOrdinal((names[index] as PdfCosString).Value, name) == 0)
                {
                    names.RemoveAt(index + 1);
                    names.RemoveAt(index);
                    break;
                }
            }
        }

        /// <summary>
        /// Keys sit at even indices and values at the following odd ones.
        /// </summary>
        private PdfCosObject FindValue(PdfCosArray names, string name)
        {
            PdfCosObject result = null;

            for (var n = 0; n < names.Length; n += 2)
            {
                var m = (names[n] as PdfCosString).Value;
                if (string.CompareOrdinal(m, name) == 0)
                {
                    result = names[n + 1];
                    break;
                }
            }

            return result;
        }

        private List<PdfCosDictionary> GetInsertionPath(PdfCosArray kids, string name)
        {
            var result = new List<PdfCosDictionary>();
            GetInsertionPath(kids, name, result);
            return result;
        }

        /// <summary>
        /// At each level takes the first kid whose upper limit is &gt;= name, or the last kid if
        /// none is; the lower limit is read but not used. The descent stops at a kid without Kids,
        /// or when a node is already on the path, which keeps a cyclic Kids structure from
        /// recursing forever.
        /// </summary>
        private void GetInsertionPath(PdfCosArray kidsArray, string name, List<PdfCosDictionary> path)
        {
            PdfCosDictionary dictionary = null;

            for (var n = 0; n < kidsArray.Length; n++)
            {
                dictionary = null;

                var dictionary1 = (kidsArray[n] as PdfCosDictionary);
                var limits = dictionary1[PdfNames.Limits] as PdfCosArray;
#pragma warning disable CS0219
                var str1 = (limits[0] as PdfCosString).Value;
#pragma warning restore CS0219
                var str2 = (limits[1] as PdfCosString).Value;

                if (string.CompareOrdinal(name, str2) <= 0)
                {
                    dictionary = dictionary1;
                }
                else if (n == kidsArray.Length - 1)
                {
                    dictionary = dictionary1;
                }

                if (dictionary != null)
                {
                    if (path.Contains(dictionary))
                    {
                        break;
                    }

                    path.Add(dictionary);

                    var kids = dictionary[PdfNames.Kids] as PdfCosArray;
                    if (kids == null)
                    {
                        break;
                    }

                    GetInsertionPath(kids, name, path);
                    break;
                }
            }
        }

        /// <summary>
        /// Widens each node on the path so its range includes name; the lower and upper checks are
        /// independent.
        /// </summary>
        private void UpdateLimits(List<PdfCosDictionary> path, string name)
        {
            for (var m = 0; m < path.Count; m++)
            {
                var limits = path[m][PdfNames.Limits] as PdfCosArray;
                var str1 = (limits[0] as PdfCosString).Value;
                var str2 = (limits[1] as PdfCosString).Value;

                if (string.CompareOrdinal(name, str1) < 0)
                {
                    limits[0] = new PdfCosString(name);
                    // Marks the limits array as changed after its entry was replaced.
                    limits.RegisterWindow = true;
                }

                if (string.CompareOrdinal(name, str2) > 0)
                {
                    limits[1] = new PdfCosString(name);
                    limits.RegisterWindow = true;
                }
            }
        }

        private List<PdfCosDictionary> GetLookupPath(PdfCosArray kids, string name)
        {
            var result = new List<PdfCosDictionary>();
            GetLookupPath(kids, name, result);
            return result;
        }

        /// <summary>
        /// Descends into the first kid with lower &lt;= name &lt;= upper. If no kid qualifies at a
        /// level, or the cycle guard fires, null is appended. Unlike insertion, kids ["a","c"] and
        /// ["e","g"] give "d" no match, so lookup and removal find nothing.
        /// </summary>
        private void GetLookupPath(PdfCosArray kidsArray, string name, List<PdfCosDictionary> path)
        {
            var findPath = false;

            for (var n = 0; n < kidsArray.Length; n++)
            {
                var dictionary = (kidsArray[n] as PdfCosDictionary);
                var limits = dictionary[PdfNames.Limits] as PdfCosArray;
                var str1 = (limits[0] as PdfCosString).Value;
                var str2 = (limits[1] as PdfCosString).Value;

                if (string.CompareOrdinal(name, str1) >= 0)
                {
                    if (string.CompareOrdinal(name, str2) <= 0)
                    {
                        if (path.Contains(dictionary))
                        {
                            break;
                        }

                        path.Add(dictionary);
                        var kids = dictionary[PdfNames.Kids] as PdfCosArray;
                        if (kids != null)
                        {
                            GetLookupPath(kids, name, path);
                        }

                        findPath = true;
                        break;
                    }
                }
            }

            if (!findPath)
            {
                path.Add(null);
            }
        }

        /// <summary>
        /// Flattens every reachable pair into a new root Names array while Kids stay in place, so
        /// later insert, remove and lookup take the flat branch.
        /// </summary>
        internal void ViewFunction()
        {
            var names = new PdfCosArray();
            CollectNames(names, root);
            root[PdfNames.Names] = names;
        }

        private void CollectNames(PdfCosArray result, PdfCosDictionary node)
        {
            CollectNames(result, node, new HashSet<PdfCosDictionary>());
        }

        /// <summary>
        /// Depth-first: the node's own pairs, then kids from left to right. ancestors holds only
        /// the current chain and the node is removed on exit, so cycles are cut but a node reached
        /// through two branches is collected twice. Pairs whose key is not a string or whose value
        /// is not a dictionary are dropped.
        /// </summary>
        private void CollectNames(PdfCosArray result, PdfCosDictionary node, HashSet<PdfCosDictionary> ancestors)
        {
            if (!ancestors.Add(node))
            {
                return;
            }

            var names = node[PdfNames.Names] as PdfCosArray;
            if (names != null)
            {
                var leaves = names.Length / 2;
                for (var k = 0; k < leaves; k++)
                {
                    var key = names[2 * k] as PdfCosString;
                    var obj = names[2 * k + 1] as PdfCosDictionary;

                    if (key != null && obj != null)
                    {
                        result.Add(key);
                        result.Add(obj);
                    }
                }
            }

            var kids = node[PdfNames.Kids] as PdfCosArray;
            if (kids != null)
            {
                for (var n = 0; n < kids.Length; n++)
                {
                    var dictionary = kids[n] as PdfCosDictionary;
                    CollectNames(result, dictionary, ancestors);
                }
            }

            ancestors.Remove(node);
        }

        /// <summary>
        /// True when root Names has no entries; it reads root Names directly, so root must carry
        /// Names, for example after ViewFunction.
        /// </summary>
        internal bool UpdateBitmap()
        {
            var names = root[PdfNames.Names] as PdfCosArray;
            return names.Length == 0;
        }

        /// <summary>
        /// Bubble sort over pairs: compares keys at even indices ordinally, swaps key and value
        /// together, and repeats full passes until one makes no swap. Equal keys are never swapped,
        /// so their order is kept.
        /// </summary>
        internal void PrintOutline()
        {
            var names = root[PdfNames.Names] as PdfCosArray;
            var sorted = false;

            while (!sorted)
            {
                sorted = true;

                for (var m = 2; m < names.Length; m += 2)
                {
                    if (string.CompareOrdinal((names[m - 2] as PdfCosString).Value, (names[m] as PdfCosString).Value) > 0)
                    {
                        var obj = names[m - 2];
                        names[m - 2] = names[m];
                        names[m] = obj;

                        obj = names[m - 1];
                        names[m - 1] = names[m + 1];
                        names[m + 1] = obj;

                        sorted = false;
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds root Names into a tree whose leaves hold up to maxItems pairs and whose inner
        /// nodes hold up to maxItems kids, adding levels until one node is left. Leaf Limits come
        /// from the first and last key of each chunk, so they match real ranges only if root Names
        /// is sorted, as PrintOutline leaves it. Example: 5 pairs with maxItems 2 give leaves of 2,
        /// 2 and 1 pairs, then two parents, then one root.
        /// </summary>
        internal void DisableEditor(int maxItems)
        {
            var names = root[PdfNames.Names] as PdfCosArray;
            var itemCount = names.Length / 2;

            var dictionaryContainerArray1 = new List<PdfCosDictionaryContainer>();
            var dictionaryContainerArray2 = new List<PdfCosDictionaryContainer>();

            var namesArray = new PdfCosArray();
            var dictionaryContainer = new PdfCosDictionaryContainer(new PdfCosObject[] { PdfNames.Names, namesArray });

            for (var i = 0; i < itemCount; i++)
            {
                // Every maxItems pairs the current leaf is closed and a new one started.
                if (i != 0 && (i % maxItems) == 0)
                {
                    // Index Length - 2 is the last key in the chunk, since the last entry is its
                    // value.
                    dictionaryContainer[PdfNames.Limits] = new PdfCosArray(new PdfCosObject[] { namesArray[0], namesArray[namesArray.Length - 2] });
                    dictionaryContainerArray1.Add(dictionaryContainer);
                    namesArray = new PdfCosArray();
                    dictionaryContainer = new PdfCosDictionaryContainer(new PdfCosObject[] { PdfNames.Names, namesArray });
                }

                namesArray.Add(names[2 * i]);
                namesArray.Add(names[2 * i + 1]);
            }

            {
                dictionaryContainer[PdfNames.Limits] = new PdfCosArray(new PdfCosObject[] { namesArray[0], namesArray[namesArray.Length - 2] });
                dictionaryContainerArray1.Add(dictionaryContainer);

                // Each pass groups the current level into parents until a single node remains.
                while (dictionaryContainerArray1.Count > 1)
                {
                    var kidsArray = new PdfCosArray();
                    dictionaryContainer = new PdfCosDictionaryContainer(new PdfCosObject[] { PdfNames.Kids, kidsArray });

                    for (var i = 0; i < dictionaryContainerArray1.Count; i++)
                    {
                        if (i != 0 && (i % maxItems) == 0)
                        {
                            // A parent's range runs from its first kid's lower limit to its last
                            // kid's upper limit.
                            var firstlimit = (((kidsArray[0] as PdfCosDictionary)[PdfNames.Limits] as PdfCosArray)[0] as PdfCosString);
                            var lastlimit = (((kidsArray[kidsArray.Length - 1] as PdfCosDictionary)[PdfNames.Limits] as PdfCosArray)[1] as PdfCosString);

                            dictionaryContainer[PdfNames.Limits] = new PdfCosArray(new PdfCosObject[] { firstlimit, lastlimit });
                            dictionaryContainerArray2.Add(dictionaryContainer);

                            dictionaryContainer = null;

                            if (i < dictionaryContainerArray1.Count)
                            {
                                kidsArray = new PdfCosArray();
                                dictionaryContainer = new PdfCosDictionaryContainer(new PdfCosObject[] { PdfNames.Kids, kidsArray });
                            }
                        }

                        kidsArray.Add(dictionaryContainerArray1[i]);
                    }

                    // Closes the last, possibly partial, group of the level.
                    if (dictionaryContainer != null)
                    {
                        var firstlimit = (((kidsArray[0] as PdfCosDictionary)[PdfNames.Limits] as PdfCosArray)[0] as PdfCosString);
                        var lastlimit = (((kidsArray[kidsArray.Length - 1] as PdfCosDictionary)[PdfNames.Limits] as PdfCosArray)[1] as PdfCosString);

                        dictionaryContainer[PdfNames.Limits] = new PdfCosArray(new PdfCosObject[] { firstlimit, lastlimit });
                        dictionaryContainerArray2.Add(dictionaryContainer);
                    }

                    // The parents just built become the level grouped in the next pass.
                    dictionaryContainerArray1 = dictionaryContainerArray2;
                    dictionaryContainerArray2 = new List<PdfCosDictionaryContainer>();
                }
            }

            // The previous root is replaced. When all pairs fit in one leaf, root is that leaf and
            // its Limits entry is cleared; a root with Kids keeps its Limits.
            root = dictionaryContainerArray1[0];
            if (root[PdfNames.Kids] == null)
            {
                root[PdfNames.Limits] = null;
            }
        }
    }
}
