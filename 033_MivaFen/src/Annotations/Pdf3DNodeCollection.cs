/*
 * Keeps a list of Pdf3DNode wrappers in step with the /NA array of a 3D view dictionary. Each
 * Collection<T> override for insert, replace, remove and clear applies the same change to /NA. The
 * array is created on the first insert or replace, and the entry is set to null once it has no
 * elements left.
 */
using System.Collections.ObjectModel;
using MivaFen.Core.Cos;
using MivaFen.Core;

namespace MivaFen.Annotations
{
    ///<summary>
    /// Represents a collection of 3D nodes that define viewing state of the 3D annotation.
    ///</summary>
    public class Pdf3DNodeCollection : Collection<Pdf3DNode>
    {
        internal Pdf3DNodeCollection(PdfCosDictionary dict)
        {
            this.dict = dict;

            // A missing /NA entry leaves nothing to load, and array elements that are not
            // dictionaries are skipped.
            PdfCosArray array = dict.GetArray("/NA", null);

            if (array != null)
            {
                for (int i = 0; i < array.Length; i++)
                {
                    PdfCosDictionary dict3d = array[i] as PdfCosDictionary;

                    if (dict3d != null)
                    {
                        var node = new Pdf3DNode(dict3d);

                        base.Add(node);
                    }
                }
            }
        }

        protected override void InsertItem(int index, MivaFen.Annotations.Pdf3DNode newItem)
        {
            PdfCosArray array = dict.GetArray("/NA", null);

            if (array == null)
            {
                array = new PdfCosArray();

                dict[PdfNames.NA] = array;
            }

            // A node whose dictionary is already in /NA is ignored without error; otherwise the
            // list and the array both receive it at the same index.
            if (array.IndexOf(newItem.Dictionary) == -1)
            {
                base.InsertItem(index, newItem);

                array.Insert(index, newItem.Dictionary);
            }
        }

        protected override void SetItem(int index, MivaFen.Annotations.Pdf3DNode newItem)
        {
            PdfCosArray array = dict.GetArray("/NA", null);

            if (array == null)
            {
                array = new PdfCosArray();

                dict[PdfNames.NA] = array;
            }

            // The list slot and the array slot at the same index are both overwritten, with no
            // duplicate check, so the index must exist in both.
            base.SetItem(index, newItem);

            array[index] = newItem.Dictionary;
        }

        protected override void RemoveItem(int index)
        {
            // Read before removal, because afterwards this index holds the next node.
            Pdf3DNode removedItem = this[index];

            base.RemoveItem(index);

            PdfCosArray array = dict.GetArray("/NA", null);

            if (array != null)
            {
                // Removal from /NA goes by the node's dictionary, not by index.
                array.Remove(removedItem.Dictionary);

                if (array.Length == 0)
                {
                    dict[PdfNames.NA] = null;
                }
            }
        }

        protected override void ClearItems()
        {
            base.ClearItems();

            // Clearing drops the whole /NA entry rather than leaving an empty array.
            dict[PdfNames.NA] = null;
        }

        private PdfCosDictionary dict;
    }
}
