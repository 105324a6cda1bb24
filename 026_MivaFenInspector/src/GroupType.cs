namespace MivaFen.Inspector
{
    /// <summary>
    /// This overlay only selects its icon, chosen by the OpenQueue.BuildDockingPane flag.
    /// </summary>
    class GroupType : IconSet
    {
        internal GroupType(DriveEditor lineAvailable, ToolbarScope managerInitialized) : base(lineAvailable, managerInitialized)
        {
        }

        protected override System.Int32 CheckAddin()
        {
            return this.nameCount.OpenQueue.BuildDockingPane ? PaneManagerContextEditor.SaveLine(14184) : PaneManagerContextEditor.SaveLine(14180);
        }
    }

}
