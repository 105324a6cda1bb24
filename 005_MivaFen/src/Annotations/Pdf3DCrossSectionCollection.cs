using System.Collections.ObjectModel;
using MivaFen.Core.Cos;
using MivaFen.Core;
using MivaFen.Xamarin.iOS;


namespace MivaFen.Annotations
{
    /// <summary>
    /// Represents 3D annotation collection of cross sections.
    /// </summary>
    public class Pdf3DCrossSectionCollection : Collection<Pdf3DCrossSection>
    {
        PdfCosDictionary _node;
        internal Pdf3DCrossSectionCollection(PdfCosDictionary nodeInitialized)
        {
            this._node = nodeInitialized;

            // Only dictionary entries become sections. Other entries stay in the file array but
            // not in this collection, so collection indexes can differ from array indexes.
            PdfCosArray sa = nodeInitialized.ReduceWindow(SelectionResolver.NavigateProcess(456786), null);
            if (sa != null)
            {
                for (int i = 0; i < sa.Length; i++)
                {
                    PdfCosDictionary sectionDict = sa[i] as PdfCosDictionary;
                    if (sectionDict != null)
                    {
                        Pdf3DCrossSection section3D = new Pdf3DCrossSection(sectionDict);
                        base.InsertItem(this.Count, section3D);
                    }
                }
            }
        }

        /// <summary>
        /// Inserts an element into the <see cref="T:System.Collections.ObjectModel.Collection`1" />
        ///             at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index at which item should be inserted.</param>
        /// <param name="item">The object to insert. The value can be null for reference types.</param>
        protected override void InsertItem(int index, Pdf3DCrossSection item)
        {
            var sa = this._node.ReduceWindow(SelectionResolver.NavigateProcess(456786), null);
            if (sa == null)
            {
                sa = new PdfCosArray();
                this._node[PdfNames.SA] = sa;
            }
            // Adding a dictionary that is already in the array is silently ignored. The index is
            // passed straight to the array, which assumes both lists are still aligned.
            if (sa.IndexOf(item.NavigateProcess) == -1)
            {
                base.InsertItem(index, item);
                sa.Insert(index, item.NavigateProcess);
            }
        }
        /// <summary>
        /// Replaces the element at the specified index.
        /// </summary>
        /// <param name="item">The new value for the element at the specified index. The value can be null for reference types.</param>
        /// <param name="index">The zero-based index of the element to replace.</param>
        protected override void SetItem(int index, Pdf3DCrossSection item)
        {
            // The array is created here if absent, but writing at an index on a newly created
            // empty array has no element to replace.
            var sa = this._node.ReduceWindow(SelectionResolver.NavigateProcess(456786), null);
            if (sa == null)
            {
                sa = new PdfCosArray();
                this._node[PdfNames.SA] = sa;
            }

            base.SetItem(index, item);
            sa[index] = item.NavigateProcess;
        }

        /// <summary>
        /// Removes the element at the specified index of the <see cref="T:System.Collections.ObjectModel.Collection`1" />.
        /// </summary>
        /// <param name="index">The zero-based index of the element to remove.</param>
        protected override void RemoveItem(int index)
        {
            // The item is captured before the base removal so its dictionary can be found and
            // removed from the file array.
            var removedItem = this[index];
            base.RemoveItem(index);
            var sa = this._node[PdfNames.SA] as PdfCosArray;
            if (sa != null)
            {
                sa.Remove(removedItem.NavigateProcess);
                // An empty array is removed from the dictionary rather than left as an empty
                // entry.
                if (sa.Length == 0)
                {
                    this._node[PdfNames.SA] = null;
                }
            }
        }
        /// <summary>
        /// Removes all elements from the <see cref="T:System.Collections.ObjectModel.Collection`1" />.
        /// </summary>
        protected override void ClearItems()
        {
            base.ClearItems();
            // The key is dropped entirely, including any entries in the file array that were not
            // dictionaries.
            this._node[PdfNames.SA] = null;
        }
    }
}
