/*
 * Maintains a PDF number tree. Integer keys, each paired with a value, are kept sorted in Nums
 * arrays in leaf nodes, which are reached through Kids arrays, and each node's Limits give its
 * smallest and largest key. NavigateForm inserts a pair, ConnectOptions removes one and
 * SortBookmark looks one up. Each of them works directly on a root that holds Nums itself;
 * otherwise it first collects the path of nodes from one of the root's kids down to a leaf.
 * Insertion picks its path with AllocateStub and widens Limits along it, while removal and lookup
 * use QuoteMethod, which follows only nodes whose Limits already contain the key.
 */
namespace MivaFen.Wpf
{
    using System;
    using System.Collections.Generic;
    using MivaFen.Core;
    using MivaFen.Core.Cos;

    internal class TemplateService
    {
        /// <summary>
        /// The root dictionary. The tree is edited in place through it, so TestPartition reflects
        /// every change.
        /// </summary>
        private PdfCosDictionary urlList;

        internal TemplateService ()
        {

            // The default tree is a root with one empty leaf whose Limits start at [0 0].
            // UncheckPlugin only widens Limits, so the first inserted key stretches them to
            // include 0; for example, inserting 7 gives [0 7].
            var leafDictionary = new PdfCosDictionaryContainer ();
            leafDictionary [PdfNames.Nums] = new PdfCosArray ();
            PdfCosArray limitsArray = new PdfCosArray ();
            limitsArray.Add (new PdfCosNumber (0));
            limitsArray.Add (new PdfCosNumber (0));
            leafDictionary [PdfNames.Limits] = limitsArray;

            PdfCosArray kidsTable = new PdfCosArray ();
            kidsTable.Add (leafDictionary);

            urlList = new PdfCosDictionaryContainer ();
            urlList [PdfNames.Kids] = kidsTable;
        }

        internal TemplateService (PdfCosDictionary urlList)
        {
            this.urlList = urlList;
        }

        internal PdfCosDictionary TestPartition {
            get {
                return urlList;
            }
        }

        internal void NavigateForm (Int32 urlList, PdfCosObject colorHeader)
        {

            // A root with its own Nums is treated as a single flat leaf, and its Kids are ignored.
            if (this.urlList [PdfNames.Nums] != null) {
                ListBitmap (this.urlList [PdfNames.Nums] as PdfCosArray, urlList, colorHeader);
            } else {
                var kidsArray = this.urlList [PdfNames.Kids] as PdfCosArray;
                // The path runs from one of the root's kids down to a leaf and does not include
                // the root, so the root's Limits are never updated.
                var transition = AllocateStub (kidsArray, urlList);
                UncheckPlugin (transition, urlList);
                // The last node on the path has no Kids. If it also lacks Nums, an empty array is
                // created and stored in it so the inserted pair is kept.
                var startTable = transition [transition.Count - 1];
                var downsampleArray = startTable [PdfNames.Nums] as PdfCosArray;
                if (downsampleArray == null) {
                    downsampleArray = new PdfCosArray ();
                    startTable [PdfNames.Nums] = downsampleArray;
                }
                ListBitmap (downsampleArray, urlList, colorHeader);
            }
        }

        internal void ConnectOptions (Int32 urlList)
        {

            if (this.urlList [PdfNames.Nums] != null) {
                SearchAspect (this.urlList [PdfNames.Nums] as PdfCosArray, urlList);
            } else {

                var kidsArray = this.urlList [PdfNames.Kids] as PdfCosArray;
                // QuoteMethod appends null when no node at some level covers the key. A null last
                // entry therefore means the key lies outside the Limits, and nothing is removed.
                var transition = QuoteMethod (kidsArray, urlList);
                var subkeyNode = transition [transition.Count - 1];
                if (subkeyNode != null) {
                    var leafTable = subkeyNode [PdfNames.Nums] as PdfCosArray;
                    // Limits along the path are left as they were after the removal.
                    SearchAspect (leafTable, urlList);
                }
            }
        }

        /// <summary>
        /// Returns the value paired with the key. It returns null when the covering leaf lacks the
        /// key or when no Limits cover it.
        /// </summary>
        internal PdfCosObject SortBookmark (Int32 urlList)
        {

            PdfCosObject textColor = null;

            if (this.urlList [PdfNames.Nums] != null) {
                textColor = DisconnectPage (this.urlList [PdfNames.Nums] as PdfCosArray, urlList);
            } else {

                var kidsArray = this.urlList [PdfNames.Kids] as PdfCosArray;
                var transition = QuoteMethod (kidsArray, urlList);
                var subkeyNode = transition [transition.Count - 1];
                if (subkeyNode != null) {

                    var leafTable = subkeyNode [PdfNames.Nums] as PdfCosArray;
                    textColor = DisconnectPage (leafTable, urlList);
                }
            }

            return textColor;
        }

        /// <summary>
        /// Keeps Nums sorted, with keys at even indices and each value right after its key. The
        /// scan stops at the first key greater than the new one, so an equal key is added after the
        /// existing ones rather than replacing them. For example, with [1 a 5 b], inserting 3 stops
        /// at index 2 and gives [1 a 3 x 5 b], while inserting 9 runs to the end and appends.
        /// </summary>
        private void ListBitmap (PdfCosArray urlList, Int32 colorHeader, PdfCosObject propStoreAvailable)
        {

            Int32 index = 0;
            for (index = 0; index < urlList.Length; index += 2) {
                if ((urlList [index] as PdfCosNumber).Value > colorHeader) {
                    break;
                }
            }

            urlList.Insert (index, new PdfCosNumber (colorHeader));
            urlList.Insert (index + 1, propStoreAvailable);
        }

