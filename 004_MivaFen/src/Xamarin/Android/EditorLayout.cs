/*
 * Adjusts an ActivatorService with font-derived values chosen by the bit flags of a
 * ConnectionTable entry. Bits 1 and 2 always apply when set. Bits 4 and 8 also depend on whether
 * DockingPaneEventArgs.PrintImage accepts the queue's ViewLine resolver.
 */
namespace MivaFen.Xamarin.Android
{
	internal class EditorLayout
	{
        public EditorLayout()
        {
        }
        internal static bool ConnectForm(MemoryQueue versionCache, ConnectionTable currentHandler, ActivatorService activeTimer)
        {
            bool result = false;
            short flags = currentHandler.TestTextFile;
            MivaFen.Graphics.Fonts.Otf.OtfFont font = versionCache.SortClient;
            bool matches = DockingPaneEventArgs.PrintImage(versionCache.ViewLine.RebuildGroup.currentHandler);
            // Each bit is tested on its own, so several can apply together: flags 5 with an
            // accepted resolver adds to both TestAction and FindCommand.
            if ((flags & 1) == 1)
            {
                activeTimer.TestAction += font.BuildWindow(currentHandler.FormatAddin);
            }
            if ((flags & 2) == 2)
            {
                activeTimer.FindDisk += font.FindSolution(currentHandler.ReduceDatabase);
            }
            if ((flags & 4) == 4)
            {
                if (matches)
                {
                    activeTimer.FindCommand += font.BuildWindow(currentHandler.DetachContext);
                }
            }
            if ((flags & 8) == 8)
            {
                // Bit 8 applies only when the resolver test fails, and it subtracts from
                // PrintImage instead of adding.
                if (!matches)
                {
                    activeTimer.PrintImage -= font.FindSolution(currentHandler.AddView);
                }
            }
            return result;
        }
	}
}
