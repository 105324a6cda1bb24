namespace MivaFen.Inspector
{
    /// <summary>
    /// Keeps an IconSet exposed through ListControl; the value is stored as given, with no checks.
    /// </summary>
    internal class DeploymentScope : DirectoryEditor
    {
        protected IconSet managerEnabled;

        internal DeploymentScope(DiskScope lineAvailable)
            : base(lineAvailable)
        { }

        internal IconSet ListControl
        {
            get { return managerEnabled; }
            set { managerEnabled = value; }
        }
    }
}
