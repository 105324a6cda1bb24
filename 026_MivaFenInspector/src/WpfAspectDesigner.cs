/*
 * Reads and writes JPEG 2000 images through the BitMiracle.Jpeg2k codec layer.
 * PageInvokerAspectDesigner opens a source, and OptionsServiceAspectDesigner probes it with the
 * gray codec and then the RGB codec. PageInvokerAspectDesigner exposes header and component data
 * through lazily cached properties, and for each decode request it builds a fresh service over the
 * same stream before post-processing the raw image in CreateImage. FunctionQueueAspectDesigner
 * goes the other way: it picks a compressor from the requested layout, turns the caller's
 * parameters into a checked settings object, and writes the encoded image to an output stream.
 * GroupSiteAspectDesigner adapts a .NET Stream to the codec's callbacks, and AddinAspectDesigner
 * sends codec messages to a named logger at three levels.
 */
using System;
using System.IO;
using System.Collections.ObjectModel;
using System.Text;

using BitMiracle.Jpeg2k;

namespace MivaFen.Inspector
{
    /// <summary>
    /// Owns a source stream plus one long-lived service used for header and metadata queries; every
    /// public member except Dispose throws ObjectDisposedException once the object is disposed.
    /// </summary>
    internal class PageInvokerAspectDesigner : IDisposable
    {
        private const string TypeName = "J2kImage";
        private bool disposed;

        private Stream stream;
        /// <summary>
        /// Kept so each decode call can build its own service with the same options the probing
        /// service used.
        /// </summary>
        private MemoryAspectDesigner decodingOptions;
        /// <summary>
        /// Created once in Initialize; its codec choice, image bounds and header back the read-only
        /// properties, while actual decoding happens in separate per-call services.
        /// </summary>
        private OptionsServiceAspectDesigner decoder;
        private NodeFactoryAspectDesigner header;
        private ReadOnlyCollection<LineListAspectDesigner> components;
        private XmlFileEditorAspectDesigner colorSpace;

        /// <summary>
        /// Both constructors first run the library check in ConditionSetAspectDesigner.BuildDomain,
        /// which throws before any stream or codec object is created if that check fails.
        /// </summary>
        public PageInvokerAspectDesigner(Stream source, MemoryAspectDesigner options)
        {
            ConditionSetAspectDesigner.BuildDomain();

            AspectSerializerAspectDesigner decoder = new AspectSerializerAspectDesigner(source);
            Initialize(decoder, options);
        }

        public PageInvokerAspectDesigner(string path, MemoryAspectDesigner options)
        {
            ConditionSetAspectDesigner.BuildDomain();

            // The opened file stream becomes owned by this object and is closed in Dispose.
            FileStream stream = File.OpenRead(path);
            Initialize(stream, options);
        }

        public ControlSettings az_
        {
            get
            {
                ThrowIfDisposed();
                return decoder.aqt;
            }
        }

        public int ReplaceConnection
        {
            get
            {
                ThrowIfDisposed();
                // The difference of two bounds of the probed image, cast to int; for example
                // bounds ga = 0 and gc = 640 give 640.
                return (int)(decoder.ba_.gc - decoder.ba_.ga);
            }
        }

        public int DetachControl
        {
            get
            {
                ThrowIfDisposed();
                return (int)(decoder.ba_.gd - decoder.ba_.gb);
            }
        }

        public EmulatorStreamAspectDesigner FormatPackage
        {
            get
            {
                ThrowIfDisposed();
                return (EmulatorStreamAspectDesigner)decoder.ba_.queryHeader;
            }
        }

        /// <summary>
        /// Built on first access from the probing decoder's image and cached, so later reads return
        /// the same collection instance.
        /// </summary>
        public ReadOnlyCollection<LineListAspectDesigner> CleanEditor
        {
            get
            {
                ThrowIfDisposed();
                if (components == null)
                    CreateComponents();

                return components;
            }
        }

        public int UncheckEmulator
        {
            get
            {
                ThrowIfDisposed();
                return (int)Header.userDataDisposed;
            }
        }

        public int IncreaseDatabase
        {
            get
            {
                ThrowIfDisposed();
                return (int)Header.currentNode;
            }
        }

