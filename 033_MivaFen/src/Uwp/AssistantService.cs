using MivaFen.Core;
using MivaFen.Core.Cos;
using System;
using System.Collections.Generic;

namespace MivaFen.Uwp
{
    /// <summary>
    /// Keeps a key/value tree made of PDF dictionaries. The root holds either a flat Names array of
    /// alternating string keys and values, or a Kids array of child nodes. Each child carries a
    /// Limits array of its lowest and highest key. Each public method first checks which form the
    /// root has, then either works on the flat array or walks Kids down to the node covering a key.
    /// All key ordering uses string.CompareOrdinal.
    /// </summary>
    internal class AssistantService
    {
        /// <summary>
        /// Root node of the tree, which IncreaseXmlFile replaces. Several methods take a parameter
        /// with this same name, so inside them this.keywordsToken means the root and the bare name
        /// means the argument.
        /// </summary>
        private PdfCosDictionary keywordsToken;

        /// <summary>
        /// Builds an empty tree in Kids form: a root whose Kids holds one leaf with an empty Names
        /// array and placeholder Limits. This gives the first ResolveSymbol call a leaf to descend
        /// into and insert into.
        /// </summary>
        internal AssistantService()
        {
            PdfCosDictionaryContainer obj1 = new PdfCosDictionaryContainer();
            obj1[PdfNames.Names] = (PdfCosObject)new PdfCosArray();
            obj1[PdfNames.Limits] = (PdfCosObject)new PdfCosArray(new PdfCosObject[2]
            {
                (PdfCosObject) new PdfCosString(""),
                (PdfCosObject) new PdfCosString("")
            });
            PdfCosArray items = new PdfCosArray();
            items.Add((PdfCosObject)obj1);
            keywordsToken = (PdfCosDictionary)new PdfCosDictionaryContainer();
            keywordsToken[PdfNames.Kids] = (PdfCosObject)items;
        }

        /// <summary>
        /// Wraps an existing root dictionary as given, in either Names or Kids form; nothing is
        /// checked.
        /// </summary>
        internal AssistantService(PdfCosDictionary keywordsToken) => this.keywordsToken = keywordsToken;

        internal PdfCosDictionary Disable => keywordsToken;

        /// <summary>
        /// Inserts a key/value pair. A flat root gets a sorted insert directly. Otherwise
        /// ViewSelection finds the leaf that should hold the key, CopyAction widens Limits along
        /// that path to include it, and the leaf gets a Names array if it has none. An existing
        /// equal key is not replaced; the new pair lands after it.
        /// </summary>
        internal void ResolveSymbol(string keywordsToken, PdfCosObject idInitialized)
        {
            if (this.keywordsToken[PdfNames.Names] != null)
            {
                PublishFile(this.keywordsToken[PdfNames.Names] as PdfCosArray, keywordsToken, idInitialized);
            }
            else
            {
                PdfCosArray kids = this.keywordsToken[PdfNames.Kids] as PdfCosArray;
                List<PdfCosDictionary> pathAvailable = ViewSelection(kids, keywordsToken);
                CopyAction(pathAvailable, keywordsToken);
                // The last entry of the descent path is the deepest node reached, the one without
                // Kids.
                PdfCosDictionary pdfCosDictionary = pathAvailable[pathAvailable.Count - 1];
                PdfCosArray keywordsToken1 = pdfCosDictionary[PdfNames.Names] as PdfCosArray;
                if (keywordsToken1 == null)
                {
                    keywordsToken1 = new PdfCosArray();
                    pdfCosDictionary[PdfNames.Names] = (PdfCosObject)keywordsToken1;
                }
                PublishFile(keywordsToken1, keywordsToken, idInitialized);
            }
        }

