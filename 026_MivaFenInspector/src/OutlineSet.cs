using System;
using System.Collections.ObjectModel;
using System.Windows.Forms;

namespace MivaFen.Inspector
{
    /// <summary>
    /// Syntax set.
    /// </summary>
    public class OutlineSet
    {
        private AddinHelper rootArea;

        /// <summary>
        /// Initializes a new instance of the <see cref="OutlineSet" /> class.
        /// </summary>
        public OutlineSet()
        {
            rootArea  = new AspectStack();
            rootArea[SelectionLoader.categoryHandle] = (OptionsConverter)SelectionLoader.outputList;
            rootArea[SelectionLoader.messageID]   = (OptionsConverter)SelectionLoader.node;
        }

        internal OutlineSet(AddinHelper rootArea)
        {
            this.rootArea = rootArea;
        }

        internal AddinHelper NavigateXmlFile
        {
            get
            {
                return rootArea;
            }
        }

        /// <summary>
        /// Gets or sets an array of <see cref="SolutionFactory" /> values, specifying how text sub elements are rendered.
        /// </summary>
        /// <value>Array of <see cref="SolutionFactory" />.</value>
        /// <exception cref="T:System.ArgumentNullException">The specified value is a null reference.</exception>
        public SolutionFactory[] SaveLine
        {
            get
            {
                // When no list is stored under this key, the getter returns null rather than an
                // empty array.
                SolutionFactory[] lastPropStore = null;

                SolutionList timerResource = rootArea[SelectionLoader.generatorCount] as SolutionList;
                if (timerResource != null)
                {
                    // The result array has one slot per stored name, so its length always equals
                    // the stored list count.
                    lastPropStore = new SolutionFactory[timerResource.OpenQueue];
                    for (int m = 0; m < lastPropStore.Length; m+=1)
                    {
                        string eventResource = timerResource.DetachClient(m);
                        // Each name is compared against one of three fixed strings; a name
                        // matching none of them leaves its slot null, so the array can hold nulls
                        // and keeps the stored length.
                        if (eventResource == IconConverterContextEditor.NavigateXmlFile(30424))
                        {
                            lastPropStore[m] = SolutionFactory.lineAvailable;
                        }
                        else if (eventResource == IconConverterContextEditor.NavigateXmlFile(30433))
                        {
                            lastPropStore[m] = SolutionFactory.managerInitialized;
                        }
                        else if (eventResource == IconConverterContextEditor.NavigateXmlFile(30442))
                        {
                            lastPropStore[m] = SolutionFactory.activeMessage;
                        }
                    }
                }

                return lastPropStore;
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException(IconConverterContextEditor.NavigateXmlFile(30451));
                }
                // A fresh list replaces the stored one on each set, so earlier entries are
                // discarded and never merged.
                SolutionList newStore = new SolutionList();
                // Values that match none of the three members are skipped, so the stored list can
                // be shorter than the input; an empty input stores an empty list.
                for (int e = 0; e < value.Length; e+=1)
                {
                    if (value[e] == SolutionFactory.lineAvailable)
                    {
                        newStore.ExtractOutline(SelectionLoader.namesID);
                    }
                    else if (value[e] == SolutionFactory.managerInitialized)
                    {
                        newStore.ExtractOutline(SelectionLoader.syncObjectEnabled);
                    }
                    else if (value[e] == SolutionFactory.activeMessage)
                    {
                        newStore.ExtractOutline(SelectionLoader.parentColor);
                    }
                }
                rootArea[SelectionLoader.generatorCount] = (OptionsConverter)newStore;
            }
        }