        /// <summary>
        /// The product of two header values, computed in the header's own numeric type before the
        /// cast to int.
        /// </summary>
        public int DeployProject
        {
            get
            {
                ThrowIfDisposed();
                return (int)(Header.addressSet * Header.queryHeader);
            }
        }

        public XmlFileEditorAspectDesigner InsertBookmark
        {
            get
            {
                ThrowIfDisposed();

                // Created once from the header's timer data and reused afterwards.
                if (colorSpace == null)
                {
                    GroupResolverAspectDesigner context = new GroupResolverAspectDesigner(Header.timer);
                    colorSpace = new XmlFileEditorAspectDesigner(context);
                }

                return colorSpace;
            }
        }

        /// <summary>
        /// Fetched lazily from the codec handle on first use; every header-based property goes
        /// through here.
        /// </summary>
        private NodeFactoryAspectDesigner Header
        {
            get
            {
                if (header == null)
                    header = decoder.aqu.SortActivator();

                return header;
            }
        }

        /// <summary>
        /// Idempotent: a second call returns at once, so the flag is set only after both resources
        /// are released.
        /// </summary>
        public void Dispose()
        {
            if (disposed)
                return;

            // The decoder wraps the stream, so it is released before the stream itself.
            decoder?.Dispose();
            decoder = null;

            stream?.Dispose();
            stream = null;

            disposed = true;

            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Decodes one tile by index through a fresh service built over the shared stream, with
        /// options.Publish as its thread count; the service is disposed even when decoding or
        /// post-processing throws.
        /// </summary>
        public AssistantSettingsAspectDesigner firstContainer(int tileIndex, ToolboxEventArgsAspectDesigner options)
        {
            ThrowIfDisposed();
            OptionsServiceAspectDesigner service = new OptionsServiceAspectDesigner(stream, decodingOptions, options.Publish);
            try
            {
                bool result = service.firstContainer(tileIndex);
                // A false result from the service is turned into an exception inside CreateImage
                // rather than here.
                return CreateImage(service.ba_, result, options);
            }
            finally
            {
                if (service != null) service.Dispose();
            }
        }

        /// <summary>
        /// Decodes the image through the service's activeAddress, which asks for an all-zero
        /// region.
        /// </summary>
        public AssistantSettingsAspectDesigner activeAddress(ToolboxEventArgsAspectDesigner options)
        {
            ThrowIfDisposed();
            OptionsServiceAspectDesigner service = new OptionsServiceAspectDesigner(stream, decodingOptions, options.Publish);
            try
            {
                bool result = service.activeAddress();
                return CreateImage(service.ba_, result, options);
            }
            finally
            {
                if (service != null) service.Dispose();
            }
        }

        /// <summary>
        /// Decodes the rectangle starting at (x, y) with the given size; the service turns it into
        /// corner coordinates.
        /// </summary>
        public AssistantSettingsAspectDesigner userDataDisposed(int x, int y, int width, int height, ToolboxEventArgsAspectDesigner options)
        {
            ThrowIfDisposed();
            OptionsServiceAspectDesigner service = new OptionsServiceAspectDesigner(stream, decodingOptions, options.Publish);
            try
            {
                bool result = service.userDataDisposed(x, y, width, height);
                return CreateImage(service.ba_, result, options);
            }
            finally
            {
                if (service != null) service.Dispose();
            }
        }

        /// <summary>
        /// Post-processes a decoded image in a fixed order: progression handling, then
        /// per-component precision, then optional upsampling, then optional RGB conversion, and
        /// finally wraps the result.
        /// </summary>
        static AssistantSettingsAspectDesigner CreateImage(StubManagerAspectDesigner image, bool decoded, ToolboxEventArgsAspectDesigner options)
        {
            if (!decoded)
                throw new J2kException("Jpeg2000 stream decoding failed");

            // Runs before the precision and color steps so those steps work on data that the
            // progression pass has already rearranged.
            ApplyProgressionOrder(image, options.ForceRgbColorSpace);

            if (options.ComponentPrecision != null) ApplyPrecision(image, options.ComponentPrecision);
            if (options.UpsampleComponents) image = TeltanexQueueAspectDesigner.BuildDomain(image);
            if (options.ForceRgbColorSpace) image = TeltanexQueueAspectDesigner.firstContainer(image);
            return new AssistantSettingsAspectDesigner(new ActivatorOptionsAspectDesigner(image));
        }

        /// <summary>
        /// First chooses a progression value, then dispatches to the matching rearrangement in
        /// OptionsDictionaryAspectDesigner, and finally drops the timer data.
        /// </summary>
        static void ApplyProgressionOrder(StubManagerAspectDesigner image, bool forceRgb)
        {
            // A known order with exactly one component whose fz equals its activeAddress and is
            // not 3 is forced to ResolutionLevelLayerComponentPosition; otherwise images with zero
            // or one component are forced to LayerResolutionLevelComponentPosition, and larger
            // images keep their value.
            if (image.queryHeader != AspectDesignerAspectDesigner.Unknown && image.ge == 1 && image.addressMap[0].fz == image.addressMap[0].activeAddress && image.addressMap[0].fz != 3)
                image.queryHeader = AspectDesignerAspectDesigner.ResolutionLevelLayerComponentPosition;
            else if (image.ge <= 1)
                image.queryHeader = AspectDesignerAspectDesigner.LayerResolutionLevelComponentPosition;

            // This is one if/else-if chain: LRLCP is handled only when forceRgb is true, and RPCL
            // gets its own branch, while any other order skips the rearrangement.
            if (image.queryHeader == AspectDesignerAspectDesigner.ResolutionLevelLayerComponentPosition)
                OptionsDictionaryAspectDesigner.AddProcess(image);
            else
                if (image.queryHeader == AspectDesignerAspectDesigner.LayerResolutionLevelComponentPosition && forceRgb)
                    OptionsDictionaryAspectDesigner.BuildDomain(image);
            else if (image.queryHeader == AspectDesignerAspectDesigner.ResolutionLevelPositionComponentLayer)
                OptionsDictionaryAspectDesigner.HideSolution(image);

            // Clears timer and resets managerInstance together so the two fields stay consistent.
            if (image.timer != null)
            {
                image.timer = null;
                image.managerInstance = 0;
            }
        }

        /// <summary>
        /// Applies one precision entry per component; when there are fewer entries than components,
        /// the last entry is reused, so the array needs at least one entry.
        /// </summary>
        static void ApplyPrecision(StubManagerAspectDesigner image, ControlContextAspectDesigner[] precisions)
        {
            for (int i = 0; i < image.ge; i += 1)
            {
                // With three components and one entry, k clamps to 0 for every component.
                int k = i;
                if (k >= precisions.Length)
                    k = precisions.Length - 1;

                uint precision = (uint)precisions[k].Precision;
                // A requested precision of 0 keeps the component's own value from addressMap.
                if (precision == 0)
                    precision = image.addressMap[i].addressMap;

                // Only the two named modes change the component; any other mode leaves it as it
                // is.
                ActivatorConverterAspectDesigner mode = precisions[k].Mode;
                if (mode == ActivatorConverterAspectDesigner.RgbRgUnitFourBitPlane)
                {
                    TeltanexQueueAspectDesigner.HideSolution(image.addressMap[i], precision);
                }
                else if (mode == ActivatorConverterAspectDesigner.RgbRgUnitFiveBitPlane)
                {
                    TeltanexQueueAspectDesigner.OrderPackage(image.addressMap[i], precision);
                }
            }
        }

        private void ThrowIfDisposed()
        {
            if (disposed)
                throw new ObjectDisposedException("J2kImage");
        }

        /// <summary>
        /// Stores the stream and options for later per-call services, then probes the source with a
        /// thread count of 0, which skips the thread setting in TrySetup.
        /// </summary>
        private void Initialize(Stream source, MemoryAspectDesigner options)
        {
            stream = source;
            decodingOptions = options;

            // The constructor throws if neither codec accepts the source, so a failed probe leaves
            // no usable object.
            decoder = new OptionsServiceAspectDesigner(source, options, 0);
        }

        /// <summary>
        /// Builds one wrapper per entry in the probed image's addressMap, in index order, and
        /// stores them as a read-only collection.
        /// </summary>
        private void CreateComponents()
        {
            LineListAspectDesigner[] components = new LineListAspectDesigner[decoder.ba_.addressMap.Length];
            for (int i = 0; i < components.Length; i += 1)
            {
                ActionSettingsAspectDesigner context = new ActionSettingsAspectDesigner(decoder.ba_.addressMap[i]);
                components[i] = new LineListAspectDesigner(context);
            }

            this.components = new ReadOnlyCollection<LineListAspectDesigner>(components);
        }
    }

