/*
 * Wraps a DriveEditor as a page element whose CheckAddin result is one of two looked-up values,
 * chosen by the wrapped object's OpenQueue.BuildDockingPane flag.
 */
namespace MivaFen.Inspector
{
    class GroupType : PageElement
    {
        internal GroupType(DriveEditor lineAvailable, ViewerPage managerInitialized) : base(lineAvailable, managerInitialized)
        {
        }

        protected override System.Int32 CheckAddin()
        {
            return this.nameCount.OpenQueue.BuildDockingPane ? PaneManagerContextEditor.SaveLine(14184) : PaneManagerContextEditor.SaveLine(14180);
        }
    }

}
