/*
 * Holds the state for one run over a sequence of ints. SortControl builds an instance from the int
 * array and a ResourceTree, and ListComponent turns each int into a ToolbarList whose class,
 * optional paired value and flags come from one byte looked up through
 * ActivatorScope.IncreaseSelection. The other members are plain get/set access to private fields,
 * which SortControl also sets directly. AttachStream is not set by SortControl, so it stays 0
 * there, and EditorLoader uses it to cap its stack depth.
 */
namespace MivaFen.Win
{
    internal class NodeOptions
    {
        private ServerStack typeSymbol;
        private int versionSymbol;
        private long netPartition;
        private ResourceTree m_header;
        private int dockingPaneSubId;
        private int m_bCharset;

        private ToolbarList[] m_arrHeaderFooter;

        private SolutionTable m_treeNode2;
        private SolutionTable m_treeNode1;

        private Pane m_paneHeader;
        private Pane m_paneFooter;

        private int m_headerId;
        private string m_footerId;
        private int m_dockView;

        public NodeOptions()
        {
        }

        internal ServerStack AllocatePartition
        {
            get
            {
                return this.typeSymbol;
            }
            set
            {
                this.typeSymbol = value;
            }
        }

        internal int OrderEditor
        {
            get
            {
                return this.versionSymbol;
            }
            set
            {
                this.versionSymbol = value;
            }
        }

        internal long IncreaseSelection
        {
            get
            {
                return this.netPartition;
            }
            set
            {
                this.netPartition = value;
            }
        }

        internal ResourceTree ConnectMemory
        {
            get
            {
                return this.m_header;
            }
            set
            {
                this.m_header = value;
            }
        }

        internal int ChangePlugin
        {
            get
            {
                return this.dockingPaneSubId;
            }
            set
            {
                this.dockingPaneSubId = value;
            }
        }

        internal int EditDatabase
        {
            get
            {
                return this.m_bCharset;
            }
            set
            {
                this.m_bCharset = value;
            }
        }

        internal ToolbarList[] DisposeSymbol
        {
            get
            {
                return this.m_arrHeaderFooter;
            }
            set
            {
                this.m_arrHeaderFooter = value;
            }
        }

        internal SolutionTable UpdateTemplate
        {
            get
            {
                return this.m_treeNode2;
            }
            set
            {
                this.m_treeNode2 = value;
            }
        }

        internal SolutionTable FindSolution
        {
            get
            {
                return this.m_treeNode1;
            }
            set
            {
                this.m_treeNode1 = value;
            }
        }

        internal Pane RemoveAssistant
        {
            get
            {
                return this.m_paneHeader;
            }
            set
            {
                this.m_paneHeader = value;
            }
        }

        internal Pane RegisterGroup
        {
            get
            {
                return this.m_paneFooter;
            }
            set
            {
                this.m_paneFooter = value;
            }
        }

        internal int PrintToolbar
        {
            get
            {
                return this.m_headerId;
            }
            set
            {
                this.m_headerId = value;
            }
        }

        internal string SortSolution
        {
            get
            {
                return this.m_footerId;
            }
            set
            {
                this.m_footerId = value;
            }
        }

        internal int AttachStream
        {
            get
            {
                return this.m_dockView;
            }
            set
            {
                this.m_dockView = value;
            }
        }

        /// <summary>
        /// The two SolutionTable fields, the two Pane fields and SortSolution all start null here
        /// and can only be set afterwards through their properties.
        /// </summary>
        internal static NodeOptions SortControl(int[] root, ResourceTree typeSymbol)
        {
            NodeOptions ear = new NodeOptions();
            ToolbarList[] list = ListComponent(root);
            // Instances built here get ServerStack.lastPath as their type, and both the version
            // and IncreaseSelection start at 0.
            ear.typeSymbol = ServerStack.lastPath;
            ear.versionSymbol = 0;
            ear.netPartition = 0;
            ear.m_header = typeSymbol;
            ear.dockingPaneSubId = 0;
            // EditDatabase starts as the number of input ints.
            ear.m_bCharset = root.Length;
            ear.m_arrHeaderFooter = list;
            ear.m_treeNode2 = null;
            ear.m_treeNode1 = null;
            ear.m_paneHeader = null;
            ear.m_paneFooter = null;
            // PrintToolbar starts at -1, while the other integer fields start at 0.
            ear.m_headerId = -1;
            ear.m_footerId = null;

            return ear;
        }

        /// <summary>
        /// Produces one ToolbarList per input int, in input order, with both DisposeSymbol and
        /// UpdateTemplate set to that position.
        /// </summary>
        private static ToolbarList[] ListComponent(int[] headerFooter)
        {
            // An empty input gives an empty array and an instance whose EditDatabase is 0.
            ToolbarList[] loaders = new ToolbarList[headerFooter.Length];
            for (int i = 0; i < loaders.Length; i++)
            {
                loaders[i] = new ToolbarList();
                loaders[i].BatchBuildDatabase = headerFooter[i];
                // The looked-up byte is split into fields: bits 0-4 give the Resource class, bits
                // 5-6 a magnitude from 0 to 3, and bit 7 a sign.
                byte index1 = ActivatorScope.IncreaseSelection(headerFooter[i]);
                loaders[i].OpenRegistry = (Resource)(index1 & 0x1f);
                int index2 = (index1 >> 5) & 0x3;
                // A zero magnitude leaves IncreaseSelection and ConnectMemory at whatever a new
                // ToolbarList holds.
                if (index2 != 0)
                {
                    // Worked example: byte 0xA3 has class 3, magnitude 1 and sign bit 1, so
                    // IncreaseSelection becomes the input minus 1 and ConnectMemory becomes
                    // ProcessLoader.lastPath; with bit 7 clear, it would be the input plus 1 with
                    // lastFont.
                    int index3 = (index1 >> 7) & 0x1;
                    int index4 = 1;
                    ProcessLoader headers = ProcessLoader.lastFont;
                    if (index3 == 1)
                    {
                        index4 = -1;
                        headers = ProcessLoader.lastPath;
                    }
                    index2 = index4 * index2;

                    loaders[i].IncreaseSelection = headerFooter[i] + index2;
                    loaders[i].ConnectMemory = headers;
                }

                // DisconnectFile starts as a copy of the class.
                loaders[i].DisconnectFile = loaders[i].OpenRegistry;
                loaders[i].AllocatePartition = false;
                loaders[i].OrderEditor = false;
                // The two flags exclude each other: previousNode and wrapperMap set
                // AllocatePartition, syncObject, parentId and queryToken set OrderEditor, and
                // every other class leaves both false.
                if ((loaders[i].OpenRegistry == Resource.previousNode) || (loaders[i].OpenRegistry == Resource.wrapperMap))
                {
                    loaders[i].AllocatePartition = true;
                }
                else if ((loaders[i].OpenRegistry == Resource.syncObject) || (loaders[i].OpenRegistry == Resource.parentId) || (loaders[i].OpenRegistry == Resource.queryToken))
                {
                    loaders[i].OrderEditor = true;
                }

                // ChangePlugin and EditDatabase on each entry start at 0.
                loaders[i].ChangePlugin = 0;
                loaders[i].EditDatabase = 0;
                loaders[i].DisposeSymbol = i;
                loaders[i].UpdateTemplate = i;
            }

            return loaders;
        }
    }
}
