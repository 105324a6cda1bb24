/*
 * Wraps a BitMiracle.Jpeg2k decoder over a caller's stream or a file path. PageLoader reads header
 * data once, through a RegistryList created at construction. It exposes that data through guarded
 * properties, and builds per-component RegistryResolver views lazily. Each decode call creates a
 * fresh reader on the same stream and page list and runs one of three reader entry points. It then
 * sends the decoded record through a fixed sequence of post-processing steps before wrapping it in
 * a StreamCollection. Every public property and decode method checks the disposed flag first.
 */
using System;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;

using BitMiracle.Jpeg2k;

namespace MivaFen.Inspector
{
    /// <summary>
    /// Read-only view over one NetworkManager; each property returns one of its integer fields
    /// unchanged. PageLoader.DisableAction builds one of these per header entry.
    /// </summary>
    public class RegistryResolver
    {
        #region Fields

        /// <summary>
        /// Hidden from debugger variable windows, so only the forwarded properties show.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly NetworkManager logID;

        #endregion Fields

        #region Constructors

        internal RegistryResolver(NetworkManager logID)
        {
            this.logID = logID;
        }

        #endregion Constructors

        #region Properties

        public int CloneDialog {
            get => logID.ape;
        }

        public int ReplaceFile {
            get => logID.apf;
        }

        public int UnregisterDirectory {
            get => logID.apg;
        }

        public int JoinControl {
            get => logID.aph;
        }

        public int DetachDirectory {
            get => logID.api;
        }

        public int ClearFile {
            get => logID.apk;
        }

        public int CopyDeployment {
            get => logID.apl;
        }

        #endregion Properties
    }

    internal class PageLoader : IDisposable
    {
        #region Constructors

        /// <summary>
        /// Stream form: the caller's stream is wrapped in FormInvoker, and the wrapper is what this
        /// object stores and later disposes.
        /// </summary>
        public PageLoader(Stream logID, PageList firstContainer)
        {
            MethoselneNoer.CloneDialog();
            FormInvoker wrappedStream = new FormInvoker(logID);
            variableLength(wrappedStream, firstContainer);
        }

        /// <summary>
        /// Path form: the file is opened for reading, and the resulting FileStream is held by this
        /// object until Dispose closes it.
        /// </summary>
        public PageLoader(string logID, PageList firstContainer)
        {
            MethoselneNoer.CloneDialog();
            FileStream fileStream = File.OpenRead(logID);
            variableLength(fileStream, firstContainer);
        }

        #endregion Constructors

        #region Fields

        private const string ImageKey = @"J2kImage";

        private bool disposed;

        private Stream stream;

        private PageList pageList;

        /// <summary>
        /// Reader created at construction. Its ba_ record supplies the header values, its apq and
        /// apr supply the other views, and Dispose releases it.
        /// </summary>
        private RegistryList registryList;

        private ActionManager actionManager;

        /// <summary>
        /// Filled on the first read of ToggleNetwork and reused afterwards.
        /// </summary>
        private ReadOnlyCollection<RegistryResolver> resolvers;

        private AssistantSet assistantSet;

        #endregion Fields

        #region Properties

        public DialogManager az_ {
            get {
                lineEnabled();
                return registryList.apq;
            }
        }

        /// <summary>
        /// Difference of the header's ez and ex fields, cast to int; with ex 0 and ez 640 the
        /// result is 640.
        /// </summary>
        public int RegisterResource {
            get {
                lineEnabled();
                return (int)(registryList.ba_.ez - registryList.ba_.ex);
            }
        }

        /// <summary>
        /// Same pattern with fa minus ey; with ey 0 and fa 480 it returns 480.
        /// </summary>
        public int UnregisterComponent {
            get {
                lineEnabled();
                return (int)(registryList.ba_.fa - registryList.ba_.ey);
            }
        }

        public ToolboxDictionary DisconnectConnection {
            get {
                lineEnabled();
                return (ToolboxDictionary)registryList.ba_.idCache;
            }
        }

        /// <summary>
        /// The first read builds the collection via DisableAction; later reads return that same
        /// instance.
        /// </summary>
        public ReadOnlyCollection<RegistryResolver> ToggleNetwork {
            get {
                lineEnabled();
                if (resolvers == null)
                    DisableAction();
                return resolvers;
            }
        }

        public int PrintActivity {
            get {
                lineEnabled();
                return (int)ReduceReference.nodeInstance;
            }
        }

        public int UnregisterQueue {
            get {
                lineEnabled();
                return (int)ReduceReference.valuesID;
            }
        }

