/*
 * Keeps a list of optional content groups in step with an OCGs array and with a map from each
 * group's dictionary to its wrapper. When built from an optional content properties dictionary, it
 * wraps every dictionary entry of that array as a group and removes entries that are not
 * dictionaries. Later inserts, replacements, removals and clears are applied to the list, the
 * array and the map together, and lookup by dictionary goes through the map.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Graphics.OptionalContent
{
    class PdfOptionalContentGroupList : Collection<PdfOptionalContentGroup>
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
            // A missing or non-array OCGs entry is replaced by a new empty array, which is stored
            // back into the dictionary.
            cosOCGArray = cosOCPropertiesDictionary[PdfNames.OCGs] as PdfCosArray;
            if (cosOCGArray == null)
            {
                cosOCGArray = new PdfCosArray();
                cosOCPropertiesDictionary[PdfNames.OCGs] = cosOCGArray;
            }
            for (int i = 0; i < cosOCGArray.Length; i++)
            {
                PdfCosDictionary cosOCG = cosOCGArray[i] as PdfCosDictionary;
                if (cosOCG != null)
                {
                    PdfOptionalContentGroup ocg = new PdfOptionalContentGroup(cosOCG);
                    // Calls base.InsertItem directly so that the override's duplicate check and
                    // array insert are skipped, since the array already holds this entry.
                    base.InsertItem(Count, ocg);
                    map[cosOCG] = ocg;
                }
                else
                {
                    // The entry that is not a dictionary is dropped from the array, and i steps
                    // back so the entry that shifts into slot i is still checked.
                    cosOCGArray.RemoveAt(i);
                    i--;
                }
            }
        }

        internal bool IsInitialization
        {
            get { return isInitialization; }
            set { isInitialization = value; }
        }

        internal PdfCosArray CosOCGArray
        {
            get { return cosOCGArray; }
            set { cosOCGArray = value; }
        }

        protected override void InsertItem(int index, PdfOptionalContentGroup newItem)
        {
            // During initialization every group is added. Otherwise a group is added only if
            // neither the list nor the array already holds it.
            if (isInitialization || (IndexOf(newItem) == -1 && cosOCGArray.IndexOf(newItem.Register) == -1))
            {
                base.InsertItem(index, newItem);
                map[newItem.Register] = newItem;
                // An index past the array's end appends instead of inserting.
                if (index > cosOCGArray.Length)
                {
                    cosOCGArray.Add(newItem.Register);
                }
                else
                {
                    cosOCGArray.Insert(index, newItem.Register);
                }
            }
        }

        protected override void SetItem(int index, PdfOptionalContentGroup newItem)
        {
            base.SetItem(index, newItem);
            cosOCGArray[index] = newItem.Register;
            map[newItem.Register] = newItem;
        }

        protected override void RemoveItem(int index)
        {
            // The map key is taken from the array at the same index, so list and array order must
            // match.
            PdfCosObject cosOcg = cosOCGArray[index];
            bool removed = map.Remove(cosOcg);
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
            PdfOptionalContentGroup result = null;
            // Returns null for a dictionary that has no wrapper in the map.
            if (map.ContainsKey(cosOCG))
            {
                result = map[cosOCG] as PdfOptionalContentGroup;
            }
            return result;
        }
    }
}
