/*
 * Answers two checks from a SolutionTable: OrderMenuItem accepts only when NavigateGroup is 1 and
 * the first BuildAspect passes PublishQueue, while CheckNode maps the selection's key to an int
 * array in TestPlugin that SavePane applies.
 */
namespace MivaFen.Xamarin.Mac
{
    internal class ViewTree : ConnectionService
    {
        private SolutionTable messageCount;

        internal ViewTree(SolutionTable activeOptions)
        {
            this.messageCount = activeOptions;
        }
        public override bool OrderMenuItem(AssemblySettings activeOptions)
        {
            if (activeOptions.NavigateGroup == 1)
            {
                return this.messageCount.ViewNetwork.PublishQueue(activeOptions.BuildAspect[0]);
            }

            return false;
        }
        public override bool CheckNode(SelectionEditor activeOptions)
        {
            int a;

            // -1 returns false; any other value indexes TestPlugin.
            a = this.messageCount.ViewNetwork.IncreaseDrive(activeOptions.DetachQueue.FreeAddin().ClearBookmark);
            if (a == -1)
            {
                return false;
            }
            int[] b;

            b = this.messageCount.TestPlugin[a];
            return SavePane(activeOptions, b);
        }
        private bool SavePane(SelectionEditor activeOptions, int[] parentFilter)
        {
            int a;

            a = parentFilter.Length;
            // One entry goes straight to UnregisterReference and an empty array to CloneAddin;
            // both return true without the loop.
            if (a == 1)
            {
                activeOptions.UnregisterReference(parentFilter[0]);
                return true;
            }
            else if (a == 0)
            {
                activeOptions.DetachQueue.CloneAddin();
                return true;
            }
            int b;

            // Both values are read once before the loop; three entries with AddMemory true and
            // PublishBitmap 0 call ListTreeNode for 0, 1, 2 and HideNode each with 2.
            b = activeOptions.DetachQueue.FreeAddin().AddMemory() ? 2 : 0;
            int c;

            c = activeOptions.DetachQueue.FreeAddin().PublishBitmap();
            for (int d = 0; d < a; d++)
            {
                if (c == 0)
                {
                    activeOptions.DetachQueue.FreeAddin().ListTreeNode(d);
                }
                activeOptions.HideNode(parentFilter[d], b);
            }
            // Runs once after all entries; SavePane returns true on every path.
            activeOptions.DetachQueue.SearchMemory();
            return true;
        }
    }
}