        /// <summary>
        /// Removes the first pair whose key equals the argument. In Kids form, ProcessCondition
        /// ends its path with null when no node's Limits contain the key, and the method then
        /// returns unchanged. Limits are never narrowed after a removal.
        /// </summary>
        internal void CheckLine(string keywordsToken)
        {
            if (this.keywordsToken[PdfNames.Names] != null)
            {
                ShowCommand(this.keywordsToken[PdfNames.Names] as PdfCosArray, keywordsToken);
            }
            else
            {
                PdfCosArray kids = this.keywordsToken[PdfNames.Kids] as PdfCosArray;
                List<PdfCosDictionary> pathAvailable = ProcessCondition(kids, keywordsToken);
                PdfCosDictionary pdfCosDictionary = pathAvailable[pathAvailable.Count - 1];
                if (pdfCosDictionary == null)
                    return;
                PdfCosArray keywordsToken1 = pdfCosDictionary[PdfNames.Names] as PdfCosArray;
                ShowCommand(keywordsToken1, keywordsToken);
            }
        }

        /// <summary>
        /// Returns the value stored under the key, or null when the key is absent. It uses the same
        /// lookup path as CheckLine.
        /// </summary>
        internal PdfCosObject GenerateServer(string keywordsToken)
        {
            PdfCosObject pdfCosObject = (PdfCosObject)null;
            if (this.keywordsToken[PdfNames.Names] != null)
            {
                pdfCosObject = PrintActivity(this.keywordsToken[PdfNames.Names] as PdfCosArray, keywordsToken);
            }
            else
            {
                PdfCosArray kids = this.keywordsToken[PdfNames.Kids] as PdfCosArray;
                List<PdfCosDictionary> pathAvailable = ProcessCondition(kids, keywordsToken);
                PdfCosDictionary pdfCosDictionary = pathAvailable[pathAvailable.Count - 1];
                if (pdfCosDictionary != null)
                {
                    PdfCosArray keywordsToken1 = pdfCosDictionary[PdfNames.Names] as PdfCosArray;
                    pdfCosObject = PrintActivity(keywordsToken1, keywordsToken);
                }
            }
            return pdfCosObject;
        }

        /// <summary>
        /// Merges another tree's root-level Names pairs into this root. If the other root has no
        /// Names array, for instance because it is in Kids form, nothing happens. When this root
        /// has none, it takes the other's array object itself, so both trees share it. Otherwise
        /// the pairs are appended unsorted, and RegisterOutline is needed to restore key order.
        /// </summary>
        internal void ExitAssembly(AssistantService keywordsToken)
        {
            PdfCosArray pdfCosArray1 = this.keywordsToken[PdfNames.Names] as PdfCosArray;
            PdfCosArray pdfCosArray2 = keywordsToken.Disable[PdfNames.Names] as PdfCosArray;
            if (pdfCosArray2 == null)
                return;
            if (pdfCosArray1 == null)
            {
                this.keywordsToken[PdfNames.Names] = (PdfCosObject)pdfCosArray2;
            }
            else
            {
                pdfCosArray1.AddRange(pdfCosArray2);
            }
        }

        /// <summary>
        /// Inserts the pair after every existing key that is ordinally less than or equal to it,
        /// keeping an already sorted array sorted. Example with keys a, c and new key b: a is not
        /// greater, so index becomes 2; c is greater, so the scan stops and b and its value go to
        /// slots 2 and 3. Every even slot must hold a PdfCosString.
        /// </summary>
        private void PublishFile(
          PdfCosArray keywordsToken,
          string idInitialized,
          PdfCosObject pathAvailable)
        {
            int index = 0;
            for (int index1 = 0; index1 < keywordsToken.Length; index1 += 2)
            {
                if (string.CompareOrdinal((keywordsToken[index1] as PdfCosString).Value, idInitialized) > 0)
                    break;
                index += 2;
            }
            keywordsToken.Insert(index, (PdfCosObject)new PdfCosString(idInitialized));
            keywordsToken.Insert(index + 1, pathAvailable);
        }

