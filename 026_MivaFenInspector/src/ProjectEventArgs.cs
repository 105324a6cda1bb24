/*
 * Wraps a FileScope as a page element. CheckAddin starts from one looked-up value, switches to a
 * second when DeployNode is set, and returns a third when OpenQueue.BuildDockingPane is true,
 * which takes precedence over both.
 */
namespace MivaFen.Inspector
{
    class ProjectEventArgs : PageElement
    {
        internal ProjectEventArgs(FileScope lineAvailable, ViewerPage managerInitialized) : base(lineAvailable, managerInitialized)
        {
        }

        protected override System.Int32 CheckAddin()
        {
            var betaName = PaneManagerContextEditor.SaveLine(14192);

            if (this.nameCount.DeployNode)
            {
                betaName = PaneManagerContextEditor.SaveLine(14196);
            }

            return this.nameCount.OpenQueue.BuildDockingPane ? PaneManagerContextEditor.SaveLine(14200) : betaName;
        }
    }

}
