/*
 * Keeps a PDF number tree that maps integer keys to COS objects. The tree is either one dictionary
 * holding a sorted Nums array of key/value pairs, or Kids nodes whose Limits bound their keys.
 * Insertion goes down through FindInsertPath, widens the Limits of each visited node with
 * UpdateLimits, then places the pair in the chosen leaf's Nums. Lookup and removal go down through
 * FindPath. Every operation shares the root dictionary, which FindBitmap exposes.
 */
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Win {
    internal class AspectHelper {
        /// <summary>
        /// If the root holds Nums, that array is used directly; otherwise its Kids are searched.
        /// </summary>
        private PdfCosDictionary root;

        /// <summary>
        /// Builds an empty tree: Kids holds one leaf with an empty Nums and Limits [0, 0], so the
        /// first insert has a leaf to land in.
        /// </summary>
        internal AspectHelper() {
            PdfCosDictionaryContainer limits = new PdfCosDictionaryContainer();
            limits[PdfNames.Nums] = new PdfCosArray();
            var range = new PdfCosArray();
            range.Add(new PdfCosNumber(0));
            range.Add(new PdfCosNumber(0));
            limits[PdfNames.Limits] = range;
            var kids = new PdfCosArray();
            kids.Add(limits);
            root = new PdfCosDictionaryContainer();
            root[PdfNames.Kids] = kids;
        }

        internal AspectHelper(PdfCosDictionary root) {
            this.root = root;
        }

        internal PdfCosDictionary FindBitmap {
            get { return root; }
        }

        internal void ConnectConnection(int key, PdfCosObject value) {
            if (root[PdfNames.Nums] != null) {
                InsertEntry(root[PdfNames.Nums] as PdfCosArray, key, value);
                return;
            }
            var kidsArray = root[PdfNames.Kids] as PdfCosArray;
            var leafs = FindInsertPath(kidsArray, key);
            // Limits are widened before the insert so FindPath can find the new key later; for
            // example, the default leaf's [0, 0] becomes [0, 5] after inserting 5.
            UpdateLimits(leafs, key);
            var leaf = leafs[leafs.Count - 1];
            var numsArray = leaf[PdfNames.Nums] as PdfCosArray;
            // A leaf reached through Kids may have no Nums, so one is created and attached here.
            if (numsArray == null) {
                numsArray = new PdfCosArray();
                leaf[PdfNames.Nums] = numsArray;
            }
            InsertEntry(numsArray, key, value);
        }

        /// <summary>
        /// Removes only the first pair with this key, and leaves every node's Limits unchanged.
        /// </summary>
        internal void ExitDialog(int key) {
            if (root[PdfNames.Nums] != null) {
                RemoveEntry(root[PdfNames.Nums] as PdfCosArray, key);
                return;
            }
            var kidsArray = root[PdfNames.Kids] as PdfCosArray;
            var leafs = FindPath(kidsArray, key);
            var leaf = leafs[leafs.Count - 1];
            // A null last element means no node's Limits held the key, so there is nothing to
            // remove.
            if (leaf != null) {
                var numsArray = leaf[PdfNames.Nums] as PdfCosArray;
                RemoveEntry(numsArray, key);
            }
        }

        internal PdfCosObject SortDrive(int key) {
            PdfCosObject objValue = null;
            if (root[PdfNames.Nums] != null) {
                objValue = FindEntry(root[PdfNames.Nums] as PdfCosArray, key);
            }
            else {
                var kidsArray = root[PdfNames.Kids] as PdfCosArray;
                var leafs = FindPath(kidsArray, key);
                var leaf = leafs[leafs.Count - 1];
                if (leaf != null) {
                    var numsArray = leaf[PdfNames.Nums] as PdfCosArray;
                    objValue = FindEntry(numsArray, key);
                }
            }
            return objValue;
        }

        /// <summary>
        /// Nums alternates key and value, so the loop steps by 2. The pair goes before the first
        /// greater key, or at the end. For keys 1, 5, 9 and key 6, i stops at 4, between 5 and 9.
        /// An equal key is stepped past, so a duplicate lands after it.
        /// </summary>
        private void InsertEntry(PdfCosArray nums, int key, PdfCosObject value) {
            int i = 0;
            for (i = 0; i < nums.Length; i += 2) {
                var num = ((PdfCosNumber) nums[i]).Value;
                if (num > key) {
                    break;
                }
            }
            nums.Insert(i, new PdfCosNumber(key));
            nums.Insert(i + 1, value);
        }

        private void RemoveEntry(PdfCosArray nums, int key) {
            int i;
            for (i = 0; i < nums.Length; i += 2) {
                var num = ((PdfCosNumber) nums[i]).Value;
                if (num == key) {
                    // The value is removed first so that index i still points at the key for the
                    // second removal.
                    nums.RemoveAt(i + 1);
                    nums.RemoveAt(i);
                    return;
                }
            }
        }

        private PdfCosObject FindEntry(PdfCosArray nums, int key) {
            PdfCosObject objValue = null;
            for (int i = 0; i < nums.Length; i += 2) {
                var num = ((PdfCosNumber) nums[i]).Value;
                if (num == key) {
                    objValue = nums[i + 1];
                    break;
                }
            }
            return objValue;
        }

        private List<PdfCosDictionary> FindInsertPath(PdfCosArray kids, int key) {
            var path = new List<PdfCosDictionary>();
            FindInsertPath(kids, key, path);
            return path;
        }

        /// <summary>
        /// Takes the first kid whose upper limit is at least the key, or the last kid when the key
        /// is above every range, then descends into its Kids. For kids [0, 10] and [20, 30], both
        /// key 15 and key 40 choose the second kid.
        /// </summary>
        private void FindInsertPath(PdfCosArray kids, int key, List<PdfCosDictionary> path) {
            PdfCosDictionary leaf = null;
            for (int i = 0; i < kids.Length; i++) {
                leaf = null;
                var node = kids[i] as PdfCosDictionary;
                var limits = node[PdfNames.Limits] as PdfCosArray;
                var min = ((PdfCosNumber) limits[0]).Value;
                var max = (int) ((PdfCosNumber) limits[1]).Value;
                if (key <= max) {
                    leaf = node;
                }
                else if (i == kids.Length - 1) {
                    leaf = node;
                }
                if (leaf != null) {
                    path.Add(leaf);
                    var subKids = leaf[PdfNames.Kids] as PdfCosArray;
                    if (subKids != null) {
                        FindInsertPath(subKids, key, path);
                        return;
                    }
                    break;
                }
            }
        }

        /// <summary>
        /// Stretches each node's Limits on the path to cover the key, writing only bounds that
        /// change and then setting CloseDirectory on that array.
        /// </summary>
        private void UpdateLimits(List<PdfCosDictionary> path, int key) {
            for (int i = 0; i < path.Count; i++) {
                var limits = path[i][PdfNames.Limits] as PdfCosArray;
                var min = (int) ((PdfCosNumber) limits[0]).Value;
                var max = (int) ((PdfCosNumber) limits[1]).Value;
                if (key < min) {
                    ((PdfCosNumber) limits[0]).Value = key;
                    limits.CloseDirectory = true;
                }
                if (key > max) {
                    ((PdfCosNumber) limits[1]).Value = key;
                    limits.CloseDirectory = true;
                }
            }
        }

        private List<PdfCosDictionary> FindPath(PdfCosArray kids, int key) {
            var path = new List<PdfCosDictionary>();
            FindPath(kids, key, path);
            return path;
        }

        /// <summary>
        /// At each level, a null is appended when no kid's Limits contain the key. So the path is
        /// never empty, and its last element is null exactly when the search failed. For kids [0,
        /// 10] and [20, 30], key 15 falls in the gap and fails.
        /// </summary>
        private void FindPath(PdfCosArray kids, int key, List<PdfCosDictionary> path) {
            bool flag = false;
            for (int i = 0; i < kids.Length; i++) {
                var node = kids[i] as PdfCosDictionary;
                var limits = node[PdfNames.Limits] as PdfCosArray;
                var min = (int) ((PdfCosNumber) limits[0]).Value;
                var max = (int) ((PdfCosNumber) limits[1]).Value;
                if (key >= min) {
                    if (key <= max) {
                        path.Add(node);
                        var subKids = node[PdfNames.Kids] as PdfCosArray;
                        if (subKids != null) {
                            FindPath(subKids, key, path);
                        }
                        flag = true;
                        break;
                    }
                }
            }
            if (!flag) {
                path.Add(null);
            }
        }
    }
}
