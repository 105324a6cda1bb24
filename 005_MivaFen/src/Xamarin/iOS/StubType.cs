using UIKit;

namespace MivaFen.Xamarin.iOS
{
    /// <summary>
    /// Chained context rule made from backtrack, input and lookahead coverage lists; input coverage
    /// 0 is the current glyph.
    /// </summary>
    class StubType : PageDictionary
    {
        DiskList filterInitialized;

        internal StubType(DiskList sessionCount)
        {
            filterInitialized = sessionCount;
        }

        public override bool DisposeDialog(MenuItemInfo sessionCount)
        {
            var OpenModel = new PaneTable(filterInitialized.ExtractMemory);
            var HeadFirst = new AddinTree(new PaneTable(filterInitialized.ReduceDisk), null, OpenModel, null, new PaneTable(filterInitialized.AllocateProcess), null);
            // The input count excludes the current glyph, and the sequence starts at coverage
            // index 1.
            return DetachQueue(
                sessionCount,
                filterInitialized.ExtractMemory.Length - 1,
                OpenModel.AttachServer,
                1,
                filterInitialized.ReduceDisk.Length,
                filterInitialized.AllocateProcess.Length,
                filterInitialized.AttachResource,
                HeadFirst);
        }

        public override bool EnableToolbar(AssistantConverter sessionCount)
        {
            // Fails immediately unless the first input coverage contains the current glyph.
            if (!filterInitialized.BatchBuildImage(sessionCount.EnableAction.ReplaceWindow().NavigateEditor))
                return false;

            var OpenModel = new PaneTable(filterInitialized.ExtractMemory);
            var References = new PaneTable(filterInitialized.ReduceDisk);
            var TakeLocked = new PaneTable(filterInitialized.AllocateProcess);
            var HeadFirst = new AddinTree(References, null, OpenModel, null, TakeLocked, null);
            return SplitLine(sessionCount, 
                filterInitialized.ExtractMemory.Length - 1, 
                OpenModel.AttachServer, 
                1, 
                References.AttachServer, 
                filterInitialized.ReduceDisk.Length,
                TakeLocked.AttachServer,
                filterInitialized.AllocateProcess.Length,
                filterInitialized.AttachResource, 
                HeadFirst);
        }

        protected override DialogConverter.ContextToken BatchBuildAction()
        {
            return new PaneTable(filterInitialized.ExtractMemory);
        }

        protected override DialogConverter.ContextToken LoadDialog()
        {
            return new PaneTable(filterInitialized.AllocateProcess);
        }

        protected override DialogConverter.ContextToken FindClient()
        {
            return new PaneTable(filterInitialized.ReduceDisk);
        }
    }
}