    /// <summary>
    /// Encodes an image to a stream; one instance holds no state of its own, and the shared logger
    /// is static.
    /// </summary>
    internal class FunctionQueueAspectDesigner
    {
        private static readonly AddinAspectDesigner log = new AddinAspectDesigner(ImageOptionsAspectDesigner.BuildDomain(791136));

        public FunctionQueueAspectDesigner()
        {
        }

        /// <summary>
        /// Order matters: callbacks are registered before setup so setup messages are logged,
        /// Allocate must succeed before any data is written, and the three steps on the target then
        /// run in sequence, each throwing on failure.
        /// </summary>
        public void firstContainer(StubManagerAspectDesigner image, System.IO.Stream output, ConditionTypeAspectDesigner parameters)
        {
            using (DeploymentSite encoder = CreateCompressor(parameters.Codec))
            {
                bool result1 = encoder.ToggleResource(new ProcessContextAspectDesigner.ClientLoaderAspectDesigner(OnInfo), null);
                encoder.ReplaceConnection(new ProcessContextAspectDesigner.ClientLoaderAspectDesigner(OnWarning), null);
                bool result3 = encoder.DetachControl(new ProcessContextAspectDesigner.ClientLoaderAspectDesigner(OnError), null);

                // Parameter validation happens here, before the compressor is given any image
                // data.
                DiskStreamAspectDesigner info = CreateParameters(image, parameters);

                if (!encoder.Allocate(info, image))
                    throw new J2kException("Jpeg2000 decoder memory allocation failed");

                // The output stream is wrapped in a GroupSiteAspectDesigner adapter with a buffer
                // argument of 0; disposing the wrapper does not end the encoder's own using scope.
                using (ResourceEditorAspectDesigner target = new ResourceEditorAspectDesigner(new GroupSiteAspectDesigner(output), 0, false))
                {
                    if (!encoder.NavigateDevice(image, target))
                        throw new J2kException("Data copying operation failed");

                    if (!encoder.FreeCommand(target))
                        throw new J2kException("Security context bind failed");

                    if (!encoder.SearchConnection(target))
                        throw new J2kException("Internal decoding error");
                }
            }
        }

