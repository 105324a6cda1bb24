/*
 * Keeps a list of rich media instance wrappers in step with the COS array stored under the
 * Instances key of the configuration's dictionary. The constructor fills the list from that array.
 * Each insert, replace or remove made through the collection applies the same change at the same
 * index in the array.
 */
namespace MivaFen.Annotations
{
    public class PdfRichMediaInstanceCollection : System.Collections.ObjectModel.Collection<PdfRichMediaInstance>
    {
        private PdfRichMediaConfiguration nodeInitialized;

        internal PdfRichMediaInstanceCollection(PdfRichMediaConfiguration nodeInitialized, PdfRichMediaAssetCollection nextData)
        {
            this.nodeInitialized = nodeInitialized;

            // A missing array is created and stored right away, so edits made after construction
            // find an array to change.
            var childId = nodeInitialized.DisconnectForm[MivaFen.Core.PdfNames.Instances] as MivaFen.Core.Cos.PdfCosArray;

            if (childId == null)
            {
                childId = new MivaFen.Core.Cos.PdfCosArray();
                nodeInitialized.DisconnectForm[MivaFen.Core.PdfNames.Instances] = childId;
            }

            var zie = 0;

            for (var i = 0; i < childId.Length; i++)
            {
                var instanceCosDictionary = childId[i] as MivaFen.Core.Cos.PdfCosDictionary;

                // Entries that are not dictionaries get no wrapper and are left in the array as
                // they are.
                if (instanceCosDictionary != null)
                {
                    var item = new PdfRichMediaInstance(instanceCosDictionary, nextData);
                    // The base method is called so that the override does not insert the
                    // dictionary into the array a second time.
                    base.InsertItem(zie, item);
                    zie++;
                }
            }
        }

        protected override void InsertItem(int index, PdfRichMediaInstance newItem)
        {
            // An item the collection already holds is ignored, and neither the list nor the array
            // changes.
            if (IndexOf(newItem) == -1)
            {
                var rinse = nodeInitialized.DisconnectForm[MivaFen.Core.PdfNames.Instances] as MivaFen.Core.Cos.PdfCosArray;

                // The array is created again here when ClearItems has stored null under the key.
                if (rinse == null)
                {
                    rinse = new MivaFen.Core.Cos.PdfCosArray();
                    nodeInitialized.DisconnectForm[MivaFen.Core.PdfNames.Instances] = rinse;
                }

                base.InsertItem(index, newItem);

                // Inserted at the requested index so the wrapper and the array entry stay at the
                // same position.
                rinse.Insert(index, newItem.ResolveServer);
            }
        }

        protected override void SetItem(int index, PdfRichMediaInstance newItem)
        {
            var nested_process = Items[index];

            base.SetItem(index, newItem);

            var container = nodeInitialized.DisconnectForm[MivaFen.Core.PdfNames.Instances] as MivaFen.Core.Cos.PdfCosArray;

            if (container == null)
            {
                container = new MivaFen.Core.Cos.PdfCosArray();
                nodeInitialized.DisconnectForm[MivaFen.Core.PdfNames.Instances] = container;
            }

            // The array entry at the same index is overwritten; unlike InsertItem, no duplicate
            // check is made here.
            container[index] = newItem.ResolveServer;
        }

        protected override void RemoveItem(int index)
        {
            var removed = Items[index];

            base.RemoveItem(index);

            (nodeInitialized.DisconnectForm[MivaFen.Core.PdfNames.Instances] as MivaFen.Core.Cos.PdfCosArray).RemoveAt(index);
        }

        protected override void ClearItems()
        {
            // Null is stored in place of the array, so the next insert creates a fresh one.
            nodeInitialized.DisconnectForm[MivaFen.Core.PdfNames.Instances] = null;

            base.ClearItems();
        }
    }
}
