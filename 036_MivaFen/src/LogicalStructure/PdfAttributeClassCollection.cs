/*
 * Keeps a list of attribute class strings in step with the PDF object that stores them, which is
 * either an array of names or a single name. The constructors read the starting items straight
 * into the base list. Every later insert, set, remove or clear changes both the string list and
 * the backing array at the same index. PromoteName first turns a single-name backing into an
 * array, so Object returns the bare name only until the first edit. The list keeps trimmed text,
 * while each stored name gets a fixed prefix when it is missing and is then passed through
 * PaneAttribute.DisconnectMemory.
 */
using System;
using System.Collections.ObjectModel;

using MivaFen.Core.Cos;

namespace MivaFen.LogicalStructure
{
    public class PdfAttributeClassCollection : Collection<string>
    {
        /// <summary>
        /// Backing array; it is null only for a collection built from a single name that has not
        /// yet been edited.
        /// </summary>
        PdfCosArray array;
        /// <summary>
        /// Set only by the single-name constructor and cleared by PromoteName once the name has
        /// moved into an array.
        /// </summary>
        PdfCosName name;

        /// <summary>
        /// Creates instance of Attribute Class Collection.
        /// </summary>
        public PdfAttributeClassCollection()
        {
            this.array = new PdfCosArray();
        }

        internal PdfAttributeClassCollection(PdfCosArray array)
        {
            this.array = array;
            // Items go through base.InsertItem so the override does not insert them a second time
            // into the array they came from; entries that are not names become null so that list
            // and array indexes stay aligned.
            for (int index = 0; index < array.Length; index++)
            {
                PdfCosName name = array[index] as PdfCosName;
                if (name != null)
                    base.InsertItem(index, name.Value);
                else
                    base.InsertItem(index, null);
            }
        }

        internal PdfAttributeClassCollection(PdfCosName name)
        {
            this.name = name;
            base.InsertItem(0, name.Value);
        }

        /// <summary>
        /// Callers write this object back into the structure, so after any edit it must be the
        /// array and no longer the original name.
        /// </summary>
        internal PdfCosObject Object
        {
            get
            {
                if (array == null)                
                    return name;                
                return array;
            }
        }

        protected override void InsertItem(int index, string newItem)
        {
            // Null or empty text is rejected, but whitespace-only text passes this check and is
            // trimmed to an empty item.
            if (String.IsNullOrEmpty(newItem))
                throw new ArgumentNullException(Win.ActivatorEditor.ConnectActivity(26517));

            // Must run before array.Insert, because a single-name collection has no array yet.
            PromoteName();

            newItem = newItem.Trim();

            base.InsertItem(index, newItem);


            // Only the array copy is prefixed: for an item without the prefix, the list holds the
            // trimmed text and the array holds the prefix plus that text, after DisconnectMemory.
            if (!newItem.StartsWith(Win.ActivatorEditor.ConnectActivity(525)))
                newItem = Win.ActivatorEditor.ConnectActivity(525) + newItem;

            newItem = Win.PaneAttribute.DisconnectMemory(newItem, true);

            array.Insert(index, new PdfCosName(newItem));
        }

        protected override void SetItem(int index, string newItem)
        {
            if (String.IsNullOrEmpty(newItem))
                throw new ArgumentNullException(Win.ActivatorEditor.ConnectActivity(26517));

            newItem = newItem.Trim();

            PromoteName();

            base.SetItem(index, newItem);

            if (!newItem.StartsWith(Win.ActivatorEditor.ConnectActivity(525)))
                newItem = Win.ActivatorEditor.ConnectActivity(525) + newItem;

            newItem = Win.PaneAttribute.DisconnectMemory(newItem, true);

            // Replaces the array element at the same index the base list just updated, so both
            // stay the same length.
            array[index] = new PdfCosName(newItem);
        }

        protected override void RemoveItem(int index)
        {
            PromoteName();

            base.RemoveItem(index);

            // Removes the array element at the same index so later indexes still match.
            array.RemoveAt(index);
        }

        protected override void ClearItems()
        {
            PromoteName();

            base.ClearItems();

            array.Clear();
        }

        /// <summary>
        /// Converts a single-name backing into a one-element array holding that name; once array is
        /// set it does nothing more, so the body runs at most once.
        /// </summary>
        private void PromoteName()
        {
            if (array == null && name != null)
            {
                array = new PdfCosArray();
                array.Add(name);
                name = null;
            }
        }
    }
}