        /// <summary>
        /// Maps the requested layout to a compressor: codec value 0 selects the gray codec,
        /// LeftRightTopBottom selects the RGB codec, and any other value throws.
        /// </summary>
        private static DeploymentSite CreateCompressor(XmlFileLayoutAspectDesigner codec)
        {
            if (codec == 0)
                return DeploymentSite.ClearDomain(ControlSettings.GrayColorSpace);

            if (codec == XmlFileLayoutAspectDesigner.LeftRightTopBottom)
                return DeploymentSite.ClearDomain(ControlSettings.RgbColorSpace);

            throw new J2kException("Undefined Jpeg2000 decoding layout");
        }

        /// <summary>
        /// Copies the scalar settings first, then fills precinct, quality and tiling data, and
        /// validates last so that Validate sees the finished object and can add its default rate.
        /// </summary>
        private static DiskStreamAspectDesigner CreateParameters(StubManagerAspectDesigner image, ConditionTypeAspectDesigner parameters)
        {
            DiskStreamAspectDesigner info = new DiskStreamAspectDesigner();
            // Set to 1 only when image.ge reaches 65537 or more.
            info.handlerCount = image.ge >= 65537 ? (char)1 : (char)0;
            info.userDataID = (DatabaseAttributeAspectDesigner)parameters.ProgressionOrder;
            info.nameSet = parameters.ResolutionLevelCount;
            info.outputLength = parameters.InitialCodeBlockWidth;
            info.colorMap = parameters.InitialCodeBlockHeight;
            info.previousContainer = ImageOptionsAspectDesigner.BuildDomain(790376);

            SetPrecincts(info, parameters);
            SetQuality(info, parameters);
            SetTiling(info, parameters);

            Validate(info);

            return info;
        }

