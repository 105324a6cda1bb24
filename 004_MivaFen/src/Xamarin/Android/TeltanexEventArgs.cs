/*
 * Keeps a tree of dictionaries that maps integer keys to COS objects, shaped like a PDF number
 * tree: inner nodes hold Kids, leaves hold a Nums array of alternating key/value entries, and
 * nodes below the root carry a two-number Limits range. Each public operation first checks whether
 * the root holds Nums itself, and then either works on that array directly or walks down to a
 * leaf. Inserts take a permissive walk that always reaches a leaf and widens Limits along the way.
 * Removal and lookup take a strict walk that gives up when no range contains the key.
 */
using System.Collections.Generic;

using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Xamarin.Android
{
    internal class TeltanexEventArgs
    {
        /// <summary>
        /// Root of the tree. OpenNode returns this same object, so changes made through it reach
        /// the tree.
        /// </summary>
        private PdfCosDictionary versionCache;

        /// <summary>
        /// Starts with one empty leaf whose Limits are [0, 0], so the first insert always finds a
        /// leaf. The root itself gets no Limits.
        /// </summary>
        internal TeltanexEventArgs()
        {
            var leafNode = new PdfCosDictionaryContainer();
            leafNode[PdfNames.Nums] = new PdfCosArray();

            var limits = new PdfCosArray();
            limits.Add(new PdfCosNumber(0));
            limits.Add(new PdfCosNumber(0));
            leafNode[PdfNames.Limits] = limits;

            var kids = new PdfCosArray();
            kids.Add(leafNode);

            this.versionCache = new PdfCosDictionaryContainer();
            this.versionCache[PdfNames.Kids] = kids;
        }

        /// <summary>
        /// Keeps a reference to the given root, so later inserts and removals change the caller's
        /// dictionary.
        /// </summary>
        internal TeltanexEventArgs(PdfCosDictionary versionCache)
        {
            this.versionCache = versionCache;
        }

        internal PdfCosDictionary OpenNode
        {
            get
            {
                return this.versionCache;
            }
        }

        /// <summary>
        /// The int parameter is the key; this.versionCache is still the root. With Kids, the whole
        /// path to a leaf is found and widened before the pair goes into the last node's Nums,
        /// which is created if missing.
        /// </summary>
        internal void NavigateMenuItem(int versionCache, PdfCosObject rootContainer)
        {
            if (this.versionCache[PdfNames.Nums] != null)
            {
                this.ExtractDisk(this.versionCache[PdfNames.Nums] as PdfCosArray, versionCache, rootContainer);
            }
            else
            {
                var kids = this.versionCache[PdfNames.Kids] as PdfCosArray;
                var registry = this.NavigateRegistry(kids, versionCache);

                // The whole path is widened, not just the leaf, so that a later strict walk by
                // SplitTextFile can reach the new key.
                this.RemoveStream(registry, versionCache);

                var container = registry[registry.Count - 1];
                var nums = container[PdfNames.Nums] as PdfCosArray;

                if (nums == null)
                {
                    nums = new PdfCosArray();
                    container[PdfNames.Nums] = nums;
                }

                this.ExtractDisk(nums, versionCache, rootContainer);
            }
        }

        /// <summary>
        /// Removes the first pair with this key. Limits are never narrowed afterwards.
        /// </summary>
        internal void OrderMenuItem(int versionCache)
        {
            if (this.versionCache[PdfNames.Nums] != null)
            {
                this.EnableMenu(this.versionCache[PdfNames.Nums] as PdfCosArray, versionCache);
            }
            else
            {
                var kids = this.versionCache[PdfNames.Kids] as PdfCosArray;
                var registry = this.SplitTextFile(kids, versionCache);

                // A null last entry means the strict walk found no matching child at some level,
                // so nothing is removed.
                var container = registry[registry.Count - 1];
                if (container != null)
                {
                    var nums = container[PdfNames.Nums] as PdfCosArray;
                    this.EnableMenu(nums, versionCache);
                }
            }
        }

        /// <summary>
        /// Returns null when the walk fails or the leaf holds no such key.
        /// </summary>
        internal PdfCosObject QuoteSolution(int versionCache)
        {
            PdfCosObject obj = null;

            if (this.versionCache[PdfNames.Nums] != null)
            {
                obj = this.RebuildToolbar(this.versionCache[PdfNames.Nums] as PdfCosArray, versionCache);
            }
            else
            {
                var kids = this.versionCache[PdfNames.Kids] as PdfCosArray;
                var registry = this.SplitTextFile(kids, versionCache);

                var container = registry[registry.Count - 1];
                if (container != null)
                {
                    var nums = container[PdfNames.Nums] as PdfCosArray;
                    obj = this.RebuildToolbar(nums, versionCache);
                }
            }

            return obj;
        }

        /// <summary>
        /// Inserts the pair before the first larger key, which keeps Nums sorted; an equal key goes
        /// after the existing ones, so duplicates are kept. Example: for [1,a,5,b] and key 3, the
        /// scan stops at index 2, giving [1,a,3,x,5,b]; for key 9, the index reaches the array
        /// length and the pair is appended.
        /// </summary>
        private void ExtractDisk(PdfCosArray versionCache, int rootContainer, PdfCosObject containerCache)
        {
            var destinationIndex = 0;

            for (destinationIndex = 0; destinationIndex < versionCache.Length; destinationIndex += 2)
            {
                var key = versionCache[destinationIndex] as PdfCosNumber;
                if (key.Value > rootContainer)
                {
                    break;
                }
            }

            versionCache.Insert(destinationIndex, new PdfCosNumber(rootContainer));
            versionCache.Insert(destinationIndex + 1, containerCache);
        }

        private void EnableMenu(PdfCosArray versionCache, int rootContainer)
        {
            for (var i = 0; i < versionCache.Length; i += 2)
            {
                var key = versionCache[i] as PdfCosNumber;
                if (key.Value == rootContainer)
                {
                    // The value goes first so that index i still points at the key; removing the
                    // key first would shift the value down, and the second call would then delete
                    // the next key.
                    versionCache.RemoveAt(i + 1);
                    versionCache.RemoveAt(i);
                    break;
                }
            }
        }

        /// <summary>
        /// Same even-index scan as EnableMenu, but read-only.
        /// </summary>
        private PdfCosObject RebuildToolbar(PdfCosArray versionCache, int rootContainer)
        {
            PdfCosObject obj = null;

            for (var i = 0; i < versionCache.Length; i += 2)
            {
                var key = versionCache[i] as PdfCosNumber;
                if (key.Value == rootContainer)
                {
                    obj = versionCache[i + 1];
                    break;
                }
            }

            return obj;
        }

        private List<PdfCosDictionary> NavigateRegistry(PdfCosArray versionCache, int rootContainer)
        {
            var registry = new List<PdfCosDictionary>();
            this.NavigateRegistry(versionCache, rootContainer, registry);
            return registry;
        }

        /// <summary>
        /// Takes the first child whose upper limit is at least the key, or the last child when the
        /// key is above every range, then descends into its Kids until reaching a node without
        /// Kids. Example: for children [0,10] and [11,20] and key 25, the second child is taken.
        /// </summary>
        private void NavigateRegistry(PdfCosArray versionCache, int rootContainer, List<PdfCosDictionary> containerCache)
        {
            PdfCosDictionary resultCache = null;

            for (var i = 0; i < versionCache.Length; ++i)
            {
                resultCache = null;

                var node = versionCache[i] as PdfCosDictionary;
                var limits = node[PdfNames.Limits] as PdfCosArray;
                var lowerLimit = (int)(limits[0] as PdfCosNumber).Value;
                var upperLimit = (int)(limits[1] as PdfCosNumber).Value;

                if (rootContainer <= upperLimit)
                {
                    resultCache = node;
                }
                else if (i == versionCache.Length - 1)
                {
                    resultCache = node;
                }

                if (resultCache != null)
                {
                    containerCache.Add(resultCache);

                    var kids = resultCache[PdfNames.Kids] as PdfCosArray;

                    if (kids == null)
                    {
                        break;
                    }

                    this.NavigateRegistry(kids, rootContainer, containerCache);
                    break;
                }
            }
        }

        /// <summary>
        /// Moves each bound outward just enough to include the key and sets DeleteLine on the
        /// changed array. Example: [0,0] becomes [0,7] for key 7, and [-3,0] for key -3.
        /// </summary>
        private void RemoveStream(List<PdfCosDictionary> versionCache, int rootContainer)
        {
            for (var i = 0; i < versionCache.Count; ++i)
            {
                var limits = versionCache[i][PdfNames.Limits] as PdfCosArray;
                var lowerLimit = (int)(limits[0] as PdfCosNumber).Value;
                var upperLimit = (int)(limits[1] as PdfCosNumber).Value;

                if (rootContainer < lowerLimit)
                {
                    (limits[0] as PdfCosNumber).Value = rootContainer;
                    limits.DeleteLine = true;
                }

                if (rootContainer > upperLimit)
                {
                    (limits[1] as PdfCosNumber).Value = rootContainer;
                    limits.DeleteLine = true;
                }
            }
        }

        private List<PdfCosDictionary> SplitTextFile(PdfCosArray versionCache, int rootContainer)
        {
            var registry = new List<PdfCosDictionary>();
            this.SplitTextFile(versionCache, rootContainer, registry);
            return registry;
        }

        /// <summary>
        /// Follows a child only when the key lies inclusively inside its Limits. When no child at a
        /// level matches, null is appended and the walk stops.
        /// </summary>
        private void SplitTextFile(PdfCosArray versionCache, int rootContainer, List<PdfCosDictionary> containerCache)
        {
            var isFiltered = false;
            for (var i = 0; i < versionCache.Length; ++i)
            {
                var node = versionCache[i] as PdfCosDictionary;
                var limits = node[PdfNames.Limits] as PdfCosArray;
                var lowerLimit = (int)(limits[0] as PdfCosNumber).Value;
                var upperLimit = (int)(limits[1] as PdfCosNumber).Value;
                if (rootContainer >= lowerLimit && rootContainer <= upperLimit)
                {
                    containerCache.Add(node);

                    var kids = node[PdfNames.Kids] as PdfCosArray;
                    if (kids != null)
                    {
                        this.SplitTextFile(kids, rootContainer, containerCache);
                    }

                    isFiltered = true;
                    break;
                }
            }

            if (!isFiltered)
            {
                containerCache.Add(null);
            }

        }
    }
}
