using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Uwp
{
    class AspectEditor
    {
        /// <summary>
        /// Root dictionary that every method edits: it holds either a Nums array of key/value pairs
        /// directly or a Kids array of child nodes, each child carrying a Limits array of [low,
        /// high].
        /// </summary>
        PdfCosDictionary keywordsSet;

        /// <summary>
        /// Builds a root whose Kids holds a single leaf with an empty Nums array and Limits [0, 0],
        /// so the tree path in OrderPane has a leaf to descend into.
        /// </summary>
        internal AspectEditor()
        {
            var nums = new PdfCosDictionaryContainer();
            nums[PdfNames.Nums] = new PdfCosArray();

            var limits = new PdfCosArray();
            limits.Add(new PdfCosNumber(0));
            limits.Add(new PdfCosNumber(0));
            nums[PdfNames.Limits] = limits;

            var kids = new PdfCosArray();
            kids.Add(nums);

            keywordsSet = new PdfCosDictionaryContainer();
            keywordsSet[PdfNames.Kids] = kids;
        }

        /// <summary>
        /// Keeps a reference to the given dictionary, so later edits change that object.
        /// </summary>
        internal AspectEditor(PdfCosDictionary keywordsSet)
        {
            this.keywordsSet = keywordsSet;
        }

        internal PdfCosDictionary JoinDeployment
        {
            get
            {
                return keywordsSet;
            }
        }

        /// <summary>
        /// Inserts a key/value pair. A flat root is edited directly; otherwise the path of nodes
        /// toward the key is collected, the Limits along it are widened, and the pair goes into the
        /// deepest node's Nums.
        /// </summary>
        internal void OrderPane(int keywordsSet, PdfCosObject handlerInstance)
        {
            if (this.keywordsSet[PdfNames.Nums] != null)
            {
                CleanAspect(this.keywordsSet[PdfNames.Nums] as PdfCosArray, keywordsSet, handlerInstance);
            }
            else
            {
                var kids = this.keywordsSet[PdfNames.Kids] as PdfCosArray;
                var linkCollection = CopyDeployment(kids, keywordsSet);
                AddMenu(linkCollection, keywordsSet);

                // The path ends at the deepest node reached, and that node receives the pair.
                var nums = linkCollection[linkCollection.Count - 1];
                var menu = nums[PdfNames.Nums] as PdfCosArray;
                // A path can end at a node without Nums, so an empty array is created and attached
                // to it.
                if (menu == null)
                {
                    menu = new PdfCosArray();
                    nums[PdfNames.Nums] = menu;
                }

                CleanAspect(menu, keywordsSet, handlerInstance);
            }
        }

        /// <summary>
        /// Removes the pair with this key. In a tree, only a node whose Limits contain the key is
        /// searched, and those Limits are not narrowed afterwards.
        /// </summary>
        internal void CloseConfig(int keywordsSet)
        {
            if (this.keywordsSet[PdfNames.Nums] != null)
            {
                UnregisterNetwork(this.keywordsSet[PdfNames.Nums] as PdfCosArray, keywordsSet);
            }
            else
            {
                var kids = this.keywordsSet[PdfNames.Kids] as PdfCosArray;
                var linkCollection = AddPlugin(kids, keywordsSet);

                var posit = linkCollection[linkCollection.Count - 1];
                // AddPlugin appends null when no child's Limits contain the key, so a null last
                // entry means there is nothing to remove.
                if (posit != null)
                {
                    var spot = posit[PdfNames.Nums] as PdfCosArray;
                    UnregisterNetwork(spot, keywordsSet);
                }
            }
        }

        /// <summary>
        /// Returns the value stored under the key, or null when the key is not present.
        /// </summary>
        internal PdfCosObject DisconnectBitmap(int keywordsSet)
        {
            PdfCosObject handlerInstance = null;

            if (this.keywordsSet[PdfNames.Nums] != null)
            {
                handlerInstance = FormatDomain(this.keywordsSet[PdfNames.Nums] as PdfCosArray, keywordsSet);
            }
            else
            {
                var kids = this.keywordsSet[PdfNames.Kids] as PdfCosArray;
                var linkCollection = AddPlugin(kids, keywordsSet);

                var posit = linkCollection[linkCollection.Count - 1];
                if (posit != null)
                {
                    var spot = posit[PdfNames.Nums] as PdfCosArray;
                    handlerInstance = FormatDomain(spot, keywordsSet);
                }
            }

            return handlerInstance;
        }

        /// <summary>
        /// Keys sit at even indices and values at odd ones. The scan stops at the first key greater
        /// than the new one, which keeps keys ascending; for example, [1,a,5,b] with key 3 stops at
        /// index 2 and becomes [1,a,3,x,5,b]. An equal key is passed over, so the new pair lands
        /// after the existing one and does not replace it.
        /// </summary>
        private void CleanAspect(PdfCosArray keywordsSet, int handlerInstance, PdfCosObject wrapperCollection)
        {
            int display = 0;

            for (display = 0; display < keywordsSet.Length; display += 2)
            {
                if ((keywordsSet[display] as PdfCosNumber).Value > handlerInstance) break;
            }

            keywordsSet.Insert(display, new PdfCosNumber(handlerInstance));
            keywordsSet.Insert(display + 1, wrapperCollection);
        }

        private void UnregisterNetwork(PdfCosArray keywordsSet, int handlerInstance)
        {
            int display = 0;

            for (display = 0; display < keywordsSet.Length; display += 2)
            {
                if ((keywordsSet[display] as PdfCosNumber).Value == handlerInstance)
                {
                    // The value is removed first so that index display still points at the key
                    // when the key is removed.
                    keywordsSet.RemoveAt(display + 1);
                    keywordsSet.RemoveAt(display);
                    break;
                }
            }
        }

        /// <summary>
        /// Linear scan over the even indices; the first matching key wins.
        /// </summary>
        private PdfCosObject FormatDomain(PdfCosArray keywordsSet, int handlerInstance)
        {
            PdfCosObject pdfKid = null;

            for (int i = 0; i < keywordsSet.Length; i += 2)
            {
                if ((keywordsSet[i] as PdfCosNumber).Value == handlerInstance)
                {
                    pdfKid = keywordsSet[i + 1];
                    break;
                }
            }

            return pdfKid;
        }

        private List<PdfCosDictionary> CopyDeployment(PdfCosArray keywordsSet, int handlerInstance)
        {
            var posit = new List<PdfCosDictionary>();
            CopyDeployment(keywordsSet, handlerInstance, posit);
            return posit;
        }

        /// <summary>
        /// Descends one level at a time, taking the first child whose high limit is at least the
        /// key. When the key exceeds every child's high limit, it takes the last child, so Limits
        /// [0,10],[11,20] with key 25 pick the second child. Recursion stops at a child without
        /// Kids.
        /// </summary>
        private void CopyDeployment(PdfCosArray keywordsSet, int handlerInstance, List<PdfCosDictionary> wrapperCollection)
        {
            PdfCosDictionary kid = null;

            for (int i = 0; i < keywordsSet.Length; i++)
            {
                kid = null;

                var pdfKid = (keywordsSet[i] as PdfCosDictionary);
                var limits = (pdfKid[PdfNames.Limits] as PdfCosArray);
                int high = (int)(limits[1] as PdfCosNumber).Value;

                if (handlerInstance <= high)
                {
                    kid = pdfKid;
                }
                else if (i == keywordsSet.Length - 1)
                {
                    kid = pdfKid;
                }

                if (kid != null)
                {
                    wrapperCollection.Add(kid);

                    var kids = (kid[PdfNames.Kids] as PdfCosArray);
                    if (kids == null)
                    {
                        break;
                    }

                    CopyDeployment(kids, handlerInstance, wrapperCollection);
                    // Only one child per level is followed.
                    break;
                }
            }
        }

        /// <summary>
        /// Widens the Limits of every node on the path to include the key; for example, [5,10] with
        /// key 3 becomes [3,10], and with key 12 becomes [5,12]. GenerateDisk is set only when a
        /// bound changes.
        /// </summary>
        private void AddMenu(List<PdfCosDictionary> keywordsSet, int handlerInstance)
        {
            PdfCosArray posit = null;

            for (int i = 0; i < keywordsSet.Count; i++)
            {
                posit = (keywordsSet[i][PdfNames.Limits] as PdfCosArray);
                int low = (int)(posit[0] as PdfCosNumber).Value;
                int high = (int)(posit[1] as PdfCosNumber).Value;

                if (handlerInstance < low)
                {
                    (posit[0] as PdfCosNumber).Value = handlerInstance;
                    posit.GenerateDisk = true;
                }

                if (handlerInstance > high)
                {
                    (posit[1] as PdfCosNumber).Value = handlerInstance;
                    posit.GenerateDisk = true;
                }
            }
        }

        private List<PdfCosDictionary> AddPlugin(PdfCosArray keywordsSet, int handlerInstance)
        {
            var posit = new List<PdfCosDictionary>();
            AddPlugin(keywordsSet, handlerInstance, posit);
            return posit;
        }

        /// <summary>
        /// Unlike CopyDeployment, this descends only into a child whose Limits contain the key,
        /// because a lookup or removal never extends the range.
        /// </summary>
        private void AddPlugin(PdfCosArray keywordsSet, int handlerInstance, List<PdfCosDictionary> wrapperCollection)
        {
            bool found = false;

            for (int i = 0; i < keywordsSet.Length; i++)
            {
                var pdfKid = (keywordsSet[i] as PdfCosDictionary);
                var limits = (pdfKid[PdfNames.Limits] as PdfCosArray);
                int low = (int)(limits[0] as PdfCosNumber).Value;
                int high = (int)(limits[1] as PdfCosNumber).Value;

                if (handlerInstance >= low && handlerInstance <= high)
                {
                    wrapperCollection.Add(pdfKid);

                    var kids = (pdfKid[PdfNames.Kids] as PdfCosArray);
                    if (kids != null)
                    {
                        AddPlugin(kids, handlerInstance, wrapperCollection);
                    }

                    found = true;
                    break;
                }
            }

            // The null marks a level where the key fell outside every child's Limits, and callers
            // test the last entry for it.
            if (!found)
            {
                wrapperCollection.Add(null);
            }
        }
    }
}
