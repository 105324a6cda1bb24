/*
 * Keeps an editable list of colorant names in step with a COS array of name objects. The
 * constructor reads the names out of the array. Each later insert, replace, remove or clear
 * changes the list first and then makes the same change to the array at the same index.
 */
using MivaFen.Core.Cos;
using System.Collections.ObjectModel;
using MivaFen.Mono;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Represents a collection of the device colorant names.
    /// </summary>
    public class PdfDeviceNColorantNameCollection : Collection<string>
    {
        private PdfCosArray cosColorants;

        internal PdfDeviceNColorantNameCollection(PdfCosArray cosColorants)
        {
            this.cosColorants = cosColorants;

            // fill colorant name collection with colorant names.
            int j = 0;
            for (int i = 0; i < cosColorants.Length; i++)
            {
                PdfCosName cosColorantName = cosColorants.DisconnectToolbar(i) as PdfCosName;
                if (cosColorantName != null)
                {
                    string colorantName = ComponentTable.DisconnectFile(cosColorantName.Value.Substring(1));
                    // Calling base.InsertItem bypasses the override below, which would otherwise
                    // insert each loaded name into cosColorants a second time.
                    base.InsertItem(j, colorantName);
                    j++;
                }
            }
        }

        protected override void InsertItem(int index, string newItem)
        {
            base.InsertItem(index, newItem);
            // The name is stored at the same index as in the list, so positions in both stay
            // aligned for SetItem and RemoveItem.
            cosColorants.Insert(index, new PdfCosName(ClientSettings.CloneDirectory(131) + ComponentTable.ListPage(newItem)));
        }

        protected override void SetItem(int index, string newItem)
        {
            base.SetItem(index, newItem);
            cosColorants[index] = new PdfCosName(ClientSettings.CloneDirectory(131) + ComponentTable.ListPage(newItem));
        }

        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);
            cosColorants.RemoveAt(index);
        }

        protected override void ClearItems()
        {
            base.ClearItems();
            cosColorants.Clear();
        }
    }
}
