/*
 * Navigates from the current state to the targets a FunctionTable lists for each group. It accepts
 * an OutlineSite only when the site holds exactly one entry that the table's CloseNetwork
 * approves.
 */
namespace MivaFen.Xamarin.Android
{
    internal class ServerStream : ToolboxList
    {
        private FunctionTable containerCache;
        internal ServerStream(FunctionTable versionCollection)
        {
            containerCache = versionCollection;
        }
        public override bool ExtractDisk(OutlineSite managerCandidate)
        {
            if (managerCandidate.NavigateRegistry == 1)
                return containerCache.CloseNetwork.DisconnectMemory(managerCandidate.EnableMenu[0]);

            return false;
        }
        public override bool QuoteSolution(Bookmark managerCandidate)
        {
            // Get transition from current state
            int groupMenu = containerCache.CloseNetwork.CheckDeployment(managerCandidate.SortCommand.DeleteLine().OpenReference);
            if (groupMenu == -1)
                return false;

            return TestOptions(managerCandidate, containerCache.BuildNode[groupMenu]);
        }

        /// <summary>
        /// Chooses by target count: one target navigates directly, and none calls ConnectPartition.
        /// Several targets are each passed to ReplacePath with activation flag 2 when ListEditor is
        /// true, else 0, followed by one InsertBookmark. For example, targets {5, 9} give
        /// ReplacePath(5, a), then ReplacePath(9, a), then InsertBookmark. Every branch returns
        /// true.
        /// </summary>
        private bool TestOptions(Bookmark managerCandidate, int[] controller)
        {
            int len = controller.Length;
            if (len == 1)
            {
                managerCandidate.NavigateToolbar(controller[0]);
                return true;
            }
            if (len == 0)
            {
                managerCandidate.SortCommand.ConnectPartition();
                return true;
            }

            int activate = managerCandidate.SortCommand.DeleteLine().ListEditor() ? 2 : 0;
            int elementCount = managerCandidate.SortCommand.DeleteLine().RebuildDatabase();
            for (int i = 0; i < len; i++)
            {
                // HidePage runs for every index only when the state's RebuildDatabase value is
                // zero.
                if (elementCount == 0)
                    managerCandidate.SortCommand.DeleteLine().HidePage(i);
                managerCandidate.ReplacePath(controller[i], activate);
            }
            managerCandidate.SortCommand.InsertBookmark();
            return true;
        }
    }
}
