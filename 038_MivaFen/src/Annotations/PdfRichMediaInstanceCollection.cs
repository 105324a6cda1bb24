/*
 * Keeps a list of rich media instances in step with the Instances array in the parent
 * configuration dictionary. The constructor wraps each dictionary found in that array, and later
 * inserts, replacements and removals are applied to both the list and the array at the same index.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Annotations
{
    public class PdfRichMediaInstanceCollection : System.Collections.ObjectModel.Collection<PdfRichMediaInstance>
    {
        private PdfRichMediaConfiguration _parent;

        /// <summary>
        /// Loading goes through base.InsertItem so that existing entries are not written back into
        /// the array. Entries that are not dictionaries are skipped, and each instance receives the
        /// asset collection passed in.
        /// </summary>
        internal PdfRichMediaInstanceCollection(PdfRichMediaConfiguration parent, PdfRichMediaAssetCollection assetCollection)
        {
            _parent = parent;
            PdfCosArray instances = _parent.Object[PdfNames.Instances] as PdfCosArray;
            // A missing or non-array Instances entry is replaced by a new empty array stored on
            // the parent, so the collection then starts empty.
            if (instances == null)
            {
                instances = new PdfCosArray();
                _parent.Object[PdfNames.Instances] = instances;
            }

            int index = 0;
            for (int i = 0; i < instances.Length; i++)
            {
                PdfCosDictionary instanceDictionary = instances[i] as PdfCosDictionary;
                if (instanceDictionary != null)
                {
                    PdfRichMediaInstance instance = new PdfRichMediaInstance(instanceDictionary, assetCollection);
                    base.InsertItem(index, instance);
                    ++index;
                }
            }
        }

        /// <summary>
        /// An instance already in the list is ignored, so adding the same object twice leaves both
        /// the list and the array unchanged.
        /// </summary>
        protected override void InsertItem(int index, PdfRichMediaInstance newItem)
        {
            if (base.IndexOf(newItem) == -1)
            {
                PdfCosArray instances = _parent.Object[PdfNames.Instances] as PdfCosArray;
                // ClearItems drops the array, so it is recreated here before the first insert that
                // follows.
                if (instances == null)
                {
                    instances = new PdfCosArray();
                    _parent.Object[PdfNames.Instances] = instances;
                }

                base.InsertItem(index, newItem);
                // Inserts at the same index, so the array order follows the list.
                instances.Insert(index, newItem.Object);
            }
        }

        /// <summary>
        /// Unlike InsertItem, this makes no duplicate check, and it recreates the array if it is
        /// absent.
        /// </summary>
        protected override void SetItem(int index, PdfRichMediaInstance newItem)
        {
            base.SetItem(index, newItem);
            
            PdfCosArray instances = _parent.Object[PdfNames.Instances] as PdfCosArray;
            if (instances == null)
            {
                instances = new PdfCosArray();
                _parent.Object[PdfNames.Instances] = instances;
            }

            instances[index] = newItem.Object;
        }

        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);

            PdfCosArray instances = _parent.Object[PdfNames.Instances] as PdfCosArray;
            instances.RemoveAt(index);
        }

        /// <summary>
        /// Stores null under Instances rather than emptying the array, so the next insert or
        /// replacement creates a fresh array.
        /// </summary>
        protected override void ClearItems()
        {
            _parent.Object[PdfNames.Instances] = null;
            base.ClearItems();
        }
    }
}
