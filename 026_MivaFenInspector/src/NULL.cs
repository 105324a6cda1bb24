/*
 * Represents the null value. It writes the text NULL, matches any other WindowTree, and is reached
 * through a shared instance created on first use. DirectoryTable is a variant with its own eagerly
 * created shared instance that writes nothing.
 */
namespace MivaFen.Inspector
{
    /// <summary>
    /// NULL class
    /// </summary>
    public class WindowTree : OptionsConverter
    {
        private static WindowTree rootWindow;

        /// <summary>
        /// Create WindowTree.
        /// </summary>
        public WindowTree()
        {
            lastUrl = ProcessDesigner.rootUri;
        }

        internal static WindowTree PublishNode
        {
            get
            {
                // The shared instance is created on the first read and returned unchanged on every
                // later read.
                if (rootWindow == null)
                {
                    rootWindow = new WindowTree();
                }
                return rootWindow;
            }
        }

        #region methods

        /// <summary>
        /// returns a string that represents the current object
        /// </summary>
        public override string ToString()
        {
            return "NULL";
        }

        /// <summary>
        /// Format data
        /// </summary>
        internal override void FormatTeltanex(DeviceStream lineAvailable, long managerInitialized)
        {
            BookmarkLoader.NavigateXmlFile(lineAvailable.DisposeMethod, "NULL");
        }

        protected internal override bool CheckAddin(OptionsConverter lineAvailable)
        {
            WindowTree tObj = lineAvailable as WindowTree;
            // Any WindowTree matches, including a DirectoryTable, because only the type is
            // checked.
            return tObj != null;
        }

        #endregion methods
    }

    public class DirectoryTable : WindowTree
    {
        internal DirectoryTable()
        {
        }

        /// <summary>
        /// Created when the class is initialized, unlike PublishNode, which waits for first use.
        /// </summary>
        private static DirectoryTable sessionDisposed = new DirectoryTable();

        internal static DirectoryTable RegisterProcess
        {
            get
            {
                return sessionDisposed;
            }
        }

        /// <summary>
        /// Format data.
        /// </summary>
        internal override void FormatTeltanex(DeviceStream lineAvailable, long managerInitialized)
        {
            // do nothing
        }
    }
}
