using System.Collections.ObjectModel;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;

namespace MivaFen.Annotations
{
    ///<summary>
    /// Pdf3DView collection.
    ///</summary>
    public class Pdf3DViewCollection : Collection<Pdf3DView>
    {
        private PdfCosArray _views;

        /// <summary>
        /// Non-dictionary entries are skipped, so item positions can fall behind array positions
        /// when such entries exist.
        /// </summary>
        internal Pdf3DViewCollection(PdfCosArray views)
        {
            _views = views;

            for (var i = 0; i < views.Length; i++)
            {
                var view = _views[i] as PdfCosDictionary;

                if (view != null)
                {
                    var item = new Pdf3DView(view);
                    // Added directly to Items, bypassing InsertItem, because the dictionary is
                    // already in the array.
                    Items.Add(item);
                }
            }
        }

        ///	<summary>
        ///	Inserts an element into the collection.
        ///	</summary>
        ///	<param name="index">The zero-based index at which item should be inserted. </param>
        ///	<param name="newItem">The element to insert.</param>
        protected override void InsertItem(int index, Pdf3DView newItem)
        {
            // A view whose dictionary is already in the array is silently ignored, so the same
            // view cannot be listed twice.
            if (_views.IndexOf(newItem.View) == -1)
            {
                base.InsertItem(index, newItem);
                _views.Insert(index, newItem.View);
            }
        }

        ///	<summary>
        ///	Replaces the element at the specified index.
        ///	</summary>
        ///	<param name="index">The zero-based index of the element to replace. </param>
        ///	<param name="newItem">The new value for the element at the specified index.</param>
        protected override void SetItem(int index, Pdf3DView newItem)
        {
            // The replaced view's dictionary is overwritten in the array at the same index,
            // assuming items and array entries line up.
            base.SetItem(index, newItem);

            _views[index] = newItem.View;
        }

        ///	<summary>
        ///	Removes the element at the specified index of the collection.
        ///	</summary>
        ///	<param name="index">The zero-based index of the element to remove.</param>
        protected override void RemoveItem(int index)
        {
            // The dictionary is captured before removal because this[index] refers to another item
            // afterwards.
            var view = this[index].View;

            base.RemoveItem(index);

            // Removed by value rather than by index, so it still works when the positions do not
            // line up.
            _views.Remove(view);
        }

        ///<summary>
        ///	Removes all elements from the collection.
        ///	</summary>
        protected override void ClearItems()
        {
            base.ClearItems();

            // Also removes array entries that were never wrapped as items.
            _views.Clear();
        }
    }
}