        /// <summary>
        /// Precinct sizes come as a flat list of pairs; a null list leaves the defaults in place,
        /// and an odd count throws.
        /// </summary>
        private static void SetPrecincts(DiskStreamAspectDesigner info, ConditionTypeAspectDesigner parameters)
        {
            if (parameters.InitialPrecintSizes == null)
                return;

            if (parameters.InitialPrecintSizes.Length % 2 != 0)
                throw new J2kException("Number of supplied precinct sizes is incorrectly (it's not even)");

            // Walks the list two at a time: [64, 64, 32, 32] gives reasonInstance {64, 32},
            // userDataCount {64, 32}, and a count of 2.
            for (int progIndex = 0, precIndex = 0; precIndex < parameters.InitialPrecintSizes.Length; progIndex += 1, precIndex += 2)
            {
                info.reasonInstance[progIndex] = parameters.InitialPrecintSizes[precIndex];
                info.userDataCount[progIndex] = parameters.InitialPrecintSizes[precIndex + 1];
                // Setting the same bit on every pass is harmless; it only needs to be on once any
                // pair was given.
                info.generatorCache |= 2u;
            }

            info.versionToken = parameters.InitialPrecintSizes.Length / 2;
        }

        /// <summary>
        /// Rate control and noise-level control fill different arrays and set different mode
        /// fields; any other quality mode throws.
        /// </summary>
        private static void SetQuality(DiskStreamAspectDesigner info, ConditionTypeAspectDesigner parameters)
        {
            if (parameters.QualityMode == QualityModeAspectDesigner.RateControl)
            {
                // Rate mode resets the counter so the values fill managerLength from index 0.
                info.lastColor = 0;

                foreach (float rate in parameters.QualityValues)
                {
                    info.managerLength[info.lastColor] = rate;
                    info.lastColor += 1;
                }

                // Marks rate mode; Validate relies on this field to check that only one mode is
                // active.
                info.queryHeader = 1;

                return;
            }

            if (parameters.QualityMode == QualityModeAspectDesigner.NoiseLevelControl)
            {
                // Noise values are written at the current counter position, and the counter counts
                // them.
                foreach (float noise in parameters.QualityValues)
                {
                    info.valuesPosition[info.lastColor] = noise;
                    info.lastColor += 1;
                }

                // Marks noise mode in its own field; together with the rate field, Validate's XOR
                // test applies.
                info.timer = 2;

                return;
            }

            throw new J2kException("Undefined Jpeg2000 image quality mode");
        }

        /// <summary>
        /// Tiling fields are set only when a tiled image is requested; otherwise the compressor's
        /// defaults stay in place.
        /// </summary>
        private static void SetTiling(DiskStreamAspectDesigner info, ConditionTypeAspectDesigner parameters)
        {
            if (!parameters.ProduceTiledImage)
                return;

            info.fs = 1;
            info.userDataDisposed = 1;
            info.fr = true;
            info.currentNode = parameters.TileWidth;
            info.addressSet = parameters.TileHeight;
        }

        /// <summary>
        /// Runs three checks: the mode-field combination, a default quality layer, and the tile
        /// bounds; the last loop only logs.
        /// </summary>
        private static void Validate(DiskStreamAspectDesigner info)
        {
            if (info.queryHeader != 0 || info.addressMap != 0 || info.timer != 0) 
            {
                // When any of the three mode fields is set, exactly one of them, or all three,
                // must be set; the XOR rejects settings where an even number of them are.
                if (!( ((uint)info.queryHeader != 0) ^ ((uint)info.addressMap != 0) ^ ((uint)info.timer != 0)))
                    throw new J2kException("Incorrect Jpeg2000 decoding settings");
            }

            // With no quality values at all, a single rate of 1 is added and rate mode is marked,
            // so the settings always carry at least one layer.
            if (info.lastColor == 0)
            {
                info.managerLength[0] = 1f;
                info.lastColor += 1;
                info.queryHeader = 1;
            }

            // Rejects settings where fs exceeds rootUserData or userDataDisposed exceeds timerID,
            // logging the four values before throwing.
            if (info.fs > info.rootUserData || info.userDataDisposed > info.timerID)
            {
                log.HideSolution(ImageOptionsAspectDesigner.BuildDomain(790837), info.fs, info.userDataDisposed, info.rootUserData, info.timerID);
                throw new J2kException("Incorrect Jpeg2000 decoding settings");
            }

            // Visits every second handler entry up to lockAvailable and logs those whose
            // previousContainer equals 4097, without failing.
            for (uint idx = 0; idx < info.lockAvailable; idx += 2)
                if ((int)info.handler[idx].previousContainer == 4097)
                    log.HideSolution(ImageOptionsAspectDesigner.BuildDomain(791059), (int)info.handler[idx].previousContainer);
        }

