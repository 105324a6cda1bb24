/*
 * Wraps a DomainLayout as a page element whose CheckAddin returns the value looked up for a single
 * fixed key.
 */
namespace MivaFen.Inspector
{
    class SymbolList : PageElement
    {
        internal SymbolList(DomainLayout lineAvailable, ViewerPage managerInitialized) : base(lineAvailable, managerInitialized)
        {
        }

        protected override System.Int32 CheckAddin()
        {
            return PaneManagerContextEditor.SaveLine(14212);
        }
    }
}
