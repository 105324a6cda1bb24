using System;

namespace MivaFen.Inspector
{

    /// <summary>
    /// Represents a class that defines the state of a PrintableLink that will create the report document.
    /// </summary>
    public class NetworkConverter
    {
        /// <summary>
        /// Initializes a new instance of the NetworkConverter class with default settings.
        /// </summary>
        public NetworkConverter()
        {
            // The default constructor writes only a category marker. All other values use getter
            // defaults.
            lineAvailable = new AspectStack();
            lineAvailable[SelectionLoader.categoryHandle] = SelectionLoader.activeUrl;

            // Both column collections wrap the same dictionary, so their edits land directly in
            // it.
            hidePartition = new DiskService(lineAvailable);
            activeManager = new ConnectionSet(lineAvailable);
        }

        /// <summary>
        /// Initializes an instance of the NetworkConverter class by using data in the specified context.
        /// </summary>
        /// <param name="lineAvailable">The context that contains the serialized NetworkConverter object data.</param>
        internal NetworkConverter(AddinHelper lineAvailable)
        {
            // The context is used as it is. Parts stored in it are wrapped below only when
            // present.
            this.lineAvailable = lineAvailable;

            hidePartition = new DiskService(lineAvailable);
            activeManager = new ConnectionSet(lineAvailable);

            // Get data context
            AddinHelper phDataAssembly = lineAvailable[SelectionLoader.addressDisposed] as AddinHelper;
            // A missing part leaves the field null rather than creating an empty one.
            if (phDataAssembly != null)
            {
                managerInitialized = new PartitionResolver(phDataAssembly);
            }

            // Get print appearance
            AddinHelper pgPrintAppearance = lineAvailable[SelectionLoader.firstCategory] as AddinHelper;
            if (pgPrintAppearance != null)
            {
                activeMessage = new TreeNodeTable(pgPrintAppearance);
            }

            // Get data context
            AddinHelper phDataContext = lineAvailable[SelectionLoader.reasonSet] as AddinHelper;
            if (phDataContext != null)
            {
                lastPropStore = new MethodOptions(phDataContext);
            }

            // Get data context
            AddinHelper peDataContext = lineAvailable[SelectionLoader.queryEnabled] as AddinHelper;
            if (peDataContext != null)
            {
                childVariable = new GroupEditor(peDataContext);
            }
        }

        /// <summary>
        /// Gets the collection that is managed by this instance of the NetworkConverter class.
        /// </summary>
        internal AddinHelper EditConfig
        {
            get
            {
                return lineAvailable;
            }
        }

        /// <summary>
        /// An empty or null title is rejected. The getter returns null when nothing is stored.
        /// </summary>
        public string RemoveProcess
        {
            get
            {
                return lineAvailable.CleanPackage(IconConverterContextEditor.NavigateXmlFile(505554), null);
            }
            set
            {
                // Check value
                if (string.IsNullOrEmpty(value))
                {
                    // Throw exception
                    throw new ArgumentNullException(IconConverterContextEditor.NavigateXmlFile(653668), IconConverterContextEditor.NavigateXmlFile(653693));
                }
                lineAvailable[SelectionLoader.parentUserData] = new BuilderResolver(value);
            }
        }

        /// <summary>
        /// Gets or sets the title of the report.
        /// </summary>
        public string DisposeMethod
        {
            // The getter returns null when no title is stored. The setter rejects null or empty.
            get
            {
                return lineAvailable.CleanPackage(IconConverterContextEditor.NavigateXmlFile(501777), null);
            }
            set
            {
                // Check value
                if (string.IsNullOrEmpty(value))
                {
                    // Throw exception
                    throw new ArgumentNullException(IconConverterContextEditor.NavigateXmlFile(653768), IconConverterContextEditor.NavigateXmlFile(653793));
                }
                lineAvailable[SelectionLoader.versionInstance] = new BuilderResolver(value);
            }
        }

