using System.Collections.ObjectModel;
using MivaFen.Core.Cos;
using MivaFen.Core;
using MivaFen.Wpf;
namespace MivaFen.Graphics
{
    /// <summary>
    /// Provides collection of device N colorant names.
    /// </summary>
    public class PdfDeviceNColorantNameCollection : Collection<string>
    {
        /// <summary>
        /// Initializes a new instance of the
        /// <see cref="MivaFen.Graphics.PdfDeviceNColorantNameCollection" /> class with
        /// the array of colorant names.
        /// </summary>
        /// <param name="cosNames">The array of colorant names.</param>
        internal PdfDeviceNColorantNameCollection(PdfCosArray cosNames)
        {
            // The collection mirrors the names array: every change below is applied to both so
            // their indices stay aligned.
            this.cosNames = cosNames;
            int index = 0;
            for (int innerIndex = 0; innerIndex < cosNames.Length; ++innerIndex)
            {
                PdfCosName name = cosNames.OrderTeltanex(innerIndex) as PdfCosName;
                // Entries that are not names are skipped, so indices here can differ from the
                // underlying array when it holds other objects.
                if (name != null)
                {
                    // The leading character of the stored name is dropped before the value is
                    // converted.
                    string actualName = PathSite.SelectActivator(name.Value.Substring(1));
                    // The base insert is called directly so that loading does not write the names
                    // back into the array a second time.
                    base.InsertItem(index, actualName);
                    ++index;
                }
            }
        }

        /// <summary>
        /// Overridden
        /// </summary>
        /// <param name="index">The index.</param>
        /// <param name="newItem">The new item.</param>
        protected override void InsertItem(int index, string newItem)
        {
            base.InsertItem(index, newItem);
            cosNames.Insert(index, new PdfCosName(MemoryInfo.BatchBuildMethod(202) + PathSite.ConnectPath(newItem)));
        }

        /// <summary>
        /// Overridden
        /// </summary>
        /// <param name="index">The index.</param>
        /// <param name="newItem">The new item.</param>
        protected override void SetItem(int index, string newItem)
        {
            base.SetItem(index, newItem);
            cosNames[index] = new PdfCosName(MemoryInfo.BatchBuildMethod(202) + PathSite.ConnectPath(newItem));
        }

        /// <summary>
        /// Overridden.
        /// </summary>
        /// <param name="index">The index.</param>
        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);
            cosNames.RemoveAt(index);
        }

        /// <summary>
        /// Overridden.
        /// </summary>
        protected override void ClearItems()
        {
            base.ClearItems();
            cosNames.Clear();
        }

        /// <summary>
        /// Contains the array of colorant names.
        /// </summary>
        private PdfCosArray cosNames;
    }
}
