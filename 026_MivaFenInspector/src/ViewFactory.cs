namespace MivaFen.Inspector
{
    /// <summary>
    /// This overlay only selects its icon, chosen by the OpenQueue.BuildDockingPane flag.
    /// </summary>
    class ViewFactory : IconSet
    {
        internal ViewFactory(MenuItemEventArgs lineAvailable, ToolbarScope managerInitialized) : base(lineAvailable, managerInitialized)
        {
        }

        protected override System.Int32 CheckAddin()
        {
            return this.nameCount.OpenQueue.BuildDockingPane ? PaneManagerContextEditor.SaveLine(14208) : PaneManagerContextEditor.SaveLine(14204);
        }
    }

}