        /// <summary>
        /// Codec callbacks route error, warning and info messages to the logger's HideSolution,
        /// activeAddress and firstContainer methods.
        /// </summary>
        private void OnError(string message, object userData) => log.HideSolution(message);

        private void OnWarning(string message, object userData) => log.activeAddress(message);

        private void OnInfo(string message, object userData) => log.firstContainer(message);
    }

    /// <summary>
    /// Copies three values from a source object, with casts, into read-only fields, so later
    /// changes to the source do not show here.
    /// </summary>
    internal class GroupResolverAspectDesigner
    {
        private readonly OutlineSetAspectDesigner method;
        private readonly ActivatorSetAspectDesigner enumeratedColorSpace;
        private readonly int approximation;

        public GroupResolverAspectDesigner(XmlFileContextAspectDesigner source)
        {
            this.method = (OutlineSetAspectDesigner)((int)source.activeAddress);
            this.enumeratedColorSpace = (ActivatorSetAspectDesigner)source.userDataDisposed;
            this.approximation = (int)source.currentNode;
        }

        public OutlineSetAspectDesigner aqp
        {
            get
            {
                return this.method;
            }
        }

        public ActivatorSetAspectDesigner aqq
        {
            get
            {
                return this.enumeratedColorSpace;
            }
        }

        public int aqr
        {
            get
            {
                return this.approximation;
            }
        }
    }

    /// <summary>
    /// A named wrapper whose three methods each check a level test on the underlying logger before
    /// forwarding the message and its arguments.
    /// </summary>
    internal class AddinAspectDesigner
    {
        private string name;
        private readonly NodeSettingsAspectDesigner logger;

        public AddinAspectDesigner(string loggerName)
        {
            Name = loggerName;
            // The underlying logger's name is a fixed prefix followed by the given name.
            logger = ToolbarContextAspectDesigner.addressSet(ImageOptionsAspectDesigner.BuildDomain(791159) + loggerName);
        }

        public string Name
        {
            get
            {
                return name;
            }
            private set
            {
                name = value;
            }
        }

        private NodeSettingsAspectDesigner Logger
        {
            get
            {
                return logger;
            }
        }

        /// <summary>
        /// Skips the call entirely when OrderPackage reports the level as off.
        /// </summary>
        public void firstContainer(string message, params object[] args)
        {
            if (TreeNodeListAspectDesigner.OrderPackage(Logger))
            {
                TreeNodeListAspectDesigner.SearchConnection(Logger, message, args);
            }
        }

        public void activeAddress(string message, params object[] args)
        {
            if (TreeNodeListAspectDesigner.ReduceAspect(Logger))
            {
                TreeNodeListAspectDesigner.DisposeActivator(Logger, message, args);
            }
        }

        public void HideSolution(string message, params object[] args)
        {
            if (TreeNodeListAspectDesigner.BuildDomain(Logger))
            {
                TreeNodeListAspectDesigner.DeployProject(Logger, message, args);
            }
        }
    }

    /// <summary>
    /// Opens a codec over a buffered copy of the stream's reader, trying the gray codec first and
    /// the RGB codec second, and keeps whichever succeeds along with the header image it read.
    /// </summary>
    internal class OptionsServiceAspectDesigner : IDisposable
    {
        bool disposed;
        ResourceEditorAspectDesigner stream;
        StubManagerAspectDesigner image;
        readonly ControlSettings codec;
        DeploymentSite codecHandle;

