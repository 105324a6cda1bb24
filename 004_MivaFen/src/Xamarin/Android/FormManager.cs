/*
 * Keeps a chain of Directory nodes, each holding an OutlineStream, plus a link to another
 * FormManager, so managers can form a list of their own. The constructor wraps the given stream in
 * one new Directory that becomes both ends of the chain, records the index and the stream's
 * FreeDomain, and starts both sites at ToolbarSite.wrapperHandle. Everything after that happens
 * through plain property setters.
 */
namespace MivaFen.Xamarin.Android
{
    internal class FormManager
    {
        /// <summary>
        /// Link to the next manager, exposed as CheckBookmark; null after construction.
        /// </summary>
        private FormManager nextManager;

        /// <summary>
        /// firstDirectory and lastDirectory start as the same node; the ExtractSelection and
        /// DisposeStub setters do not touch each other or any ReplaceVector link, so a caller that
        /// replaces one end must keep the pair and the chain in step.
        /// </summary>
        private Directory firstDirectory;

        private Directory lastDirectory;

        /// <summary>
        /// Not set by the constructor, so SortCommand reads 0 until assigned.
        /// </summary>
        private int counter;

        private int position;

        /// <summary>
        /// Copied once from stream.FreeDomain; later changes on the stream do not reach
        /// RegisterComponent.
        /// </summary>
        private int freeDomain;

        private ToolbarSite startSite;

        private ToolbarSite endSite;

        private TreeNodeDesigner[] designers;

        /// <summary>
        /// stream must not be null, because its FreeDomain is read here.
        /// </summary>
        internal FormManager(int index, OutlineStream stream)
        {
            Directory directory = new Directory();
            directory.ExitTreeNode = stream;
            this.position = index;
            this.freeDomain = stream.FreeDomain;
            this.firstDirectory = directory;
            this.lastDirectory = directory;
            // Both sites begin at ToolbarSite.wrapperHandle until ToggleDisk or BatchBuildPane
            // sets them.
            this.startSite = ToolbarSite.wrapperHandle;
            this.endSite = ToolbarSite.wrapperHandle;
            // Null until RemoveDrive assigns an array, so readers must allow for null.
            this.designers = null;
            this.nextManager = null;
        }

        internal FormManager CheckBookmark
        {
            get
            {
                return this.nextManager;
            }
            set
            {
                this.nextManager = value;
            }
        }

        internal Directory ExtractSelection
        {
            get
            {
                return this.firstDirectory;
            }
            set
            {
                this.firstDirectory = value;
            }
        }

        internal Directory DisposeStub
        {
            get
            {
                return this.lastDirectory;
            }
            set
            {
                this.lastDirectory = value;
            }
        }

        internal int SortCommand
        {
            get
            {
                return this.counter;
            }
            set
            {
                this.counter = value;
            }
        }

        internal int SelectCondition
        {
            get
            {
                return this.position;
            }
            set
            {
                this.position = value;
            }
        }

        internal int RegisterComponent
        {
            get
            {
                return this.freeDomain;
            }
            set
            {
                this.freeDomain = value;
            }
        }

        internal ToolbarSite ToggleDisk
        {
            get
            {
                return this.startSite;
            }
            set
            {
                this.startSite = value;
            }
        }

        internal ToolbarSite BatchBuildPane
        {
            get
            {
                return this.endSite;
            }
            set
            {
                this.endSite = value;
            }
        }

        internal TreeNodeDesigner[] RemoveDrive
        {
            get
            {
                return this.designers;
            }
            set
            {
                this.designers = value;
            }
        }
    }
}
