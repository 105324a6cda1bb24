/*
 * Runs span passes: when converter.FindOutline succeeds, the loader is seeded with cancelID's
 * filterAvailable and nodePosition, and each later UpdateConnection success is one pass.
 * CloseCondition hands each pass to component.InsertStream. JoinToolbox first calls
 * retriever.DisconnectDockingPane, then fills and emits colors through NavigateView.
 */
namespace MivaFen.Render.Win
{
    internal class BuilderScope
    {
        /// <summary>
        /// The color buffer.
        /// </summary>
        internal int[] queryEnabled;

        internal BuilderScope(int[] colors)
        {
            this.queryEnabled = colors;
        }

        /// <summary>
        /// UpdateConnection is tested once before the do-while, so no pass runs when the first call
        /// fails.
        /// </summary>
        internal void CloseCondition(PluginConverter converter, TreeNodeLoader loader, ComponentSet component, bool flag)
        {
            if (converter.FindOutline())
            {
                loader.DetachDockingPane(converter.cancelID.filterAvailable, converter.cancelID.nodePosition, null);

                if (converter.UpdateConnection(loader, flag))
                {
                    do
                    {
                        component.InsertStream(loader);
                    }
                    while (converter.UpdateConnection(loader, flag));
                }
            }
        }

        internal void JoinToolbox(PluginConverter converter, TreeNodeLoader loader, ComponentSet component, ActionLayout retriever)
        {
            if (converter.FindOutline())
            {
                loader.DetachDockingPane(converter.cancelID.filterAvailable, converter.cancelID.nodePosition, null);

                retriever.DisconnectDockingPane();

                if (converter.UpdateConnection(loader, false))
                {
                    do
                    {
                        NavigateView(loader, component, retriever);

                    }
                    while (converter.UpdateConnection(loader, false));
                }
            }
        }

        /// <summary>
        /// Row y comes from loader.DisposeDisk and the span count from BatchBuildServer.
        /// addressToken is walked from 1 through spanCount inclusive, so index 0 is never read.
        /// Each entry gives the start x (queryEnabled), the count (optionsInitialized) and a data
        /// index into parentVariable (windowHandle).
        /// </summary>
        internal void NavigateView(TreeNodeLoader loader, ComponentSet component, ActionLayout retriever)
        {
            int y = loader.DisposeDisk;

            int spanCount = loader.BatchBuildServer();

            for (int i = 1; i <= spanCount; i++)
            {
                // Both calls use offset 0 of the same queryEnabled buffer, so it must hold at
                // least the longest span's count.
                retriever.AddPlugin(this.queryEnabled, 0, loader.addressToken[i].queryEnabled, y, loader.addressToken[i].optionsInitialized);

                component.FreeTextFile(loader.addressToken[i].queryEnabled, y, loader.addressToken[i].optionsInitialized, this.queryEnabled, 0, loader.parentVariable, loader.addressToken[i].windowHandle);
            }
        }
    }
}