        /// <summary>
        /// Throws if neither codec can read the header; codec records which attempt succeeded.
        /// </summary>
        public OptionsServiceAspectDesigner(System.IO.Stream source, MemoryAspectDesigner options, int threadCount)
        {
            if (TryOpen(source, ControlSettings.GrayColorSpace, options, threadCount))
            {
                codec = ControlSettings.GrayColorSpace;
            }
            else
            {
                if (TryOpen(source, ControlSettings.RgbColorSpace, options, threadCount))
                {
                    codec = ControlSettings.RgbColorSpace;
                }
                else
                {
                    throw new J2kException("Decoder has not been correctly initialized");
                }
            }
        }

        static readonly AddinAspectDesigner log = new AddinAspectDesigner(ImageOptionsAspectDesigner.BuildDomain(791253));

        public ControlSettings aqt
        {
            get
            {
                return codec;
            }
        }

        public StubManagerAspectDesigner ba_
        {
            get
            {
                return image;
            }
        }

        public DeploymentSite aqu
        {
            get
            {
                return codecHandle;
            }
            private set
            {
                codecHandle = value;
            }
        }

        /// <summary>
        /// Releases the buffered stream wrapper before the codec handle; a repeated call does
        /// nothing.
        /// </summary>
        public void Dispose()
        {
            if (disposed)
                return;

            stream?.Dispose();
            stream = null;

            aqu?.Dispose();
            aqu = null;

            disposed = true;

            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Decodes one tile into the held image; the index is passed as an unsigned value.
        /// </summary>
        public bool firstContainer(int tileIndex)
        {
            return aqu.QuoteReference(stream, image, (uint)tileIndex);
        }

        public bool activeAddress()
        {
            return userDataDisposed(0, 0, 0, 0);
        }

        /// <summary>
        /// Turns the size into corner coordinates: x = 10 with width = 20 gives a right edge of 30;
        /// if that region cannot be set, decoding is not attempted.
        /// </summary>
        public bool userDataDisposed(int x, int y, int width, int height)
        {
            if (!aqu.BuildFile(image, x, y, x + width, y + height))
                return false;

            return aqu.GenerateForm(stream, image);
        }

        /// <summary>
        /// Each attempt rewinds the source to position 0, so the RGB attempt reads the same bytes
        /// the gray attempt did.
        /// </summary>
        bool TryOpen(System.IO.Stream source, ControlSettings format, MemoryAspectDesigner options, int threadCount)
        {
            // Drops the wrapper from an earlier attempt before making a new one.
            if (stream != null)
                stream.Dispose();

            GroupSiteAspectDesigner provider = new GroupSiteAspectDesigner(source);
            provider.Publish(0);

            // Wraps the adapter with a buffer size of 1048576 bytes, which is 1 MiB.
            stream = new ResourceEditorAspectDesigner(provider, 1048576u, false);

            return TrySetup(format, options, threadCount);
        }

        bool TrySetup(ControlSettings format, MemoryAspectDesigner options, int threadCount)
        {
            // Replaces any codec handle from an earlier attempt and registers the three callbacks
            // before configuring decoding.
            aqu = DeploymentSite.FormatPackage(format);
            aqu.ToggleResource(new ProcessContextAspectDesigner.ClientLoaderAspectDesigner(OnInfo), null);
            bool result1 = aqu.ReplaceConnection(new ProcessContextAspectDesigner.ClientLoaderAspectDesigner(OnWarning), null);
            bool result2 = aqu.DetachControl(new ProcessContextAspectDesigner.ClientLoaderAspectDesigner(OnError), null);

            // A thread count of 0 or 1 leaves the codec's default setting in place.
            if (threadCount > 1)
            {
                bool result3 = aqu.IncreaseDatabase(threadCount);
            }

            // IgnoreColorInformation adds bit 0x10 to the flags: 0x18 with it, 0x8 without.
            QueueStreamAspectDesigner parameters = new QueueStreamAspectDesigner()
            {
                firstContainer = (uint)options.ResolutionLevelsToDiscard,
                activeAddress = (uint)options.QualityLayersToKeep,
                lockAvailable = (uint)(options.IgnoreColorInformation ? 0x18 : 0x8)
            };
            bool result4 = aqu.UncheckEmulator(parameters);

            // Reading the header fills image; a false result makes the caller try the next codec.
            if (!aqu.DeployProject(stream, out image))
                return false;

            return true;
        }

        void OnError(string message, object userData) => log.HideSolution(message);

        void OnWarning(string message, object userData) => log.activeAddress(message);

        void OnInfo(string message, object userData) => log.firstContainer(message);
    }

