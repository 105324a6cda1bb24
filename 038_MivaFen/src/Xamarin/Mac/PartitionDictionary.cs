// ReSharper disable once CheckNamespace

namespace MivaFen.Xamarin.Mac
{
    /// <summary>
    /// There is no constructor, so a new instance has the integer at zero, the DirectoryLoader
    /// reference null and the flag false. The properties only store and return values, with no
    /// checks.
    /// </summary>
    internal class PartitionDictionary
    {
        internal int JoinPlugin
        {
            get { return versionId; }
            set { versionId = value; }
        }

        internal DirectoryLoader PrintDockingPane
        {
            get { return browserAssembly; }
            set { browserAssembly = value; }
        }

        internal bool ChangeNode
        {
            get { return managerReplace; }
            set { managerReplace = value; }
        }

        private int versionId;
        private DirectoryLoader browserAssembly;
        private bool managerReplace;
    }
}
