namespace MivaFen.Inspector
{
    /// <summary>
    /// A change to one page of a visual document: the page and its index in the document's page list.
    /// Written from its callers (ReferenceDictionary, TeltanexEventArgs, DiskType.AddAssembly).
    /// </summary>
    internal class ImageQueue : ResourceStack
    {
        private TeltanexEventArgs page;
        private int pageIndex;

        internal ImageQueue(DockingPaneTree changeKind, TeltanexEventArgs page, int pageIndex)
            : base(changeKind)
        {
            this.page = page;
            this.pageIndex = pageIndex;
        }

        internal int RemoveProcess
        {
            get { return this.pageIndex; }
        }

        internal TeltanexEventArgs DisposeMethod
        {
            get { return this.page; }
        }
    }
}