    /// <summary>
    /// Adapts a .NET Stream to the codec's read, write, skip, seek and length callbacks.
    /// </summary>
    internal class GroupSiteAspectDesigner : EmulatorHelper
    {
        /// <summary>
        /// 1024 × 1024 = 1048576.
        /// </summary>
        public const uint amt = 1024 * 1024;

        const uint EndOfStream = 0xffffffff;

        System.IO.Stream stream;

        public GroupSiteAspectDesigner(System.IO.Stream source)
        {
            stream = source;
        }

        /// <summary>
        /// Reads up to count bytes at the buffer offset; both values are narrowed to int for
        /// Stream.Read.
        /// </summary>
        public uint firstContainer(byte[] buffer, long offset, uint count)
        {
            uint size = (uint)this.stream.Read(buffer, (int)offset, (int)count);
            // A read of zero bytes is reported as 0xffffffff, the same value as EndOfStream.
            if (size == 0)
                return 0xffffffff;

            return size;
        }

        public uint activeAddress(byte[] buffer, long offset, uint count)
        {
            this.stream.Write(buffer, (int)offset, (int)count);
            return count;
        }

        /// <summary>
        /// Moves relative to the current position and reports the requested count, not where the
        /// stream ended up.
        /// </summary>
        public long OrderPackage(long count)
        {
            long skiped = stream.Seek(count, System.IO.SeekOrigin.Current);
            return count;
        }

        /// <summary>
        /// Seeks to an absolute position and always reports success.
        /// </summary>
        public bool Publish(long position)
        {
            stream.Seek(position, System.IO.SeekOrigin.Begin);
            return true;
        }

        /// <summary>
        /// Forgets the stream without disposing it, so the caller keeps ownership.
        /// </summary>
        public void ReduceAspect() => stream = null;

        public ulong SplitBookmark() => (ulong)stream.Length;

        public bool Join() => true;
    }

    /// <summary>
    /// Holds a byte-prefix comparison and the library check run by the PageInvokerAspectDesigner
    /// constructors.
    /// </summary>
    static class ConditionSetAspectDesigner
    {
        /// <summary>
        /// Compares the first length bytes of both arrays; it returns false if either array is
        /// shorter, and true when length is 0.
        /// </summary>
        public static bool AddProcess(byte[] first, byte[] second, int length)
        {
            if (first.Length < length || second.Length < length)
                return false;

            for (int i = 0; i < length; i += 1)
            {
                if (first[i] != second[i])
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Reads a status object and throws with its message when the status flag is false.
        /// </summary>
        public static void BuildDomain()
        {
            PackageHelperAspectDesigner library = CommandSiteAspectDesigner.Join.ToggleResource;
            if (!library.aqy)
                throw new J2kException(library.aqz);
        }
    }

    /// <summary>
    /// Forwards trace output to a static logger.
    /// </summary>
    internal class FileAspectDesigner : ToolbarListAspectDesigner
    {
        static readonly AddinAspectDesigner log = new AddinAspectDesigner(ImageOptionsAspectDesigner.BuildDomain(791294));

        public FileAspectDesigner()
        {
        }

        /// <summary>
        /// Formats with the current culture, then logs through HideSolution, the method the codec
        /// error callbacks use.
        /// </summary>
        public override void BuildDomain(EmulatorProviderAspectDesigner source, string category, string format, params object[] args)
        {
            string newInfo = string.Format(System.Globalization.CultureInfo.CurrentCulture, format, args);
            FileAspectDesigner.log.HideSolution(newInfo);
        }

        /// <summary>
        /// Forwards format and arguments unformatted to activeAddress, the method the codec warning
        /// callbacks use.
        /// </summary>
        public override void OrderPackage(EmulatorProviderAspectDesigner source, string category, string format, params object[] args)
        {
            FileAspectDesigner.log.activeAddress(format, args);
        }
    }
}
