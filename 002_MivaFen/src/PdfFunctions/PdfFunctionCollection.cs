using System.Collections.ObjectModel;
using MivaFen.Core.Cos;

namespace MivaFen.PdfFunctions
{
    /// <summary>
    ///     Represents the collection of PdfFunction objects.
    /// </summary>
    public class PdfFunctionCollection : Collection<PdfFunction>
    {
        private PdfCosArray cosArray;

        /// <summary>
        /// Wraps a COS array of functions. Entries that are neither dictionaries nor resolve to one
        /// through GetElement are skipped.
        /// </summary>
        internal PdfFunctionCollection(PdfCosArray value)
        {
            cosArray = value;

            for (int i = 0; i < value.Length; i++)
            {
                var currentValue = value[i] as PdfCosDictionaryContainer;
                if (currentValue == null)
                {
                    var dict = value.GetElement(i) as PdfCosDictionary;
                    if (dict != null)
                    {
                        currentValue = dict.ConvertToDictionary();
                    }
                }

                if (currentValue != null)
                {
                    var function = PdfFunction.CreateFromCosFunction(currentValue);
                    // base.InsertItem is called directly so loading does not write back entries
                    // that the array already holds.
                    base.InsertItem(Count, function);
                }
            }
        }

        /// <summary>
        ///     Adds the item at the specified index.
        /// </summary>
        /// <param name="index">
        /// Index of the item.
        /// </param>
        /// <param name="newItem">
        /// Item.
        /// </param>
        protected override void InsertItem(int index, PdfFunction newItem)
        {
            base.InsertItem(index, newItem);
            // Inserts into the COS array only when the function's dictionary is not already in it,
            // which avoids duplicates. After a skipped entry the list index and the array index
            // can differ.
            if (cosArray.IndexOf(newItem.CosDictionary) == -1)
            {
                cosArray.Insert(index, newItem.CosDictionary);
            }
        }

        protected override void SetItem(int index, PdfFunction newItem)
        {
            base.SetItem(index, newItem);
            // Replaces the dictionary at the same index so the list and the COS array stay in
            // step.
            cosArray[index] = newItem.CosDictionary;
        }

        protected override void RemoveItem(int index)
        {
            PdfFunction removedItem = this[index];
            base.RemoveItem(index);
            // Removes the dictionary by value rather than by index, which keeps the right entry
            // even when the indices differ.
            cosArray.Remove(removedItem.CosDictionary);
        }

        /// <summary>
        ///     Empties the item collection.
        /// </summary>
        protected override void ClearItems()
        {
            base.ClearItems();
            cosArray.Clear();
        }
    }
}
