using System;

namespace MivaFen.Inspector
{

    /// <summary>
    /// Implements the settings of a printed report.
    /// </summary>
    public class SelectionType
    {
        /// <summary>
        /// Initializes a new instance of the SelectionType class with default settings.
        /// </summary>
        public SelectionType()
        {
            // The default store is a WindowType. EditConfig casts the store to that type, so it
            // works only on stores of this type.
            lineAvailable = new WindowType();
            lineAvailable[SelectionLoader.categoryHandle] = SelectionLoader.addressToken;
            lineAvailable[SelectionLoader.messageID] = SelectionLoader.syncObjectCount;
            // The same list instance is stored and wrapped, so edits through the collection land
            // in the store.
            SolutionList settingsList = new SolutionList();
            lineAvailable[SelectionLoader.captionInstance] = settingsList;
            activeMessage = new DomainStream(settingsList);
        }

        /// <summary>
        /// Initializes an instance of the SelectionType class by using data in the specified context.
        /// </summary>
        /// <param name="lineAvailable">The context that contains the serialized SelectionType object data.</param>
        internal SelectionType(AddinHelper lineAvailable)
        {
            // The context is kept by reference; missing parts are created below.
            this.lineAvailable = lineAvailable;

            // Get list data
            SolutionList settingsList = lineAvailable[SelectionLoader.captionInstance] as SolutionList;
            // A missing list is created and stored so the collection always has a backing list.
            if (settingsList == null)
            {
                // Create data context
                settingsList = new SolutionList();
                // Set data context
                lineAvailable[SelectionLoader.captionInstance] = settingsList;
            }

            // Links already in the list are loaded from the list itself.
            activeMessage = new DomainStream(settingsList);

            // Get data context
            AddinHelper contextData = lineAvailable[SelectionLoader.uriCount] as AddinHelper;
            // An optional part that is absent leaves the field null.
            if (contextData != null)
            {
                childVariable = new ClientTree(contextData);
            }
        }

        /// <summary>
        /// Gets the dataContext that is managed by this instance of the SelectionType class.
        /// </summary>
        internal AddinHelper AttachDrive
        {
            get
            {
                return lineAvailable;
            }
            // Replacing the store does not rebuild the cached collections, which still point at
            // the old store's data.
            set
            {
                lineAvailable = value;
            }
        }

        /// <summary>
        /// Only two stored strings are recognised. Anything else, including a missing key, yields
        /// the initial value.
        /// </summary>
        public StubProvider ToggleDatabase
        {
            get
            {
                StubProvider sourceType = (StubProvider)PaneManagerContextEditor.SaveLine(2642147);

                // Get value
                string csType = lineAvailable.CleanPackage(SelectionLoader.messageID, "");

                if (csType == IconConverterContextEditor.NavigateXmlFile(505044))
                {
                    sourceType = (StubProvider)PaneManagerContextEditor.SaveLine(2642151);
                }
                else if (csType == IconConverterContextEditor.NavigateXmlFile(653550))
                {
                    sourceType = (StubProvider)PaneManagerContextEditor.SaveLine(2642155);
                }

                return sourceType;
            }
            // Values other than the two handled ones are rejected with an exception rather than
            // stored.
            set
            {
                // Get enumaration value
                StubProvider csType = value;

                if ((int)csType == PaneManagerContextEditor.SaveLine(2642159))
                {
                    // Create data instance
                    lineAvailable[SelectionLoader.messageID] = new DriveLoader(IconConverterContextEditor.NavigateXmlFile(505044));
                }
                else if ((int)csType == PaneManagerContextEditor.SaveLine(2642163))
                {
                    // Create data instance
                    lineAvailable[SelectionLoader.messageID] = new DriveLoader(IconConverterContextEditor.NavigateXmlFile(653550));
                }
                else
                {
                    // An unsupported value throws and leaves the stored value unchanged.
                    throw new ArgumentException(IconConverterContextEditor.NavigateXmlFile(653559));
                }
            }
        }

