/*
 * Maintains an integer-keyed map stored as a PDF-style number tree. Leaf dictionaries hold a Nums
 * array of alternating keys and values in ascending key order, and inner dictionaries hold Kids
 * arrays whose entries carry Limits giving the smallest and largest key below them. Insert, remove
 * and lookup first check whether the top dictionary holds Nums itself; if it does not, they walk
 * Kids down to a leaf. Insertion picks a leaf by upper limit and widens the limits of each node on
 * the way, while removal and lookup follow only nodes whose limits contain the key. All three
 * operations edit the shared dictionary in place.
 */
using System;
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Xamarin.Mac
{
    internal class NetworkSettings
    {
        /// <summary>
        /// Top dictionary of the tree, holding either Nums directly or a Kids array.
        /// </summary>
        private PdfCosDictionary activeOptions;

        /// <summary>
        /// Builds an empty tree: a top dictionary without Nums whose Kids holds one leaf with an
        /// empty Nums and Limits [0, 0], so every operation takes the Kids path.
        /// </summary>
        internal NetworkSettings()

        {
            PdfCosDictionaryContainer root = new PdfCosDictionaryContainer();

            root[PdfNames.Nums] = new PdfCosArray();

            PdfCosArray limits = new PdfCosArray();
            limits.Add(new PdfCosNumber(0));
            limits.Add(new PdfCosNumber(0));

            root[PdfNames.Limits] = limits;

            PdfCosArray kids = new PdfCosArray();
            kids.Add(root);

            activeOptions = new PdfCosDictionaryContainer();
            activeOptions[PdfNames.Kids] = kids;
        }

        internal NetworkSettings(PdfCosDictionary activeOptions)
        {
            // Keeps a reference to the given dictionary without checking its shape.
            this.activeOptions = activeOptions;
        }

        /// <summary>
        /// Returns the same dictionary the operations edit, so callers see later changes.
        /// </summary>
        internal PdfCosDictionary ClearVector
        {
            get { return activeOptions; }
        }

        /// <summary>
        /// Inserts key activeOptions with value parentFilter; the int parameter shadows the field,
        /// which is reached through this. Example on a new tree: key 5 exceeds the only leaf's
        /// upper limit 0, but that leaf is chosen as the last-kid fallback, its Limits widen to [0,
        /// 5], and 5 and the value are added to its Nums.
        /// </summary>
        internal void UpdateSelection(int activeOptions, PdfCosObject parentFilter)
        {
            if (this.activeOptions[PdfNames.Nums] != null)
            {
                this.OrderMenuItem(this.activeOptions[PdfNames.Nums] as PdfCosArray, activeOptions, parentFilter);
            }
            else
            {
                PdfCosArray kids = this.activeOptions[PdfNames.Kids] as PdfCosArray;

                List<PdfCosDictionary> curretNodes = this.NavigateGroup(kids, activeOptions);

                // Limits are widened along the whole path before the leaf is edited, so later
                // lookups that follow limit ranges can reach the new key.
                this.FindPane(curretNodes, activeOptions);

                // The last path entry is the leaf; the path is non-empty whenever the kids array
                // is, since the last kid is taken as a fallback.
                PdfCosDictionary obj = curretNodes[curretNodes.Count - 1];

                PdfCosArray objNums = obj[PdfNames.Nums] as PdfCosArray;
                
                // A chosen node without Nums gets a new empty array so the pair has somewhere to
                // go.
                if (objNums == null)
                {
                    objNums = new PdfCosArray();
                    obj[PdfNames.Nums] = objNums;
                }

                this.OrderMenuItem(objNums, activeOptions, parentFilter);
            }
        }

        /// <summary>
        /// Removes the first pair whose key equals activeOptions; if no leaf's limits contain the
        /// key, nothing changes. Limits are not narrowed afterwards.
        /// </summary>
        internal void IncreaseDevice(int activeOptions)
        {
            if (this.activeOptions[PdfNames.Nums] != null)
            {
                this.BuildAspect(this.activeOptions[PdfNames.Nums] as PdfCosArray, activeOptions);
            }
            else
            {
                PdfCosArray kids = this.activeOptions[PdfNames.Kids] as PdfCosArray;

                List<PdfCosDictionary> curretNodes = this.RebuildSolution(kids, activeOptions);

                PdfCosDictionary obj = curretNodes[curretNodes.Count - 1];

                // RebuildSolution ends its path with null when no kid at some level covers the
                // key, so null here means the key is absent.
                if (obj != null)
                {
                    PdfCosArray objNums = obj[PdfNames.Nums] as PdfCosArray;
                    this.BuildAspect(objNums, activeOptions);
                }
            }
        }

        /// <summary>
        /// Returns the value stored under the key, or null when no pair or covering leaf exists.
        /// </summary>
        internal PdfCosObject CheckNode(int activeOptions)
        {
            PdfCosObject device = null;
            if (this.activeOptions[PdfNames.Nums] != null)
            {
                device = this.CheckVector(this.activeOptions[PdfNames.Nums] as PdfCosArray, activeOptions);
            }
            else
            {
                PdfCosArray kids = this.activeOptions[PdfNames.Kids] as PdfCosArray;

                List<PdfCosDictionary> curretNodes = this.RebuildSolution(kids, activeOptions);

                PdfCosDictionary obj = curretNodes[curretNodes.Count - 1];

                if (obj != null)
                {
                    PdfCosArray objNums = obj[PdfNames.Nums] as PdfCosArray;
                    device = this.CheckVector(objNums, activeOptions);
                }
            }

            return device;
        }


        // sorted arrays
        private void OrderMenuItem(PdfCosArray activeOptions, int parentFilter, PdfCosObject messageCount)
        {
            // Finds the first key at an even index that is greater than parentFilter and inserts
            // the pair there, keeping ascending order. An equal key goes after existing ones, so
            // duplicates are kept. Example: [1, a, 5, b] with key 3 stops at i = 2 and becomes [1,
            // a, 3, x, 5, b]; a key above all others is appended.
            int i = 0;
            for (i = 0; i < activeOptions.Length; i += 2)
            {
                if ((activeOptions[i] as PdfCosNumber).Value > parentFilter)
                {
                    break;
                }
            }

            activeOptions.Insert(i, new PdfCosNumber(parentFilter));
            activeOptions.Insert(i + 1, messageCount);
        }

        private void BuildAspect(PdfCosArray activeOptions, int parentFilter)
        {
            // Removes only the first matching pair; the value at i + 1 goes before the key so
            // index i still points at the key.
            int i = 0;
            for (i = 0; i < activeOptions.Length; i += 2)
            {
                if ((activeOptions[i] as PdfCosNumber).Value == parentFilter)
                {
                    activeOptions.RemoveAt(i + 1);
                    activeOptions.RemoveAt(i);
                    return;
                }
            }
        }

        private PdfCosObject CheckVector(PdfCosArray activeOptions, int parentFilter)
        {
            // Steps through keys at even indices and returns the value after the first equal key,
            // or null.
            PdfCosObject device = null;
            int i = 0;
            while (i < activeOptions.Length)
            {
                if ((activeOptions[i] as PdfCosNumber).Value == parentFilter)
                {
                    device = activeOptions[i + 1];
                    break;
                }

                i += 2;
            }

            return device;
        }

        private List<PdfCosDictionary> NavigateGroup(PdfCosArray activeOptions, int parentFilter)
        {
            // Collects the root-to-leaf path an insert should use.
            List<PdfCosDictionary> messageCount = new List<PdfCosDictionary>();

            this.NavigateGroup(activeOptions, parentFilter, messageCount);

            return messageCount;
        }

        private void NavigateGroup(PdfCosArray activeOptions, int parentFilter, List<PdfCosDictionary> messageCount)
        {
            // At each level picks the first kid whose upper limit is at least the key, or the last
            // kid when the key exceeds every upper limit, then descends into that kid's Kids until
            // a node has none. The lower limit plays no part in the choice. Example: kids with
            // limits [0, 9] and [10, 19]: key 4 picks the first, key 15 the second, and key 30 the
            // second as fallback.
            PdfCosDictionary node = null;

            for (int i = 0; i < activeOptions.Length; i++)
            {
                node = null;

                var kid1 = activeOptions[i] as PdfCosDictionary;
                PdfCosArray kidLimits = kid1[PdfNames.Limits] as PdfCosArray;

                double minLimit = (kidLimits[0] as PdfCosNumber).Value;
                int maxLimit = (int)(kidLimits[1] as PdfCosNumber).Value;

                if (parentFilter <= maxLimit)
                {
                    node = kid1;
                }
                else if (i == activeOptions.Length - 1)
                {
                    node = kid1;
                }

                if (node != null)
                {
                    messageCount.Add(node);

                    PdfCosArray nodeKids = node[PdfNames.Kids] as PdfCosArray;

                    if (nodeKids == null)
                    {
                        break;
                    }
                    else
                    {
                        this.NavigateGroup(nodeKids, parentFilter, messageCount);
                        break;
                    }
                }
            }
        }

        private void FindPane(List<PdfCosDictionary> activeOptions, int parentFilter)
        {
            // Widens each path node's Limits to include the key and sets FreeAddin on any limits
            // array it changes. Example: limits [10, 20] with key 25 become [10, 25], while key 15
            // leaves them untouched.
            int i = 0;

            while (i < activeOptions.Count)
            {
                PdfCosArray kidLimits = activeOptions[i][PdfNames.Limits] as PdfCosArray;

                int min = (int)(kidLimits[0] as PdfCosNumber).Value;
                int max = (int)(kidLimits[1] as PdfCosNumber).Value;

                if (parentFilter < min)
                {
                    (kidLimits[0] as PdfCosNumber).Value = parentFilter;
                    kidLimits.FreeAddin = true;
                }

                if (parentFilter > max)
                {
                    (kidLimits[1] as PdfCosNumber).Value = parentFilter;
                    kidLimits.FreeAddin = true;
                }

                i++;
            }
        }

        private List<PdfCosDictionary> RebuildSolution(PdfCosArray activeOptions, int parentFilter)
        {
            // Collects the path a lookup or removal should follow.
            List<PdfCosDictionary> messageCount = new List<PdfCosDictionary>();

            this.RebuildSolution(activeOptions, parentFilter, messageCount);

            return messageCount;
        }

        private void RebuildSolution(PdfCosArray activeOptions, int parentFilter, List<PdfCosDictionary> messageCount)
        {
            // Unlike NavigateGroup, this follows only a kid whose min..max range contains the key,
            // with no fallback. When a level has no such kid, null is appended, which callers read
            // as not found. Example: kids [0, 9] and [20, 29] with key 15 give a path ending in
            // null.
            bool found = false;

            for (int i = 0; i < activeOptions.Length; i++)
            {
                var kid1 = activeOptions[i] as PdfCosDictionary;
                PdfCosArray kidLimits = kid1[PdfNames.Limits] as PdfCosArray;

                int min = (int)(kidLimits[0] as PdfCosNumber).Value;
                int max = (int)(kidLimits[1] as PdfCosNumber).Value;

                if (parentFilter >= min && parentFilter <= max)
                {
                    messageCount.Add(kid1);

                    PdfCosArray kids = kid1[PdfNames.Kids] as PdfCosArray;

                    if (kids != null)
                    {
                        this.RebuildSolution(kids, parentFilter, messageCount);
                    }

                    found = true;
                    break;
                }
            }

            if (found == false)
            {
                messageCount.Add(null);
            }
        }
    }
}
