using System.Collections.ObjectModel;
using MivaFen.Core.Cos;
using MivaFen.Core;

namespace MivaFen.Forms
{
    /// <summary>
    /// Represents a collection of list items that belongs to the list or combo box.
    /// </summary>
	public class PdfListItemCollection : Collection<PdfListItem>
    {
		/// <summary>
		/// Each item index corresponds to the same index in the field's /Opt array, so /Opt must
		/// exist and stay the same length.
		/// </summary>
		PdfListField context;

		internal PdfListItemCollection (PdfListField context)
        {
			this.context = context;
		}

		bool temp = false;

		/// <summary>
		/// While true, insert, replace and remove change only this collection and leave /Opt alone.
		/// `PopulateField` sets it while loading items from /Opt.
		/// </summary>
		internal bool NavigateMenuItem {
			get { return this.temp; }
			set { this.temp = value; }
		}

		/// <summary>
        /// Inserts an item into the collection at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index at which item should be inserted.</param>
        /// <param name="newItem">The list item to insert.</param>
        protected override void InsertItem (int index, PdfListItem newItem)
        {
			if (!this.temp) {
                var where = this.context.SearchView[PdfNames.Opt] as PdfCosArray;
                var limit = new PdfCosArray ();

                // Stored as [value name], the order `PopulateField` reads back.
                limit.Add (new PdfCosString (newItem.Value));
                limit.Add (new PdfCosString (newItem.Name));

                where.Insert (index, limit);
			}

			base.InsertItem (index, newItem);
		}

        /// <summary>
        /// Replaces the item at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index of the item to replace.</param>
        /// <param name="newItem">The new value for the item at the specified index.</param>
        protected override void SetItem (int index, PdfListItem newItem)
        {
			if (!this.temp) {
                var where = this.context.SearchView[PdfNames.Opt] as PdfCosArray;
                var limit = new PdfCosArray ();

                limit.Add (new PdfCosString (newItem.Value));
                limit.Add (new PdfCosString (newItem.Name));

                where[index] = limit;
			}

			base.SetItem (index, newItem);
		}

        /// <summary>
        /// Removes the item at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index of the item to remove.</param>
        protected override void RemoveItem (int index)
        {
			if (!this.temp) {
                var where = this.context.SearchView[PdfNames.Opt] as PdfCosArray;
                where.RemoveAt (index);
			}

			base.RemoveItem (index);
		}

        /// <summary>
        /// Clears all items in the collection.
        /// </summary>
        protected override void ClearItems ()
        {
            // Clears /Opt even while `NavigateMenuItem` is true, unlike the other overrides.
            var where = this.context.SearchView[PdfNames.Opt] as PdfCosArray;
            where.Clear ();
            base.ClearItems ();
        }

        /// <summary>
        /// Returns the index of the first item whose `Value` equals `query` (ordinal comparison),
        /// or -1. A null query matches nothing, because the constructor and setter never let
        /// `Value` be null.
        /// </summary>
        internal int OrderMenuItem (string query)
        {
            int loadPage = 0;

            while (loadPage < Count)
            {
                if (this[loadPage].Value == query)
                    return loadPage;

                loadPage++;
            }

            return -1;
        }
    }
}
