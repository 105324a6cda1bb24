/*
 * Keeps a list of 3D view wrappers in step with the COS array that holds the view dictionaries.
 * The constructor wraps the array's existing entries. The overridden Collection hooks then copy
 * each insert, replace, remove and clear onto the array, so changes made through the public
 * Collection methods reach the stored array.
 */
namespace MivaFen.Annotations
{
    using MivaFen.Core.Cos;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;

    /// <summary>
    /// Specifies collection of 3d views.
    /// </summary>
    public class Pdf3DViewCollection : Collection<Pdf3DView>, IEnumerable, IEnumerable<Pdf3DView>
    {
        private PdfCosArray __cosArray;

        /// <summary>
        /// Intializes new instance of Pdf3DViewCollection class owning existing 3d view collection array.
        /// <param name="cosArray">Existing 3d view collection array.</param>
        /// </summary>
        internal Pdf3DViewCollection(PdfCosArray cosArray)
        {
            this.__cosArray = cosArray;

            for (int i = 0; i < cosArray.Length; i++)
            {
                PdfCosDictionary viewDict = cosArray[i] as PdfCosDictionary;

                // Entries that are not dictionaries are skipped and get no wrapper.
                if (viewDict != null)
                {
                    Pdf3DView view = new Pdf3DView(viewDict);
                    // Calls the base method directly because the override would find this
                    // dictionary already in the array and drop the view.
                    base.InsertItem(this.Count, view);
                }
            }
        }

        protected override void InsertItem(int index, Pdf3DView newItem)
        {
            // A view whose dictionary is already in the array is silently ignored, so the same
            // view cannot be added twice.
            if (__cosArray.IndexOf(newItem.CosDictionary) == -1)
            {
                base.InsertItem(index, newItem);
                this.__cosArray.Insert(index, newItem.CosDictionary);
            }
        }

        protected override void SetItem(int index, Pdf3DView newItem)
        {
            base.SetItem(index, newItem);
            this.__cosArray[index] = newItem.CosDictionary;
        }

        protected override void RemoveItem(int index)
        {
            // The view is read before removal because the array entry is removed by its
            // dictionary, not by its index.
            Pdf3DView removedItem = this[index];
            base.RemoveItem(index);
            this.__cosArray.Remove(removedItem.CosDictionary);
        }

        protected override void ClearItems()
        {
            base.ClearItems();
            this.__cosArray.Clear();
        }
    }

}
