namespace MivaFen.Inspector
{
    /// <summary>
    /// A helper class to get and set information related to PDF document tree parameters.
    /// </summary>
    public class DeviceTree
    {
        /// <summary>
        /// Backing store for every property below; it is shared with whoever created this instance
        /// through the internal constructor.
        /// </summary>
        private QueueType firstContainer;

        /// <summary>
        /// Initializes a new instance of the DeviceTree class.
        /// </summary>
        public DeviceTree()
        {
            // Defaults for a new instance. Getters fall back to their own defaults whenever a key
            // is absent, so only these three entries are seeded here.
            this.firstContainer = new ActivityAttribute();
            this.firstContainer[SolutionEventArgs.pathID] = new ControlConverter("False");
            this.firstContainer[SolutionEventArgs.logLength] = new ImageList("FirstLevelExpanded");
            this.firstContainer[SolutionEventArgs.categoryList] = new ConnectionLayout(200);
        }

        /// <summary>
        /// Wraps an existing store without seeding defaults, so values already held there are kept.
        /// </summary>
        internal DeviceTree(QueueType firstContainer)
        {
            this.firstContainer = firstContainer;
        }

        internal QueueType BuildDomain
        {
            get { return this.firstContainer; }
        }

        /// <summary>
        /// Gets or sets a value that indicates whether the TreeView control displays tree lines between parent and child nodes.
        /// </summary>
        /// <returns>true to display tree lines between parent and child root nodes; false not to display tree lines between parent and child root nodes.</returns>
        public StreamTree HideSolution
        {
            get
            {
                string result = this.firstContainer.PrintResource("ShowTreeLines", "True");

                // Only the exact string "True" reads as Yes; any other stored text, including
                // other casing, reads as No.
                return result == "True" ? StreamTree.Yes : StreamTree.No;
            }
            set
            {
                // The value is stored as text, so it must match the "True" literal the getter
                // compares against.
                string stringValue = value == StreamTree.Yes ? "True" : "False";

                this.firstContainer[SolutionEventArgs.pathID] = new ImageList(stringValue);
            }
        }

        /// <summary>
        /// Gets or sets the kind of tree node that will be expanded when the fields tree is loaded.
        /// </summary>
        /// <returns>A value specifying the kind of tree node to be expanded.</returns>
        public TreeNodeToken OrderPackage
        {
            get
            {
                string result = this.firstContainer.PrintResource("TreeNodeExpandType", "FirstLevelExpanded");

                // Only "FirstLevelExpanded" maps to FirstLevelExpanded; every other stored string,
                // including unknown ones, reads as AllExpanded.
                return result == "FirstLevelExpanded" ? TreeNodeToken.FirstLevelExpanded : TreeNodeToken.AllExpanded;
            }
            set
            {
                string stringValue = value == TreeNodeToken.FirstLevelExpanded ? "FirstLevelExpanded" : "AllExpanded";

                this.firstContainer[SolutionEventArgs.logLength] = new ImageList(stringValue);
            }
        }

        /// <summary>
        /// Gets or sets the width of the tree view.
        /// </summary>
        /// <returns>The width, in pixels, of the tree view.</returns>
        public double Publish
        {
            // Falls back to 200 pixels when the key is absent.
            get { return this.firstContainer.ProcessMemory("Width", 200); }
            set { this.firstContainer[SolutionEventArgs.uri] = new ConnectionLayout(value); }
        }

        /// <summary>
        /// Gets or sets the distance, in pixels, between one tree level and the next
        /// </summary>
        /// <returns>The width, in pixels, of the tree level indent.</returns>
        public double ReduceAspect
        {
            // Falls back to 20 pixels when the key is absent.
            get { return this.firstContainer.ProcessMemory("TreeLevelIndent", 20); }
            set { this.firstContainer[SolutionEventArgs.firstVariable] = new ConnectionLayout(value); }
        }

        /// <summary>
        /// Gets or sets the integer that represents the position of the splitter, in pixels, from the left or top edge of the TreeView control.
        /// </summary>
        /// <returns>An integer representing the position of the splitter, in pixels, from the left or top edge of the TreeView control.</returns>
        public double SplitBookmark
        {
            get
            {
                double result = this.firstContainer.ProcessMemory("SplitterDistance", 200);
                return result;
            }
            set
            {
                // Clamps the stored value to the range -1 to 200; for example, 350 is stored as
                // 200 and -10 as -1.
                if (value > 200)
                {
                    value = 200;
                }
                if (value < -1)
                {
                    value = -1;
                }
                this.firstContainer[SolutionEventArgs.categoryList] = new ConnectionLayout(value);
            }
        }

        /// <summary>
        /// Gets the amount of indent, in pixels, for child tree nodes
        /// </summary>
        /// <returns>The amount of indent, in pixels, for child tree nodes.</returns>
        public double Join
        {
            get
            {
                // Which key is read depends on HideSolution at the time of reading, so changing
                // HideSolution after setting this value changes which stored indent is returned.
                if (this.HideSolution == StreamTree.Yes)
                {
                    return this.firstContainer.ProcessMemory("TreeNodeIndexes", 20);
                }
                else
                {
                    return this.firstContainer.ProcessMemory("TreeNodeValues", 20);
                }
            }
            set
            {
                // The indent never goes below 5; for example, 2 is stored as 5. There is no upper
                // limit.
                if (value < 5)
                {
                    value = 5;
                }
                // Writes to one of two entries depending on HideSolution, matching the key choice
                // in the getter.
                if (this.HideSolution == StreamTree.Yes)
                {
                    this.firstContainer[SolutionEventArgs.wrapperLength] = new ConnectionLayout(value);
                }
                else
                {
                    this.firstContainer[SolutionEventArgs.urlAvailable] = new ConnectionLayout(value);
                }
            }
        }

        /// <summary>
        /// Gets or sets the current active theme.
        /// </summary>
        /// <returns>A value specifying the active theme.</returns>
        public NetworkSerializer ToggleResource
        {
            get
            {
                // Unknown or missing theme strings fall back to the default theme instead of
                // failing.
                NetworkSerializer result = NetworkSerializer.firstContainer;
                string propertyString = this.firstContainer.PrintResource("ActiveTheme", "");
                switch (propertyString)
                {
                    case "Default":
                        result = NetworkSerializer.firstContainer;
                        break;
                    case "Dark":
                        result = NetworkSerializer.activeAddress;
                        break;
                    case "Light":
                        result = NetworkSerializer.userDataDisposed;
                        break;
                    case "Purple":
                        result = NetworkSerializer.currentNode;
                        break;

                    default:
                        break;
                }
                return result;
            }
            set
            {
                // Any enum value not listed below is stored as "Default", so a round trip of such
                // a value reads back as the default theme.
                string enumString = "Default";

                switch (value)
                {
                    case NetworkSerializer.firstContainer:
                        enumString = "Default";
                        break;
                    case NetworkSerializer.activeAddress:
                        enumString = "Dark";
                        break;
                    case NetworkSerializer.userDataDisposed:
                        enumString = "Light";
                        break;
                    case NetworkSerializer.currentNode:
                        enumString = "Purple";
                        break;

                    default:
                        break;
                }

                this.firstContainer[SolutionEventArgs.currentWrapper] = SolutionEventArgs.PublishMethod(enumString);
            }
        }
    }
}
