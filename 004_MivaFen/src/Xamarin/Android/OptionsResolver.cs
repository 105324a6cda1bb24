/*
 * Walks a Pane's VectorCollection entries and applies those whose ResolveIcon matches the tree's
 * current ConfigResolver, tracking whether any entry changed something. Kind 0 entries become a
 * SelectionAttribute joined into the font and tree, and kind 2 entries go to UpdateQueue. At the
 * first matching entry with TestProcess, the tree's active ActivatorServices are reset once for
 * the pass.
 */
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.Android
{
	internal partial class OptionsResolver
	{
		private ResourceStream versionCache;
		private OtfFont currentHandler;
		private SolutionTree activeTimer;
		private int optionsCount;
		public OptionsResolver(ResourceStream versionCache, OtfFont currentHandler, SolutionTree activeTimer)
		{
            this.versionCache = versionCache;
            this.currentHandler = currentHandler;
            this.activeTimer = activeTimer;
            optionsCount = 0;
		}
        /// <summary>
        /// Runs only when the pane has entries and its first entry is kind 0, so an empty pane does
        /// nothing.
        /// </summary>
        internal void ChangePage(Pane versionCache)
        {
            if (versionCache.ExitRegistry.Length != 0)
            {
                if (versionCache.ExitRegistry[0].TestTextFile == 0)
                {
                    EditComponent(versionCache);
                }
            }
        }
        private bool EditComponent(Pane versionCache)
        {
            // ListFile(0, -1) is called before the loop. optionsCount counts every entry visited,
            // matching or not, and ends equal to the number of entries.
            activeTimer.ListFile(0, -1);
            bool changed = false;
            bool initialized = false;
            optionsCount = 0;
            for (int count = versionCache.ExitRegistry.Length, index = 0; index < count; index++)
            {
                VectorCollection first = versionCache.ExitRegistry[index];
                if (DockingPaneEventArgs.PrintImage(activeTimer.RebuildGroup.currentHandler) == first.ResolveIcon)
                {
                    // reversed is true when CopyTextFile disagrees with whether the resolver is
                    // ConfigResolver.activeTimer or sessionSet. For example, CopyTextFile false
                    // with resolver activeTimer gives true.
                    bool reversed = !(first.CopyTextFile == (activeTimer.RebuildGroup.currentHandler == ConfigResolver.activeTimer || activeTimer.RebuildGroup.currentHandler == ConfigResolver.sessionSet));
                    if (!initialized)
                    {
                        if (first.TestProcess)
                        {
                            initialized = true;
                            ActivatorService[] services = activeTimer.ExitAssembly;
                            // Only the first DisposeActivity services are reset: RebuildIcon
                            // becomes 2, and OpenPackage becomes -1 for resolver currentHandler or
                            // optionsCount and 1 otherwise.
                            for (int serviceCount = activeTimer.DisposeActivity, i = 0; i < serviceCount; i++)
                            {
                                services[i].RebuildIcon = 2;
                                services[i].OpenPackage = (short)(activeTimer.RebuildGroup.currentHandler == ConfigResolver.currentHandler || activeTimer.RebuildGroup.currentHandler == ConfigResolver.optionsCount ? -1 : 1);
                            }
                        }
                    }
                    // A reversed entry is processed between a matched pair of PublishServer calls,
                    // one before it and one after.
                    if (reversed)
                    {
                        activeTimer.PublishServer();
                    }
                    changed |= EditComponent(first);
                    if (reversed)
                    {
                        activeTimer.PublishServer();
                    }
                }
                optionsCount++;
            }
            return changed;
        }
        private bool EditComponent(VectorCollection versionCache)
        {
            byte kind = versionCache.TestTextFile;
            if (kind == 0)
            {
                return PrintDockingPane(versionCache);
            }
            if (kind == 2)
            {
                return UpdateQueue(versionCache);
            }
            return false;
        }
        /// <summary>
        /// Returns false with no side effects when the ResourceStream's ToggleBookmark is off or
        /// the entry has CopyTextFile. Otherwise it applies the selection and returns true.
        /// </summary>
        private bool PrintDockingPane(VectorCollection versionCache)
        {
            if (!this.versionCache.ToggleBookmark)
            {
                return false;
            }
            if (versionCache.CopyTextFile)
            {
                return false;
            }
            SelectionAttribute selection = new SelectionAttribute(versionCache, versionCache.TestProcess);
            selection.JoinImage(currentHandler, activeTimer, this.versionCache.RebuildGroup, true);
            return true;
        }
	}
}
