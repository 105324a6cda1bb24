using MivaFen.Core;

namespace MivaFen.Render.Win
{
    internal class VectorOptions
    {
        /// <summary>
        /// Shared sample buffer of packed ARGB ints. It is filled and consumed once per span.
        /// </summary>
        internal int[] activeManager;

        internal VectorOptions(int[] activeManager)
        {
            this.activeManager = activeManager;
        }

        /// <summary>
        /// Emits each span produced by EditPlugin to the writer. Nothing happens when Enable
        /// returns false.
        /// </summary>
        internal void ConnectStream(MethodToken activeManager, ConfigLayout dataPosition, ResourceFactory nextFilter, bool managerToken)
        {
            if (activeManager.Enable())
            {
                // The layout must be reset to the shape's limits before the first EditPlugin call.
                dataPosition.AddBuilder(activeManager.keywordsEnabled.parentVersion, activeManager.keywordsEnabled.filterHandle, null);
                while (activeManager.EditPlugin(dataPosition, managerToken))
                {
                    nextFilter.BuildPage(dataPosition);
                }
            }
        }

        internal void BuildMenu(MethodToken activeManager, ConfigLayout dataPosition, ResourceFactory nextFilter, AddinFactory managerToken)
        {
            if (activeManager.Enable())
            {
                dataPosition.AddBuilder(activeManager.keywordsEnabled.parentVersion, activeManager.keywordsEnabled.filterHandle, null);
                // Prepares the sampler once before any span is sampled.
                managerToken.LoadConnection();

                while (activeManager.EditPlugin(dataPosition, false))
                {
                    this.OrderProject(dataPosition, nextFilter, managerToken);
                }
            }
        }

        /// <summary>
        /// Spans are numbered from 1 to SearchIcon() inclusive.
        /// </summary>
        internal void OrderProject(ConfigLayout activeManager, ResourceFactory dataPosition, AddinFactory nextFilter)
        {
            int cy = activeManager.ListReference;
            int QPage = activeManager.SearchIcon();
            for (int i = 1; i <= QPage; i++)
            {
                // The span must be sampled into the buffer from index 0 before SplitContext reads
                // it from index 0.
                nextFilter.ViewOutline(this.activeManager, 0, activeManager.childManager[i].activeManager, cy, activeManager.childManager[i].dataPosition);
                dataPosition.SplitContext(activeManager.childManager[i].activeManager, cy, activeManager.childManager[i].dataPosition, this.activeManager, 0, activeManager.optionsLength, activeManager.childManager[i].nextFilter);
            }
        }
    }
}
