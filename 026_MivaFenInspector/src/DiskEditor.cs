/*
 * A collection of DeviceHelper items that mirrors every insert, replace, remove and clear into a
 * backing WindowInfo, using each item's CloneDialog value. The internal constructor builds the
 * items from an existing WindowInfo. The public one starts from an empty array.
 */
using System.Collections.ObjectModel;

namespace MivaFen.Inspector
{
    public class DiskEditor : Collection<DeviceHelper>
    {
        WindowInfo logID;

        public DiskEditor()
        {
            logID = new WindowInfo();
        }

        internal DiskEditor(WindowInfo logID)
        {
            this.logID = logID;

            for (int i = 0; i < logID.FormatEditor; i++)
            {
                // Calls the base method directly so loading existing entries does not add them to
                // logID a second time.
                base.InsertItem(i, new DeviceHelper(logID[i] as StoreSettings));
            }
        }

        internal WindowInfo CloneDialog
        {
            get { return logID; }
        }

        protected override void InsertItem(int index, DeviceHelper newItem)
        {
            // A duplicate item, found by IndexOf, is ignored silently, and neither list changes.
            if (IndexOf(newItem) == -1)
            {
                base.InsertItem(index, newItem);
                logID.IncreaseBuilder(index, newItem.CloneDialog);
            }
        }

        protected override void SetItem(int index, DeviceHelper newItem)
        {
            // Unlike insertion, replacement does not check for duplicates.
            base.SetItem(index, newItem);
            logID[index] = newItem.CloneDialog;
        }

        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);
            logID.EditImage(index);
        }

        protected override void ClearItems()
        {
            base.ClearItems();
            logID.AddQueue();
        }
    }
}
