/*
 * Keeps a string collection in step with a QueueOptions list. The constructor reads each ImageList
 * entry found in the QueueOptions, converts it with ClientStack.SplitBookmark, and adds the
 * result. After that, each insert, set, remove and clear on the collection is repeated on the
 * QueueOptions at the same index.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows.Forms;

namespace MivaFen.Inspector
{
    public class ControlCollection : Collection<String>
    {
        private QueueOptions firstContainer;

        internal ControlCollection(QueueOptions firstContainer)
        {
            this.firstContainer = firstContainer;

            int currentNode = PaneScopeAspectDesigner.HideSolution(1300212);
            // Entries that are not ImageList are skipped, and currentNode advances only on a
            // match, so the strings are packed with no gaps.
            for (int i = PaneScopeAspectDesigner.HideSolution(1300216); i < firstContainer.AttachAspect; i += PaneScopeAspectDesigner.HideSolution(1300228))
            {
                ImageList o = firstContainer.FindQueue(i) as ImageList;
                if (o != null)
                {
                    String addressSet = ClientStack.SplitBookmark(o.DisconnectToolbar.Substring(PaneScopeAspectDesigner.HideSolution(1300220)));
                    // Calls base.InsertItem rather than the override, so loading does not write
                    // entries back into the QueueOptions.
                    base.InsertItem(currentNode, addressSet);
                    currentNode += PaneScopeAspectDesigner.HideSolution(1300224);
                }
            }
        }

        protected override void InsertItem(int index, String newItem)
        {
            base.InsertItem(index, newItem);
            // The string is converted with ClientStack.ReduceAspect and given a BuildDomain
            // prefix, which reverses the Substring and SplitBookmark applied when reading in the
            // constructor.
            this.firstContainer.DeleteProject(index, new ImageList(ImageOptionsAspectDesigner.BuildDomain(1671) + ClientStack.ReduceAspect(newItem)));
        }

        protected override void SetItem(int index, String newItem)
        {
            base.SetItem(index, newItem);

            this.firstContainer[index] = new ImageList(ImageOptionsAspectDesigner.BuildDomain(1671) + ClientStack.ReduceAspect(newItem));
        }

        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);

            this.firstContainer.ReplaceTemplate(index);
        }

        protected override void ClearItems()
        {
            base.ClearItems();

            this.firstContainer.DeployPartition();
        }
    }
}
