/*
 * Wraps a MenuItemEventArgs as a page element whose CheckAddin returns one of two looked-up
 * values, chosen by the wrapped object's OpenQueue.BuildDockingPane flag.
 */
namespace MivaFen.Inspector
{
    class ViewFactory : PageElement
    {
        internal ViewFactory(MenuItemEventArgs lineAvailable, ViewerPage managerInitialized) : base(lineAvailable, managerInitialized)
        {
        }

        protected override System.Int32 CheckAddin()
        {
            return this.nameCount.OpenQueue.BuildDockingPane ? PaneManagerContextEditor.SaveLine(14208) : PaneManagerContextEditor.SaveLine(14204);
        }
    }

}
