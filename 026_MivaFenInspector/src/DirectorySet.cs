/*
 * Keeps a typed list of StreamService items in step with a raw SolutionList, applying every
 * insert, replace, remove and clear to both at the same index, so the list remains the stored form
 * of the items. The internal constructor wraps an existing list and builds one StreamService per
 * entry. An optional DisableAssistant value is pushed into items as they are added.
 */
using System.Collections.ObjectModel;

namespace MivaFen.Inspector
{
    public class DirectorySet : Collection<StreamService>, StreamDictionary
    {
        SolutionList childAddress;
        OptionsConverter logHeader;

        public DirectorySet()
        {
            childAddress = new SolutionList();
        }

        internal DirectorySet(SolutionList lineAvailable, ContextConverter managerInitialized)
        {
            childAddress = lineAvailable;
            for (int menuManager = PaneManagerContextEditor.SaveLine(1074999); menuManager < lineAvailable.OpenQueue; menuManager += PaneManagerContextEditor.SaveLine(1075003))
            {
                StreamService md2 = new StreamService(lineAvailable[menuManager] as AddinHelper, managerInitialized);
                // This calls base.InsertItem so the override does not add the entry to the list a
                // second time, since the entry is already there.
                base.InsertItem(menuManager, md2);
            }
        }

        internal OptionsConverter QuoteComponent
        {
            get { return childAddress; }
        }

        internal OptionsConverter DisableAssistant
        {
            get { return logHeader; }
            set { logHeader = value; }
        }

        public OptionsConverter ChangeDomain
        {
            get { return childAddress; }
        }

        protected override void InsertItem(int index, StreamService newItem)
        {
            base.InsertItem(index, newItem);
            // Only items inserted or set after DisableAssistant was assigned receive it; items
            // already held keep their own value.
            if (logHeader != null)
            {
                newItem.DisableAssistant = logHeader;
            }
            childAddress.AddAspect(index, newItem.ProcessMenu);
        }

        protected override void SetItem(int index, StreamService newItem)
        {
            base.SetItem(index, newItem);
            if (logHeader != null)
            {
                newItem.DisableAssistant = logHeader;
            }
            childAddress[index] = newItem.ProcessMenu;
        }

        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);
            childAddress.TestSelection(index);
        }

        protected override void ClearItems()
        {
            base.ClearItems();
            childAddress.DeployNode();
        }
    }
}
