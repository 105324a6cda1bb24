namespace MivaFen.Inspector
{
    using System.Collections.Generic;

    /// <summary>
    /// A change to the pictures of one page: each changed picture with its position in the page's picture list
    /// (null when every picture went away). Written from its callers (VectorEventArgs, ContextInvoker, FunctionSite,
    /// DiskType.AddAssembly).
    /// </summary>
    internal class FunctionService : ImageQueue
    {
        private Dictionary<ContextInvoker, int> pictures;

        internal FunctionService(DockingPaneTree changeKind, Dictionary<ContextInvoker, int> pictures, TeltanexEventArgs page, int pageIndex)
            : base(changeKind, page, pageIndex)
        {
            this.pictures = pictures;
        }

        internal Dictionary<ContextInvoker, int> AttachDrive
        {
            get { return this.pictures; }
        }
    }
}
