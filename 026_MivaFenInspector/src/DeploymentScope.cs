namespace MivaFen.Inspector
{
    /// <summary>
    /// Keeps a PageElement exposed through ListControl; the value is stored as given, with no checks.
    /// </summary>
    internal class DeploymentScope : PointerTool
    {
        protected PageElement managerEnabled;

        internal DeploymentScope(DiskScope lineAvailable)
            : base(lineAvailable)
        { }

        internal PageElement ListControl
        {
            get { return managerEnabled; }
            set { managerEnabled = value; }
        }
    }
}
