/*
 * Reads images through a codec wrapper, and writes images back out with encoding parameters built
 * from option objects. SelectionOptionsContextEditor owns a source stream. Its constructors run a
 * global guard, then FileQueueContextEditor probes that stream against two formats and keeps the
 * first one whose header read succeeds. Each later decode builds a fresh FileQueueContextEditor
 * over the same stream and options, then post-processes the result into a
 * ReferenceQueueContextEditor. DomainDictionaryContextEditor goes the other way: it fills and
 * validates a parameter object, then runs setup and three writing stages against an output stream.
 * XmlFileInfoContextEditor adapts a Stream for the codec, and EditorContextEditor routes codec
 * callbacks to a named log source.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using BitMiracle.Jpeg2k;

namespace MivaFen.Inspector
{
    /// <summary>
    /// Owns the source stream and a header-reading decoder created at construction; the public
    /// members other than Dispose check for disposal first. Header values come from the decoder's
    /// image, while the component list, context tree and view invoker are built on first use and
    /// then cached.
    /// </summary>
    internal class SelectionOptionsContextEditor : IDisposable
    {
        private const string ImageName = "J2kImage";

        private bool disposed;
        /// <summary>
        /// Owned by this object and disposed with it; in the Stream constructor it holds the
        /// wrapper around the caller's stream, in the path constructor the opened file.
        /// </summary>
        private Stream stream;
        private PluginSetContextEditor options;
        /// <summary>
        /// Built at construction and used for header fields and the context tree; decode calls use
        /// their own short-lived instances instead.
        /// </summary>
        private FileQueueContextEditor decoder;
        private ContextTreeContextEditor contextTree;
        private ReadOnlyCollection<FormOptionsContextEditor> components;
        private ViewInvokerContextEditor viewInvoker;

        /// <summary>
        /// The caller's stream is wrapped in ReferenceTypeContextEditor before being stored, so
        /// Dispose acts on that wrapper rather than on the caller's object directly.
        /// </summary>
        public SelectionOptionsContextEditor(Stream lineAvailable, PluginSetContextEditor managerInitialized)
        {
            // Global guard: throws J2kException before any stream is touched when the shared check
            // fails.
            ContextScopeContextEditor.NavigateXmlFile();
            var xmlFile = new ReferenceTypeContextEditor(lineAvailable);
            addressAvailable(xmlFile, managerInitialized);
        }

        public SelectionOptionsContextEditor(string lineAvailable, PluginSetContextEditor managerInitialized)
        {
            ContextScopeContextEditor.NavigateXmlFile();
            // The file stream opened here becomes owned by this object and is closed only through
            // Dispose.
            var fs = File.OpenRead(lineAvailable);
            addressAvailable(fs, managerInitialized);
        }

        public SymbolSerializerContextEditor az_
        {
            get
            {
                activeManager();
                return decoder.aqz;
            }
        }

        /// <summary>
        /// Difference of two fields of the construction-time decoder's image, cast to int.
        /// </summary>
        public int DisposeMethod
        {
            get
            {
                activeManager();
                return (int)(decoder.ba_.gi - decoder.ba_.gg);
            }
        }


        /// <summary>
        /// Same pattern as DisposeMethod with a different pair of image fields.
        /// </summary>
        public int ExitAssistant
        {
            get
            {
                activeManager();
                return (int)(decoder.ba_.gj - decoder.ba_.gh);
            }
        }

        /// <summary>
        /// Reads the value held by the construction-time decoder's image, not by any image produced
        /// by a decode call.
        /// </summary>
        public PageSerializerContextEditor EditSymbol
        {
            get
            {
                activeManager();
                return (PageSerializerContextEditor)decoder.ba_.messageCollection;
            }
        }

        /// <summary>
        /// Built once by RemoveProcess on first access and returned from the cache afterwards.
        /// </summary>
        public ReadOnlyCollection<FormOptionsContextEditor> AttachNetwork
        {
            get
            {
                activeManager();
                if (components == null)
                    RemoveProcess();

                return components;
            }
        }

        /// <summary>
        /// ReduceDialog, JoinEmulator and CopyLine all read the context tree obtained lazily
        /// through HidePartition.
        /// </summary>
        public int ReduceDialog
        {
            get
            {
                activeManager();
                return (int)HidePartition.activeMessage;
            }
        }

        public int JoinEmulator
        {
            get
            {
                activeManager();
                return (int)HidePartition.lastPropStore;
            }
        }

        public int CopyLine
        {
            get
            {
                activeManager();
                return (int)(HidePartition.childVariable * HidePartition.messageCollection);
            }
        }

        /// <summary>
        /// Created on first access from the context tree's addressAvailable value and cached; a
        /// later change to that value is not picked up.
        /// </summary>
        public ViewInvokerContextEditor ReplaceTextFile
        {
            get
            {
                activeManager();

                if (viewInvoker == null)
                {
                    DeviceEditorContextEditor del = new DeviceEditorContextEditor(HidePartition.addressAvailable);
                    viewInvoker = new ViewInvokerContextEditor(del);
                }

                return viewInvoker;
            }
        }

        /// <summary>
        /// Asks the decoder's codec for the context tree once and caches it. It does not check
        /// disposal itself, so callers call activeManager before reaching it.
        /// </summary>
        private ContextTreeContextEditor HidePartition
        {
            get
            {
                if (contextTree == null)
                    contextTree = decoder.ara.FreeView();

                return contextTree;
            }
        }

        /// <summary>
        /// A second call returns at once. The decoder is released before the stream it reads from,
        /// and both references are cleared.
        /// </summary>
        public void Dispose()
        {
            if (disposed)
                return;

            if (decoder != null)
                decoder.Dispose();

            decoder = null;

            if (stream != null)
                stream.Dispose();

            stream = null;

            disposed = true;
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Decodes with an index passed on to the codec's PublishReference. A fresh
        /// FileQueueContextEditor is opened over the shared stream with the caller's
        /// ReplaceComponent value, so the header decoder is left untouched. Post-processing runs
        /// before the using block disposes that wrapper.
        /// </summary>
        public ReferenceQueueContextEditor lineAvailable(int lineAvailable, PartitionAttributeContextEditor managerInitialized)
        {
            activeManager();
            using (var wrapper = new FileQueueContextEditor(stream, options, managerInitialized.ReplaceComponent))
            {
                var lastResult = wrapper.lineAvailable(lineAvailable);
                return lastPropStore(wrapper.ba_, lastResult, managerInitialized);
            }
        }

        /// <summary>
        /// Decodes the fixed region that FileQueueContextEditor.managerInitialized supplies, then
        /// post-processes like the other decode methods.
        /// </summary>
        public ReferenceQueueContextEditor managerInitialized(PartitionAttributeContextEditor lineAvailable)
        {
            activeManager();
            using (var wrapper = new FileQueueContextEditor(stream, options, lineAvailable.ReplaceComponent))
            {
                var lastResult = wrapper.managerInitialized();
                return lastPropStore(wrapper.ba_, lastResult, lineAvailable);
            }
        }

        /// <summary>
        /// Decodes a region given as origin plus size. The four ints go to
        /// FileQueueContextEditor.activeMessage, which turns them into end coordinates.
        /// </summary>
        public ReferenceQueueContextEditor activeMessage(int lineAvailable, int managerInitialized, int activeMessage, int lastPropStore, PartitionAttributeContextEditor childVariable)
        {
            activeManager();
            using (var wrapper = new FileQueueContextEditor(stream, options, childVariable.ReplaceComponent))
            {
                var lastResult = wrapper.activeMessage(lineAvailable, managerInitialized, activeMessage, lastPropStore);
                return SelectionOptionsContextEditor.lastPropStore(wrapper.ba_, lastResult, childVariable);
            }
        }

        /// <summary>
        /// Turns a decode result into the returned object. A false result throws J2kException;
        /// otherwise the steps run in a fixed order: colour handling, per-component precision,
        /// upsampling, then RGB conversion. The upsample and RGB steps may return a different image
        /// object, which replaces lineAvailable for the later steps and is the one that gets
        /// wrapped.
        /// </summary>
        private static ReferenceQueueContextEditor lastPropStore(ActivatorServiceContextEditor lineAvailable, bool managerInitialized, PartitionAttributeContextEditor activeMessage)
        {
            if (!managerInitialized)
                throw new J2kException(IconConverterContextEditor.NavigateXmlFile(790831));

            childVariable(lineAvailable, activeMessage.ForceRgbColorSpace);

            if (activeMessage.ComponentPrecision != null)
                messageCollection(lineAvailable, activeMessage.ComponentPrecision);

            if (activeMessage.UpsampleComponents)
                lineAvailable = ControlProviderContextEditor.NavigateXmlFile(lineAvailable);

            if (activeMessage.ForceRgbColorSpace)
                lineAvailable = ControlProviderContextEditor.lineAvailable(lineAvailable);

            return new ReferenceQueueContextEditor(new DeviceDesignerContextEditor(lineAvailable));
        }

        /// <summary>
        /// Works in two stages. First it may overwrite messageCollection, either when the header
        /// matches the combined first condition (which includes a comparison between two component
        /// entries) or, failing that, when gk is at or below a threshold. Then it runs at most one
        /// ControlInvokerContextEditor conversion, chosen by the resulting messageCollection; the
        /// middle conversion needs managerInitialized, the caller's ForceRgbColorSpace, to be true.
        /// </summary>
        private static void childVariable(ActivatorServiceContextEditor lineAvailable, bool managerInitialized)
        {
            if ((int)lineAvailable.messageCollection != PaneManagerContextEditor.SaveLine(2967160) &&
                (int)lineAvailable.gk == PaneManagerContextEditor.SaveLine(2967164) &&
                lineAvailable.activeManager[PaneManagerContextEditor.SaveLine(2967168)].gf == lineAvailable.activeManager[PaneManagerContextEditor.SaveLine(2967172)].managerInitialized &&
                (int)lineAvailable.activeManager[PaneManagerContextEditor.SaveLine(2967176)].gf != PaneManagerContextEditor.SaveLine(2967180))
            {
                lineAvailable.messageCollection = (DiskLoaderContextEditor)PaneManagerContextEditor.SaveLine(2967184);
            }
            else if (lineAvailable.gk <= (uint)PaneManagerContextEditor.SaveLine(2967188))
            {
                lineAvailable.messageCollection = (DiskLoaderContextEditor)PaneManagerContextEditor.SaveLine(2967192);
            }

            if ((int)lineAvailable.messageCollection == PaneManagerContextEditor.SaveLine(2967196))
                ControlInvokerContextEditor.OrderPartition(lineAvailable);
            else if ((int)lineAvailable.messageCollection == PaneManagerContextEditor.SaveLine(2967200) && managerInitialized)
                ControlInvokerContextEditor.NavigateXmlFile(lineAvailable);
            else if ((int)lineAvailable.messageCollection == PaneManagerContextEditor.SaveLine(2967204))
                ControlInvokerContextEditor.SaveLine(lineAvailable);

            // After any conversion, a non-null addressAvailable is discarded and lockMap is set to
            // a fixed value, so later steps and the wrapped image see neither.
            if (lineAvailable.addressAvailable != null)
            {
                lineAvailable.addressAvailable = null;
                lineAvailable.lockMap = (uint)PaneManagerContextEditor.SaveLine(2967208);
            }
        }

        /// <summary>
        /// Applies caller-supplied precision settings to the image's component entries at each
        /// index the loop visits below gk.
        /// </summary>
        private static void messageCollection(ActivatorServiceContextEditor lineAvailable, ResourceEditorContextEditor[] managerInitialized)
        {
            for (int channelIndex = PaneManagerContextEditor.SaveLine(2967212); channelIndex < lineAvailable.gk; channelIndex += PaneManagerContextEditor.SaveLine(2967224))
            {
                int componentIndex = channelIndex;

                // A precision array shorter than the channel count is not rejected: the index
                // moves to a fixed offset back from the array end, so the remaining channels reuse
                // that entry.
                if (componentIndex >= managerInitialized.Length)
                    componentIndex = managerInitialized.Length - PaneManagerContextEditor.SaveLine(2967216);

                uint precision = (uint)managerInitialized[componentIndex].Precision;

                // A zero precision keeps the channel's own current value.
                if (precision == 0)
                    precision = lineAvailable.activeManager[channelIndex].activeManager;

                BuilderAttributeContextEditor mode = managerInitialized[componentIndex].Mode;

                // Mode 0 and one other recognised mode pick different ControlProviderContextEditor
                // adjustments; any other mode leaves the channel unchanged.
                if (mode == 0)
                    ControlProviderContextEditor.SaveLine(lineAvailable.activeManager[channelIndex], precision);
                else if ((int)mode == PaneManagerContextEditor.SaveLine(2967220))
                    ControlProviderContextEditor.RebuildAddin(lineAvailable.activeManager[channelIndex], precision);
            }
        }

        /// <summary>
        /// Disposal guard used by the public members; after Dispose it throws
        /// ObjectDisposedException.
        /// </summary>
        private void activeManager()
        {
            if (disposed)
                throw new ObjectDisposedException(IconConverterContextEditor.NavigateXmlFile(790898));
        }

        /// <summary>
        /// Shared by both constructors after the guard. Creating the FileQueueContextEditor here
        /// probes the stream immediately, so an unrecognised stream fails inside the constructor.
        /// </summary>
        private void addressAvailable(Stream lineAvailable, PluginSetContextEditor managerInitialized)
        {
            stream = lineAvailable;
            options = managerInitialized;
            decoder = new FileQueueContextEditor(lineAvailable, managerInitialized, PaneManagerContextEditor.SaveLine(2967228));
        }

        /// <summary>
        /// Builds the component list from the header image's activeManager array, wrapping each
        /// visited entry in FileServiceContextEditor and then FormOptionsContextEditor; callers get
        /// it read-only.
        /// </summary>
        private void RemoveProcess()
        {
            FormOptionsContextEditor[] ret = new FormOptionsContextEditor[decoder.ba_.activeManager.Length];

            for (int i = PaneManagerContextEditor.SaveLine(2967232); i < ret.Length; i += PaneManagerContextEditor.SaveLine(2967236))
            {
                FileServiceContextEditor dec = new FileServiceContextEditor(decoder.ba_.activeManager[i]);
                ret[i] = new FormOptionsContextEditor(dec);
            }

            components = new ReadOnlyCollection<FormOptionsContextEditor>(ret);
        }
    }

    /// <summary>
    /// Encodes an image to an output stream. The options become a validated parameter object, then
    /// the codec runs setup and three writing stages in order.
    /// </summary>
    internal class DomainDictionaryContextEditor
    {
        public DomainDictionaryContextEditor()
        {
        }

        /// <summary>
        /// One logger shared by all instances; the three callbacks at the bottom forward codec
        /// messages to it.
        /// </summary>
        private static readonly EditorContextEditor log = new EditorContextEditor(IconConverterContextEditor.NavigateXmlFile(792230));

        /// <summary>
        /// Each failing stage throws J2kException; the using blocks still dispose the output
        /// wrapper and then the codec.
        /// </summary>
        public void lineAvailable(ActivatorServiceContextEditor lineAvailable, Stream managerInitialized, ToolbarDictionaryContextEditor activeMessage)
        {
            using (var context = NavigateXmlFile(activeMessage.Codec))
            {
                // The callbacks are registered before setup, so messages the codec raises during
                // the later calls reach the logger.
                context.RemoveProcess(DisposeMethod, null);
                var hasCleanUp = context.DisposeMethod(RemoveProcess, null);
                context.ExitAssistant(EditConfig, null);

                // Parameters are built and validated before setup, so invalid options throw before
                // the output stream is wrapped.
                var encParam = SaveLine(lineAvailable, activeMessage);
                if (!context.DisposeGroup(encParam, lineAvailable))
                    throw new J2kException(IconConverterContextEditor.NavigateXmlFile(790915));

                // The wrapper over the caller's stream lives only for the three writing stages.
                using (var outputStream = new AddinTreeContextEditor(new XmlFileInfoContextEditor(managerInitialized), (uint)PaneManagerContextEditor.SaveLine(2967240), PaneManagerContextEditor.SaveLine(2967244) != 0))
                {
                    // SaveAspect, ExitToolbar and OrderComponent run in this order, each only
                    // after the previous one reported success.
                    if (!context.SaveAspect(lineAvailable, outputStream))
                        throw new J2kException(IconConverterContextEditor.NavigateXmlFile(791026));

                    if (!context.ExitToolbar(outputStream))
                        throw new J2kException(IconConverterContextEditor.NavigateXmlFile(791145));

                    if (!context.OrderComponent(outputStream))
                        throw new J2kException(IconConverterContextEditor.NavigateXmlFile(791242));
                }
            }
        }

        /// <summary>
        /// Maps the options' Codec value to a format. Zero and one other recognised value each
        /// select a codec; anything else throws J2kException.
        /// </summary>
        private static ConfigQueueContextEditor NavigateXmlFile(EmulatorScopeContextEditor lineAvailable)
        {
            if (lineAvailable == 0)
                return ConfigQueueContextEditor.CopyMethod((SymbolSerializerContextEditor)PaneManagerContextEditor.SaveLine(2967248));

            if ((int)lineAvailable == PaneManagerContextEditor.SaveLine(2967252))
                return ConfigQueueContextEditor.CopyMethod((SymbolSerializerContextEditor)PaneManagerContextEditor.SaveLine(2967256));

            throw new J2kException(IconConverterContextEditor.NavigateXmlFile(791357));
        }

        /// <summary>
        /// Fills the parameter object. currentLine is picked from two fixed values by comparing the
        /// image's gk with a threshold, and the progression order, resolution count and code-block
        /// size come straight from the options. Precincts, quality and tiling are applied next, and
        /// ToggleDatabase validates last so it sees all of them.
        /// </summary>
        private static FunctionAttributeContextEditor SaveLine(ActivatorServiceContextEditor lineAvailable, ToolbarDictionaryContextEditor managerInitialized)
        {
            FunctionAttributeContextEditor encParam = new FunctionAttributeContextEditor
            {
                currentLine = (char)(
                     lineAvailable.gk < (uint)PaneManagerContextEditor.SaveLine(2967260)
                        ? PaneManagerContextEditor.SaveLine(2967264)
                        : PaneManagerContextEditor.SaveLine(2967268)),

                categoryEnabled = (BitmapScopeContextEditor)managerInitialized.ProgressionOrder,
                nextWrapper = managerInitialized.ResolutionLevelCount,
                managerEnabled = managerInitialized.InitialCodeBlockWidth,
                idAvailable = managerInitialized.InitialCodeBlockHeight,
                rootUri = IconConverterContextEditor.NavigateXmlFile(791470)
            };

            RebuildAddin(encParam, managerInitialized);
            ReplaceComponent(encParam, managerInitialized);
            AttachDrive(encParam, managerInitialized);

            ToggleDatabase(encParam);

            return encParam;
        }

        private static void RebuildAddin(FunctionAttributeContextEditor lineAvailable, ToolbarDictionaryContextEditor managerInitialized)
        {
            // Without precinct sizes the parameter defaults are kept.
            if (managerInitialized.InitialPrecintSizes == null)
                return;

            // The size list must split evenly into groups; a remainder throws before anything is
            // written.
            if (managerInitialized.InitialPrecintSizes.Length % PaneManagerContextEditor.SaveLine(2967272) != 0)
                throw new J2kException(IconConverterContextEditor.NavigateXmlFile(791533));

            int[] sizes = managerInitialized.InitialPrecintSizes;
            // Each pass stores two values from sizes into nameCount[i] and currentCategory[i],
            // advancing j after each, and sets the same flag bit in currentName. The loop ends
            // once j reaches the end of sizes.
            for (int i = PaneManagerContextEditor.SaveLine(2967276), j = PaneManagerContextEditor.SaveLine(2967280); j < sizes.Length; i += PaneManagerContextEditor.SaveLine(2967296))
            {
                lineAvailable.nameCount[i] = sizes[j];
                j += PaneManagerContextEditor.SaveLine(2967284);
                lineAvailable.currentCategory[i] = sizes[j];
                j += PaneManagerContextEditor.SaveLine(2967288);
                lineAvailable.currentName |= PaneManagerContextEditor.SaveLine(2967292);
            }

            // The precinct count is derived from the list length divided by a fixed grouping
            // value.
            lineAvailable.reasonPosition = sizes.Length / PaneManagerContextEditor.SaveLine(2967300);
        }

        /// <summary>
        /// Copies QualityValues into one of two arrays depending on QualityMode, using
        /// sessionEnabled as the running count. It marks the chosen mode through messageCollection
        /// or addressAvailable; an unknown mode throws.
        /// </summary>
        private static void ReplaceComponent(FunctionAttributeContextEditor lineAvailable, ToolbarDictionaryContextEditor managerInitialized)
        {
            if (managerInitialized.QualityMode == 0)
            {
                // Mode 0 resets the count to a fixed start before appending; the other mode
                // appends from the current count.
                lineAvailable.sessionEnabled = PaneManagerContextEditor.SaveLine(2967304);

                var values = managerInitialized.QualityValues;
                for (int i = PaneManagerContextEditor.SaveLine(2967308); i < values.Length; i += PaneManagerContextEditor.SaveLine(2967316))
                {
                    var vv = values[i];
                    lineAvailable.dataHeader[lineAvailable.sessionEnabled] = vv;
                    lineAvailable.sessionEnabled += PaneManagerContextEditor.SaveLine(2967312);
                }

                lineAvailable.messageCollection = PaneManagerContextEditor.SaveLine(2967320);
            }
            else if ((int)managerInitialized.QualityMode == PaneManagerContextEditor.SaveLine(2967324))
            {
                var values = managerInitialized.QualityValues;
                for (int i = PaneManagerContextEditor.SaveLine(2967328); i < values.Length; i += PaneManagerContextEditor.SaveLine(2967336))
                {
                    var vv = values[i];
                    lineAvailable.categorySet[lineAvailable.sessionEnabled] = vv;
                    lineAvailable.sessionEnabled += PaneManagerContextEditor.SaveLine(2967332);
                }

                lineAvailable.addressAvailable = PaneManagerContextEditor.SaveLine(2967340);
            }
            else
                throw new J2kException(IconConverterContextEditor.NavigateXmlFile(791717));
        }

        /// <summary>
        /// Runs only when ProduceTiledImage is set. It puts fixed values in fy, activeMessage and
        /// fx, and the options' tile size in lastPropStore and childVariable. Otherwise those
        /// fields keep the values FunctionAttributeContextEditor starts with.
        /// </summary>
        private static void AttachDrive(FunctionAttributeContextEditor lineAvailable, ToolbarDictionaryContextEditor managerInitialized)
        {
            if (!managerInitialized.ProduceTiledImage)
                return;

            lineAvailable.fy = PaneManagerContextEditor.SaveLine(2967344);
            lineAvailable.activeMessage = PaneManagerContextEditor.SaveLine(2967348);
            lineAvailable.fx = PaneManagerContextEditor.SaveLine(2967352) != 0;
            lineAvailable.lastPropStore = managerInitialized.TileWidth;
            lineAvailable.childVariable = managerInitialized.TileHeight;
        }

        /// <summary>
        /// Checks and completes the parameter object. The first check applies only when
        /// messageCollection, activeManager or addressAvailable is non-zero, and it passes when an
        /// odd number of them exceed their thresholds. With only messageCollection above, true ^
        /// false ^ false is true and the check passes; with two above the result is false and
        /// J2kException is thrown.
        /// </summary>
        private static void ToggleDatabase(FunctionAttributeContextEditor lineAvailable)
        {
            if (lineAvailable.messageCollection != 0 || lineAvailable.activeManager != 0 || lineAvailable.addressAvailable != 0)
            {
                if (!((uint)lineAvailable.messageCollection > (uint)PaneManagerContextEditor.SaveLine(2967356) ^
                      (uint)lineAvailable.activeManager > (uint)PaneManagerContextEditor.SaveLine(2967360) ^
                      (uint)lineAvailable.addressAvailable > (uint)PaneManagerContextEditor.SaveLine(2967364)))
                    throw new J2kException(IconConverterContextEditor.NavigateXmlFile(791830));
            }

            // With no quality values added, a default entry is written to dataHeader and
            // messageCollection is set, so an empty quality list still leaves a value there.
            if (lineAvailable.sessionEnabled == 0)
            {
                lineAvailable.dataHeader[PaneManagerContextEditor.SaveLine(2967368)] = PaneManagerContextEditor.ReplaceComponent(2967372);
                lineAvailable.sessionEnabled += PaneManagerContextEditor.SaveLine(2967376);
                lineAvailable.messageCollection = PaneManagerContextEditor.SaveLine(2967380);
            }

            // If fy exceeds lastUrl or activeMessage exceeds childContainer, the four values are
            // logged and the same J2kException as the first check is thrown.
            if (lineAvailable.fy > lineAvailable.lastUrl ||
                lineAvailable.activeMessage > lineAvailable.childContainer)
            {
                object[] args = new object[PaneManagerContextEditor.SaveLine(2967384)];
                args[PaneManagerContextEditor.SaveLine(2967388)] = lineAvailable.fy;
                args[PaneManagerContextEditor.SaveLine(2967392)] = lineAvailable.activeMessage;
                args[PaneManagerContextEditor.SaveLine(2967396)] = lineAvailable.lastUrl;
                args[PaneManagerContextEditor.SaveLine(2967400)] = lineAvailable.childContainer;
                log.SaveLine(IconConverterContextEditor.NavigateXmlFile(791931), args);
                throw new J2kException(IconConverterContextEditor.NavigateXmlFile(791830));
            }

            // Only logs: entries in childAddress whose rootUri equals a fixed value are reported
            // with that value, and encoding continues.
            for (uint i = (uint)PaneManagerContextEditor.SaveLine(2967404); i < lineAvailable.logHeader; i += (uint)PaneManagerContextEditor.SaveLine(2967420))
            {
                if ((int)lineAvailable.childAddress[(int)i].rootUri == PaneManagerContextEditor.SaveLine(2967408))
                {
                    object[] args = new object[PaneManagerContextEditor.SaveLine(2967412)];
                    args[PaneManagerContextEditor.SaveLine(2967416)] = (int)lineAvailable.childAddress[(int)i].rootUri;
                    log.SaveLine(IconConverterContextEditor.NavigateXmlFile(792153), args);
                }
            }
        }

        /// <summary>
        /// Codec callbacks: each forwards the message to the shared logger at a different level and
        /// ignores the client data argument.
        /// </summary>
        private void EditConfig(string lineAvailable, object managerInitialized) => log.SaveLine(lineAvailable, new object[PaneManagerContextEditor.SaveLine(2967424)]);
        private void RemoveProcess(string lineAvailable, object managerInitialized) => log.managerInitialized(lineAvailable, new object[PaneManagerContextEditor.SaveLine(2967428)]);
        private void DisposeMethod(string lineAvailable, object managerInitialized) => log.lineAvailable(lineAvailable, new object[PaneManagerContextEditor.SaveLine(2967432)]);
    }

    /// <summary>
    /// Captures three values from the given TextFileSiteContextEditor once, casting each to its
    /// stored type. A cast that does not fit throws in the constructor, and later reassignment of
    /// the source's fields is not followed.
    /// </summary>
    internal class DeviceEditorContextEditor
    {
        private readonly XmlFileManagerContextEditor lineAvailable;
        private readonly FormSiteContextEditor managerInitialized;
        private readonly int activeMessage;

        public DeviceEditorContextEditor(TextFileSiteContextEditor lineAvailable)
        {
            this.lineAvailable = (XmlFileManagerContextEditor)lineAvailable.managerInitialized;
            managerInitialized = (FormSiteContextEditor)lineAvailable.activeMessage;
            activeMessage = (int)lineAvailable.lastPropStore;
        }
        public XmlFileManagerContextEditor aqv => lineAvailable;
        public FormSiteContextEditor aqw => managerInitialized;
        public int aqx => activeMessage;
    }

    /// <summary>
    /// Named logger. The constructor resolves a log source from a fixed prefix plus the name. Each
    /// of the three methods asks ConnectionStreamContextEditor whether its level applies to that
    /// source, and forwards the message and arguments only when the check returns true.
    /// </summary>
    internal class EditorContextEditor
    {
        private string name;
        private readonly BitmapTypeContextEditor logSource;

        public EditorContextEditor(string lineAvailable)
        {
            Name = lineAvailable;
            logSource = BitmapStreamContextEditor.childVariable(IconConverterContextEditor.NavigateXmlFile(792253) + lineAvailable);
        }

        public string Name
        {
            get => name;
            private set => name = value;
        }

        private BitmapTypeContextEditor LogSource => logSource;

        public void lineAvailable(string lineAvailable, params object[] managerInitialized)
        {
            if (ConnectionStreamContextEditor.RebuildAddin(LogSource))
                ConnectionStreamContextEditor.OrderComponent(LogSource, lineAvailable, managerInitialized);
        }

        public void managerInitialized(string lineAvailable, params object[] managerInitialized)
        {
            if (ConnectionStreamContextEditor.AttachDrive(LogSource))
                ConnectionStreamContextEditor.ViewVector(LogSource, lineAvailable, managerInitialized);
        }

        public void SaveLine(string lineAvailable, params object[] managerInitialized)
        {
            if (ConnectionStreamContextEditor.NavigateXmlFile(LogSource))
                ConnectionStreamContextEditor.CopyLine(LogSource, lineAvailable, managerInitialized);
        }
    }

    /// <summary>
    /// Opens the codec over a stream and reads the image header at construction. It then exposes
    /// the resulting image, format and codec, and its decode methods run against them.
    /// </summary>
    internal class FileQueueContextEditor : IDisposable
    {
        private bool disposed;
        private AddinTreeContextEditor stream;
        private ActivatorServiceContextEditor image;
        private readonly SymbolSerializerContextEditor format;
        private ConfigQueueContextEditor codec;
        /// <summary>
        /// Shared across instances; the three callbacks at the bottom write through it.
        /// </summary>
        private static readonly EditorContextEditor log = new EditorContextEditor(IconConverterContextEditor.NavigateXmlFile(792347));

        /// <summary>
        /// Probes the stream twice, once per format. The first probe whose header read succeeds
        /// decides format, which is taken from its own fixed value; when neither succeeds the
        /// constructor throws J2kException.
        /// </summary>
        public FileQueueContextEditor(Stream lineAvailable, PluginSetContextEditor managerInitialized, int activeMessage)
        {
            if (lastPropStore(lineAvailable, (SymbolSerializerContextEditor)PaneManagerContextEditor.SaveLine(2967504), managerInitialized, activeMessage))
                format = (SymbolSerializerContextEditor)PaneManagerContextEditor.SaveLine(2967508);
            else if (lastPropStore(lineAvailable, (SymbolSerializerContextEditor)PaneManagerContextEditor.SaveLine(2967512), managerInitialized, activeMessage))
                format = (SymbolSerializerContextEditor)PaneManagerContextEditor.SaveLine(2967516);
            else
                throw new J2kException(IconConverterContextEditor.NavigateXmlFile(792290));
        }

        public SymbolSerializerContextEditor aqz => format;

        public ActivatorServiceContextEditor ba_ => image;

        public ConfigQueueContextEditor ara
        {
            get => codec;
            private set => codec = value;
        }

        /// <summary>
        /// A second call returns at once. Releases the stream wrapper and the codec; the image
        /// object itself is not disposed here.
        /// </summary>
        public void Dispose()
        {
            if (disposed)
                return;

            if (stream != null)
                stream.Dispose();
            stream = null;

            if (ara != null)
                ara.Dispose();
            ara = null;

            disposed = true;
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The int index is cast to uint, so a negative value wraps: -1 becomes 4294967295.
        /// </summary>
        public bool lineAvailable(int lineAvailable) => ara.PublishReference(stream, image, (uint)lineAvailable);

        /// <summary>
        /// Decodes a fixed region built from four constants.
        /// </summary>
        public bool managerInitialized() => activeMessage(PaneManagerContextEditor.SaveLine(2967440), PaneManagerContextEditor.SaveLine(2967444), PaneManagerContextEditor.SaveLine(2967448), PaneManagerContextEditor.SaveLine(2967452));

        /// <summary>
        /// Converts origin plus size into end coordinates before setting the decode area: origin
        /// (10, 20) with size 100 by 50 gives end (110, 70). Decoding runs only when setting the
        /// area succeeds.
        /// </summary>
        public bool activeMessage(int lineAvailable, int managerInitialized, int activeMessage, int lastPropStore)
        {
            if (!ara.HidePartition(image, lineAvailable, managerInitialized, lineAvailable + activeMessage, managerInitialized + lastPropStore))
                return false;

            return ara.DetachStore(stream, image);
        }

        /// <summary>
        /// Releases any wrapper left by an earlier probe and repositions the source with a fixed
        /// offset and origin, so every probe reads from the same place. It then wraps the source
        /// for the codec before the header is read.
        /// </summary>
        private bool lastPropStore(Stream lineAvailable, SymbolSerializerContextEditor managerInitialized, PluginSetContextEditor activeMessage, int lastPropStore)
        {
            if (stream != null)
                stream.Dispose();

            var st = new XmlFileInfoContextEditor(lineAvailable);
            var fsAvail = st.ReplaceComponent(PaneManagerContextEditor.SaveLine(2967460));
            stream = new AddinTreeContextEditor(st, (uint)PaneManagerContextEditor.SaveLine(2967464), PaneManagerContextEditor.SaveLine(2967468) != 0);

            return childVariable(managerInitialized, activeMessage, lastPropStore);
        }

        /// <summary>
        /// Creates a codec for the format, hooks up the logging callbacks, and passes activeMessage
        /// to JoinEmulator only when it is above a threshold. It then applies
        /// ResolutionLevelsToDiscard, QualityLayersToKeep and the IgnoreColorInformation choice
        /// before reading the header into image. A false from CopyLine fails the probe, so the
        /// constructor can try the next format.
        /// </summary>
        private bool childVariable(SymbolSerializerContextEditor lineAvailable, PluginSetContextEditor managerInitialized, int activeMessage)
        {
            ara = ConfigQueueContextEditor.EditSymbol(lineAvailable);

            var encParam = ara.RemoveProcess(ToggleDatabase, null);
            var packetReporting = ara.DisposeMethod(EditConfig, null);
            ara.ExitAssistant(messageCollection, null);

            if (activeMessage > PaneManagerContextEditor.SaveLine(2967472))
            {
                var packetLogMarkerReporting = ara.JoinEmulator(activeMessage);
            }

            var context = new FileContextContextEditor
            {
                lineAvailable = (uint)managerInitialized.ResolutionLevelsToDiscard,
                managerInitialized = (uint)managerInitialized.QualityLayersToKeep,
                logHeader = (uint)(managerInitialized.IgnoreColorInformation ? PaneManagerContextEditor.SaveLine(2967480) : PaneManagerContextEditor.SaveLine(2967476))
            };

            ara.ReduceDialog(context);

            if (!ara.CopyLine(stream, out image))
                return false;

            return true;
        }

        private void messageCollection(string lineAvailable, object managerInitialized) => log.SaveLine(lineAvailable, new object[PaneManagerContextEditor.SaveLine(2967492)]);
        private void EditConfig(string lineAvailable, object managerInitialized) => log.managerInitialized(lineAvailable, new object[PaneManagerContextEditor.SaveLine(2967496)]);
        private void ToggleDatabase(string lineAvailable, object managerInitialized) => log.lineAvailable(lineAvailable, new object[PaneManagerContextEditor.SaveLine(2967500)]);
    }

    /// <summary>
    /// Adapts a Stream to the DockingPaneListContextEditor methods the codec wrapper calls: read,
    /// write, two seeks, length, and a method that always reports true.
    /// </summary>
    internal class XmlFileInfoContextEditor : DockingPaneListContextEditor
    {
        public const uint amz = 0x100000u;
        private const uint EndOfData = 0xffffffffu;
        private Stream activeMessage;

        public XmlFileInfoContextEditor(Stream lineAvailable) => activeMessage = lineAvailable;

        /// <summary>
        /// Reads into the buffer at the given offset, cast to int. A read of zero bytes returns a
        /// fixed value instead of 0; any other count is returned as is.
        /// </summary>
        public uint lineAvailable(byte[] lineAvailable, long managerInitialized, uint activeMessage)
        {
            var processed = this.activeMessage.Read(lineAvailable, (int)managerInitialized, (int)activeMessage);
            if (processed == 0)
                return (uint)PaneManagerContextEditor.SaveLine(2967520);

            return (uint)processed;
        }

        /// <summary>
        /// Writes the whole count and reports that count back unchanged.
        /// </summary>
        public uint managerInitialized(byte[] lineAvailable, long managerInitialized, uint activeMessage)
        {
            this.activeMessage.Write(lineAvailable, (int)managerInitialized, (int)activeMessage);
            return activeMessage;
        }

        /// <summary>
        /// Seeks with a fixed origin and returns the requested offset rather than the position Seek
        /// reports.
        /// </summary>
        public long RebuildAddin(long lineAvailable)
        {
            var position = activeMessage.Seek(lineAvailable, (SeekOrigin)PaneManagerContextEditor.SaveLine(2967524));
            return lineAvailable;
        }

        /// <summary>
        /// Seeks with its own fixed origin and reports true whenever Seek does not throw.
        /// </summary>
        public bool ReplaceComponent(long lineAvailable)
        {
            var position = activeMessage.Seek(lineAvailable, (SeekOrigin)PaneManagerContextEditor.SaveLine(2967528));
            return true;
        }

        /// <summary>
        /// Drops the stream reference without disposing it; the stream's owner stays responsible
        /// for it.
        /// </summary>
        public void AttachDrive() => activeMessage = null;

        public ulong ToggleDatabase() => (ulong)activeMessage.Length;

        public bool EditConfig() => true;
    }

    internal static class ContextScopeContextEditor
    {
        /// <summary>
        /// Compares the first activeMessage bytes of two arrays. Either array being shorter than
        /// that gives false, and a count of 0 gives true. For {1,2,3} and {1,2,9}, a count of 2
        /// gives true and 3 gives false.
        /// </summary>
        public static bool OrderPartition(byte[] lineAvailable, byte[] managerInitialized, int activeMessage)
        {
            if (lineAvailable.Length < activeMessage || managerInitialized.Length < activeMessage)
                return false;

            for (int i = 0; i < activeMessage; i++)
            {
                if (lineAvailable[i] != managerInitialized[i])
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Throws J2kException carrying the message in arf when the shared are flag is false; both
        /// SelectionOptionsContextEditor constructors call it first.
        /// </summary>
        public static void NavigateXmlFile()
        {
            var context = DeploymentConverterContextEditor.EditConfig.RemoveProcess;
            if (!context.are)
                throw new J2kException(context.arf);
        }
    }

    /// <summary>
    /// Routes two kinds of messages to a named logger. One override formats the text with the
    /// current culture first; the other passes the template and arguments on unformatted, at a
    /// different level.
    /// </summary>
    internal class TreeNodeInvokerContextEditor : StubSettingsContextEditor
    {
        public TreeNodeInvokerContextEditor()
        {
        }

        private static readonly EditorContextEditor lineAvailable = new EditorContextEditor(IconConverterContextEditor.NavigateXmlFile(792388));

        public override void NavigateXmlFile(TemplateResolverContextEditor lineAvailable, string managerInitialized, string activeMessage, params object[] lastPropStore)
        {
            // A template that does not match its arguments makes string.Format throw
            // FormatException here, before anything is logged.
            var formattedMessage = string.Format(System.Globalization.CultureInfo.CurrentCulture, activeMessage, lastPropStore);
            TreeNodeInvokerContextEditor.lineAvailable.SaveLine(formattedMessage, new object[PaneManagerContextEditor.SaveLine(2967560)]);
        }

        public override void RebuildAddin(TemplateResolverContextEditor lineAvailable, string managerInitialized, string activeMessage, params object[] lastPropStore) => TreeNodeInvokerContextEditor.lineAvailable.managerInitialized(activeMessage, lastPropStore);
    }
}
