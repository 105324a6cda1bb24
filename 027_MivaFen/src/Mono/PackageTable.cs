/*
 * Finds a group of SelectionProvider entries for the current item and tries each one against the
 * base ExitActivity match, stopping at the first success. UncheckBitmap.DisposeGroup picks the
 * group; -1 or an index beyond ViewIcon makes AddOutline fail.
 */
namespace MivaFen.Mono
{
    class PackageTable : RegistryDictionary
    {
        private OptionsInvoker nodeInstance;

        internal PackageTable(OptionsInvoker syncObjectHandle)
        { nodeInstance = syncObjectHandle; }

        public override bool AddOutline(SolutionDesigner syncObjectHandle)
        {
            int nodeProcess = nodeInstance.UncheckBitmap.DisposeGroup(syncObjectHandle.CloneReference.IncreasePackage().ResolveActivity);
            // DisposeGroup reports "not found" as -1, which is checked before the converters are
            // allocated.
            if (nodeProcess == -1)
                return false;

            VectorService.ProcessDesigner kernel = new VectorService.ProcessDesigner();
            // One ProcessDesigner fills the three converter slots, with null as every paired
            // object.
            MethodCollection outputList = new MethodCollection(kernel, null, kernel, null, kernel, null);

            // A found index can still exceed ViewIcon, so it is bounds-checked separately.
            if (nodeProcess >= nodeInstance.ViewIcon.Length)
                return false;

            SelectionProvider[] providers = this.nodeInstance.ViewIcon[nodeProcess];
            return ListBuilder(providers, syncObjectHandle, outputList);
        }

        private bool ListBuilder(SelectionProvider[] syncObjectHandle, SolutionDesigner firstNode, MethodCollection nodeInstance)
        {
            // Same matching loop as in the other RegistryDictionary subclasses: ReduceAspect from
            // 0, then HidePage and ExitOutline with their lengths. The first match returns true.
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
