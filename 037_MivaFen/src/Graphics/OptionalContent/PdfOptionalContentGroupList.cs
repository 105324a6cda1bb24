/*
 * Keeps the document's list of optional content groups in step with two other stores: the OCGs
 * array of the optional content properties dictionary, and a map from each group's dictionary to
 * its wrapper. Parsing wraps every dictionary entry of that array. Later inserts, replacements,
 * removals and clears update the list, the array and the map together.
 * GetOptionalContentGroupForCosObject is the lookup the display tree uses to turn order-array
 * dictionaries into groups.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

using MivaFen;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Graphics.OptionalContent
{
    internal class PdfOptionalContentGroupList : Collection<PdfOptionalContentGroup>
    {
        private Dictionary<PdfCosObject, PdfOptionalContentBase> map;
        private bool isInitialization;
        private PdfCosArray cosOCGArray;

        internal PdfOptionalContentGroupList()
        {
            cosOCGArray = new PdfCosArray();
            isInitialization = false;
            map = new Dictionary<PdfCosObject, PdfOptionalContentBase>();
        }

        internal PdfOptionalContentGroupList(PdfCosDictionary cosOCPropertiesDictionary)
        {
            map = new Dictionary<PdfCosObject, PdfOptionalContentBase>();
            isInitialization = false;
            cosOCGArray = cosOCPropertiesDictionary[PdfNames.OCGs] as PdfCosArray;
            if (cosOCGArray == null)
            {
                // OCGroups array is missing.
                cosOCGArray = new PdfCosArray();
                // The new empty array is stored back in the properties dictionary, so later
                // additions reach the document.
                cosOCPropertiesDictionary[PdfNames.OCGs] = cosOCGArray;
            }

            for (int i = 0; i < cosOCGArray.Length; i++)
            {
                PdfCosDictionary cosObj = cosOCGArray[i] as PdfCosDictionary;
                if (cosObj != null)
                {
                    PdfOptionalContentGroup group = new PdfOptionalContentGroup(cosObj);
                    // base.InsertItem is called directly so the override does not insert the
                    // dictionary a second time into the array it was read from.
                    base.InsertItem(this.Count, group);
                    map[cosObj] = group;
                }
                else
                {
                    // Entries that are not dictionaries are removed, and i steps back so the
                    // element shifted into slot i is checked next. For example, [G1 5 G2] ends as
                    // [G1 G2] with two groups.
                    cosOCGArray.RemoveAt(i);
                    i--;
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
            // While IsInitialization is true, duplicate checks are skipped for both the list and
            // the array.
            if (isInitialization || this.IndexOf(newItem) == -1)
            {
                base.InsertItem(index, newItem);
            }

            if (isInitialization || cosOCGArray.IndexOf(newItem.CosObject) == -1)
            {
                map[newItem.CosObject] = newItem;
                // An index past the array's end appends instead of inserting. For example, index 3
                // on a two-item array adds at the end.
                if (index > cosOCGArray.Length)
                {
                    cosOCGArray.Add(newItem.CosObject);
                }
                else
                {
                    cosOCGArray.Insert(index, newItem.CosObject);
                }
            }
        }

        protected override void SetItem(int index, PdfOptionalContentGroup newItem)
        {
            base.SetItem(index, newItem);
            cosOCGArray[index] = newItem.CosObject;
            map[newItem.CosObject] = newItem;
        }

        protected override void RemoveItem(int index)
        {
            // The dictionary to unmap is taken from the array at the same index, so the list and
            // the array must share one order.
            PdfCosObject cosObj = cosOCGArray[index];
            bool result = map.Remove(cosObj);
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
            PdfOptionalContentGroup retVal = null;
            // Returns null for a dictionary that is not in the map or that maps to something other
            // than a group.
            if (map.ContainsKey(cosOCG))
            {
                retVal = map[cosOCG] as PdfOptionalContentGroup;
            }
            return retVal;
        }
    }

}