        /// <summary>
        /// Removes only the first pair whose key equals the given one. The value goes first so that
        /// index still points at the key for the second RemoveAt.
        /// </summary>
        private void SearchAspect (PdfCosArray urlList, Int32 colorHeader)
        {

            Int32 index = 0;

            for (index = 0; index < urlList.Length; index += 2) {

                if ((urlList [index] as PdfCosNumber).Value == colorHeader) {
                    urlList.RemoveAt (index + 1);
                    urlList.RemoveAt (index);
                    break;
                }
            }
        }

        /// <summary>
        /// Scans the keys at even indices in order and returns the value of the first match.
        /// </summary>
        private PdfCosObject DisconnectPage (PdfCosArray urlList, Int32 colorHeader)
        {

            PdfCosObject bgColor = null;

            for (Int32 index = 0; index < urlList.Length; index += 2) {

                if ((urlList [index] as PdfCosNumber).Value == colorHeader) {
                    bgColor = urlList [index + 1];
                    break;
                }
            }

            return bgColor;
        }

        private List<PdfCosDictionary> AllocateStub (PdfCosArray urlList, Int32 colorHeader)
        {

            var pageAcc = new List<PdfCosDictionary> ();
            AllocateStub (urlList, colorHeader, pageAcc);
            return pageAcc;
        }

        /// <summary>
        /// At each level, takes the first kid whose upper limit is at least the key, or the last
        /// kid when the key exceeds every upper limit, and recurses into that kid's Kids. For
        /// example, kids with Limits [0 10] and [11 20] send 15 to the second kid, and 25 also goes
        /// to the second. The choice uses only the upper limit, so a key below a kid's lower limit
        /// still goes to that kid.
        /// </summary>
        private void AllocateStub (PdfCosArray urlList, Int32 colorHeader, List<PdfCosDictionary> propStoreAvailable)
        {

            PdfCosDictionary targetTable = null;
            for (Int32 index = 0; index < urlList.Length; index++) {

                // Reset on each pass so that a kid rejected by the test is not added to the path.
                targetTable = null;

                var subTable = urlList [index] as PdfCosDictionary;
                var deleteResult = subTable [PdfNames.Limits] as PdfCosArray;
                Int32 max = (Int32)(deleteResult [1] as PdfCosNumber).Value;
                if (colorHeader <= max) {
                    targetTable = subTable;
                } else if (index == urlList.Length - 1) {
                    targetTable = subTable;
                }

                if (targetTable != null) {
                    propStoreAvailable.Add (targetTable);

                    var kidsTable = targetTable [PdfNames.Kids] as PdfCosArray;
                    if (kidsTable == null) {
                        // A node without Kids is a leaf, so the descent ends with it as the last
                        // path entry.
                        break;
                    }
                    AllocateStub (kidsTable, colorHeader, propStoreAvailable);
                    // Returning after the recursion stops the loop, so no sibling at this level is
                    // added.
                    return;
                }
            }
        }

        /// <summary>
        /// Widens the Limits of each node on the path so they include the key. For example, [5 9]
        /// with key 3 becomes [3 9], and with key 12 becomes [5 12]. CloseBuilder is set on any
        /// Limits array that changed.
        /// </summary>
        private void UncheckPlugin (List<PdfCosDictionary> urlList, Int32 colorHeader)
        {

            for (Int32 index = 0; index < urlList.Count; index++) {

                var lAndUArray = urlList [index] [PdfNames.Limits] as PdfCosArray;

                var indexAttention = (Int32)(lAndUArray [0] as PdfCosNumber).Value;
                var unknownStart = (Int32)(lAndUArray [1] as PdfCosNumber).Value;

                if (colorHeader < indexAttention) {

                    (lAndUArray [0] as PdfCosNumber).Value = colorHeader;
                    lAndUArray.CloseBuilder = true;
                }

                if (colorHeader > unknownStart) {

                    (lAndUArray [1] as PdfCosNumber).Value = colorHeader;
                    lAndUArray.CloseBuilder = true;
                }
            }
        }

        private List<PdfCosDictionary> QuoteMethod (PdfCosArray urlList, Int32 colorHeader)
        {

            var pageAcc = new List<PdfCosDictionary> ();
            QuoteMethod (urlList, colorHeader, pageAcc);
            return pageAcc;
        }

        /// <summary>
        /// Follows only a kid whose Limits contain the key, min and max inclusive. It stops at the
        /// first such kid even if that kid's subtree turns out not to hold the key.
        /// </summary>
        private void QuoteMethod (PdfCosArray urlList, Int32 colorHeader, List<PdfCosDictionary> propStoreAvailable)
        {
            var hitBoundary = false;
            for (Int32 index = 0; index < urlList.Length; index++) {

                var subTable = urlList [index] as PdfCosDictionary;
                var deleteResult = subTable [PdfNames.Limits] as PdfCosArray;
                Int32 min = (Int32)(deleteResult [0] as PdfCosNumber).Value;
                Int32 max = (Int32)(deleteResult [1] as PdfCosNumber).Value;

                if (colorHeader < min) {
                    continue;
                } else if (colorHeader > max) {
                    continue;
                }
                propStoreAvailable.Add (subTable);
                var kidsTable = subTable [PdfNames.Kids] as PdfCosArray;
                if (kidsTable == null) {
                    hitBoundary = true;
                    break;
                }
                QuoteMethod (kidsTable, colorHeader, propStoreAvailable);
                hitBoundary = true;
                break;
            }
            // No kid at this level covers the key, so null is added and becomes the last path
            // entry that callers check.
            if (!hitBoundary) {
                propStoreAvailable.Add (null);
            }

        }
    }
}