        /// <summary>
        /// Only the first matching key is removed. The value at index + 1 is removed before the
        /// key, so the key's index is still correct for the second removal.
        /// </summary>
        private void ShowCommand(PdfCosArray keywordsToken, string idInitialized)
        {
            for (int index = 0; index < keywordsToken.Length; index += 2)
            {
                if (string.CompareOrdinal((keywordsToken[index] as PdfCosString).Value, idInitialized) == 0)
                {
                    keywordsToken.RemoveAt(index + 1);
                    keywordsToken.RemoveAt(index);
                    break;
                }
            }
        }

        /// <summary>
        /// Linear scan over the even slots; returns the value following the first equal key, or
        /// null when none matches.
        /// </summary>
        private PdfCosObject PrintActivity(PdfCosArray keywordsToken, string idInitialized)
        {
            PdfCosObject pdfCosObject = (PdfCosObject)null;
            for (int index = 0; index < keywordsToken.Length; index += 2)
            {
                if (string.CompareOrdinal((keywordsToken[index] as PdfCosString).Value, idInitialized) == 0)
                {
                    pdfCosObject = keywordsToken[index + 1];
                    break;
                }
            }
            return pdfCosObject;
        }

        /// <summary>
        /// Returns the root-to-leaf list of nodes the recursive overload picks for inserting a key.
        /// </summary>
        private List<PdfCosDictionary> ViewSelection(
          PdfCosArray keywordsToken,
          string idInitialized)
        {
            List<PdfCosDictionary> pathAvailable = new List<PdfCosDictionary>();
            ViewSelection(keywordsToken, idInitialized, pathAvailable);
            return pathAvailable;
        }

        /// <summary>
        /// At each level this picks the first child whose upper limit is at or above the key, or
        /// the last child when the key passes every upper limit, so an insert always reaches some
        /// leaf. It adds the chosen node, recurses into its Kids, and stops at a node without Kids.
        /// Example with children [a,c] and [e,g]: key b picks the first, d picks the second, z
        /// picks the second as the last child.
        /// </summary>
        private void ViewSelection(
          PdfCosArray keywordsToken,
          string idInitialized,
          List<PdfCosDictionary> pathAvailable)
        {
            PdfCosDictionary pdfCosDictionary = (PdfCosDictionary)null;
            for (int index = 0; index < keywordsToken.Length; ++index)
            {
                pdfCosDictionary = (PdfCosDictionary)null;
                PdfCosDictionary items1 = keywordsToken[index] as PdfCosDictionary;
                PdfCosArray pdfCosArray = items1[PdfNames.Limits] as PdfCosArray;
                string str1 = (pdfCosArray[0] as PdfCosString).Value;
                string str2 = (pdfCosArray[1] as PdfCosString).Value;
                if (string.CompareOrdinal(idInitialized, str2) <= 0)
                {
                    pdfCosDictionary = items1;
                }
                else if (index == keywordsToken.Length - 1)
                {
                    pdfCosDictionary = items1;
                }
                if (pdfCosDictionary != null)
                {
                    pathAvailable.Add(pdfCosDictionary);
                    PdfCosArray keywordsToken1 = pdfCosDictionary[PdfNames.Kids] as PdfCosArray;
                    if (keywordsToken1 == null)
                        break;
                    ViewSelection((PdfCosArray)keywordsToken1, idInitialized, pathAvailable);
                    break;
                }
            }
        }

