namespace MivaFen.Inspector
{
    /// <summary>
    /// The change raised when a page's rotation is set: the page is to be drawn again. Written from its caller
    /// (TeltanexEventArgs.EditSymbol); the kind is the fourth page-change kind, as in the WPF viewer's page-redraw notice.
    /// </summary>
    internal class DeploymentStack : ImageQueue
    {
        internal DeploymentStack(TeltanexEventArgs page, int pageIndex)
            : base(DockingPaneTree.lastPropStore, page, pageIndex)
        {
        }
    }
}
