/*
 * Wraps a SelectionAttribute as a page element whose CheckAddin returns the value looked up for a
 * single fixed key.
 */
namespace MivaFen.Inspector
{
    class ToolboxContext : PageElement
    {
        internal ToolboxContext(SelectionAttribute lineAvailable, ViewerPage managerInitialized) : base(lineAvailable, managerInitialized)
        {
        }

        protected override int CheckAddin()
        {
            return PaneManagerContextEditor.SaveLine(14188);
        }
    }
}