        /// <summary>
        /// Product of two ActionManager fields, cast to int; with windowList 4 and idCache 3 it
        /// returns 12.
        /// </summary>
        public int LoadDialog {
            get {
                lineEnabled();
                return (int)(ReduceReference.windowList * ReduceReference.idCache);
            }
        }

        /// <summary>
        /// Created once from a ResourceDesigner over the ActionManager's variableLength, then
        /// cached in assistantSet.
        /// </summary>
        public AssistantSet BuildImage {
            get {
                lineEnabled();
                if (assistantSet == null) {
                    ResourceDesigner designer = new ResourceDesigner(ReduceReference.variableLength);
                    assistantSet = new AssistantSet(designer);
                }
                return assistantSet;
            }
        }

        /// <summary>
        /// Asks the reader's apr for an ActionManager on first use and caches it. It reads
        /// registryList, so its public callers run lineEnabled first.
        /// </summary>
        private ActionManager ReduceReference {
            get {
                if (actionManager == null)
                    actionManager = registryList.apr.ListNetwork();
                return actionManager;
            }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// A second call returns at once. The reader is disposed before the stream it reads, and
        /// both fields are nulled so the ?. calls skip them on any later pass. The flag is then set
        /// from a lookup compared with zero.
        /// </summary>
        public void Dispose()
        {
            if (disposed)
                return;

            registryList?.Dispose();
            registryList = null;
            stream?.Dispose();
            stream = null;

            disposed = (ConfigSetDomainLoader.ReplaceFile(2732764) != (0));
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Decodes via the reader's one-int entry point. A new RegistryList is made per call, so
        /// calls share no reader state. The using block disposes it only after valuesID has built
        /// the result from its ba_ record.
        /// </summary>
        public StreamCollection logID(int logID, PaneEventArgs firstContainer)
        {
            lineEnabled();
            RegistryList reader = new RegistryList(stream, pageList, firstContainer.JoinControl);
            using (reader) {
                bool decoded = reader.logID(logID);
                return valuesID(reader.ba_, decoded, firstContainer);
            }
        }

        /// <summary>
        /// Same flow with the reader's no-argument entry point.
        /// </summary>
        public StreamCollection firstContainer(PaneEventArgs logID)
        {
            lineEnabled();
            RegistryList reader = new RegistryList(stream, pageList, logID.JoinControl);
            using (reader) {
                bool decoded = reader.firstContainer();
                return valuesID(reader.ba_, decoded, logID);
            }
        }

        /// <summary>
        /// Same flow, with the four integers passed to the reader unchanged.
        /// </summary>
        public StreamCollection nodeInstance(int logID, int firstContainer, int nodeInstance, int valuesID, PaneEventArgs windowList)
        {
            lineEnabled();
            RegistryList reader = new RegistryList(stream, pageList, windowList.JoinControl);
            using (reader) {
                bool decoded = reader.nodeInstance(logID, firstContainer, nodeInstance, valuesID);
                return PageLoader.valuesID(reader.ba_, decoded, windowList);
            }
        }

        #region Support Methods

        /// <summary>
        /// Shared post-processing for the three decode methods, and a false decode result throws
        /// J2kException before anything else. The windowList step runs first, then optional
        /// per-component precision changes. Next, UpsampleComponents replaces the record with
        /// AssistantList.CloneDialog's result, and ForceRgbColorSpace replaces it again with
        /// AssistantList.logID's. Each replacement feeds the next step, so reordering changes the
        /// output.
        /// </summary>
        private static StreamCollection valuesID(PartitionResolver logID, bool firstContainer, PaneEventArgs nodeInstance)
        {
            if (!firstContainer)
                throw new J2kException(TextFileTokenDomainLoader.CloneDialog(709663));

            windowList(logID, nodeInstance.ForceRgbColorSpace);

            if (nodeInstance.ComponentPrecision != null) 
                idCache(logID, nodeInstance.ComponentPrecision);
            if (nodeInstance.UpsampleComponents)
                logID = AssistantList.CloneDialog(logID);
            if (nodeInstance.ForceRgbColorSpace)
                logID = AssistantList.logID(logID);

            return new StreamCollection(new PluginSettings(logID));
        }

        /// <summary>
        /// Overrides idCache only when one of the two conditions on the component count fb and
        /// specific component fields holds; otherwise the decoded value stays. It then runs at most
        /// one ActionQueue conversion chosen by that value. The CloneDialog conversion runs only
        /// when firstContainer, the ForceRgbColorSpace option, is true.
        /// </summary>
        private static void windowList(PartitionResolver logID, bool firstContainer)
        {
            if ((int)logID.idCache != ConfigSetDomainLoader.ReplaceFile(2732768) 
               && (int)logID.fb == ConfigSetDomainLoader.ReplaceFile(2732772)
               && logID.lineEnabled[ConfigSetDomainLoader.ReplaceFile(2732776)].ew == logID.lineEnabled[ConfigSetDomainLoader.ReplaceFile(2732780)].firstContainer 
               && (int)logID.lineEnabled[ConfigSetDomainLoader.ReplaceFile(2732784)].ew != ConfigSetDomainLoader.ReplaceFile(2732788))
                logID.idCache = (ConnectionTable)ConfigSetDomainLoader.ReplaceFile(2732792);
            else if (logID.fb <= (uint)ConfigSetDomainLoader.ReplaceFile(2732796))
                logID.idCache = (ConnectionTable)ConfigSetDomainLoader.ReplaceFile(2732800);

            if ((int)logID.idCache == ConfigSetDomainLoader.ReplaceFile(2732804))
                ActionQueue.LoadDirectory(logID);
            else if ((int)logID.idCache == ConfigSetDomainLoader.ReplaceFile(2732808) && firstContainer)
                ActionQueue.CloneDialog(logID);
            else if ((int)logID.idCache == ConfigSetDomainLoader.ReplaceFile(2732812))
                ActionQueue.ReplaceFile(logID);

            // A non-null variableLength is dropped and lastFilter is reset together with it.
            if (logID.variableLength != null) {
                logID.variableLength = null;
                logID.lastFilter = (uint)ConfigSetDomainLoader.ReplaceFile(2732816);
            }
        }

        /// <summary>
        /// Applies the caller's per-component settings to each component index below fb.
        /// </summary>
        private static void idCache(PartitionResolver logID, PathStack[] firstContainer)
        {
            for (int i = ConfigSetDomainLoader.ReplaceFile(2732820); i < logID.fb; i += ConfigSetDomainLoader.ReplaceFile(2732832)) {
                int j = i;
                // When i runs past the settings array, j is recomputed from the array length
                // instead of following i.
                if (j >= firstContainer.Length)
                    j = firstContainer.Length - ConfigSetDomainLoader.ReplaceFile(2732824);

                uint precision = (uint)firstContainer[j].Precision;
                // A zero precision means the component's own lineEnabled value is used as the
                // target.
                if (precision == 0)
                    precision = logID.lineEnabled[i].lineEnabled;

                // Mode 0 uses ReplaceFile and the looked-up mode uses UnregisterDirectory; any
                // other mode leaves the component untouched.
                PackageSerializer mode = firstContainer[j].Mode;
                if (mode == 0)
                    AssistantList.ReplaceFile(logID.lineEnabled[i], precision);
                else if ((int)mode == ConfigSetDomainLoader.ReplaceFile(2732828))
                    AssistantList.UnregisterDirectory(logID.lineEnabled[i], precision);
            }
        }

        /// <summary>
        /// Throws ObjectDisposedException once disposed is set.
        /// </summary>
        private void lineEnabled()
        {
            if (disposed)
                throw new ObjectDisposedException(TextFileTokenDomainLoader.CloneDialog(709730));
        }

        /// <summary>
        /// Common constructor step: stores the stream and page list for later decode calls and
        /// creates the header reader with a looked-up third argument. The decode calls pass the
        /// options' JoinControl in that position instead.
        /// </summary>
        private void variableLength(Stream logID, PageList firstContainer)
        {
            stream = logID;
            pageList = firstContainer;
            registryList = new RegistryList(logID, firstContainer, ConfigSetDomainLoader.ReplaceFile(2732836));
        }

        /// <summary>
        /// Builds one RegistryResolver per entry of the header's lineEnabled array, each over a new
        /// NetworkManager for that entry, and freezes the array in a ReadOnlyCollection.
        /// </summary>
        private void DisableAction()
        {
            RegistryResolver[] array = new RegistryResolver[registryList.ba_.lineEnabled.Length];
            for (int i = ConfigSetDomainLoader.ReplaceFile(2732840); i < array.Length; i += ConfigSetDomainLoader.ReplaceFile(2732844)) {
                NetworkManager manager = new NetworkManager(registryList.ba_.lineEnabled[i]);
                array[i] = new RegistryResolver(manager);
            }
            resolvers = new ReadOnlyCollection<RegistryResolver>(array);
        }

        #endregion
        #endregion Methods
    }
}
