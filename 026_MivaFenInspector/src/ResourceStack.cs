namespace MivaFen.Inspector
{
    /// <summary>
    /// A change to a visual document (<see cref="DiskType"/>), of the kind the document and its views switch on.
    /// Written from its callers (DiskType.AddAssembly and the views' SaveResource).
    /// </summary>
    internal class ResourceStack
    {
        private DockingPaneTree changeKind;

        internal ResourceStack(DockingPaneTree changeKind)
        {
            this.changeKind = changeKind;
        }

        internal DockingPaneTree ToggleDatabase
        {
            get { return this.changeKind; }
        }

        /// <summary>
        /// The object that caused the change, as the sender passes it along.
        /// </summary>
        internal object EditConfig { get; set; }
    }
}