        /// <summary>
        /// Gets or sets value that represents a contextData image.
        /// </summary>
        public byte[] EditConfig
        {
            get
            {
                // This requires the store to be a WindowType with a DirectoryContext image.
                // Otherwise a cast yields null and the call throws.
                return ((lineAvailable as WindowType).SaveMenu as DirectoryContext).DetachVector();
            }
            // Null is rejected. The bytes are parsed through a memory stream and then a marker is
            // written alongside.
            set
            {
                // Check value
                if (value == null)
                {
                    // Throw exception
                    throw new ArgumentNullException(IconConverterContextEditor.NavigateXmlFile(653608), IconConverterContextEditor.NavigateXmlFile(653623));
                }

                // Create data context
                (lineAvailable as WindowType).RemoveImage = StubService.DisposeMethod(new System.IO.MemoryStream(value));

                // Create data instance
                lineAvailable[SelectionLoader.queryHandle] = SelectionLoader.activeOutput;
            }
        }

        public StubContext RemoveProcess
        {
            get
            {
                return managerInitialized;
            }
            set
            {
                // The field is kept even when the link holds no AddinHelper under the key, in
                // which case null is stored.
                managerInitialized = value;

                // Check for non-null object
                if (managerInitialized != null)
                {
                    // Get data context
                    AddinHelper dataAssembly = managerInitialized.SaveLine[SelectionLoader.timerAvailable] as AddinHelper;

                    // Create data instance
                    lineAvailable[SelectionLoader.rootOutput] = dataAssembly;
                }
                else
                {
                    // Create data instance
                    lineAvailable[SelectionLoader.rootOutput] = null;
                }
            }
        }

        /// <summary>
        /// Gets the data object.
        /// </summary>
        public DomainStream DisposeMethod
        {
            get
            {
                return activeMessage;
            }
        }

        /// <summary>
        /// This shares its store key with EditSymbol and AttachNetwork, so setting any one of them
        /// overwrites the others.
        /// </summary>
        public NetworkConverter ExitAssistant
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
                    lineAvailable[SelectionLoader.handlerList] = lastPropStore.EditConfig;
                }
                else
                {
                    // Create data instance
                    lineAvailable[SelectionLoader.handlerList] = null;
                }
            }
        }

        /// <summary>
        /// This is read as an integer with a fallback but written as a double component under the
        /// shared key.
        /// </summary>
        public int EditSymbol
        {
            get
            {
                return lineAvailable.AttachConnection(IconConverterContextEditor.NavigateXmlFile(183919), PaneManagerContextEditor.SaveLine(2642167));
            }
            set
            {
                // Create a data instance
                lineAvailable[SelectionLoader.handlerList] = new Component((double)value);
            }
        }

        /// <summary>
        /// This is read as a string, and a null value clears the shared key.
        /// </summary>
        public string AttachNetwork
        {
            get
            {
                return lineAvailable.CleanPackage(IconConverterContextEditor.NavigateXmlFile(183919), null);
            }
            set
            {
                if (value != null)
                {
                    // Get data instance
                    lineAvailable[SelectionLoader.handlerList] = new BuilderResolver(value);
                }
                else
                {
                    // Create data instance
                    lineAvailable[SelectionLoader.handlerList] = null;
                }
            }
        }

        /// <summary>
        /// The field and the stored dictionary are kept in step; null removes the key.
        /// </summary>
        public ClientTree ReduceDialog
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
                    lineAvailable[SelectionLoader.uriCount] = childVariable.NavigateXmlFile;
                }
                else
                {
                    // Create data instance
                    lineAvailable[SelectionLoader.uriCount] = null;
                }
            }
        }

        // Private variables
        private AddinHelper lineAvailable;    // Data context
        /// <summary>
        /// This holds only the object; the store keeps the dictionary taken from it.
        /// </summary>
        private StubContext managerInitialized; // PrintableLink used to create the report document
        private DomainStream activeMessage; // PrintableItem collection used to create the report document
        private NetworkConverter lastPropStore;
        private ClientTree childVariable; // ClientTreeContext of the associated report
    }
}