        /// <summary>
        /// Gets or sets the syntax colors, each given as an array of color components.
        /// </summary>
        /// <value>Array of color component arrays.</value>
        /// <exception cref="T:System.ArgumentNullException">The specified value is a null reference.</exception>
        public double[][] RebuildAddin
        {
            get
            {
                double[][] reverseOffset = null;

                // When no list is stored under this key, the getter returns null rather than an
                // empty array.
                SolutionList sourceLanguage  = rootArea[SelectionLoader.generatorID]  as SolutionList;
                if (sourceLanguage != null)
                {
                    // The outer array keeps one slot per stored entry; an entry that is not a
                    // nested list leaves its slot null.
                    reverseOffset = new double[sourceLanguage.OpenQueue][];
                    for (int m = 0; m < sourceLanguage.OpenQueue; m+=1)
                    {
                        SolutionList pageTable = sourceLanguage[m] as SolutionList;
                        if (pageTable != null)
                        {
                            reverseOffset[m] = pageTable.SavePage();
                        }
                    }
                }

                return reverseOffset;
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException(IconConverterContextEditor.NavigateXmlFile(30472));
                }

                // The new list is attached before it is filled, so the dictionary always holds the
                // list being built.
                SolutionList manageCollection = new SolutionList();
                rootArea[SelectionLoader.generatorID] = (OptionsConverter)manageCollection;

                for (int e = 0; e < value.Length; e+=1)
                {
                    double[] m = value[e];
                    // Null inner arrays are dropped, so after a round trip the getter can return
                    // fewer rows than were set.
                    if (m != null)
                    {
                        manageCollection.ExtractOutline(new SolutionList(m));
                    }
                }
            }
        }
    }

    /// <summary>
    /// Represents the display and behavior of image vehicle within reflow source.
    /// </summary>
    public class ImageDesigner : MenuItemQueue
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ImageDesigner" /> class.
        /// </summary>
        public ImageDesigner() : base()
        {
            lineAvailable[SelectionLoader.categoryHandle] = (OptionsConverter)SelectionLoader.nameInitialized;
        }

        /// <summary>
        /// Wraps an existing dictionary in place; the default entry set by the public constructor
        /// is not added.
        /// </summary>
        internal ImageDesigner(AddinHelper rootArea)
        {
            lineAvailable = rootArea;
        }
    }

    /// <summary>
    /// Represents a reflow maker that splits text into several sub elements (tokens) and processes each sub element separately.
    /// </summary>
    public class Network : RegistryInvoker
    {
        private DeviceOptions lastPropStore;
        private DeviceOptions childVariable;
        private DeviceOptions messageCollection;
        private DeviceOptions activeManager;
        private DeviceOptions addressAvailable;
        private DeviceOptions lockMap;

        /// <summary>
        /// Initializes a new instance of the <see cref="Network" /> class.
        /// </summary>
        public Network() : base()
        {
            activeMessage[SelectionLoader.messageID] = (OptionsConverter)SelectionLoader.generator;
        }

        /// <summary>
        /// Wraps an existing dictionary in place; the default entry set by the public constructor
        /// is not added.
        /// </summary>
        internal Network(AddinHelper rootArea)
        {
            activeMessage = rootArea;
        }

        /// <summary>
        /// Gets or sets the reference text pointing to other text element.
        /// </summary>
        /// <value>Reference text.</value>
        /// <exception cref="T:System.ArgumentNullException">The specified value is a null reference.</exception>
        public string PublishReference
        {
            get
            {
                // When no entry is stored, the getter returns null.
                return activeMessage.CleanPackage(IconConverterContextEditor.NavigateXmlFile(14981), null);
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException(IconConverterContextEditor.NavigateXmlFile(30501));
                }
                activeMessage[SelectionLoader.currentData] = new BuilderResolver(value);
            }
        }

        /// <summary>
        /// Gets or sets text reflow maker used for reflowing text.
        /// </summary>
        /// <value><see cref="DeviceOptions" /> instance.</value>
        /// <exception cref="T:System.ArgumentNullException">The specified value is a null reference.</exception>
        public DeviceOptions ProcessMenu
        {
            get
            {
                return lastPropStore;
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException(IconConverterContextEditor.NavigateXmlFile(1311));
                }

                // The field and the dictionary entry are updated together, so the getter and the
                // stored data agree.
                lastPropStore = value;
                activeMessage[SelectionLoader.keywordsEnabled] = lastPropStore.NavigateXmlFile;
            }
        }

        /// <summary>
        /// Gets or sets reflow maker used for the hyperlink which points to other text element.
        /// </summary>
        /// <value><see cref="DeviceOptions" /> instance.<b>null</b> if default value should be used.</value>
        public DeviceOptions SelectMenuItem
        {
            get
            {
                return childVariable;
            }
            set
            {
                // A null value removes the stored entry instead of throwing, unlike the required
                // makers above.
                childVariable = value;
                if (childVariable != null)
                {
                    activeMessage[SelectionLoader.managerCache] = childVariable.NavigateXmlFile;
                }
                else
                {
                    activeMessage[SelectionLoader.managerCache] = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets text reflow maker used for the character and word elements.
        /// </summary>
        /// <value><see cref="DeviceOptions" /> instance.</value>
        /// <exception cref="T:System.ArgumentNullException">The specified value is a null reference.</exception>
        public DeviceOptions DisableAssistant
        {
            get
            {
                return messageCollection;
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException(IconConverterContextEditor.NavigateXmlFile(30522));
                }

                messageCollection = value;
                activeMessage[SelectionLoader.outputLength] = messageCollection.NavigateXmlFile;
            }
        }

        /// <summary>
        /// Gets or sets text reflow maker used for the string element.
        /// </summary>
        /// <value><see cref="DeviceOptions" /> instance.</value>
        /// <exception cref="T:System.ArgumentNullException">The specified value is a null reference.</exception>
        public DeviceOptions AddAssembly
        {
            get
            {
                return activeManager;
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException(IconConverterContextEditor.NavigateXmlFile(30539));
                }

                activeManager = value;
                activeMessage[SelectionLoader.namePosition] = activeManager.NavigateXmlFile;
            }
        }

        /// <summary>
        /// Gets or sets text reflow maker used for the string element which reference is specified.
        /// </summary>
        /// <value><see cref="DeviceOptions" /> instance.<b>null</b> if no reference is specified.</value>
        public DeviceOptions CopyMethod
        {
            get
            {
                return addressAvailable;
            }
            set
            {
                // Null is allowed and clears the entry.
                addressAvailable = value;
                if (addressAvailable != null)
                {
                    activeMessage[SelectionLoader.previousTimer] = addressAvailable.NavigateXmlFile;
                }
                else
                {
                    activeMessage[SelectionLoader.previousTimer] = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets text reflow maker used for the override element.
        /// </summary>
        /// <value><see cref="DeviceOptions" /> instance.</value>
        public DeviceOptions DisposeGroup
        {
            get
            {
                return lockMap;
            }
            set
            {
                // Null is allowed and clears the entry, although the summary does not mark it as
                // optional.
                lockMap = value;
                if (lockMap != null)
                {
                    activeMessage[SelectionLoader.userDataPosition] = lockMap.NavigateXmlFile;
                }
                else
                {
                    activeMessage[SelectionLoader.userDataPosition] = null;
                }
            }
        }

        /// <summary>
        /// Gets default size of character.
        /// </summary>
        /// <value><see cref="ActionList" /> value.</value>
        public ActionList SaveAspect
        {
            get
            {
                ActionList variableByte = null;

                // Returns null unless a numeric list is stored and its length matches the expected
                // count; only the first two components are used.
                SolutionList stackSelf = activeMessage[SelectionLoader.previousPath] as SolutionList;
                if (stackSelf != null)
                {
                    double[] composite    = stackSelf.SavePage();
                    if (composite.Length == PaneManagerContextEditor.SaveLine(24981))
                    {
                        variableByte = new ActionList(composite[0], composite[1]);
                    }
                }

                return variableByte;
            }
        }

        /// <summary>
        /// Gets or sets the delta for kerning (distance between two string elements).
        /// </summary>
        /// <value>Size value.</value>
        public double OrderComponent
        {
            get
            {
                // The second argument is the value returned when no entry is stored.
                return activeMessage.UnregisterWindow(IconConverterContextEditor.NavigateXmlFile(30548), PaneManagerContextEditor.AttachDrive(24993));
            }
            set
            {
                // Setting stores a new numeric object and replaces any earlier delta.
                activeMessage[SelectionLoader.filterSet] = new Component(value);
            }
        }
    }

    /// <summary>
    /// Provides configuration setting for syntax highlighting.
    /// </summary>
    public class StreamSettings
    {
        private AddinHelper rootArea;
        private ResourceTree managerInitialized;
        private RegistryInvoker activeMessage;
        private OutlineSet lastPropStore;

        /// <summary>
        /// Initializes a new instance of the <see cref="StreamSettings" /> class.
        /// </summary>
        public StreamSettings()
        {
            rootArea  = new AspectStack();
            rootArea[SelectionLoader.categoryHandle] = (OptionsConverter)SelectionLoader.nodeLength;
            // A new instance always starts with a highlighting tree built from four default
            // values, so the property is never null after public construction.
            AttachDrive = new ResourceTree(PaneManagerContextEditor.AttachDrive(25001), PaneManagerContextEditor.AttachDrive(25009), PaneManagerContextEditor.AttachDrive(25017), PaneManagerContextEditor.AttachDrive(25025));
        }

        /// <summary>
        /// Rebuilds the wrappers from an existing dictionary; each wrapper is created only when its
        /// entry is present and has the expected type, so any of the three properties can be null
        /// here.
        /// </summary>
        internal StreamSettings(AddinHelper rootArea)
        {
            this.rootArea = rootArea;

            SolutionList stackSelf = rootArea[SelectionLoader.namesCache] as SolutionList;
            if (stackSelf != null)
            {
                managerInitialized = new ResourceTree();
                managerInitialized.NavigateXmlFile = stackSelf;
            }

            AddinHelper queueAttribute = rootArea[SelectionLoader.cancelHandle] as AddinHelper;
            if (queueAttribute != null)
            {
                activeMessage = RegistryInvoker.DetachStore(queueAttribute);
            }

            AddinHelper activeProvider   = rootArea[SelectionLoader.outputList] as AddinHelper;
            if (activeProvider != null)
            {
                lastPropStore = new OutlineSet(activeProvider);
            }
        }

        internal AddinHelper ReplaceComponent
        {
            get
            {
                return rootArea;
            }
        }

        /// <summary>
        /// Gets or sets <see cref="ResourceTree" /> value determining how syntax highlighting is processed.
        /// </summary>
        /// <value><see cref="ResourceTree" /> instance.</value>
        /// <exception cref="T:System.ArgumentNullException">The specified value is a null reference.</exception>
        public ResourceTree AttachDrive
        {
            get
            {
                return managerInitialized;
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException(IconConverterContextEditor.NavigateXmlFile(30557));
                }
                managerInitialized = value;
                rootArea[SelectionLoader.namesCache] = (OptionsConverter)value.NavigateXmlFile;
            }
        }

        /// <summary>
        /// Gets or sets the type of tokens within viewport.
        /// </summary>
        /// <value>String value.</value>
        public string ToggleDatabase
        {
            get
            {
                return rootArea.CleanPackage(IconConverterContextEditor.NavigateXmlFile(30570), null);
            }
            set
            {
                // A null value removes the entry, and the getter then returns null.
                if (value != null)
                {
                    rootArea[SelectionLoader.variableList] = (OptionsConverter)new BuilderResolver(value);
                }
                else
                {
                    rootArea[SelectionLoader.variableList] = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets the text reflow maker used with the token type of this viewport.
        /// </summary>
        /// <value><see cref="RegistryInvoker" /> for the token type in viewport.<b>null</b> if default reflow maker specified in the syntax set should be used.</value>
        public RegistryInvoker EditConfig
        {
            get
            {
                return activeMessage;
            }
            set
            {
                // Null clears the entry, so the default maker from the syntax set applies.
                activeMessage = value;
                if (activeMessage != null)
                {
                    rootArea[SelectionLoader.cancelHandle] = activeMessage.HidePartition;
                }
                else
                {
                    rootArea[SelectionLoader.cancelHandle] = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets syntax set used for syntax highlighting.
        /// </summary>
        /// <value><see cref="OutlineSet" /> instance.</value>
        public OutlineSet RemoveProcess
        {
            get
            {
                return lastPropStore;
            }
            set
            {
                // Null clears the entry.
                lastPropStore = value;
                if (lastPropStore != null)
                {
                    rootArea[SelectionLoader.outputList] = lastPropStore.NavigateXmlFile;
                }
                else
                {
                    rootArea[SelectionLoader.outputList] = null;
                }
            }
        }
    }

    /// <summary>
    /// Encapsulates collection of <see cref="StreamSettings" /> instances which represent typed areas within the content stream.
    /// </summary>
    public class RegistryConverter : Collection<StreamSettings>
    {
        private SolutionList rootArea;
        /// <summary>
        /// Initializes a new instance of the <see cref="RegistryConverter" /> class.
        /// </summary>
        public RegistryConverter()
        {
            rootArea  = new SolutionList();
        }

        /// <summary>
        /// Builds one wrapper for each dictionary in the list. Entries of any other type are
        /// skipped, which shifts the wrapper positions relative to the list.
        /// </summary>
        internal RegistryConverter(SolutionList rootArea)
        {
            this.rootArea  = rootArea;

            for (int m = 0; m < rootArea.OpenQueue; m+=1)
            {
                AddinHelper container = rootArea[m] as AddinHelper;
                if (container != null)
                {
                    StreamSettings propObject    = new StreamSettings(container);
                    // Calls the base method directly so that the override does not insert the
                    // dictionary into the list a second time.
                    base.InsertItem(this.Count, propObject);
                }
            }
        }

        internal SolutionList NavigateXmlFile
        {
            get
            {
                return rootArea;
            }
        }

        /// <summary>
        /// Inserts syntax viewport element into the collection at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index at which item should be inserted.</param>
        /// <param name="newViewport">The object to insert. The value can be null for reference types.</param>
        protected override void InsertItem(int index, StreamSettings newViewport)
        {
            base.InsertItem(index, newViewport);
            // The dictionary is added only when the list does not already report it, so a viewport
            // whose dictionary is already present is not duplicated.
            if (rootArea.AttachBitmap(newViewport.ReplaceComponent) == PaneManagerContextEditor.SaveLine(25033))
            {
                rootArea.AddAspect(index, newViewport.ReplaceComponent);
            }
        }

        /// <summary>
        /// Replaces the item at the specified index with the supplied item.
        /// </summary>
        /// <param name="index">The zero-based index of the object to replace.</param>
        /// <param name="viewport">The replacement object. The value can be null for reference types.</param>
        protected override void SetItem(int index, StreamSettings viewport)
        {
            // The old dictionary is replaced in the list at its own position.
            int listIndex = rootArea.AttachBitmap(base[index].ReplaceComponent);
            base.SetItem(index, viewport);
            if (listIndex == -1)
            {
                rootArea.ExtractOutline(viewport.ReplaceComponent);
            }
            else
            {
                rootArea[listIndex] = viewport.ReplaceComponent;
            }
        }

        /// <summary>
        /// Removes the element at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index of the element to remove.</param>
        protected override void RemoveItem(int index)
        {
            // The item is read before removal because its dictionary is needed to remove the
            // matching list entry.
            StreamSettings removedViewport = base[index];
            base.RemoveItem(index);
            rootArea.QuoteWindow(removedViewport.ReplaceComponent);
        }

        /// <summary>
        /// Removes all elements from the collection.
        /// </summary>
        protected override void ClearItems()
        {
            base.ClearItems();
            // Clears the underlying list as well, so both stay empty together.
            rootArea.DeployNode();
        }
    }
}
