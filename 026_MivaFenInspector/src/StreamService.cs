/*
 * Represents one node of a tree stored as AddinHelper dictionaries. Each typed property reads or
 * writes one SelectionLoader key of the node's own dictionary, and object-valued properties keep a
 * field and the matching dictionary entry in step. The internal constructor rebuilds a node from a
 * stored dictionary: it records the node in the ContextConverter's FormatTeltanex map, then builds
 * the node's child, list and value objects, and LoadReference picks the node class for each child
 * entry. A node holds one child in AddAssembly, or several through a SelectionSet, and children
 * point back to the node through SelectMenuItem.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace MivaFen.Inspector
{
    public class StreamService : StreamDictionary, PartitionSite
    {
        /// <summary>
        /// This is the node's stored dictionary; every property except DetachRegistry reads or
        /// writes it.
        /// </summary>
        AddinHelper managerStack;
        StreamService ownerService;
        PartitionSite addressAvailable;
        PaneInvoker sessionTimer;
        DirectorySet lockMap;
        NetworkTree rootService;
        StoreService valueService;
        bool categoryEnabled;

        public StreamService()
        {
            managerStack = new AspectStack();
            // categoryHandle tags the dictionary's kind; LoadReference compares it to choose
            // between RegistrySite, RegistryFactory and StreamService.
            managerStack[SelectionLoader.categoryHandle] = SelectionLoader.logPosition;
            // DetachRegistry starts from a constant and lives only in this field, so it is not
            // part of the stored dictionary.
            categoryEnabled = PaneManagerContextEditor.SaveLine(1074987) != 0;
        }

        public StreamService(string catalogEnabled)
            : this()
        {
            CopyMethod = catalogEnabled;
        }

        internal StreamService(AddinHelper catalogEnabled, ContextConverter sessionHandle)
        {
            managerStack = catalogEnabled;
            // Registering before the children are read lets LoadReference return this same object
            // when a child entry refers back to this dictionary, instead of building it again and
            // recursing without end.
            sessionHandle.FormatTeltanex[catalogEnabled] = this;
            AddinHelper presetManager = catalogEnabled[SelectionLoader.filterEnabled] as AddinHelper;
            int operatingSystem = sessionHandle.NavigateAssembly.RebuildAddin(presetManager);
            // When RebuildAddin's index passes the constant check, the PaneInvoker at that index
            // becomes DetachStore; otherwise DetachStore stays null.
            if ((operatingSystem == PaneManagerContextEditor.SaveLine(1074991) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1074995))
            {
                sessionTimer = sessionHandle.NavigateAssembly[operatingSystem];
            }
            ViewVector(catalogEnabled, sessionHandle);
            // Each optional entry is wrapped only when it is present with the expected type; a
            // missing entry leaves its field null.
            SolutionList captionCount = catalogEnabled[SelectionLoader.captionLength] as SolutionList;
            if (captionCount != null)
            {
                lockMap = new DirectorySet(captionCount, sessionHandle);
            }
            SolutionList activeTimer = catalogEnabled[SelectionLoader.namePosition] as SolutionList;
            if (activeTimer != null)
            {
                rootService = new NetworkTree(activeTimer);
            }
            SolutionList facilityData = catalogEnabled[SelectionLoader.valuesSet] as SolutionList;
            if (facilityData != null)
            {
                valueService = new StoreService(facilityData);
            }
            else
            {
                // valuesSet may instead hold a single DriveLoader, which StoreService wraps
                // through its other constructor.
                DriveLoader searchHandle = catalogEnabled[SelectionLoader.valuesSet] as DriveLoader;
                if (searchHandle != null)
                {
                    valueService = new StoreService(searchHandle);
                }
            }
        }

        public AddinHelper ProcessMenu
        {
            get { return managerStack; }
        }

        /// <summary>
        /// This is the parent node; the internal setter writes the parent's dictionary under
        /// addressDisposed, or null when the parent is cleared.
        /// </summary>
        public StreamService SelectMenuItem
        {
            get { return ownerService; }
            internal set
            {
                ownerService = value;
                managerStack[SelectionLoader.addressDisposed] = ownerService == null ? null : ownerService.ProcessMenu;
            }
        }

        internal OptionsConverter DisableAssistant
        {
            get { return managerStack[SelectionLoader.addressDisposed]; }
            // The setter writes a raw value under the same key and drops the typed parent, so
            // SelectMenuItem then returns null even though the entry is set. DirectorySet uses
            // this to give its items a shared value.
            set
            {
                ownerService = null;
                managerStack[SelectionLoader.addressDisposed] = value;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public OptionsConverter ReplaceTextFile
        {
            get { return managerStack; }
        }

        public PartitionSite AddAssembly
        {
            get { return addressAvailable; }
            // The setter stores the child's stored form under variableLength and points the child
            // back at this node. For a SelectionSet, its StreamService items are updated one by
            // one because the set's own setter leaves them as they are.
            set
            {
                addressAvailable = value;
                managerStack[SelectionLoader.variableLength] = addressAvailable == null ? null : addressAvailable.ReplaceTextFile;
                StreamService structRow = addressAvailable as StreamService;
                if (structRow != null)
                {
                    structRow.SelectMenuItem = this;
                }
                else
                {
                    SelectionSet changeEnabled = value as SelectionSet;
                    if (changeEnabled != null)
                    {
                        changeEnabled.SelectMenuItem = this;
                        for (int patternSize = PaneManagerContextEditor.SaveLine(1074959); patternSize < changeEnabled.Count; patternSize += PaneManagerContextEditor.SaveLine(1074963))
                        {
                            structRow = changeEnabled[patternSize] as StreamService;
                            if (structRow != null)
                            {
                                structRow.SelectMenuItem = this;
                            }
                        }
                    }
                }
            }
        }

        public PaneInvoker DetachStore
        {
            get { return sessionTimer; }
            set
            {
                sessionTimer = value;
                // The invoker is stored as its PublishBookmark, which is the entry the internal
                // constructor resolves through RebuildAddin.
                managerStack[SelectionLoader.filterEnabled] = sessionTimer == null ? null : sessionTimer.PublishBookmark;
            }
        }

        public string CopyMethod
        {
            get
            {
                // A missing entry reads as the prefix from NavigateXmlFile(1671). When the text
                // starts with that prefix, a leading part whose length is set by SaveLine(1074967)
                // is removed before ToggleDatabase converts the text.
                string operationTime = managerStack.CleanPackage(SelectionLoader.userDataPosition, IconConverterContextEditor.NavigateXmlFile(1671));
                if (operationTime.StartsWith(IconConverterContextEditor.NavigateXmlFile(1671)))
                {
                    operationTime = operationTime.Substring(PaneManagerContextEditor.SaveLine(1074967));
                }
                operationTime = VectorAttribute.ToggleDatabase(operationTime);
                return operationTime;
            }
            set
            {
                // Null or empty clears the entry. Otherwise the trimmed value gets the prefix
                // prepended depending on whether it already starts with it, then goes through
                // AttachDrive and is stored as a DriveLoader.
                if (string.IsNullOrEmpty(value))
                {
                    managerStack[SelectionLoader.userDataPosition] = null;
                    return;
                }
                value = value.Trim();
                if ((value.StartsWith(IconConverterContextEditor.NavigateXmlFile(1671)) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1074971))
                {
                    value = IconConverterContextEditor.NavigateXmlFile(1671) + value;
                }
                value = VectorAttribute.AttachDrive(value, PaneManagerContextEditor.SaveLine(1074975) != 0);
                managerStack[SelectionLoader.userDataPosition] = new DriveLoader(value);
            }
        }

        public string DisposeGroup
        {
            get { return managerStack.CleanPackage(SelectionLoader.dataEnabled, null); }
            // These string properties treat null and empty alike and remove the entry; a missing
            // entry reads back as null.
            set { managerStack[SelectionLoader.dataEnabled] = (string.IsNullOrEmpty(value) ? null : new BuilderResolver(value)); }
        }

        public DirectorySet SaveAspect
        {
            get { return lockMap; }
            // The list, tree and value setters store the wrapped SolutionList or value under the
            // key the internal constructor reads it from, so rebuilding the node wraps the same
            // stored data again.
            set
            {
                lockMap = value;
                managerStack[SelectionLoader.captionLength] = lockMap == null ? null : lockMap.QuoteComponent;
            }
        }

        public NetworkTree OrderComponent
        {
            get { return rootService; }
            set
            {
                rootService = value;
                managerStack[SelectionLoader.namePosition] = rootService == null ? null : rootService.NavigateXmlFile;
            }
        }

        public StoreService ExitToolbar
        {
            get { return valueService; }
            set
            {
                valueService = value;
                managerStack[SelectionLoader.valuesSet] = valueService == null ? null : valueService.SaveLine;
            }
        }

        public int EditBuilder
        {
            get { return managerStack.AttachConnection(SelectionLoader.currentData, PaneManagerContextEditor.SaveLine(1074979)); }
            // Values below the SaveLine threshold clear the entry, and reading it then gives the
            // AttachConnection default.
            set { managerStack[SelectionLoader.currentData] = (value < PaneManagerContextEditor.SaveLine(1074983) ? null : new Component(value)); }
        }

        public string FreeView
        {
            get { return managerStack.CleanPackage(SelectionLoader.previousTimer, null); }
            set { managerStack[SelectionLoader.previousTimer] = (string.IsNullOrEmpty(value) ? null : new BuilderResolver(value)); }
        }

        public string RemoveGroup
        {
            get { return managerStack.CleanPackage(SelectionLoader.messageEnabled, null); }
            set { managerStack[SelectionLoader.messageEnabled] = (string.IsNullOrEmpty(value) ? null : new BuilderResolver(value)); }
        }

        public string ShowConnection
        {
            get { return managerStack.CleanPackage(SelectionLoader.captionAvailable, null); }
            set { managerStack[SelectionLoader.captionAvailable] = (string.IsNullOrEmpty(value) ? null : new BuilderResolver(value)); }
        }

        public string SelectProcess
        {
            get { return managerStack.CleanPackage(SelectionLoader.addressCount, null); }
            set { managerStack[SelectionLoader.addressCount] = (string.IsNullOrEmpty(value) ? null : new BuilderResolver(value)); }
        }

        public string DetachVector
        {
            get { return managerStack.CleanPackage(SelectionLoader.userDataDisposed, null); }
            // Only null clears these entries; an empty string is stored and read back as empty.
            set { managerStack[SelectionLoader.userDataDisposed] = value == null ? null : new BuilderResolver(value); }
        }

        public string BuildBitmap
        {
            get { return managerStack.CleanPackage(SelectionLoader.reasonToken, null); }
            set { managerStack[SelectionLoader.reasonToken] = value == null ? null : new BuilderResolver(value); }
        }

        public string CloneMenuItem
        {
            get { return managerStack.CleanPackage(SelectionLoader.nextWindow, null); }
            set { managerStack[SelectionLoader.nextWindow] = value == null ? null : new BuilderResolver(value); }
        }

        public bool DetachRegistry
        {
            get { return categoryEnabled; }
            set { categoryEnabled = value; }
        }

        /// <summary>
        /// Adds a child node. The first child becomes AddAssembly directly; a second child causes
        /// the existing child and the new one to be wrapped in a new SelectionSet, and a later
        /// child is appended to that set. Example with StreamService nodes, where A is already the
        /// child and B is added: a set is built, and A is added while the set has no owner, so A's
        /// parent is cleared. Assigning the set as AddAssembly then points A back at this node.
        /// Finally B is added and gets this node as parent, because the set's owner is now set.
        /// </summary>
        public void ResolveNetwork(PartitionSite activeService)
        {
            if (AddAssembly == null)
            {
                AddAssembly = activeService;
                return;
            }
            SelectionSet baseRow = addressAvailable as SelectionSet;
            if (baseRow == null)
            {
                baseRow = new SelectionSet();
                baseRow.Add(AddAssembly);
                AddAssembly = baseRow;
            }
            baseRow.Add(activeService);
        }

        /// <summary>
        /// A list under variableLength becomes a SelectionSet of children; any other value is
        /// resolved as a single child, which may be null.
        /// </summary>
        void ViewVector(AddinHelper managerStack, ContextConverter sessionHandle)
        {
            SolutionList captionCount = managerStack[SelectionLoader.variableLength] as SolutionList;
            if (captionCount != null)
            {
                addressAvailable = new SelectionSet(this, captionCount, sessionHandle);
                return;
            }
            addressAvailable = StreamService.LoadReference(this, managerStack[SelectionLoader.variableLength], sessionHandle);
        }

        /// <summary>
        /// Turns one stored entry into a node. A Component becomes an AspectService. An AddinHelper
        /// becomes the node already built for it, or else a new RegistrySite, RegistryFactory or
        /// StreamService chosen by its categoryHandle text. Any other value, including null, gives
        /// null.
        /// </summary>
        internal static PartitionSite LoadReference(StreamService structRow, OptionsConverter patternScale, ContextConverter operatingSystem)
        {
            PartitionSite result = null;
            Component addressSetting = patternScale as Component;
            if (addressSetting != null)
            {
                result = new AspectService(addressSetting);
            }
            else
            {
                AddinHelper locatorFactory = patternScale as AddinHelper;
                if (locatorFactory != null)
                {
                    string categoryName = locatorFactory.CleanPackage(SelectionLoader.categoryHandle, "");
                    // The map is checked before the category, so a dictionary reached twice maps
                    // to one object.
                    if (operatingSystem.FormatTeltanex.ContainsKey(locatorFactory))
                    {
                        result = operatingSystem.FormatTeltanex[locatorFactory] as PartitionSite;
                    }
                    else if (categoryName == IconConverterContextEditor.NavigateXmlFile(50187))
                    {
                        result = new RegistrySite(locatorFactory, operatingSystem);
                    }
                    else if (categoryName == IconConverterContextEditor.NavigateXmlFile(50196))
                    {
                        result = new RegistryFactory(locatorFactory);
                    }
                    else
                    {
                        result = new StreamService(locatorFactory, operatingSystem);
                        ((StreamService)result).SelectMenuItem = structRow;
                    }
                }
            }
            return result;
        }
    }
}
