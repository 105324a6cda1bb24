/*
 * Keeps a list of Pdf3DNode wrappers in step with the NA array of an owning COS dictionary. The
 * constructor loads one node for each dictionary entry in that array. Each later insert, replace,
 * remove or clear edits the list and the array together, matching nodes by the backing dictionary
 * from DetachQueue. The array is created on the first insert or replace when it is absent, and the
 * NA entry is set to null once the array empties.
 */
using System.Collections.ObjectModel;
using MivaFen.Core;
using MivaFen.Core.Cos;
using System;

namespace MivaFen.Annotations
{
    public class Pdf3DNodeCollection : Collection<Pdf3DNode>
    {
        private PdfCosDictionary addressInstance;

        internal Pdf3DNodeCollection(PdfCosDictionary addressInstance)
        {
            this.addressInstance = addressInstance;

            // set the node container state
            PdfCosArray containerNE = addressInstance.CloneEmulator(PdfNames.NA, null);
            if (containerNE != null)
            {
                for (int i = 0; i < containerNE.Length; i++)
                {
                    // Entries that are not dictionaries are skipped and get no node.
                    PdfCosDictionary state = containerNE[i] as PdfCosDictionary;
                    if (state != null)
                    {
                        Pdf3DNode node = new Pdf3DNode(state);
                        // Items.Add skips InsertItem, so loading does not write back to the NA
                        // array it reads from.
                        Items.Add(node);
                    }
                }
            }
        }

        protected override void InsertItem(int index, Pdf3DNode newItem)
        {
            PdfCosArray containerNE = addressInstance.CloneEmulator(PdfNames.NA, null);
            if (containerNE == null)
            {
                containerNE = new PdfCosArray();
                addressInstance[PdfNames.NA] = containerNE;
            }

            // A node whose dictionary is already in the array is ignored, so a duplicate Add
            // changes neither the list nor the array.
            if (containerNE.IndexOf(newItem.DetachQueue) == -1)
            {
                base.InsertItem(index, newItem);
                containerNE.Insert(index, newItem.DetachQueue);
            }
        }

        protected override void SetItem(int index, Pdf3DNode newItem)
        {
            PdfCosArray containerNE = addressInstance.CloneEmulator(PdfNames.NA, null);
            if (containerNE == null)
            {
                containerNE = new PdfCosArray();
                addressInstance[PdfNames.NA] = containerNE;
            }

            // Unlike InsertItem, this step makes no duplicate check.
            base.SetItem(index, newItem);
            containerNE[index] = newItem.DetachQueue;
        }

        protected override void RemoveItem(int index)
        {
            Pdf3DNode removedItem = base[index];
            base.RemoveItem(index);

            PdfCosArray containerNE = addressInstance.CloneEmulator(PdfNames.NA, null);
            if (containerNE != null)
            {
                // Removes by matching the node's dictionary rather than by index.
                containerNE.Remove(removedItem.DetachQueue);
                if (containerNE.Length == 0)
                    addressInstance[PdfNames.NA] = null;
            }
        }

        protected override void ClearItems()
        {
            base.ClearItems();

            // Drops the NA entry rather than emptying the array.
            addressInstance[PdfNames.NA] = null;
        }
    }
}
