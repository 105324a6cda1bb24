/*
 * Keeps three records of a document's optional content groups in step: this list of wrapper
 * objects, the OCGs array in the properties dictionary, and a lookup from each group dictionary to
 * its wrapper. The insert, replace, remove and clear overrides each update all of them, so
 * positions in the list and in the array are expected to match.
 * GetOptionalContentGroupForCosObject uses the lookup to turn dictionaries found elsewhere, such
 * as entries of an Order array, back into wrapper objects.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Graphics.OptionalContent
{
    internal class PdfOptionalContentGroupList : Collection<PdfOptionalContentGroup>
    {
        private Dictionary<PdfCosObject, PdfOptionalContentBase> _cosObjectToOptionalContentGroup;
        /// <summary>
        /// When true, InsertItem skips both duplicate checks and always adds the item to the list,
        /// the array and the lookup.
        /// </summary>
        private bool _isInitialization;
        private PdfCosArray _cosOCGArray;

        internal PdfOptionalContentGroupList()
        {
            _cosOCGArray = new PdfCosArray();
            _isInitialization = false;
            _cosObjectToOptionalContentGroup = new Dictionary<PdfCosObject, PdfOptionalContentBase>();
        }

        /// <summary>
        /// Adopts the OCGs array of the given properties dictionary. If that entry is missing or is
        /// not an array, an empty array is created and stored there.
        /// </summary>
        internal PdfOptionalContentGroupList(PdfCosDictionary cosOCPropertiesDictionary)
        {
            _cosObjectToOptionalContentGroup = new Dictionary<PdfCosObject, PdfOptionalContentBase>();
            _isInitialization = false;
            _cosOCGArray = cosOCPropertiesDictionary[PdfNames.OCGs] as PdfCosArray;
            if (_cosOCGArray == null)
            {
                _cosOCGArray = new PdfCosArray();
                cosOCPropertiesDictionary[PdfNames.OCGs] = _cosOCGArray;
            }

            for (int index = 0; index < _cosOCGArray.Length; index++)
            {
                PdfCosDictionary optionalContentGroupDictionary = _cosOCGArray[index] as PdfCosDictionary;
                if (optionalContentGroupDictionary != null)
                {
                    var optionalContentGroup = new PdfOptionalContentGroup(optionalContentGroupDictionary);
                    // Calls the base insert directly so the override does not insert the
                    // dictionary into the array a second time.
                    base.InsertItem(Count, optionalContentGroup);
                    _cosObjectToOptionalContentGroup[optionalContentGroupDictionary] = optionalContentGroup;
                }
                else
                {
                    // Entries that are not dictionaries are removed from the array itself. The
                    // index then steps back so the entry shifted into this slot is checked next.
                    // For example, [d1, x, d2] becomes [d1, d2] with two wrappers.
                    _cosOCGArray.RemoveAt(index);
                    index--;
                }
            }
        }

        internal bool IsInitialization
        {
            get
            {
                return _isInitialization;
            }
            set
            {
                _isInitialization = value;
            }
        }

        internal PdfCosArray CosOCGArray
        {
            get
            {
                return _cosOCGArray;
            }
            set
            {
                _cosOCGArray = value;
            }
        }



        protected override void InsertItem(int index, PdfOptionalContentGroup newItem)
        {
            if (_isInitialization || IndexOf(newItem) == -1)
            {
                base.InsertItem(index, newItem);
            }

            // The array and the lookup are updated only when the dictionary is not already in the
            // array, unless initialising. Adding a wrapper for a dictionary that is already listed
            // therefore adds no second array entry.
            if (_isInitialization || _cosOCGArray.IndexOf(newItem.NavigateMenuItem) == -1)
            {
                _cosObjectToOptionalContentGroup[newItem.NavigateMenuItem] = newItem;
                // An index past the end of the array appends instead of inserting.
                if (index > _cosOCGArray.Length)
                {
                    _cosOCGArray.Add(newItem.NavigateMenuItem);
                }
                else
                {
                    _cosOCGArray.Insert(index, newItem.NavigateMenuItem);
                }
            }
        }


        protected override void SetItem(int index, PdfOptionalContentGroup newItem)
        {
            base.SetItem(index, newItem);
            _cosOCGArray[index] = newItem.NavigateMenuItem;
            _cosObjectToOptionalContentGroup[newItem.NavigateMenuItem] = newItem;
        }


        protected override void RemoveItem(int index)
        {
            // The dictionary is read before removal so its lookup entry can be dropped; this takes
            // the array entry at the same index as the list item.
            PdfCosObject cosObject = _cosOCGArray[index];
            _cosObjectToOptionalContentGroup.Remove(cosObject);
            base.RemoveItem(index);
            _cosOCGArray.RemoveAt(index);
            
        }


        protected override void ClearItems()
        {
            base.ClearItems();
            _cosOCGArray.Clear();
            _cosObjectToOptionalContentGroup.Clear();
        }

        /// <summary>
        /// Returns null for a dictionary absent from the lookup, or for one mapped to something
        /// that is not a group.
        /// </summary>
        internal PdfOptionalContentGroup GetOptionalContentGroupForCosObject(PdfCosObject cosOCG)
        {
            PdfOptionalContentGroup optionalContentGroup = null;
            if (_cosObjectToOptionalContentGroup.ContainsKey(cosOCG))
            {
                optionalContentGroup = _cosObjectToOptionalContentGroup[cosOCG] as PdfOptionalContentGroup;
            }
            return optionalContentGroup;

        }
    }
}