        /// <summary>
        /// Widths round-trip through a list. The getter returns null when none are stored.
        /// </summary>
        public double[] ExitAssistant
        {
            get
            {
                double[] widths = null;

                // Get data context
                SolutionList columnList = lineAvailable[SelectionLoader.filterDisposed] as SolutionList;
                if (columnList != null)
                {
                    widths = columnList.SavePage();
                }

                return widths;
            }
            set
            {
                if (value != null)
                {
                    // Check value
                    if ((value.Length == PaneManagerContextEditor.SaveLine(2642171) ? 1 : 0) == PaneManagerContextEditor.SaveLine(2642175))
                    {
                        // Throw exception
                        throw new ArgumentOutOfRangeException(IconConverterContextEditor.NavigateXmlFile(653868), IconConverterContextEditor.NavigateXmlFile(653907));
                    }

                    // Create data context
                    SolutionList columnList = new SolutionList(value);

                    // Create data instance
                    lineAvailable[SelectionLoader.filterDisposed] = columnList;
                    // The marker key is shared with the watermark setter, so setting either widths
                    // or watermark rewrites it.
                    lineAvailable[SelectionLoader.firstQuery] = SelectionLoader.logInstance;
                }
                else
                {
                    // Create data instance
                    lineAvailable[SelectionLoader.filterDisposed] = null;
                    // Clearing the widths also clears the marker, even when a watermark is still
                    // set.
                    lineAvailable[SelectionLoader.firstQuery] = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets the report watermark text.
        /// </summary>
        public string EditSymbol
        {
            get
            {
                return lineAvailable.CleanPackage(IconConverterContextEditor.NavigateXmlFile(505053), null);
            }
            set
            {
                // Check value
                if (string.IsNullOrEmpty(value))
                {
                    // Create data instance
                    lineAvailable[SelectionLoader.activeContainer] = null;
                    // An empty watermark removes both the text and the shared marker key.
                    lineAvailable[SelectionLoader.firstQuery] = null;
                }
                else
                {
                    // Create data instance
                    lineAvailable[SelectionLoader.activeContainer] = new BuilderResolver(value);
                    // The marker written here replaces any marker left by the widths setter.
                    lineAvailable[SelectionLoader.firstQuery] = SelectionLoader.syncObjectCount;
                }
            }
        }

        /// <summary>
        /// Gets or sets the report watermark text transparency.
        /// </summary>
        public double AttachNetwork
        {
            get
            {
                // Read with a fallback; the setter applies no range check.
                return lineAvailable.UnregisterWindow(IconConverterContextEditor.NavigateXmlFile(499659), PaneManagerContextEditor.AttachDrive(2642179));
            }
            set
            {
                // Create data instance
                lineAvailable[SelectionLoader.manager] = new Component(value);
            }
        }

        /// <summary>
        /// The field and the stored dictionary are kept in step; null removes the key.
        /// </summary>
        public PartitionResolver ReduceDialog
        {
            get
            {
                return managerInitialized;
            }
            set
            {
                managerInitialized = value;

                // Check for non-null object
                if (managerInitialized != null)
                {
                    // Create data instance
                    lineAvailable[SelectionLoader.addressDisposed] = managerInitialized.NavigateXmlFile;
                }
                else
                {
                    // Create data instance
                    lineAvailable[SelectionLoader.addressDisposed] = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets value that represents print document appearance options.
        /// </summary>
        public TreeNodeTable JoinEmulator
        {
            get
            {
                return activeMessage;
            }
            set
            {
                activeMessage = value;

                // Check for non-null object
                if (activeMessage != null)
                {
                    // Create data instance
                    lineAvailable[SelectionLoader.firstCategory] = activeMessage.NavigateXmlFile;
                }
                else
                {
                    // Create data instance
                    lineAvailable[SelectionLoader.firstCategory] = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets value that represents a collection of print setup settings.
        /// </summary>
        public MethodOptions CopyLine
        {
            get
            {
                return lastPropStore;
            }
            set
            {
                lastPropStore = value;

                // Check for non-null object
                if (lastPropStore != null)
                {
                    // Create data instance
                    lineAvailable[SelectionLoader.reasonSet] = lastPropStore.NavigateXmlFile;
                }
                else
                {
                    // Create data instance
                    lineAvailable[SelectionLoader.reasonSet] = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets value that represents the report title and description.
        /// </summary>
        public GroupEditor ReplaceTextFile
        {
            get
            {
                return childVariable;
            }
            set
            {
                childVariable = value;

                // Check for non-null object
                if (childVariable != null)
                {
                    // Create data instance
                    lineAvailable[SelectionLoader.queryEnabled] = childVariable.NavigateXmlFile;
                }
                else
                {
                    // Create data instance
                    lineAvailable[SelectionLoader.queryEnabled] = null;
                }
            }
        }

        /// <summary>
        /// Gets value that represents column contexts.
        /// </summary>
        public DiskService HidePartition
        {
            get
            {
                return hidePartition;
            }
        }

        /// <summary>
        /// Gets value that represents column data contexts.
        /// </summary>
        public ConnectionSet DetachStore
        {
            get
            {
                return activeManager;
            }
        }

        /// <summary>
        /// The flag is read with a fallback built from a comparison against zero.
        /// </summary>
        public bool PublishReference
        {
            get
            {
                return lineAvailable.SaveMemory(IconConverterContextEditor.NavigateXmlFile(498333), PaneManagerContextEditor.SaveLine(2642187) != 0);
            }
            set
            {

                // Create data instance
                lineAvailable[SelectionLoader.nextLine] = new StubResolver(value);
            }
        }

        // Private variables
        private AddinHelper lineAvailable;    // Data context
        /// <summary>
        /// These fields cache wrappers of the dictionaries found in the store. Setting a property
        /// updates both.
        /// </summary>
        private PartitionResolver managerInitialized;
        private TreeNodeTable activeMessage;   // Appearance options to present the report
        private MethodOptions lastPropStore;  // Print setup context the report will have when printed
        private GroupEditor childVariable;   // Info used to generate the report title and description
        /// <summary>
        /// This is created once per instance and always non-null.
        /// </summary>
        private DiskService hidePartition;    // The collection of columns used to print a column group of the report
        private ConnectionSet activeManager;    // The collection of column contexts that the grid view will have when printed
    }
}
