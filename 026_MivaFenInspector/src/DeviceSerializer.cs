/*
 * Holds an image's settings store together with a quality level and several attached helper
 * objects, and picks a concrete subclass for a stream. The public constructors decode a Bitmap
 * from a path, a stream or an existing Bitmap and convert it into the store through
 * PathManager.CloneDialog. The internal constructor starts from a store with one entry at level
 * Low, for subclasses that load their own settings. Several property setters mirror the assigned
 * object into a fixed store key and clear that key when given null. NavigateFunction probes a
 * stream against several formats in turn. UnregisterQueue re-encodes the store's data and adds the
 * matching name to the reasonEnabled entry.
 */
using System;
using System.Drawing;
using System.IO;

namespace MivaFen.Inspector
{
    public class DeviceSerializer
    {
        /// <summary>
        /// This is the settings store that the property reads and writes go through; subclasses
        /// replace it through EnableToolbar.
        /// </summary>
        private StoreSettings valuesID;
        private MenuEventArgs windowList;

        /// <summary>
        /// Subclasses can set this protected field directly. Doing so bypasses the EditMenuItem
        /// setter, so the optionsMap entry is not rewritten.
        /// </summary>
        protected PaneHelper idCache;
        private AddinSet lineEnabled;
        private DeviceConverter variableLength;
        private PluginSet lastFilter;
        private DomainStream logMap;
        private ProjectSet rootAddress;

