namespace MivaFen.Inspector
{
    /// <summary>
    /// This overlay only supplies an icon, and it is the same in every state.
    /// </summary>
    class SymbolList : IconSet
    {
        internal SymbolList(DomainLayout lineAvailable, ToolbarScope managerInitialized) : base(lineAvailable, managerInitialized)
        {
        }

        protected override System.Int32 CheckAddin()
        {
            return PaneManagerContextEditor.SaveLine(14212);
        }
    }
}