        /// <summary>
        /// Widens the Limits of each node on the path so that lower &lt;= key &lt;= upper. Each
        /// changed bound is replaced with a new string, and ViewAddin is set on the changed array.
        /// Example: Limits [b,d] with key f become [b,f]; with key a they become [a,d].
        /// </summary>
        private void CopyAction(List<PdfCosDictionary> keywordsToken, string idInitialized)
        {
            for (int index = 0; index < keywordsToken.Count; ++index)
            {
                PdfCosArray pdfCosArray = keywordsToken[index][PdfNames.Limits] as PdfCosArray;
                string str1 = (pdfCosArray[0] as PdfCosString).Value;
                string str2 = (pdfCosArray[1] as PdfCosString).Value;
                if (string.CompareOrdinal(idInitialized, str1) < 0)
                {
                    pdfCosArray[0] = (PdfCosObject)new PdfCosString(idInitialized);
                    pdfCosArray.ViewAddin = true;
                }
                if (string.CompareOrdinal(idInitialized, str2) > 0)
                {
                    pdfCosArray[1] = (PdfCosObject)new PdfCosString(idInitialized);
                    pdfCosArray.ViewAddin = true;
                }
            }
        }

        /// <summary>
        /// Returns the path for lookup and removal; unlike ViewSelection it never picks a node
        /// whose range leaves out the key.
        /// </summary>
        private List<PdfCosDictionary> ProcessCondition(
          PdfCosArray keywordsToken,
          string idInitialized)
        {
            List<PdfCosDictionary> pathAvailable = new List<PdfCosDictionary>();
            ProcessCondition(keywordsToken, idInitialized, pathAvailable);
            return pathAvailable;
        }

        /// <summary>
        /// Descends only into a child whose Limits contain the key, inclusive at both ends. If no
        /// child at a level qualifies, null is appended and the walk stops, so a trailing null
        /// means the key cannot be in the tree. A matching node without Kids ends the path with
        /// itself.
        /// </summary>
        private void ProcessCondition(
          PdfCosArray keywordsToken,
          string idInitialized,
          List<PdfCosDictionary> pathAvailable)
        {
            bool flag = false;
            for (int index = 0; index < keywordsToken.Length; ++index)
            {
                PdfCosDictionary items1 = keywordsToken[index] as PdfCosDictionary;
                PdfCosArray pdfCosArray = items1[PdfNames.Limits] as PdfCosArray;
                string str1 = (pdfCosArray[0] as PdfCosString).Value;
                string str2 = (pdfCosArray[1] as PdfCosString).Value;
                if (string.CompareOrdinal(idInitialized, str1) >= 0 && string.CompareOrdinal(idInitialized, str2) <= 0)
                {
                    pathAvailable.Add(items1);
                    if (items1[PdfNames.Kids] is PdfCosArray keywordsToken1)
                        ProcessCondition(keywordsToken1, idInitialized, pathAvailable);
                    flag = true;
                    break;
                }
            }
            if (flag)
                return;
            pathAvailable.Add((PdfCosDictionary)null);
        }

        /// <summary>
        /// Collects every pair from the root and all its descendants into one new array and sets it
        /// as the root's Names; the Kids entry is left in place. Since Names is then non-null,
        /// ResolveSymbol, CheckLine and GenerateServer work on this flat array from then on.
        /// </summary>
        internal void FormatBitmap()
        {
            PdfCosArray items = new PdfCosArray();
            EditOptions(items, keywordsToken);
            keywordsToken[PdfNames.Names] = (PdfCosObject)items;
        }

        /// <summary>
        /// Walks depth-first: a node's own pairs come first, then each child in order, so leaves
        /// that are sorted and in key order give a sorted result. A pair is skipped unless its key
        /// is a string and its value is a dictionary. Length / 2 ignores an odd trailing element.
        /// </summary>
        private void EditOptions(PdfCosArray keywordsToken, PdfCosDictionary idInitialized)
        {
            PdfCosArray pdfCosArray1 = idInitialized[PdfNames.Names] as PdfCosArray;
            if (pdfCosArray1 != null)
            {
                int num = pdfCosArray1.Length / 2;
                for (int index = 0; index < num; ++index)
                {
                    if (pdfCosArray1[2 * index] is PdfCosString pdfCosString && pdfCosArray1[2 * index + 1] is PdfCosDictionary pdfCosObject)
                    {
                        keywordsToken.Add((PdfCosObject)pdfCosString);
                        keywordsToken.Add((PdfCosObject)pdfCosObject);
                    }
                }
            }
            PdfCosArray pdfCosArray2 = idInitialized[PdfNames.Kids] as PdfCosArray;
            if (pdfCosArray2 == null)
                return;
            for (int index = 0; index < pdfCosArray2.Length; ++index)
            {
                PdfCosDictionary idInitialized1 = pdfCosArray2[index] as PdfCosDictionary;
                EditOptions(keywordsToken, idInitialized1);
            }
        }

