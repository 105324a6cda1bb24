using System.Collections.ObjectModel;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Annotations
{
    /// <summary>
    /// Represent Pdf3DNode collection.
    /// </summary>
    public class Pdf3DNodeCollection : Collection<Pdf3DNode>
    {
        private PdfCosDictionary dictionary;

        internal Pdf3DNodeCollection(PdfCosDictionary dictionary)
        {
            this.dictionary = dictionary;

            // Non-dictionary entries in the NA array are skipped, so list indexes can drift from
            // array indexes.
            PdfCosArray nodeList = dictionary.GetKeyValueAsArray("/NA", null);
            if (nodeList != null)
            {
                // Items.Add is used so loading does not run InsertItem, which skips dictionaries
                // already in the array.
                for (int i = 0; i < nodeList.Length; i++)
                {
                    PdfCosDictionary nodeDictionary = nodeList[i] as PdfCosDictionary;
                    if (nodeDictionary != null)
                    {
                        Pdf3DNode node = new Pdf3DNode(nodeDictionary);
                        this.Items.Add(node);
                    }
                }
            }
        }

        /// <summary>
        /// Inserts an item into the collection at the specified index.
        /// </summary>
        protected override void InsertItem(int index, Pdf3DNode newItem)
        {
            // Creates the NA array lazily on the first insert, so an empty collection leaves no NA
            // entry.
            PdfCosArray nodeList = dictionary.GetKeyValueAsArray("/NA", null);
            if (nodeList == null)
            {
                nodeList = new PdfCosArray();
                dictionary[PdfNames.NA] = nodeList;
            }

            // A node whose dictionary is already in the array is ignored silently, so duplicates
            // never enter either list.
            if (nodeList.IndexOf(newItem.CosDictionary) == -1)
            {
                base.InsertItem(index, newItem);
                // The array uses the same index as the list; this holds only while both lists stay
                // in step.
                nodeList.Insert(index, newItem.CosDictionary);
            }
        }

        /// <summary>
        /// Replaces the item at the specified index.
        /// </summary>
        protected override void SetItem(int index, Pdf3DNode newItem)
        {
            PdfCosArray nodeList = dictionary.GetKeyValueAsArray("/NA", null);
            if (nodeList == null)
            {
                nodeList = new PdfCosArray();
                dictionary[PdfNames.NA] = nodeList;
            }

            base.SetItem(index, newItem);
            // Replaces the dictionary at the same position so the array keeps matching the list.
            nodeList[index] = newItem.CosDictionary;
        }

        /// <summary>
        /// Removes the item at the specified index of the collection.
        /// </summary>
        protected override void RemoveItem(int index)
        {
            // The item is read before removal because its dictionary is needed to find the array
            // entry.
            Pdf3DNode removedItem = base[index];
            base.RemoveItem(index);

            PdfCosArray nodeList = dictionary.GetKeyValueAsArray("/NA", null);
            if (nodeList != null)
            {
                // Removal is by dictionary, not index, so it still works if indexes have drifted.
                nodeList.Remove(removedItem.CosDictionary);
                // Removing the last node drops the NA entry, matching the state of a collection
                // that was never filled.
                if (nodeList.Length == 0)
                    dictionary[PdfNames.NA] = null;
            }
        }

        /// <summary>
        /// Removes all elements from the collection.
        /// </summary>
        protected override void ClearItems()
        {
            base.ClearItems();

            // Clearing drops the whole NA entry instead of leaving an empty array.
            dictionary[PdfNames.NA] = null;
        }
    }
}