        internal DeviceSerializer()
        {
            // Subclasses that use this constructor, such as ToolboxHelper, start from a store
            // holding only the timerHeader entry and replace it when they load.
            this.valuesID = new StoreSettings();
            this.valuesID[TextFileConverter.timerHeader] = TextFileConverter.addressCache;
            this.windowList = MenuEventArgs.Low;
        }
        public DeviceSerializer(string logID) :
            this(logID, 0)
        { }
        public DeviceSerializer(string logID, int firstContainer)
        {
            // The Bitmap is needed only for the conversion and is disposed right after it. The
            // second argument is passed to PathManager.CloneDialog unchanged.
            Bitmap nodeInstance = new Bitmap(logID);
            this.valuesID = PathManager.CloneDialog(nodeInstance, firstContainer);
            nodeInstance.Dispose();
            this.windowList = MenuEventArgs.None;
        }
        public DeviceSerializer(Stream logID) :
            this(logID, 0)
        { }
        public DeviceSerializer(Stream logID, int firstContainer)
        {
            Bitmap nodeInstance = new Bitmap(logID);
            this.valuesID = PathManager.CloneDialog(nodeInstance, firstContainer);
            nodeInstance.Dispose();
            this.windowList = MenuEventArgs.None;
        }
        public DeviceSerializer(Bitmap logID) :
            this(logID, 0)
        { }
        public DeviceSerializer(Bitmap logID, int firstContainer)
        {
            // This overload does not dispose the Bitmap; it stays owned by the caller.
            this.valuesID = PathManager.CloneDialog(logID, firstContainer);
            this.windowList = MenuEventArgs.None;
        }
        internal StoreSettings EnableToolbar
        {
            get { return valuesID; }
            set { valuesID = value; }
        }
        public MenuEventArgs RemoveAspect
        {
            get { return this.windowList; }
            internal set { this.windowList = value; }
        }
        public int GenerateEmulator
        {
            get
            {
                // High and Highest swap the two sizes. If ToggleNetwork yields 150 and
                // PrintActivity 300, Low gives 150 here and 300 from DetachWindow, while High
                // gives 300 here and 150 there. Any other level falls through to the same result
                // as Low.
                switch (this.RemoveAspect)
                {
                    case MenuEventArgs.Fast:
                    case MenuEventArgs.Low:
                    case MenuEventArgs.None:
                        return this.ToggleNetwork;

                    case MenuEventArgs.High:
                    case MenuEventArgs.Highest:
                        return this.PrintActivity;
                }
                return this.ToggleNetwork;
            }
        }
        public int DetachWindow
        {
            get
            {
                // This mirrors GenerateEmulator and returns the other of the two sizes for each
                // level.
                switch (this.RemoveAspect)
                {
                    case MenuEventArgs.Fast:
                    case MenuEventArgs.Low:
                    case MenuEventArgs.None:
                        return this.PrintActivity;

                    case MenuEventArgs.High:
                    case MenuEventArgs.Highest:
                        return this.ToggleNetwork;
                }
                return this.PrintActivity;
            }
        }
        public FormSet UncheckServer
        {
            get { return valuesID; }
        }
        public virtual int ToggleNetwork
        {
            get
            {
                return valuesID.ViewProcess(Strings.LoadImg, 150);
            }
            // In this class the setter discards the value; ToolboxHelper overrides both size
            // properties to store it.
            set
            {
            }
        }
        public virtual int PrintActivity
        {
            get
            {
                return valuesID.ViewProcess(Strings.PrintActivity, 300);
            }
            set
            {
            }
        }
        public bool PrintReference
        {
            get
            {
                // The getter reads under Strings.MakeDir, while the setter writes the lineList key
                // and wraps the flag in a StreamTable.
                return this.valuesID.ViewRegistry(Strings.MakeDir, false);
            }
            set
            {
                this.valuesID[TextFileConverter.lineList] = new StreamTable(value);
            }
        }
        public PaneHelper EditMenuItem
        {
            get { return idCache; }
            set
            {
                idCache = value;

                // The store receives the helper's ClearFunction value, not the helper itself, and
                // null clears the entry so no earlier value remains.
                if (idCache != null)
                {
                    this.valuesID[TextFileConverter.optionsMap] = idCache.ClearFunction;
                }
                else
                {
                    this.valuesID[TextFileConverter.optionsMap] = null;
                }
            }
        }
        public int UpdateEmulator
        {
            get
            {
                return valuesID.ViewProcess(Strings.QuoteLine, 0);
            }
            set
            {
                // Only the four right-angle rotations are accepted. 90 is stored as StoreStack(90)
                // under activePath, while 45 or -90 throws before the store changes.
                if (value != 0 &&
                    value != 90 &&
                    value != 180 &&
                    value != 270)
                {
                    throw new ArgumentOutOfRangeException(Strings.ProjectScope, Strings.HandleValue);
                }

                this.valuesID[TextFileConverter.activePath] = new StoreStack(value);
            }
        }
        public AddinSet FormatMethod
        {
            get { return lineEnabled; }
            set
            {
                // Both keys are cleared first, so switching between the two kinds of object never
                // leaves the earlier one stored. A null value leaves both keys cleared.
                valuesID[TextFileConverter.userDataDisposed] = null;
                valuesID[TextFileConverter.dataHandle] = null;

                lineEnabled = value;

                if (lineEnabled != null)
                {
                    // If UnregisterDirectory returns null, neither key is set and only the field
                    // holds the new value.
                    FormToken windowLayout = lineEnabled.UnregisterDirectory();

                    if (windowLayout != null)
                    {
                        // For an XmlFileHelper, the returned object goes under dataHandle
                        // unchanged; for any other kind it goes under userDataDisposed.
                        XmlFileHelper logID = lineEnabled as XmlFileHelper;

                        if (logID != null)
                        {
                            valuesID[TextFileConverter.dataHandle] = windowLayout;
                        }
                        else
                        {
                            StoreSettings firstContainer = windowLayout as StoreSettings;

                            // This modifies the object returned by UnregisterDirectory itself: it
                            // gains a messageCount flag and loses its optionsMap entry before
                            // being stored.
                            if (firstContainer != null)
                            {
                                firstContainer[TextFileConverter.messageCount] = new StreamTable(true);
                                firstContainer[TextFileConverter.optionsMap] = null;
                            }

                            valuesID[TextFileConverter.userDataDisposed] = windowLayout;
                        }
                    }
                }
            }
        }
        public DeviceConverter UpdateView
        {
            get { return variableLength; }
            set
            {
                variableLength = value;

                if (variableLength == null)
                {
                    this.valuesID[TextFileConverter.rootPropStore] = null;
                }
                else
                {
                    // The store receives the object's CloneDialog value, not the object.
                    // ListNetwork and EnableLine follow the same pattern with their own keys.
                    this.valuesID[TextFileConverter.rootPropStore] = variableLength.CloneDialog;
                }
            }
        }
        public PluginSet ListNetwork
        {
            get { return lastFilter; }
            set
            {
                lastFilter = value;

                if (lastFilter != null)
                {
                    this.valuesID[TextFileConverter.lockHandle] =
                        lastFilter.ReduceReference;
                }
                else
                {
                    this.valuesID[TextFileConverter.lockHandle] = null;
                }
            }
        }
        public DomainStream EnableLine
        {
            get { return logMap; }
            set
            {
                this.logMap = value;

                if (logMap != null)
                {
                    this.valuesID[TextFileConverter.nextManager] =
                        logMap.CloneDialog;
                }
                else
                {
                    this.valuesID[TextFileConverter.nextManager] = null;
                }
            }
        }
        public ProjectSet ShowMenu { get { return rootAddress; } set { rootAddress = value; } }
        public static DeviceSerializer NavigateFunction(Stream logID)
        {
            DeviceSerializer valuesID = null;

            // The probes run in this fixed order and the first match wins, so a stream that
            // several probes accept gets the earlier type; if none match, null is returned. Each
            // probe sees the stream at the position the previous probe left it.
            // ToolboxHelper.IncreaseResource restores the position after its check.
            if (ToolboxHelper.IncreaseResource(logID))
            {
                // Only this type receives a second argument, 0, which selects index 0 of its
                // loaded entries.
                valuesID = new ToolboxHelper(logID, 0);
            }
            else if (FileFactory.ClearFunction(logID))
            {
                valuesID = new FileFactory(logID);
            }
            else if (FunctionSite.ReplaceStore(logID))
            {
                valuesID = new FunctionSite(logID);
            }
            else if (ImageInfo.IncreaseAssistant(logID))
            {
                valuesID = new ImageInfo(logID);
            }
            else if (AssemblyList.ShowEditor(logID))
            {
                valuesID = new AssemblyList(logID);
            }
            else if (PartitionSet.BuildImage(logID))
            {
                valuesID = new PartitionSet(logID);
            }

            return valuesID;
        }
        public static DeviceSerializer NavigateFunction(string logID)
        {
            // The file is opened for reading and closed as soon as the chosen constructor returns,
            // whether or not any type matched.
            using (FileStream stream = File.OpenRead(logID))
            {
                return NavigateFunction(stream);
            }
        }
        public virtual void UnregisterQueue(EmulatorScope logID)
        {
            ImageLayout valuesDisposed = null;

            // Rewinding first makes the encoders below read the data from its start, whatever
            // earlier reads did.
            this.valuesID.NavigateVector.Position = 0;
            // For Table, the data is replaced by the result of PackageCollection.RegisterResource.
            // For Vector, the data is written through a QueueInvoker into a new TreeNodeDesigner.
            // Any other scope leaves the data unchanged and passes a null name below.
            switch (logID)
            {
                case EmulatorScope.Table:
                    valuesDisposed = TextFileConverter.valuesDisposed;
                    this.valuesID.NavigateVector = PackageCollection.RegisterResource(this.valuesID.NavigateVector);
                    break;
                case EmulatorScope.Vector:
                    valuesDisposed = TextFileConverter.keywordsInstance;
                    var wrapper = new QueueInvoker(new FormSet());
                    var image = new TreeNodeDesigner();
                    wrapper.PrintActivity(this.valuesID.NavigateVector, image);
                    this.valuesID.NavigateVector = image;
                    break;
            }

            // The reasonEnabled entry may be empty, a single ImageLayout, or a WindowInfo list.
            // The first two cases are turned into a new list, and an existing single ImageLayout
            // is handed to that list through ConnectDirectory. The chosen name is then passed to
            // IncreaseBuilder with index 0.
            WindowInfo targetRectangle = this.valuesID[TextFileConverter.reasonEnabled] as WindowInfo;
            if (targetRectangle == null)
            {
                targetRectangle = new WindowInfo();
                ImageLayout pageElements = this.valuesID[TextFileConverter.reasonEnabled] as ImageLayout;
                if (pageElements != null)
                {
                    targetRectangle.ConnectDirectory(pageElements);
                }
                this.valuesID[TextFileConverter.reasonEnabled] = targetRectangle;
            }

            targetRectangle.IncreaseBuilder(0, valuesDisposed);
        }
    }
}