        /// <summary>
        /// True when the root's flat Names array has no entries; the root must have a Names array.
        /// </summary>
        internal bool DeleteGroup() => (keywordsToken[PdfNames.Names] as PdfCosArray).Length == 0;

        /// <summary>
        /// Bubble sort of the pairs by key. Each key is compared with the previous one, key and
        /// value are swapped together, and passes repeat until one makes no swap. Example:
        /// [c,1,a,2] becomes [a,2,c,1], the next pass swaps nothing, and the loop ends. Equal keys
        /// keep their relative order.
        /// </summary>
        internal void RegisterOutline()
        {
            PdfCosArray pdfCosArray = keywordsToken[PdfNames.Names] as PdfCosArray;
            bool flag = false;
            while (!flag)
            {
                flag = true;
                for (int index = 2; index < pdfCosArray.Length; index += 2)
                {
                    PdfCosObject pdfCosObject;
                    if (string.CompareOrdinal((pdfCosArray[index - 2] as PdfCosString).Value, (pdfCosArray[index] as PdfCosString).Value) > 0)
                    {
                        pdfCosObject = pdfCosArray[index - 2];
                        pdfCosArray[index - 2] = pdfCosArray[index];
                        pdfCosArray[index] = pdfCosObject;
                        pdfCosObject = pdfCosArray[index - 1];
                        pdfCosArray[index - 1] = pdfCosArray[index + 1];
                        pdfCosArray[index + 1] = pdfCosObject;
                        flag = false;
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds the flat root Names into a tree in which every node holds at most keywordsToken
        /// entries: pairs in leaves, children in inner nodes. The argument must be positive, since
        /// the modulo divides by it. Root Names must hold at least one pair, and keys should
        /// already be sorted because Limits come from each chunk's first and last key.
        /// </summary>
        internal void IncreaseXmlFile(int keywordsToken)
        {
            PdfCosArray pdfCosArray1 = this.keywordsToken[PdfNames.Names] as PdfCosArray;
            int num1 = pdfCosArray1.Length / 2;
            List<PdfCosDictionaryContainer> writeTerminator = new List<PdfCosDictionaryContainer>();
            List<PdfCosDictionaryContainer> second = new List<PdfCosDictionaryContainer>();
            PdfCosArray pdfCosArray2 = new PdfCosArray();
            PdfCosDictionaryContainer dictionaryContainer = new PdfCosDictionaryContainer(new PdfCosObject[2]
            {
        PdfNames.Names,
        (PdfCosObject) pdfCosArray2
            });
            for (int index = 0; index < num1; ++index)
            {
                // A new leaf starts every keywordsToken pairs. The full leaf is closed with Limits
                // of its first key and its last key, the latter found at Length - 2. Example: 7
                // pairs with 3 give leaves of 3, 3 and 1 pairs.
                if (index != 0 && index % keywordsToken == 0)
                {
                    dictionaryContainer[PdfNames.Limits] = (PdfCosObject)new PdfCosArray(new PdfCosObject[2]
                    {
            pdfCosArray2[0],
            pdfCosArray2[pdfCosArray2.Length - 2]
                    });
                    writeTerminator.Add(dictionaryContainer);
                    pdfCosArray2 = new PdfCosArray();
                    dictionaryContainer = new PdfCosDictionaryContainer(new PdfCosObject[2]
                    {
            PdfNames.Names,
            (PdfCosObject) pdfCosArray2
                    });
                }
                pdfCosArray2.Add(pdfCosArray1[2 * index]);
                pdfCosArray2.Add(pdfCosArray1[2 * index + 1]);
            }
            dictionaryContainer[PdfNames.Limits] = (PdfCosObject)new PdfCosArray(new PdfCosObject[2]
            {
        pdfCosArray2[0],
        pdfCosArray2[pdfCosArray2.Length - 2]
            });
            writeTerminator.Add(dictionaryContainer);
            // Each pass groups the current level's nodes keywordsToken at a time under new Kids
            // nodes. Each new node's Limits run from its first child's lower bound to its last
            // child's upper bound. Passes repeat until one node remains. Continuing the example,
            // three leaves grouped by 3 form one node with three kids, which ends the loop.
            for (; writeTerminator.Count > 1; writeTerminator = second, second = new List<PdfCosDictionaryContainer>())
            {
                PdfCosArray pdfCosArray3 = new PdfCosArray();
                dictionaryContainer = new PdfCosDictionaryContainer(new PdfCosObject[2]
                {
          PdfNames.Kids,
          (PdfCosObject) pdfCosArray3
                });
                for (int index = 0; index < writeTerminator.Count; ++index)
                {
                    if (index != 0 && index % keywordsToken == 0)
                    {
                        PdfCosString pdfCosString1 = ((pdfCosArray3[0] as PdfCosDictionary)[PdfNames.Limits] as PdfCosArray)[0] as PdfCosString;
                        PdfCosString pdfCosString2 = ((pdfCosArray3[pdfCosArray3.Length - 1] as PdfCosDictionary)[PdfNames.Limits] as PdfCosArray)[1] as PdfCosString;
                        dictionaryContainer[PdfNames.Limits] = (PdfCosObject)new PdfCosArray(new PdfCosObject[2]
                        {
              (PdfCosObject) pdfCosString1,
              (PdfCosObject) pdfCosString2
                        });
                        second.Add(dictionaryContainer);
                        dictionaryContainer = (PdfCosDictionaryContainer)null;
                        if (index < writeTerminator.Count)
                        {
                            pdfCosArray3 = new PdfCosArray();
                            dictionaryContainer = new PdfCosDictionaryContainer(new PdfCosObject[2]
                            {
                PdfNames.Kids,
                (PdfCosObject) pdfCosArray3
                            });
                        }
                    }
                    pdfCosArray3.Add((PdfCosObject)writeTerminator[index]);
                }
                // Closes the last group of the pass, which may hold fewer than keywordsToken
                // children.
                if (dictionaryContainer != null)
                {
                    PdfCosString pdfCosString3 = ((pdfCosArray3[0] as PdfCosDictionary)[PdfNames.Limits] as PdfCosArray)[0] as PdfCosString;
                    PdfCosString pdfCosString4 = ((pdfCosArray3[pdfCosArray3.Length - 1] as PdfCosDictionary)[PdfNames.Limits] as PdfCosArray)[1] as PdfCosString;
                    dictionaryContainer[PdfNames.Limits] = (PdfCosObject)new PdfCosArray(new PdfCosObject[2]
                    {
            (PdfCosObject) pdfCosString3,
            (PdfCosObject) pdfCosString4
                    });
                    second.Add(dictionaryContainer);
                }
            }
            // The single remaining node becomes the root. If it has Kids, it keeps its Limits. If
            // it is a leaf, because every pair fit into one chunk, its Limits entry is set to
            // null.
            this.keywordsToken = (PdfCosDictionary)writeTerminator[0];
            if (this.keywordsToken[PdfNames.Kids] != null)
                return;
            this.keywordsToken[PdfNames.Limits] = (PdfCosObject)null;
        }
    }
}
