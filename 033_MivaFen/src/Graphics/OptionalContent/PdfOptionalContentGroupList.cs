/*
 * Keeps the document's optional content groups in step with the OCGs array of the properties
 * dictionary, and maps each group dictionary back to its wrapper. Inserting, replacing, removing
 * and clearing update the list, the array and the map together. The display tree calls
 * GetOptionalContentGroupForCosObject to resolve the entries of the order array. IsInitialization
 * turns off the duplicate checks on insert.
 */
using System.Collections.ObjectModel;
using System.Collections.Generic;
using MivaFen.Core.Cos;
using MivaFen.Core;

namespace MivaFen.Graphics.OptionalContent
{
    internal class PdfOptionalContentGroupList : Collection<PdfOptionalContentGroup>
    {
        /// <summary>
        /// Maps cos objects to their optional content groups.
        /// </summary>
        private Dictionary<PdfCosObject, PdfOptionalContentBase> map;

        private bool isInitialization;

        PdfCosArray cosOCGArray;

        internal PdfOptionalContentGroupList()
        {
            cosOCGArray = new PdfCosArray();
            isInitialization = false;
            map = new Dictionary<PdfCosObject, PdfOptionalContentBase>();
        }

        /// <summary>
        /// A missing OCGs array is created and stored in the dictionary, so later inserts land in
        /// that dictionary.
        /// </summary>
        internal PdfOptionalContentGroupList(PdfCosDictionary cosOCPropertiesDictionary)
        {
            map = new Dictionary<PdfCosObject, PdfOptionalContentBase>();
            isInitialization = false;
            cosOCGArray = cosOCPropertiesDictionary[PdfNames.OCGs] as PdfCosArray;

            if(cosOCGArray == null)
            {
                cosOCGArray = new PdfCosArray();
                cosOCPropertiesDictionary[PdfNames.OCGs] = cosOCGArray;
            }

            // Non-dictionary entries are removed from the array in place, and index-- rechecks the
            // element that shifted down. Example: in [D1, 5, D2], the 5 at index 1 is removed,
            // then D2 is examined at index 1. Groups are added through base.InsertItem so that the
            // override does not put their dictionaries into the array a second time.
            for (int index = 0; index < cosOCGArray.Length; index++)
            {
                PdfCosDictionary cosOCG = cosOCGArray[index] as PdfCosDictionary;
                if(cosOCG != null)
                { 
                    PdfOptionalContentGroup newPdfValue = new PdfOptionalContentGroup(cosOCG);
                    base.InsertItem(this.Count, newPdfValue);
                    map[cosOCG] = newPdfValue;
                }
                else
                {
                    cosOCGArray.RemoveAt(index);
                    index--;
                }
            }
        }

        internal bool IsInitialization
        {
            get
            {
                return isInitialization;
            }
            set
            {
                isInitialization = value;
            }
        }

        internal PdfCosArray CosOCGArray
        {
            get
            {
                return cosOCGArray;
            }

            set
            {
                cosOCGArray = value;
            }
        }


        protected override void InsertItem(int index, PdfOptionalContentGroup newItem)
        {
            if(isInitialization || IndexOf(newItem) == -1)
            { 
                base.InsertItem(index, newItem);
            }

            // The array and the map change only when the dictionary is not yet in the array,
            // unless initializing. An index past the array's end appends instead of inserting.
            if(isInitialization || cosOCGArray.IndexOf(newItem.EnableClient) == -1)
            {
                map[newItem.EnableClient] = newItem;

                if(index > cosOCGArray.Length)
                {
                    cosOCGArray.Add(newItem.EnableClient);
                }
                else
                {
                    cosOCGArray.Insert(index, newItem.EnableClient);
                }
            }
        }

        protected override void SetItem(int index, PdfOptionalContentGroup newItem)
        {
            base.SetItem(index, newItem);

            // Overwrites the array slot at the same index as the list, and registers the new
            // dictionary in the map.
            cosOCGArray[index] = newItem.EnableClient;
            map[newItem.EnableClient] = newItem;
        }

        protected override void RemoveItem(int index)
        {
            // Takes the dictionary from the array at the list index, so removal assumes the list
            // and the array share positions.
            PdfCosObject cosOCG = cosOCGArray[index];
            bool presult = map.Remove(cosOCG);
            base.RemoveItem(index);
            cosOCGArray.RemoveAt(index);
        }

        protected override void ClearItems()
        {
            base.ClearItems();
            cosOCGArray.Clear();
            map.Clear();
        }

        internal PdfOptionalContentGroup GetOptionalContentGroupForCosObject(PdfCosObject cosOCG)
        {
            PdfOptionalContentGroup optionalContentGroup = null;

            // Returns null for a dictionary that was never registered here, or whose mapped value
            // is not a group.
            if (map.ContainsKey(cosOCG))
            {
                optionalContentGroup = map[cosOCG] as PdfOptionalContentGroup;
            }

            return optionalContentGroup;
        }
    }
}
