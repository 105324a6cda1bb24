/*
 * Picks a group of entries for the current item and tries each one against the shared ExitActivity
 * match in RegistryDictionary. AddOutline checks the item with GenerateStore, maps it to a group
 * index with CheckMenu.ProcessMenu, and hands DeleteActivity[index] to ListBuilder, which stops at
 * the first entry that matches.
 */
namespace MivaFen.Mono
{
    class ControlManager : RegistryDictionary
    {
        private LineCollection nodeInstance;

        internal ControlManager(LineCollection syncObjectHandle)
        { nodeInstance = syncObjectHandle; }

        public override bool AddOutline(SolutionDesigner syncObjectHandle)
        {
            // Returns before building anything when GenerateStore rejects the current item's
            // ResolveActivity.
            if (!nodeInstance.GenerateStore(syncObjectHandle.CloneReference.IncreasePackage().ResolveActivity))
                return false;

            RegistryDictionary.OptionsFactory kernel = new RegistryDictionary.OptionsFactory();
            // One OptionsFactory fills all three converter slots. Its Register casts the object it
            // receives to DockingPaneStack and succeeds when ProcessMenu equals the tested
            // position.
            MethodCollection outputList = new MethodCollection(kernel, nodeInstance.DisposeActivity, kernel, nodeInstance.CheckMenu, kernel, nodeInstance.OpenOptions);

            int nodeProcess = nodeInstance.CheckMenu.ProcessMenu(syncObjectHandle.CloneReference.IncreasePackage().ResolveActivity);
            // An index at or past DeleteActivity.Length has no group, so the method fails instead
            // of indexing out of range.
            if (nodeProcess >= nodeInstance.DeleteActivity.Length)
                return false;

            EmulatorDictionary[] entries = this.nodeInstance.DeleteActivity[nodeProcess];
            return ListBuilder(entries, syncObjectHandle, outputList);
        }

        private bool ListBuilder(EmulatorDictionary[] syncObjectHandle, SolutionDesigner firstNode, MethodCollection nodeInstance)
        {
            // Entries are tried in array order, so an earlier entry wins. Each passes its full
            // ReduceAspect with start 0, followed by HidePage and ExitOutline with their lengths.
            for (int i = 0; i < syncObjectHandle.Length; i++)
                if (ExitActivity(firstNode, syncObjectHandle[i].ReduceAspect.Length, syncObjectHandle[i].ReduceAspect,
                    0, syncObjectHandle[i].HidePage, syncObjectHandle[i].HidePage.Length,
                    syncObjectHandle[i].ExitOutline, syncObjectHandle[i].ExitOutline.Length,
                    syncObjectHandle[i].AddView, nodeInstance))
                    return true;

            return false;
        }
    }
}
