/*
 * Decodes a block-transformed, prefix-coded image that it reads one byte at a time from a Stream,
 * then hands the pixels out as bytes. ExtractTemplate drives the work. ExtractSelection parses
 * segments into component, scan and table state, and then one of two paths runs: either every scan
 * goes through QuoteWindow into whole-image planes, followed by BatchBuildNetwork, or
 * TestSelection decodes one stripe whenever a reader runs out of rows. ExitImage, ExtractOutline
 * and OpenQueue read through a shared cursor that only moves forward. All bits come from the one
 * stream, so every step depends on its position and must run in stream order, and ExtractTemplate
 * must run before any pixel read.
 */
using System.IO;
namespace MivaFen.Inspector
{
    /// <summary>
    /// All decode state lives in instance fields and in the stream position. ExtractTemplate resets
    /// most scalar fields, but the arrays sized by the constructor are reused for every image.
    /// Their lengths therefore cap the component count, the table indices and the selector values
    /// for the life of the object.
    /// </summary>
    internal class ToolboxScope
    {
        /// <summary>
        /// Picks the decode path. SavePage and AddMethod set it from two different SaveLine keys.
        /// QuoteWindow uses it to choose PublishPane over AttachBitmap. Together with
        /// managerInitialized it forms the test that chooses between the whole-image path and the
        /// stripe path.
        /// </summary>
        private bool lineAvailable;
        /// <summary>
        /// Set by SaveEmulator to whether the scan's component count equals generatorMap.
        /// ExtractTemplate resets it together with lineAvailable before parsing headers.
        /// </summary>
        private bool managerInitialized;
        /// <summary>
        /// Width in samples of one block group: the largest component Height times a SaveLine
        /// factor, set in ExtractTemplate. It is the column step wherever blocks are walked, and it
        /// is used as a divisor, so it must not be zero.
        /// </summary>
        private int activeMessage;
        /// <summary>
        /// Height in samples of one block group, derived from PaletteSize the same way
        /// activeMessage is derived from Height. It is also the number of rows in each stripe of
        /// managerEnabled.
        /// </summary>
        private int lastPropStore;
        /// <summary>
        /// Row stride of the sample planes: firstCancel padded so that whole block groups fit.
        /// Every flat offset into idAvailable is row * childVariable + column.
        /// </summary>
        private int childVariable;
        /// <summary>
        /// Padded plane height for the whole-image path, built from lastPropStore units. Together
        /// with childVariable it sets the size of each idAvailable plane.
        /// </summary>
        private int messageCollection;
        /// <summary>
        /// Per-component records filled by SavePage or AddMethod. Depth holds the id that
        /// SaveEmulator matches. Height and PaletteSize come from one byte. BytesPerPixel picks the
        /// childAddress table. HeaderSize is the running total that AttachBitmap and PublishPane
        /// add each block's first value to.
        /// </summary>
        private AssistantInfo[] activeManager;
        /// <summary>
        /// Current scan description written by SaveEmulator. Flags is the scan's component count
        /// and Mask marks the components in it. Buffer and Offset select the two code tables.
        /// MessageCount, StopBits, CollectionCode and ParityScheme steer PublishPane.
        /// </summary>
        private DirectorySite addressAvailable;
        /// <summary>
        /// Selects the in-place colour conversion that runs after each stripe or block group. It is
        /// set by the constructor, by PublishProcess, or by the inference in ExtractTemplate. It is
        /// compared as unsigned, so a negative value counts as large.
        /// </summary>
        private int lockMap;
        /// <summary>
        /// Set by PublishBookmark when its segment's leading characters match. ExtractTemplate
        /// reads it when inferring lockMap.
        /// </summary>
        private bool rootUri;
        /// <summary>
        /// Exposed through FreeActivator. ExtractTemplate and PublishProcess set it from SaveLine
        /// values.
        /// </summary>
        private bool currentName;
        /// <summary>
        /// Countdown start read by EditView. DeployNode copies it into reasonPosition, and the
        /// checks before each block group test it first.
        /// </summary>
        private int categoryEnabled;
        /// <summary>
        /// Scaling tables indexed by a component's BytesPerPixel. FindIcon fills their entries in
        /// timerDisposed order, and AddStub multiplies them into coefficients entry by entry.
        /// </summary>
        private short[][] childAddress;
        /// <summary>
        /// FindIcon moves this one past a table index, but only when the index read equals its
        /// current value.
        /// </summary>
        private int logHeader;
        /// <summary>
        /// First bank of code tables, filled by ProcessControl. A component's Buffer selector picks
        /// one of them to decode the first value of each block.
        /// </summary>
        private EmulatorStack[] sessionEnabled;
        /// <summary>
        /// Second bank of code tables, picked by a component's Offset selector. It decodes the
        /// remaining values of each block.
        /// </summary>
        private EmulatorStack[] dataHeader;
        /// <summary>
        /// ProcessControl moves this one past the sessionEnabled index it has just filled, under a
        /// SaveLine comparison.
        /// </summary>
        private int categorySet;
        /// <summary>
        /// The same bookkeeping as categorySet, for the dataHeader bank.
        /// </summary>
        private int nextWrapper;
        /// <summary>
        /// Decoded samples of the current stripe, indexed [component][row][column]. The constructor
        /// and TestOutline null the rows. The stripe branch of ExtractTemplate allocates
        /// lastPropStore rows of childVariable ints for each component.
        /// </summary>
        private int[][][] managerEnabled;
        /// <summary>
        /// Whole-image planes for the stored path, one flat array of childVariable *
        /// messageCollection ints per component. QuoteWindow accumulates coefficients here, and
        /// BatchBuildNetwork replaces them with samples in place.
        /// </summary>
        private int[][] idAvailable;
        /// <summary>
        /// Cursor component index. Together with sessionDisposed (column) and firstPath (row) it
        /// forms the read cursor shared by ExtractOutline, ExitImage and AddAspect.
        /// </summary>
        private int rootWindow;
        private int sessionDisposed;
        /// <summary>
        /// Cursor row. Once it reaches generatorInitialized, the readers treat the image as
        /// finished.
        /// </summary>
        private int firstPath;
        /// <summary>
        /// Row inside the current stripe, for the stripe path. When it is no longer below
        /// lastPropStore, the readers call TestSelection to decode the next stripe.
        /// </summary>
        private int lineHeader;
        /// <summary>
        /// Blocks left before the next marker check. DeployNode reloads it from categoryEnabled,
        /// and each block group decrements it.
        /// </summary>
        private int reasonPosition;
        /// <summary>
        /// Marker value that the next check expects. ExtractTemplate resets it, and each match
        /// increments it, wrapping at a SaveLine bound.
        /// </summary>
        private int nameCount;
        /// <summary>
        /// Run count carried between calls to PublishPane. While it is positive, blocks receive
        /// only correction bits and no new values.
        /// </summary>
        private int currentCategory;
        /// <summary>
        /// Bit buffer for ListControl: this field holds the current byte and pathCount holds how
        /// many of its bits are still unread. DeployNode clears pathCount so that bit reading
        /// restarts on a byte boundary.
        /// </summary>
        private int currentSyncObject;
        private int pathCount;
        /// <summary>
        /// Source stream. Every byte is read through UncheckDirectory or SortRegistry, so all
        /// parsing shares its position and must happen in stream order.
        /// </summary>
        private Stream windowSet;
        /// <summary>
        /// Copy of ExtractTemplate's first argument. OpenQueue uses it to pick the component count
        /// and the four-channel conversion.
        /// </summary>
        private bool captionCache;
        private const int lastUrl = 4017;
        private const int childContainer = 799;
        private const int keywordsLength = 3_406;
        private const int generatorSet = 2276;
        private const int nextVariable = 1567;
        private const int managerHandle = 3784;
        private const int lastSyncObject = 5793;
        private const int variableAvailable = 2896;
        private const int currentUrl = 91881;
        private const int variableCollection = -22553;
        private const int fontInitialized = -46802;
        private const int currentLine = 116130;
        private const int containerCache = 256;
        /// <summary>
        /// Lookup table built once in the constructor. In the middle run, caption[offset + i] holds
        /// i; the runs on either side hold fixed values. Sums indexed through it therefore come out
        /// inside a bounded set of values.
        /// </summary>
        private int[] caption;
        /// <summary>
        /// Guards the one-time fill of caption in the constructor and is replaced once that fill
        /// has run.
        /// </summary>
        private int containerToken;
        /// <summary>
        /// Position order table shared by all instances and built once by the static constructor.
        /// It maps a running position to a slot within a block, both when FindIcon reads tables and
        /// when decoded values are placed.
        /// </summary>
        private static int[] timerDisposed;
        /// <summary>
        /// Image width taken from the frame header and returned by LoadCommand.
        /// </summary>
        private int firstCancel;
        /// <summary>
        /// Image height from the frame header, which ExtractTemplate's second argument may replace.
        /// Returned by IncreaseDockingPane, it is where the read cursor ends.
        /// </summary>
        private int generatorInitialized;
        /// <summary>
        /// Component count from the frame header, range-checked there and returned by CheckAddin.
        /// </summary>
        private int generatorMap;
        /// <summary>
        /// Value copied from the embedded record that SortRegistry parses. It keeps the
        /// constructor's value when that record is missing or fails to parse.
        /// </summary>
        private int propStoreEnabled;
        /// <summary>
        /// Keeps the stream without reading from it and sizes every array from SaveLine values.
        /// Only four slots each of managerEnabled, childAddress, sessionEnabled and dataHeader
        /// receive inner arrays or tables here.
        /// </summary>
        internal ToolboxScope(Stream lineAvailable)
        {
            activeManager = new AssistantInfo[PaneManagerContextEditor.SaveLine(1834272)];
            addressAvailable = new DirectorySite();
            currentName = PaneManagerContextEditor.SaveLine(1834276) != 0;
            childAddress = new short[PaneManagerContextEditor.SaveLine(1834280)][];
            sessionEnabled = new EmulatorStack[PaneManagerContextEditor.SaveLine(1834284)];
            dataHeader = new EmulatorStack[PaneManagerContextEditor.SaveLine(1834288)];
            managerEnabled = new int[PaneManagerContextEditor.SaveLine(1834292)][][];
            idAvailable = new int[PaneManagerContextEditor.SaveLine(1834296)][];
            caption = new int[PaneManagerContextEditor.SaveLine(1834300)];
            containerToken = PaneManagerContextEditor.SaveLine(1834304);
            windowSet = lineAvailable;
            lockMap = PaneManagerContextEditor.SaveLine(1834308);
            var progressive = PaneManagerContextEditor.SaveLine(1834312) != 0;
            managerInitialized = progressive;
            this.lineAvailable = progressive;
            // Width and height start out equal here; the frame header later overwrites both.
            generatorInitialized = firstCancel = PaneManagerContextEditor.SaveLine(1834316);
            propStoreEnabled = PaneManagerContextEditor.SaveLine(1834320);
            lastPropStore = activeMessage = PaneManagerContextEditor.SaveLine(1834324);
            generatorMap = PaneManagerContextEditor.SaveLine(1834328);
            rootWindow = PaneManagerContextEditor.SaveLine(1834332);
            lineHeader = firstPath = sessionDisposed = PaneManagerContextEditor.SaveLine(1834336);
            // Outer arrays for four components' stripe rows. The row arrays themselves stay null
            // until ExtractTemplate's stripe branch allocates them.
            managerEnabled[PaneManagerContextEditor.SaveLine(1834340)] = new int[PaneManagerContextEditor.SaveLine(1834344)][];
            managerEnabled[PaneManagerContextEditor.SaveLine(1834348)] = new int[PaneManagerContextEditor.SaveLine(1834352)][];
            managerEnabled[PaneManagerContextEditor.SaveLine(1834356)] = new int[PaneManagerContextEditor.SaveLine(1834360)][];
            managerEnabled[PaneManagerContextEditor.SaveLine(1834364)] = new int[PaneManagerContextEditor.SaveLine(1834368)][];
            // Inner arrays for four scaling tables, which FindIcon later fills in place.
            childAddress[PaneManagerContextEditor.SaveLine(1834372)] = new short[PaneManagerContextEditor.SaveLine(1834376)];
            childAddress[PaneManagerContextEditor.SaveLine(1834380)] = new short[PaneManagerContextEditor.SaveLine(1834384)];
            childAddress[PaneManagerContextEditor.SaveLine(1834388)] = new short[PaneManagerContextEditor.SaveLine(1834392)];
            childAddress[PaneManagerContextEditor.SaveLine(1834396)] = new short[PaneManagerContextEditor.SaveLine(1834400)];
            // Four code tables per bank. ProcessControl and SaveEmulator check indices against
            // these bank lengths before using one.
            sessionEnabled[PaneManagerContextEditor.SaveLine(1834404)] = new EmulatorStack();
            sessionEnabled[PaneManagerContextEditor.SaveLine(1834408)] = new EmulatorStack();
            sessionEnabled[PaneManagerContextEditor.SaveLine(1834412)] = new EmulatorStack();
            sessionEnabled[PaneManagerContextEditor.SaveLine(1834416)] = new EmulatorStack();
            dataHeader[PaneManagerContextEditor.SaveLine(1834420)] = new EmulatorStack();
            dataHeader[PaneManagerContextEditor.SaveLine(1834424)] = new EmulatorStack();
            dataHeader[PaneManagerContextEditor.SaveLine(1834428)] = new EmulatorStack();
            dataHeader[PaneManagerContextEditor.SaveLine(1834432)] = new EmulatorStack();
            // Clears the stripe rows and planes the same way TestOutline does. The loop bounds
            // come from SaveLine keys, not from the array lengths.
            for (var component = PaneManagerContextEditor.SaveLine(1834436); component < PaneManagerContextEditor.SaveLine(1834456); component += PaneManagerContextEditor.SaveLine(1834452))
            {
                for (var row = PaneManagerContextEditor.SaveLine(1834440); row < PaneManagerContextEditor.SaveLine(1834448); row += PaneManagerContextEditor.SaveLine(1834444))
                {
                    managerEnabled[component][row] = null;
                }
                idAvailable[component] = null;
            }
            // Fills caption in three runs: a run of one constant, then a run where the entry at
            // offset + i equals i, then a run of another constant. The colour conversion and
            // AddStub index it with an offset, so their results fall into that structure.
            if (containerToken == PaneManagerContextEditor.SaveLine(1834460))
            {
                for (var index = PaneManagerContextEditor.SaveLine(1834464); index < PaneManagerContextEditor.SaveLine(1834480); index += PaneManagerContextEditor.SaveLine(1834476))
                    caption[PaneManagerContextEditor.SaveLine(1834468) + index] = PaneManagerContextEditor.SaveLine(1834472);
                for (var index = PaneManagerContextEditor.SaveLine(1834484); index < PaneManagerContextEditor.SaveLine(1834496); index += PaneManagerContextEditor.SaveLine(1834492))
                    caption[PaneManagerContextEditor.SaveLine(1834488) + index] = index;
                for (var index = PaneManagerContextEditor.SaveLine(1834500); index < PaneManagerContextEditor.SaveLine(1834516); index += PaneManagerContextEditor.SaveLine(1834512))
                    caption[PaneManagerContextEditor.SaveLine(1834504) + index] = PaneManagerContextEditor.SaveLine(1834508);
                containerToken = PaneManagerContextEditor.SaveLine(1834520);
            }
        }
        /// <summary>
        /// Builds the shared order table once for all instances. ToggleDatabase fills the freshly
        /// sized array from a key, and only after that is the array published to timerDisposed.
        /// </summary>
        static ToolboxScope()
        {
            var table = new int[PaneManagerContextEditor.SaveLine(1834524)];
            PaneManagerContextEditor.ToggleDatabase(table, 1834528);
            timerDisposed = table;
        }
        /// <summary>
        /// Image width read by the most recent frame header.
        /// </summary>
        internal int LoadCommand
        {
            get
            {
                return firstCancel;
            }
        }
        /// <summary>
        /// Image height, which ExtractTemplate may replace with its second argument.
        /// </summary>
        internal int IncreaseDockingPane
        {
            get
            {
                return generatorInitialized;
            }
        }
        /// <summary>
        /// Component count of the current image. OpenQueue writes this many bytes per pixel unless
        /// its special case applies.
        /// </summary>
        internal int CheckAddin
        {
            get
            {
                return generatorMap;
            }
        }
        /// <summary>
        /// Value that SortRegistry found in the embedded record.
        /// </summary>
        internal int NavigateAssembly
        {
            get
            {
                return propStoreEnabled;
            }
        }
        /// <summary>
        /// Flag set by PublishProcess and ExtractTemplate; nothing else in this class reads it.
        /// </summary>
        internal bool FreeActivator
        {
            get
            {
                return currentName;
            }
        }
        /// <summary>
        /// Parses headers up to the first scan, then either decodes the whole image into
        /// idAvailable or prepares on-demand stripe decoding. The first argument goes into
        /// captionCache, the second may override the image height, and the third may supply
        /// lockMap. A header failure moves firstPath to the end so that later reads return at once.
        /// </summary>
        internal bool ExtractTemplate(bool lineAvailable, int managerInitialized, int activeMessage)
        {
            captionCache = lineAvailable;
            // Resets per-image scalars so that a second call starts clean; the arrays sized in the
            // constructor are reused.
            var progressive = PaneManagerContextEditor.SaveLine(1829608) != 0;
            this.managerInitialized = progressive;
            this.lineAvailable = progressive;
            generatorInitialized = firstCancel = PaneManagerContextEditor.SaveLine(1829612);
            generatorMap = PaneManagerContextEditor.SaveLine(1829616);
            logHeader = PaneManagerContextEditor.SaveLine(1829620);
            categorySet = PaneManagerContextEditor.SaveLine(1829624);
            nextWrapper = PaneManagerContextEditor.SaveLine(1829628);
            rootUri = PaneManagerContextEditor.SaveLine(1829632) != 0;
            currentName = PaneManagerContextEditor.SaveLine(1829636) != 0;
            categoryEnabled = PaneManagerContextEditor.SaveLine(1829640);
            // ExtractSelection consumes segments until it has read a scan header. When its result
            // matches the failure key, firstPath is set to the height, which every reader treats
            // as the end of the image.
            if ((ExtractSelection() ? 1 : 0) == PaneManagerContextEditor.SaveLine(1829644))
            {
                firstPath = generatorInitialized;
                return PaneManagerContextEditor.SaveLine(1829648) != 0;
            }
            // The managerInitialized argument replaces the header height under a SaveLine
            // comparison. This changes how many rows the readers hand out and also the bounds that
            // QuoteWindow walks.
            if ((managerInitialized < PaneManagerContextEditor.SaveLine(1829652) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1829656))
            {
                generatorInitialized = managerInitialized;
            }
            // For one specific component count, two factor fields are forced to a fixed value
            // through the local first before the maximum search runs.
            if (generatorMap == PaneManagerContextEditor.SaveLine(1829660))
            {
                var first = activeManager[PaneManagerContextEditor.SaveLine(1829664)];
                first.Height = activeManager[PaneManagerContextEditor.SaveLine(1829668)].PaletteSize = PaneManagerContextEditor.SaveLine(1829672);
            }
            // Finds the largest Height and PaletteSize over all components, starting from one
            // entry. For example, Heights 2, 1 and 1 give activeMessage 2 before scaling.
            this.activeMessage = activeManager[PaneManagerContextEditor.SaveLine(1829676)].Height;
            lastPropStore = activeManager[PaneManagerContextEditor.SaveLine(1829680)].PaletteSize;
            for (var component = PaneManagerContextEditor.SaveLine(1829684); component < generatorMap; component += PaneManagerContextEditor.SaveLine(1829688))
            {
                if (activeManager[component].Height > this.activeMessage)
                {
                    this.activeMessage = activeManager[component].Height;
                }
                if (activeManager[component].PaletteSize > lastPropStore)
                {
                    lastPropStore = activeManager[component].PaletteSize;
                }
            }
            // Scales the maxima into a block-group size in samples. Every later stepX and stepY is
            // this size divided by a component's own factor, so components with smaller factors
            // cover larger areas per block.
            this.activeMessage *= PaneManagerContextEditor.SaveLine(1829692);
            lastPropStore *= PaneManagerContextEditor.SaveLine(1829696);
            // lockMap is inferred only while it still holds its sentinel value. For one component
            // count, rootUri, the activeMessage argument or the Depth ids decide the value; any
            // other count gets a single fixed value.
            if (lockMap == PaneManagerContextEditor.SaveLine(1829700))
            {
                if (generatorMap == PaneManagerContextEditor.SaveLine(1829704))
                {
                    if (rootUri)
                    {
                        lockMap = PaneManagerContextEditor.SaveLine(1829708);
                    }
                    else if ((activeMessage == PaneManagerContextEditor.SaveLine(1829712) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1829716))
                    {
                        lockMap = activeMessage;
                    }
                    else if ((byte)(!(activeManager[PaneManagerContextEditor.SaveLine(1829720)].Depth == PaneManagerContextEditor.SaveLine(1829724) && activeManager[PaneManagerContextEditor.SaveLine(1829728)].Depth == PaneManagerContextEditor.SaveLine(1829732)) ? PaneManagerContextEditor.SaveLine(1829744) : activeManager[PaneManagerContextEditor.SaveLine(1829736)].Depth == PaneManagerContextEditor.SaveLine(1829740) ? 1 : 0) != 0)
                    {
                        lockMap = PaneManagerContextEditor.SaveLine(1829748);
                    }
                    else
                    {
                        lockMap = PaneManagerContextEditor.SaveLine(1829752);
                    }
                }
                else
                {
                    lockMap = PaneManagerContextEditor.SaveLine(1829756);
                }
            }
            // The two paths differ in what they store. This branch keeps coefficients for the
            // whole padded image. The else branch keeps only one stripe of decoded samples and
            // decodes more as pixels are read.
            if ((byte)(this.lineAvailable ? PaneManagerContextEditor.SaveLine(1829764) : (this.managerInitialized ? 1 : 0) == PaneManagerContextEditor.SaveLine(1829760) ? 1 : 0) != 0)
            {
                // Pads the width to whole block groups: the division truncates and the multiply
                // restores units of activeMessage. For example, a sum of 115 with activeMessage 16
                // gives 7 * 16 = 112.
                childVariable = (firstCancel + this.activeMessage - PaneManagerContextEditor.SaveLine(1829768)) / this.activeMessage * this.activeMessage;
                messageCollection = (generatorInitialized + lastPropStore - PaneManagerContextEditor.SaveLine(1829772)) / lastPropStore * lastPropStore;
                for (var component = PaneManagerContextEditor.SaveLine(1829776); component < generatorMap; component += PaneManagerContextEditor.SaveLine(1829780))
                {
                    // One plane per component, each at the full padded size whatever the
                    // component's factor; lower-factor data is spread out by replication later.
                    idAvailable[component] = new int[childVariable * messageCollection];
                }
                bool more;
                // Each scan starts with nameCount and DeployNode reset, QuoteWindow then decodes
                // its data, and ExtractSelection reads the segments up to the next scan. The loop
                // ends once that parse no longer asks for another pass.
                do
                {
                    nameCount = PaneManagerContextEditor.SaveLine(1829784);
                    DeployNode();
                    QuoteWindow();
                    more = ExtractSelection();
                }
                while (more);
                // Only after every scan has contributed does BatchBuildNetwork turn the stored
                // coefficients into samples. The cursor is then reset for the readers.
                BatchBuildNetwork();
                rootWindow = PaneManagerContextEditor.SaveLine(1829788);
                sessionDisposed = PaneManagerContextEditor.SaveLine(1829792);
                firstPath = PaneManagerContextEditor.SaveLine(1829796);
            }
            else
            {
                // Stripe path: each component gets lastPropStore rows, each childVariable wide,
                // allocated on every call.
                childVariable = (firstCancel + this.activeMessage - PaneManagerContextEditor.SaveLine(1829800)) / this.activeMessage * this.activeMessage;
                for (var component = PaneManagerContextEditor.SaveLine(1829804); component < generatorMap; component += PaneManagerContextEditor.SaveLine(1829816))
                {
                    for (var row = PaneManagerContextEditor.SaveLine(1829808); row < lastPropStore; row += PaneManagerContextEditor.SaveLine(1829812))
                    {
                        managerEnabled[component][row] = new int[childVariable];
                    }
                }
                rootWindow = PaneManagerContextEditor.SaveLine(1829820);
                sessionDisposed = PaneManagerContextEditor.SaveLine(1829824);
                firstPath = PaneManagerContextEditor.SaveLine(1829828);
                // Setting the stripe row to lastPropStore marks the stripe as used up, so the
                // first pixel read runs TestSelection before it touches any row.
                lineHeader = lastPropStore;
                // The stripe path decodes lazily, so only the marker counters are prepared here.
                // The stream stays positioned at the start of the scan data.
                nameCount = PaneManagerContextEditor.SaveLine(1829832);
                DeployNode();
            }
            return PaneManagerContextEditor.SaveLine(1829836) != 0;
        }
        /// <summary>
        /// Writes the image either into a CommandQueue buffer, three bytes per pixel, or as raw
        /// rows into the given stream. Pixels come from ExitImage, so the shared cursor advances
        /// and a second call continues where the first stopped.
        /// </summary>
        internal void OpenQueue(Stream lineAvailable, bool managerInitialized)
        {
            int componentCount;
            // With one particular component count and captionCache set, each pixel is read with a
            // SaveLine-given byte count instead of generatorMap.
            if (generatorMap == PaneManagerContextEditor.SaveLine(1829844) && captionCache)
            {
                componentCount = PaneManagerContextEditor.SaveLine(1829848);
            }
            else
            {
                componentCount = generatorMap;
            }
            if (managerInitialized)
            {
                // Holds one pixel's components; ExitImage refills it at a fixed offset for every
                // pixel.
                var sample = new byte[componentCount];
                // The as-cast yields null for any stream that is not a CommandQueue, so this
                // branch requires one. pixels is one entry of its ClearResource collection.
                var target = (object)lineAvailable as CommandQueue;
                var pixels = target.ClearResource[PaneManagerContextEditor.SaveLine(1829852)];
                if (captionCache)
                {
                    var red = PaneManagerContextEditor.AttachDrive(1829856);
                    var green = PaneManagerContextEditor.AttachDrive(1829864);
                    var blue = PaneManagerContextEditor.AttachDrive(1829872);
                    var cmyk = new double[PaneManagerContextEditor.SaveLine(1829880)];
                    // Visits width times height pixels in row-major order, matching the order in
                    // which ExitImage hands them out.
                    for (var pixel = PaneManagerContextEditor.SaveLine(1829896); pixel < firstCancel * generatorInitialized; pixel += PaneManagerContextEditor.SaveLine(1830040))
                    {
                        ExitImage(sample, PaneManagerContextEditor.SaveLine(1829900));
                        // Each of four sample bytes is divided by a double from AttachDrive,
                        // giving fractional channel values for OrderPartition.
                        cmyk[PaneManagerContextEditor.SaveLine(1829904)] = sample[PaneManagerContextEditor.SaveLine(1829908)] / PaneManagerContextEditor.AttachDrive(1829912);
                        cmyk[PaneManagerContextEditor.SaveLine(1829920)] = sample[PaneManagerContextEditor.SaveLine(1829924)] / PaneManagerContextEditor.AttachDrive(1829928);
                        cmyk[PaneManagerContextEditor.SaveLine(1829936)] = sample[PaneManagerContextEditor.SaveLine(1829940)] / PaneManagerContextEditor.AttachDrive(1829944);
                        cmyk[PaneManagerContextEditor.SaveLine(1829952)] = sample[PaneManagerContextEditor.SaveLine(1829956)] / PaneManagerContextEditor.AttachDrive(1829960);
                        // OrderPartition turns the four values into three doubles through its ref
                        // arguments. red, green and blue start from AttachDrive values and are
                        // overwritten here.
                        BitmapEditor.OrderPartition(cmyk, PaneManagerContextEditor.SaveLine(1829968), ref red, ref green, ref blue);
                        // Each channel is scaled, offset and cast to byte. The cast is only
                        // well-defined for values within byte range, so the scale and offset must
                        // keep the result inside 0 to 255.
                        var redByte = (byte)(red * PaneManagerContextEditor.AttachDrive(1829972) + PaneManagerContextEditor.AttachDrive(1829980));
                        var greenByte = (byte)(green * PaneManagerContextEditor.AttachDrive(1829988) + PaneManagerContextEditor.AttachDrive(1829996));
                        var blueByte = (byte)(blue * PaneManagerContextEditor.AttachDrive(1830004) + PaneManagerContextEditor.AttachDrive(1830012));
                        // Three output bytes per pixel, placed at a SaveLine stride times pixel
                        // plus a per-channel SaveLine offset.
                        pixels[PaneManagerContextEditor.SaveLine(1830020) * pixel] = redByte;
                        pixels[PaneManagerContextEditor.SaveLine(1830024) * pixel + PaneManagerContextEditor.SaveLine(1830028)] = greenByte;
                        pixels[PaneManagerContextEditor.SaveLine(1830032) * pixel + PaneManagerContextEditor.SaveLine(1830036)] = blueByte;
                    }
                }
                else
                {
                    // Without captionCache, three sample bytes of each pixel are copied unchanged
                    // into the positions given by SaveLine offsets.
                    for (var pixel = PaneManagerContextEditor.SaveLine(1830044); pixel < firstCancel * generatorInitialized; pixel += PaneManagerContextEditor.SaveLine(1830084))
                    {
                        ExitImage(sample, PaneManagerContextEditor.SaveLine(1830048));
                        pixels[PaneManagerContextEditor.SaveLine(1830052) * pixel] = sample[PaneManagerContextEditor.SaveLine(1830056)];
                        pixels[PaneManagerContextEditor.SaveLine(1830060) * pixel + PaneManagerContextEditor.SaveLine(1830064)] = sample[PaneManagerContextEditor.SaveLine(1830068)];
                        pixels[PaneManagerContextEditor.SaveLine(1830072) * pixel + PaneManagerContextEditor.SaveLine(1830076)] = sample[PaneManagerContextEditor.SaveLine(1830080)];
                    }
                }
            }
            else
            {
                // Raw path: one row buffer of componentCount bytes per pixel is refilled for every
                // line and written whole, so each row adds width * componentCount bytes to the
                // stream.
                var row = new byte[componentCount * firstCancel];
                for (var line = PaneManagerContextEditor.SaveLine(1830088); line < generatorInitialized; line += PaneManagerContextEditor.SaveLine(1830108))
                {
                    var offset = PaneManagerContextEditor.SaveLine(1830092);
                    for (var column = PaneManagerContextEditor.SaveLine(1830096); column < firstCancel; column += PaneManagerContextEditor.SaveLine(1830100))
                    {
                        // ExitImage fills one pixel at offset and moves the cursor on. When it
                        // returns early, row is left untouched and keeps its previous content.
                        ExitImage(row, offset);
                        offset += componentCount;
                    }
                    lineAvailable.Write(row, PaneManagerContextEditor.SaveLine(1830104), row.Length);
                }
            }
        }
        /// <summary>
        /// Drops the stripe rows and whole-image planes. Reading again needs ExtractTemplate to
        /// allocate them afresh.
        /// </summary>
        internal void TestOutline()
        {
            for (var component = PaneManagerContextEditor.SaveLine(1830112); component < PaneManagerContextEditor.SaveLine(1830132); component += PaneManagerContextEditor.SaveLine(1830128))
            {
                for (var row = PaneManagerContextEditor.SaveLine(1830116); row < PaneManagerContextEditor.SaveLine(1830124); row += PaneManagerContextEditor.SaveLine(1830120))
                {
                    managerEnabled[component][row] = null;
                }
                idAvailable[component] = null;
            }
        }
        /// <summary>
        /// Returns one sample value and advances the cursor by one component. After the last
        /// component it moves one column, and after the last column one row. For example, with
        /// generatorMap 3, three calls return a pixel's three components before sessionDisposed
        /// moves.
        /// </summary>
        internal int ExtractOutline()
        {
            if ((firstPath < generatorInitialized ? 1 : 0) == PaneManagerContextEditor.SaveLine(1830136))
            {
                return PaneManagerContextEditor.SaveLine(1830140);
            }
            int value;
            // Uses the same path test as ExtractTemplate, so the reader matches the layout the
            // data was stored in.
            if ((byte)(lineAvailable ? PaneManagerContextEditor.SaveLine(1830148) : (managerInitialized ? 1 : 0) == PaneManagerContextEditor.SaveLine(1830144) ? 1 : 0) != 0)
            {
                // Flat plane index. For example, childVariable 112, row 3 and column 5 give 3 *
                // 112 + 5 = 341.
                value = idAvailable[rootWindow][firstPath * childVariable + sessionDisposed];
                rootWindow += PaneManagerContextEditor.SaveLine(1830152);
                if (rootWindow == generatorMap)
                {
                    rootWindow = PaneManagerContextEditor.SaveLine(1830156);
                    sessionDisposed += PaneManagerContextEditor.SaveLine(1830160);
                    if (sessionDisposed == firstCancel)
                    {
                        sessionDisposed = PaneManagerContextEditor.SaveLine(1830164);
                        firstPath += PaneManagerContextEditor.SaveLine(1830168);
                    }
                }
            }
            else
            {
                // In the stripe path, a used-up stripe is refilled first. A failed refill moves
                // firstPath to the end and returns a SaveLine value, so later calls see no more
                // pixels.
                if ((lineHeader < lastPropStore ? 1 : 0) == PaneManagerContextEditor.SaveLine(1830172))
                {
                    if ((TestSelection() ? 1 : 0) == PaneManagerContextEditor.SaveLine(1830176))
                    {
                        firstPath = generatorInitialized;
                        return PaneManagerContextEditor.SaveLine(1830180);
                    }
                    rootWindow = PaneManagerContextEditor.SaveLine(1830184);
                    sessionDisposed = PaneManagerContextEditor.SaveLine(1830188);
                    lineHeader = PaneManagerContextEditor.SaveLine(1830192);
                }
                value = managerEnabled[rootWindow][lineHeader][sessionDisposed];
                rootWindow += PaneManagerContextEditor.SaveLine(1830196);
                if (rootWindow == generatorMap)
                {
                    rootWindow = PaneManagerContextEditor.SaveLine(1830200);
                    sessionDisposed += PaneManagerContextEditor.SaveLine(1830204);
                    if (sessionDisposed == firstCancel)
                    {
                        sessionDisposed = PaneManagerContextEditor.SaveLine(1830208);
                        firstPath += PaneManagerContextEditor.SaveLine(1830212);
                        // Finishing a row also advances the stripe row. After the last image row,
                        // CloseSolution reads the marker that follows the image data.
                        lineHeader += PaneManagerContextEditor.SaveLine(1830216);
                        if (firstPath == generatorInitialized)
                        {
                            CloseSolution();
                        }
                    }
                }
            }
            return value;
        }
        /// <summary>
        /// Copies one pixel, all components in order, into lineAvailable starting at
        /// managerInitialized, then moves the cursor one column. Unlike ExtractOutline, it resets
        /// rootWindow rather than stepping it.
        /// </summary>
        internal void ExitImage(byte[] lineAvailable, int managerInitialized)
        {
            if ((firstPath < generatorInitialized ? 1 : 0) == PaneManagerContextEditor.SaveLine(1830220))
            {
                return;
            }
            if ((byte)(this.lineAvailable ? PaneManagerContextEditor.SaveLine(1830228) : (this.managerInitialized ? 1 : 0) == PaneManagerContextEditor.SaveLine(1830224) ? 1 : 0) != 0)
            {
                for (var component = PaneManagerContextEditor.SaveLine(1830232); component < generatorMap; component += PaneManagerContextEditor.SaveLine(1830236))
                {
                    // Casting int to byte keeps the low eight bits, so samples must already be in
                    // byte range. BatchBuildNetwork masks them and the conversions index caption
                    // for that purpose.
                    lineAvailable[component + managerInitialized] = (byte)idAvailable[component][firstPath * childVariable + sessionDisposed];
                }
                rootWindow = PaneManagerContextEditor.SaveLine(1830240);
                sessionDisposed += PaneManagerContextEditor.SaveLine(1830244);
                if (sessionDisposed == firstCancel)
                {
                    sessionDisposed = PaneManagerContextEditor.SaveLine(1830248);
                    firstPath += PaneManagerContextEditor.SaveLine(1830252);
                }
            }
            else
            {
                if ((lineHeader < lastPropStore ? 1 : 0) == PaneManagerContextEditor.SaveLine(1830256))
                {
                    if ((TestSelection() ? 1 : 0) == PaneManagerContextEditor.SaveLine(1830260))
                    {
                        firstPath = generatorInitialized;
                        return;
                    }
                    rootWindow = PaneManagerContextEditor.SaveLine(1830264);
                    sessionDisposed = PaneManagerContextEditor.SaveLine(1830268);
                    lineHeader = PaneManagerContextEditor.SaveLine(1830272);
                }
                for (var component = PaneManagerContextEditor.SaveLine(1830276); component < generatorMap; component += PaneManagerContextEditor.SaveLine(1830280))
                {
                    // The same copy from the stripe rows; here lineHeader, not firstPath, selects
                    // the row within the stripe.
                    lineAvailable[component + managerInitialized] = (byte)managerEnabled[component][lineHeader][sessionDisposed];
                }
                rootWindow = PaneManagerContextEditor.SaveLine(1830284);
                sessionDisposed += PaneManagerContextEditor.SaveLine(1830288);
                if (sessionDisposed == firstCancel)
                {
                    sessionDisposed = PaneManagerContextEditor.SaveLine(1830292);
                    firstPath += PaneManagerContextEditor.SaveLine(1830296);
                    lineHeader += PaneManagerContextEditor.SaveLine(1830300);
                    if (firstPath == generatorInitialized)
                    {
                        CloseSolution();
                    }
                }
            }
        }
        /// <summary>
        /// Returns the sample under the cursor without advancing it. In the stripe path it may
        /// still decode the next stripe, which consumes stream data.
        /// </summary>
        private int AddAspect()
        {
            if ((firstPath < generatorInitialized ? 1 : 0) == PaneManagerContextEditor.SaveLine(1830304))
            {
                return PaneManagerContextEditor.SaveLine(1830308);
            }
            else if ((byte)(lineAvailable ? PaneManagerContextEditor.SaveLine(1830316) : (managerInitialized ? 1 : 0) == PaneManagerContextEditor.SaveLine(1830312) ? 1 : 0) != 0)
            {
                return idAvailable[rootWindow][firstPath * childVariable + sessionDisposed];
            }
            else
            {
                if ((lineHeader < lastPropStore ? 1 : 0) == PaneManagerContextEditor.SaveLine(1830320))
                {
                    if ((TestSelection() ? 1 : 0) == PaneManagerContextEditor.SaveLine(1830324))
                    {
                        firstPath = generatorInitialized;
                        return PaneManagerContextEditor.SaveLine(1830328);
                    }
                    rootWindow = PaneManagerContextEditor.SaveLine(1830332);
                    sessionDisposed = PaneManagerContextEditor.SaveLine(1830336);
                    lineHeader = PaneManagerContextEditor.SaveLine(1830340);
                }
                return managerEnabled[rootWindow][lineHeader][sessionDisposed];
            }
        }
        /// <summary>
        /// Resets state at the start of a scan and after each marker check. Clearing pathCount
        /// makes the next bit come from a new byte. The method also reloads reasonPosition, sets
        /// every component's running HeaderSize to a SaveLine value and resets the run count in
        /// currentCategory.
        /// </summary>
        private void DeployNode()
        {
            pathCount = PaneManagerContextEditor.SaveLine(1830344);
            reasonPosition = categoryEnabled;
            for (var component = PaneManagerContextEditor.SaveLine(1830348); component < generatorMap; component += PaneManagerContextEditor.SaveLine(1830356))
            {
                activeManager[component].HeaderSize = PaneManagerContextEditor.SaveLine(1830352);
            }
            currentCategory = PaneManagerContextEditor.SaveLine(1830360);
        }
        /// <summary>
        /// Decodes one stripe: it walks block-group columns across the image, decodes each
        /// component's blocks inside every group, and finally applies the stripe's colour
        /// conversion. coefficients and samples are allocated once per call and reused for every
        /// block.
        /// </summary>
        private bool TestSelection()
        {
            var coefficients = new int[PaneManagerContextEditor.SaveLine(1830364)];
            var samples = new int[PaneManagerContextEditor.SaveLine(1830368)];
            // Moves one block group, activeMessage columns, per iteration.
            for (var column = PaneManagerContextEditor.SaveLine(1830372); column < firstCancel; column += activeMessage)
            {
                // Marker check before a block group. When the countdown calls for it, the next
                // marker must equal nameCount or the stripe fails. nameCount then advances with
                // wrap, and DeployNode resets the bit reader and running totals.
                if ((byte)(categoryEnabled <= PaneManagerContextEditor.SaveLine(1830376) ? PaneManagerContextEditor.SaveLine(1830384) : reasonPosition == PaneManagerContextEditor.SaveLine(1830380) ? 1 : 0) != 0)
                {
                    var marker = UnregisterTreeNode();
                    if ((marker == nameCount ? 1 : 0) == PaneManagerContextEditor.SaveLine(1830388))
                    {
                        return PaneManagerContextEditor.SaveLine(1830392) != 0;
                    }
                    nameCount += PaneManagerContextEditor.SaveLine(1830396);
                    if (nameCount == PaneManagerContextEditor.SaveLine(1830400))
                        nameCount = PaneManagerContextEditor.SaveLine(1830404);
                    DeployNode();
                }
                for (var component = PaneManagerContextEditor.SaveLine(1830408); component < generatorMap; component += PaneManagerContextEditor.SaveLine(1830764))
                {
                    // stepX and stepY are the sample area that one block of this component covers.
                    // For example, activeMessage 16 with Height 2 gives stepX 8, and with Height 1
                    // gives 16. scaleX and scaleY are those sizes divided by a SaveLine value, and
                    // they choose the write pattern below.
                    var horizontal = activeManager[component].Height;
                    var vertical = activeManager[component].PaletteSize;
                    var stepX = activeMessage / horizontal;
                    var stepY = lastPropStore / vertical;
                    var scaleX = stepX / PaneManagerContextEditor.SaveLine(1830412);
                    var scaleY = stepY / PaneManagerContextEditor.SaveLine(1830416);
                    for (var blockY = PaneManagerContextEditor.SaveLine(1830420); blockY < lastPropStore; blockY += stepY)
                    {
                        for (var blockX = PaneManagerContextEditor.SaveLine(1830424); blockX < activeMessage; blockX += stepX)
                        {
                            // Decodes one block from the component's two selected tables and
                            // updates its HeaderSize by reference. Any failure abandons the
                            // stripe.
                            if ((AttachBitmap(sessionEnabled[addressAvailable.Buffer[component]], dataHeader[addressAvailable.Offset[component]], ref activeManager[component].HeaderSize, coefficients) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1830428))
                            {
                                return PaneManagerContextEditor.SaveLine(1830432) != 0;
                            }
                            // Scales the block by the component's table and transforms its
                            // coefficients into samples.
                            AddStub(childAddress[activeManager[component].BytesPerPixel], coefficients, samples);
                            // Chooses one of three write patterns from scaleX and scaleY: one cell
                            // per sample, four cells per sample, or a general scaleX by scaleY
                            // square.
                            if ((byte)(scaleX != PaneManagerContextEditor.SaveLine(1830436) ? PaneManagerContextEditor.SaveLine(1830444) : scaleY == PaneManagerContextEditor.SaveLine(1830440) ? 1 : 0) != 0)
                            {
                                for (int line = PaneManagerContextEditor.SaveLine(1830448), sample = PaneManagerContextEditor.SaveLine(1830452); line < PaneManagerContextEditor.SaveLine(1830520); line += PaneManagerContextEditor.SaveLine(1830512), sample += PaneManagerContextEditor.SaveLine(1830516))
                                {
                                    // Eight consecutive samples go into one row, starting at
                                    // column + blockX; line moves to the next stripe row.
                                    var row = managerEnabled[component][blockY + line];
                                    row[column + blockX] = samples[sample];
                                    row[column + blockX + PaneManagerContextEditor.SaveLine(1830456)] = samples[sample + PaneManagerContextEditor.SaveLine(1830460)];
                                    row[column + blockX + PaneManagerContextEditor.SaveLine(1830464)] = samples[sample + PaneManagerContextEditor.SaveLine(1830468)];
                                    row[column + blockX + PaneManagerContextEditor.SaveLine(1830472)] = samples[sample + PaneManagerContextEditor.SaveLine(1830476)];
                                    row[column + blockX + PaneManagerContextEditor.SaveLine(1830480)] = samples[sample + PaneManagerContextEditor.SaveLine(1830484)];
                                    row[column + blockX + PaneManagerContextEditor.SaveLine(1830488)] = samples[sample + PaneManagerContextEditor.SaveLine(1830492)];
                                    row[column + blockX + PaneManagerContextEditor.SaveLine(1830496)] = samples[sample + PaneManagerContextEditor.SaveLine(1830500)];
                                    row[column + blockX + PaneManagerContextEditor.SaveLine(1830504)] = samples[sample + PaneManagerContextEditor.SaveLine(1830508)];
                                }
                            }
                            else if ((byte)(scaleX != PaneManagerContextEditor.SaveLine(1830524) ? PaneManagerContextEditor.SaveLine(1830532) : scaleY == PaneManagerContextEditor.SaveLine(1830528) ? 1 : 0) != 0)
                            {
                                for (int line = PaneManagerContextEditor.SaveLine(1830536), sample = PaneManagerContextEditor.SaveLine(1830540); line < PaneManagerContextEditor.SaveLine(1830704); line += PaneManagerContextEditor.SaveLine(1830696), sample += PaneManagerContextEditor.SaveLine(1830700))
                                {
                                    // Each sample is written to four cells: two adjacent columns
                                    // in row and the same two columns in nextRow.
                                    var row = managerEnabled[component][blockY + line];
                                    var nextRow = managerEnabled[component][blockY + line + PaneManagerContextEditor.SaveLine(1830544)];
                                    row[column + blockX] = row[column + blockX + PaneManagerContextEditor.SaveLine(1830548)] = nextRow[column + blockX] = nextRow[column + blockX + PaneManagerContextEditor.SaveLine(1830552)] = samples[sample];
                                    row[column + blockX + PaneManagerContextEditor.SaveLine(1830556)] = row[column + blockX + PaneManagerContextEditor.SaveLine(1830560)] = nextRow[column + blockX + PaneManagerContextEditor.SaveLine(1830564)] = nextRow[column + blockX + PaneManagerContextEditor.SaveLine(1830568)] = samples[sample + PaneManagerContextEditor.SaveLine(1830572)];
                                    row[column + blockX + PaneManagerContextEditor.SaveLine(1830576)] = row[column + blockX + PaneManagerContextEditor.SaveLine(1830580)] = nextRow[column + blockX + PaneManagerContextEditor.SaveLine(1830584)] = nextRow[column + blockX + PaneManagerContextEditor.SaveLine(1830588)] = samples[sample + PaneManagerContextEditor.SaveLine(1830592)];
                                    row[column + blockX + PaneManagerContextEditor.SaveLine(1830596)] = row[column + blockX + PaneManagerContextEditor.SaveLine(1830600)] = nextRow[column + blockX + PaneManagerContextEditor.SaveLine(1830604)] = nextRow[column + blockX + PaneManagerContextEditor.SaveLine(1830608)] = samples[sample + PaneManagerContextEditor.SaveLine(1830612)];
                                    row[column + blockX + PaneManagerContextEditor.SaveLine(1830616)] = row[column + blockX + PaneManagerContextEditor.SaveLine(1830620)] = nextRow[column + blockX + PaneManagerContextEditor.SaveLine(1830624)] = nextRow[column + blockX + PaneManagerContextEditor.SaveLine(1830628)] = samples[sample + PaneManagerContextEditor.SaveLine(1830632)];
                                    row[column + blockX + PaneManagerContextEditor.SaveLine(1830636)] = row[column + blockX + PaneManagerContextEditor.SaveLine(1830640)] = nextRow[column + blockX + PaneManagerContextEditor.SaveLine(1830644)] = nextRow[column + blockX + PaneManagerContextEditor.SaveLine(1830648)] = samples[sample + PaneManagerContextEditor.SaveLine(1830652)];
                                    row[column + blockX + PaneManagerContextEditor.SaveLine(1830656)] = row[column + blockX + PaneManagerContextEditor.SaveLine(1830660)] = nextRow[column + blockX + PaneManagerContextEditor.SaveLine(1830664)] = nextRow[column + blockX + PaneManagerContextEditor.SaveLine(1830668)] = samples[sample + PaneManagerContextEditor.SaveLine(1830672)];
                                    row[column + blockX + PaneManagerContextEditor.SaveLine(1830676)] = row[column + blockX + PaneManagerContextEditor.SaveLine(1830680)] = nextRow[column + blockX + PaneManagerContextEditor.SaveLine(1830684)] = nextRow[column + blockX + PaneManagerContextEditor.SaveLine(1830688)] = samples[sample + PaneManagerContextEditor.SaveLine(1830692)];
                                }
                            }
                            else
                            {
                                // General case: sample advances once per cell, and each value
                                // fills scaleY rows by scaleX columns starting at rowOffset and
                                // columnOffset.
                                var sample = PaneManagerContextEditor.SaveLine(1830708);
                                for (int line = PaneManagerContextEditor.SaveLine(1830712), rowOffset = PaneManagerContextEditor.SaveLine(1830716); line < PaneManagerContextEditor.SaveLine(1830760); line += PaneManagerContextEditor.SaveLine(1830756), rowOffset += scaleY)
                                {
                                    for (int cell = PaneManagerContextEditor.SaveLine(1830720), columnOffset = PaneManagerContextEditor.SaveLine(1830724); cell < PaneManagerContextEditor.SaveLine(1830752); cell += PaneManagerContextEditor.SaveLine(1830748), columnOffset += scaleX)
                                    {
                                        for (var dy = PaneManagerContextEditor.SaveLine(1830728); dy < scaleY; dy += PaneManagerContextEditor.SaveLine(1830740))
                                        {
                                            for (var dx = PaneManagerContextEditor.SaveLine(1830732); dx < scaleX; dx += PaneManagerContextEditor.SaveLine(1830736))
                                                managerEnabled[component][blockY + rowOffset + dy][column + blockX + columnOffset + dx] = samples[sample];
                                        }
                                        sample += PaneManagerContextEditor.SaveLine(1830744);
                                    }
                                }
                            }
                        }
                    }
                }
                // One block group is finished, so the marker countdown drops.
                reasonPosition -= PaneManagerContextEditor.SaveLine(1830768);
                // In-place colour conversion over this group's columns in the stripe, done only
                // for the two component counts tested below.
                if ((uint)lockMap > (uint)PaneManagerContextEditor.SaveLine(1830772))
                {
                    if (generatorMap == PaneManagerContextEditor.SaveLine(1830776))
                    {
                        for (var row = PaneManagerContextEditor.SaveLine(1830780); row < lastPropStore; row += PaneManagerContextEditor.SaveLine(1830888))
                        {
                            for (var offset = PaneManagerContextEditor.SaveLine(1830784); offset < activeMessage; offset += PaneManagerContextEditor.SaveLine(1830884))
                            {
                                // All three planes are read before any is overwritten, which the
                                // in-place update requires. Each result is a fixed-point sum: the
                                // first value shifted left plus weighted differences, rounded by
                                // an added constant and shifted right.
                                var luma = managerEnabled[PaneManagerContextEditor.SaveLine(1830788)][row][column + offset];
                                var blueDiff = managerEnabled[PaneManagerContextEditor.SaveLine(1830792)][row][column + offset] - PaneManagerContextEditor.SaveLine(1830796);
                                var redDiff = managerEnabled[PaneManagerContextEditor.SaveLine(1830800)][row][column + offset] - PaneManagerContextEditor.SaveLine(1830804);
                                var red = (luma << PaneManagerContextEditor.SaveLine(1830808)) + PaneManagerContextEditor.SaveLine(1830812) * redDiff + PaneManagerContextEditor.SaveLine(1830816) >> PaneManagerContextEditor.SaveLine(1830820);
                                // Each sum is looked up in caption at an offset, so the stored
                                // value comes from the table's runs rather than the raw sum.
                                managerEnabled[PaneManagerContextEditor.SaveLine(1830824)][row][column + offset] = caption[PaneManagerContextEditor.SaveLine(1830828) + red];
                                var green = (luma << PaneManagerContextEditor.SaveLine(1830832)) + PaneManagerContextEditor.SaveLine(1830836) * blueDiff + PaneManagerContextEditor.SaveLine(1830840) * redDiff + PaneManagerContextEditor.SaveLine(1830844) >> PaneManagerContextEditor.SaveLine(1830848);
                                managerEnabled[PaneManagerContextEditor.SaveLine(1830852)][row][column + offset] = caption[PaneManagerContextEditor.SaveLine(1830856) + green];
                                var blue = (luma << PaneManagerContextEditor.SaveLine(1830860)) + PaneManagerContextEditor.SaveLine(1830864) * blueDiff + PaneManagerContextEditor.SaveLine(1830868) >> PaneManagerContextEditor.SaveLine(1830872);
                                managerEnabled[PaneManagerContextEditor.SaveLine(1830876)][row][column + offset] = caption[PaneManagerContextEditor.SaveLine(1830880) + blue];
                            }
                        }
                    }
                    else if (generatorMap == PaneManagerContextEditor.SaveLine(1830892))
                    {
                        for (var row = PaneManagerContextEditor.SaveLine(1830896); row < lastPropStore; row += PaneManagerContextEditor.SaveLine(1831016))
                        {
                            for (var offset = PaneManagerContextEditor.SaveLine(1830900); offset < activeMessage; offset += PaneManagerContextEditor.SaveLine(1831012))
                            {
                                var luma = managerEnabled[PaneManagerContextEditor.SaveLine(1830904)][row][column + offset];
                                var blueDiff = managerEnabled[PaneManagerContextEditor.SaveLine(1830908)][row][column + offset] - PaneManagerContextEditor.SaveLine(1830912);
                                var redDiff = managerEnabled[PaneManagerContextEditor.SaveLine(1830916)][row][column + offset] - PaneManagerContextEditor.SaveLine(1830920);
                                var red = (luma << PaneManagerContextEditor.SaveLine(1830924)) + PaneManagerContextEditor.SaveLine(1830928) * redDiff + PaneManagerContextEditor.SaveLine(1830932) >> PaneManagerContextEditor.SaveLine(1830936);
                                // The same formulas, except that each looked-up value is
                                // subtracted from a SaveLine constant before it is stored.
                                managerEnabled[PaneManagerContextEditor.SaveLine(1830940)][row][column + offset] = PaneManagerContextEditor.SaveLine(1830944) - caption[PaneManagerContextEditor.SaveLine(1830948) + red];
                                var green = (luma << PaneManagerContextEditor.SaveLine(1830952)) + PaneManagerContextEditor.SaveLine(1830956) * blueDiff + PaneManagerContextEditor.SaveLine(1830960) * redDiff + PaneManagerContextEditor.SaveLine(1830964) >> PaneManagerContextEditor.SaveLine(1830968);
                                managerEnabled[PaneManagerContextEditor.SaveLine(1830972)][row][column + offset] = PaneManagerContextEditor.SaveLine(1830976) - caption[PaneManagerContextEditor.SaveLine(1830980) + green];
                                var blue = (luma << PaneManagerContextEditor.SaveLine(1830984)) + PaneManagerContextEditor.SaveLine(1830988) * blueDiff + PaneManagerContextEditor.SaveLine(1830992) >> PaneManagerContextEditor.SaveLine(1830996);
                                managerEnabled[PaneManagerContextEditor.SaveLine(1831000)][row][column + offset] = PaneManagerContextEditor.SaveLine(1831004) - caption[PaneManagerContextEditor.SaveLine(1831008) + blue];
                            }
                        }
                    }
                }
            }
            return PaneManagerContextEditor.SaveLine(1831020) != 0;
        }
        /// <summary>
        /// Decodes one scan into the stored coefficient planes. A single-component scan walks that
        /// component's own block grid; otherwise the walk is over block groups, visiting each
        /// component in Mask. Each block is copied out of idAvailable, decoded and copied back,
        /// because PublishPane adds to existing values rather than replacing them.
        /// </summary>
        private void QuoteWindow()
        {
            var block = new int[PaneManagerContextEditor.SaveLine(1831024)];
            int component, width, height;
            // In the single-component case, the loop finds the first component in Mask and uses
            // its block size as the step. For example, activeMessage 16 and Height 2 give width 8.
            if (addressAvailable.Flags == PaneManagerContextEditor.SaveLine(1831028))
            {
                for (component = PaneManagerContextEditor.SaveLine(1831032); component < generatorMap; component += PaneManagerContextEditor.SaveLine(1831036))
                {
                    if (addressAvailable.Mask[component])
                    {
                        break;
                    }
                }
                width = activeMessage / activeManager[component].Height;
                height = lastPropStore / activeManager[component].PaletteSize;
            }
            else
            {
                width = activeMessage;
                height = lastPropStore;
            }
            // Blocks run over generatorInitialized rows and firstCancel columns, not over the
            // padded size.
            for (var top = PaneManagerContextEditor.SaveLine(1831040); top < generatorInitialized; top += height)
            {
                for (var left = PaneManagerContextEditor.SaveLine(1831044); left < firstCancel; left += width)
                {
                    // Same marker check as in TestSelection, done once per block position.
                    if ((byte)(categoryEnabled <= PaneManagerContextEditor.SaveLine(1831048) ? PaneManagerContextEditor.SaveLine(1831056) : reasonPosition == PaneManagerContextEditor.SaveLine(1831052) ? 1 : 0) != 0)
                    {
                        var marker = UnregisterTreeNode();
                        if ((marker == nameCount ? 1 : 0) == PaneManagerContextEditor.SaveLine(1831060))
                        {
                            return;
                        }
                        nameCount += PaneManagerContextEditor.SaveLine(1831064);
                        if (nameCount == PaneManagerContextEditor.SaveLine(1831068))
                        {
                            nameCount = PaneManagerContextEditor.SaveLine(1831072);
                        }
                        DeployNode();
                    }
                    for (component = PaneManagerContextEditor.SaveLine(1831076); component < generatorMap; component += PaneManagerContextEditor.SaveLine(1831256))
                    {
                        // Components outside this scan are skipped, so their stored values stay
                        // untouched.
                        if ((addressAvailable.Mask[component] ? 1 : 0) == PaneManagerContextEditor.SaveLine(1831080))
                        {
                            continue;
                        }
                        var horizontal = activeManager[component].Height;
                        var vertical = activeManager[component].PaletteSize;
                        var stepX = activeMessage / horizontal;
                        var stepY = lastPropStore / vertical;
                        // rowStep scales the gather stride, so the eight lines of a block come
                        // from every rowStep-th plane row.
                        var rowStep = stepY / PaneManagerContextEditor.SaveLine(1831084);
                        for (var blockY = PaneManagerContextEditor.SaveLine(1831088); blockY < height; blockY += stepY)
                        {
                            for (var blockX = PaneManagerContextEditor.SaveLine(1831092); blockX < width; blockX += stepX)
                            {
                                var plane = idAvailable[component];
                                // Start of the block in the flat plane. For example, childVariable
                                // 64, top 8, blockY 0, left 16 and blockX 8 give 8 * 64 + 24 =
                                // 536.
                                var offset = (top + blockY) * childVariable + (left + blockX);
                                for (int line = PaneManagerContextEditor.SaveLine(1831096), index = PaneManagerContextEditor.SaveLine(1831100); line < PaneManagerContextEditor.SaveLine(1831168); line += PaneManagerContextEditor.SaveLine(1831160), index += PaneManagerContextEditor.SaveLine(1831164))
                                {
                                    block[index] = plane[offset];
                                    block[index + PaneManagerContextEditor.SaveLine(1831104)] = plane[offset + PaneManagerContextEditor.SaveLine(1831108)];
                                    block[index + PaneManagerContextEditor.SaveLine(1831112)] = plane[offset + PaneManagerContextEditor.SaveLine(1831116)];
                                    block[index + PaneManagerContextEditor.SaveLine(1831120)] = plane[offset + PaneManagerContextEditor.SaveLine(1831124)];
                                    block[index + PaneManagerContextEditor.SaveLine(1831128)] = plane[offset + PaneManagerContextEditor.SaveLine(1831132)];
                                    block[index + PaneManagerContextEditor.SaveLine(1831136)] = plane[offset + PaneManagerContextEditor.SaveLine(1831140)];
                                    block[index + PaneManagerContextEditor.SaveLine(1831144)] = plane[offset + PaneManagerContextEditor.SaveLine(1831148)];
                                    block[index + PaneManagerContextEditor.SaveLine(1831152)] = plane[offset + PaneManagerContextEditor.SaveLine(1831156)];
                                    offset += childVariable * rowStep;
                                }
                                // lineAvailable chooses between PublishPane, which adds to the
                                // gathered values, and AttachBitmap, which overwrites them. A
                                // failure ends the scan at once, keeping the blocks already
                                // stored.
                                if (lineAvailable)
                                {
                                    if ((PublishPane(sessionEnabled[addressAvailable.Buffer[component]], dataHeader[addressAvailable.Offset[component]], ref activeManager[component].HeaderSize, block) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1831172))
                                    {
                                        return;
                                    }
                                }
                                else
                                {
                                    if ((AttachBitmap(sessionEnabled[addressAvailable.Buffer[component]], dataHeader[addressAvailable.Offset[component]], ref activeManager[component].HeaderSize, block) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1831176))
                                    {
                                        return;
                                    }
                                }
                                // Writes the block back with the same start and stride used to
                                // gather it, so positions round-trip exactly.
                                plane = idAvailable[component];
                                offset = (top + blockY) * childVariable + (left + blockX);
                                for (int line = PaneManagerContextEditor.SaveLine(1831180), index = PaneManagerContextEditor.SaveLine(1831184); line < PaneManagerContextEditor.SaveLine(1831252); line += PaneManagerContextEditor.SaveLine(1831244), index += PaneManagerContextEditor.SaveLine(1831248))
                                {
                                    plane[offset] = block[index];
                                    plane[offset + PaneManagerContextEditor.SaveLine(1831188)] = block[index + PaneManagerContextEditor.SaveLine(1831192)];
                                    plane[offset + PaneManagerContextEditor.SaveLine(1831196)] = block[index + PaneManagerContextEditor.SaveLine(1831200)];
                                    plane[offset + PaneManagerContextEditor.SaveLine(1831204)] = block[index + PaneManagerContextEditor.SaveLine(1831208)];
                                    plane[offset + PaneManagerContextEditor.SaveLine(1831212)] = block[index + PaneManagerContextEditor.SaveLine(1831216)];
                                    plane[offset + PaneManagerContextEditor.SaveLine(1831220)] = block[index + PaneManagerContextEditor.SaveLine(1831224)];
                                    plane[offset + PaneManagerContextEditor.SaveLine(1831228)] = block[index + PaneManagerContextEditor.SaveLine(1831232)];
                                    plane[offset + PaneManagerContextEditor.SaveLine(1831236)] = block[index + PaneManagerContextEditor.SaveLine(1831240)];
                                    offset += childVariable * rowStep;
                                }
                            }
                        }
                    }
                    // Counts down once per block position for the marker check.
                    reasonPosition -= PaneManagerContextEditor.SaveLine(1831260);
                }
            }
        }
        /// <summary>
        /// Decodes one block. The first value comes from table lineAvailable as a difference added
        /// to the running total in activeMessage. The remaining values come from table
        /// managerInitialized as skip runs and are placed through timerDisposed. lastPropStore
        /// receives the whole block.
        /// </summary>
        private bool AttachBitmap(EmulatorStack lineAvailable, EmulatorStack managerInitialized, ref int activeMessage, int[] lastPropStore)
        {
            // size is the number of extra bits to read. When size is not above the bound, no bits
            // are read and the difference is a fixed value.
            var size = DetachClient(lineAvailable);
            if (size == PaneManagerContextEditor.SaveLine(1831264))
            {
                return PaneManagerContextEditor.SaveLine(1831268) != 0;
            }
            int value;
            if (size > PaneManagerContextEditor.SaveLine(1831272))
            {
                value = ViewPane(size);
                if (value == PaneManagerContextEditor.SaveLine(1831276))
                {
                    return PaneManagerContextEditor.SaveLine(1831280) != 0;
                }
            }
            else
            {
                value = PaneManagerContextEditor.SaveLine(1831284);
            }
            // The new running total is both stored back by reference and written as the first
            // value, so consecutive blocks of a component chain their first values.
            lastPropStore[PaneManagerContextEditor.SaveLine(1831288)] = activeMessage = activeMessage + value;
            // Clears the rest of the block, since the loop below writes only the positions it
            // lands on.
            for (var index = PaneManagerContextEditor.SaveLine(1831292); index < PaneManagerContextEditor.SaveLine(1831304); index += PaneManagerContextEditor.SaveLine(1831300))
            {
                lastPropStore[index] = PaneManagerContextEditor.SaveLine(1831296);
            }
            var position = PaneManagerContextEditor.SaveLine(1831308);
            while (position < PaneManagerContextEditor.SaveLine(1831372))
            {
                var run = PaneManagerContextEditor.SaveLine(1831312);
                var symbol = DetachClient(managerInitialized);
                // While the symbol matches a SaveLine value, run grows and another symbol is read,
                // so one run can span several symbols.
                for (; (byte)(symbol != PaneManagerContextEditor.SaveLine(1831320) ? PaneManagerContextEditor.SaveLine(1831328) : run < PaneManagerContextEditor.SaveLine(1831324) ? 1 : 0) != 0; symbol = DetachClient(managerInitialized))
                {
                    run += PaneManagerContextEditor.SaveLine(1831316);
                }
                if (symbol == PaneManagerContextEditor.SaveLine(1831332))
                {
                    return PaneManagerContextEditor.SaveLine(1831336) != 0;
                }
                if (symbol == PaneManagerContextEditor.SaveLine(1831340))
                {
                    break;
                }
                // A symbol packs a run in its upper part and a bit count in its lower part; shift
                // and mask split them.
                run += symbol >> PaneManagerContextEditor.SaveLine(1831344) & PaneManagerContextEditor.SaveLine(1831348);
                size = symbol & PaneManagerContextEditor.SaveLine(1831352);
                value = ViewPane(size);
                if (value == PaneManagerContextEditor.SaveLine(1831356))
                {
                    return PaneManagerContextEditor.SaveLine(1831360) != 0;
                }
                // position jumps over run skipped slots. Only a slot still inside the block is
                // written, through timerDisposed, after which the position moves past it.
                position += run;
                if (position < PaneManagerContextEditor.SaveLine(1831364))
                {
                    var zigzag = timerDisposed[position];
                    position += PaneManagerContextEditor.SaveLine(1831368);
                    lastPropStore[zigzag] = value;
                }
            }
            return PaneManagerContextEditor.SaveLine(1831376) != 0;
        }
        /// <summary>
        /// Adds one scan's share of a block into lastPropStore, which already holds earlier scans'
        /// values. MessageCount and StopBits bound the positions handled, and ParityScheme is the
        /// left shift applied to every value added. CollectionCode chooses between a new first
        /// value and a single correction bit for it.
        /// </summary>
        private bool PublishPane(EmulatorStack lineAvailable, EmulatorStack managerInitialized, ref int activeMessage, int[] lastPropStore)
        {
            // index walks positions starting at the scan's MessageCount; the first position is
            // handled only when index has the SaveLine start value.
            var index = addressAvailable.MessageCount;
            int size, value, bit;
            if (index == PaneManagerContextEditor.SaveLine(1831380))
            {
                if (addressAvailable.CollectionCode == PaneManagerContextEditor.SaveLine(1831384))
                {
                    size = DetachClient(lineAvailable);
                    if (size == PaneManagerContextEditor.SaveLine(1831388))
                    {
                        return PaneManagerContextEditor.SaveLine(1831392) != 0;
                    }
                    if (size > PaneManagerContextEditor.SaveLine(1831396))
                    {
                        value = ViewPane(size);
                        if (value == PaneManagerContextEditor.SaveLine(1831400))
                        {
                            return PaneManagerContextEditor.SaveLine(1831404) != 0;
                        }
                    }
                    else
                    {
                        value = PaneManagerContextEditor.SaveLine(1831408);
                    }
                    // Adds the decoded difference to the running total and the shifted total to
                    // the first value; the parentheses make the assignment happen before the
                    // shift.
                    lastPropStore[PaneManagerContextEditor.SaveLine(1831412)] += (activeMessage = activeMessage + value) << (addressAvailable.ParityScheme & PaneManagerContextEditor.SaveLine(1831416));
                }
                else
                {
                    // Correction mode for the first value: one bit is read, shifted, and added.
                    bit = ListControl();
                    if (bit == PaneManagerContextEditor.SaveLine(1831420))
                    {
                        return PaneManagerContextEditor.SaveLine(1831424) != 0;
                    }
                    lastPropStore[PaneManagerContextEditor.SaveLine(1831428)] += bit << (addressAvailable.ParityScheme & PaneManagerContextEditor.SaveLine(1831432));
                }
                index += PaneManagerContextEditor.SaveLine(1831436);
            }
            // A scan whose range ends at this value covers only the first position, so nothing
            // more is read.
            if (addressAvailable.StopBits == PaneManagerContextEditor.SaveLine(1831440))
            {
                return PaneManagerContextEditor.SaveLine(1831444) != 0;
            }
            int zigzag;
            // A run pending from an earlier block: every position whose value passes the unsigned
            // test gets a correction bit, and no new values are placed. The run count then drops
            // by one.
            if (currentCategory > PaneManagerContextEditor.SaveLine(1831448))
            {
                while ((index > addressAvailable.StopBits ? 1 : 0) == PaneManagerContextEditor.SaveLine(1831480))
                {
                    zigzag = timerDisposed[index];
                    index += PaneManagerContextEditor.SaveLine(1831452);
                    if ((uint)lastPropStore[zigzag] > (uint)PaneManagerContextEditor.SaveLine(1831456))
                    {
                        bit = ListControl();
                        if (bit == PaneManagerContextEditor.SaveLine(1831460))
                        {
                            return PaneManagerContextEditor.SaveLine(1831464) != 0;
                        }
                        if ((uint)bit > (uint)PaneManagerContextEditor.SaveLine(1831468))
                        {
                            lastPropStore[zigzag] += PaneManagerContextEditor.SaveLine(1831472) << (addressAvailable.ParityScheme & PaneManagerContextEditor.SaveLine(1831476));
                        }
                    }
                }
                currentCategory -= PaneManagerContextEditor.SaveLine(1831484);
                return PaneManagerContextEditor.SaveLine(1831488) != 0;
            }
            // Main loop: each symbol either starts a correction-only stretch, sets a new run
            // count, or places one new value after skipping positions.
            while ((index > addressAvailable.StopBits ? 1 : 0) == PaneManagerContextEditor.SaveLine(1831692))
            {
                var symbol = DetachClient(managerInitialized);
                if (symbol == PaneManagerContextEditor.SaveLine(1831492))
                {
                    return PaneManagerContextEditor.SaveLine(1831496) != 0;
                }
                int count;
                // For this symbol, positions are stepped until count reaches a bound. Positions
                // equal to the SaveLine value are counted; the others get a correction bit. index
                // is taken modulo the table length, so lookups stay inside timerDisposed.
                if (symbol == PaneManagerContextEditor.SaveLine(1831500))
                {
                    count = PaneManagerContextEditor.SaveLine(1831504);
                    while (count < PaneManagerContextEditor.SaveLine(1831540))
                    {
                        zigzag = timerDisposed[index % timerDisposed.Length];
                        index += PaneManagerContextEditor.SaveLine(1831508);
                        if (lastPropStore[zigzag] == PaneManagerContextEditor.SaveLine(1831512))
                        {
                            count += PaneManagerContextEditor.SaveLine(1831516);
                        }
                        else
                        {
                            bit = ListControl();
                            if (bit == PaneManagerContextEditor.SaveLine(1831520))
                            {
                                return PaneManagerContextEditor.SaveLine(1831524) != 0;
                            }
                            if ((uint)bit > (uint)PaneManagerContextEditor.SaveLine(1831528))
                            {
                                lastPropStore[zigzag] += PaneManagerContextEditor.SaveLine(1831532) << (addressAvailable.ParityScheme & PaneManagerContextEditor.SaveLine(1831536));
                            }
                        }
                    }
                }
                else
                {
                    // When the low part matches, the high part gives how many bits to read. They
                    // build currentCategory most significant bit first, and a shifted constant is
                    // added. The rest of this block then gets corrections only, and the loop ends.
                    if ((symbol & PaneManagerContextEditor.SaveLine(1831544)) == PaneManagerContextEditor.SaveLine(1831548))
                    {
                        var bits = symbol >> PaneManagerContextEditor.SaveLine(1831552);
                        currentCategory = PaneManagerContextEditor.SaveLine(1831556);
                        for (count = PaneManagerContextEditor.SaveLine(1831560); count < bits; count += PaneManagerContextEditor.SaveLine(1831576))
                        {
                            bit = ListControl();
                            if (bit == PaneManagerContextEditor.SaveLine(1831564))
                            {
                                return PaneManagerContextEditor.SaveLine(1831568) != 0;
                            }
                            currentCategory = currentCategory << PaneManagerContextEditor.SaveLine(1831572) | bit;
                        }
                        currentCategory += PaneManagerContextEditor.SaveLine(1831580) << (bits & PaneManagerContextEditor.SaveLine(1831584));
                        while ((index > addressAvailable.StopBits ? 1 : 0) == PaneManagerContextEditor.SaveLine(1831616))
                        {
                            zigzag = timerDisposed[index];
                            index += PaneManagerContextEditor.SaveLine(1831588);
                            if ((uint)lastPropStore[zigzag] > (uint)PaneManagerContextEditor.SaveLine(1831592))
                            {
                                bit = ListControl();
                                if (bit == PaneManagerContextEditor.SaveLine(1831596))
                                {
                                    return PaneManagerContextEditor.SaveLine(1831600) != 0;
                                }
                                if ((uint)bit > (uint)PaneManagerContextEditor.SaveLine(1831604))
                                {
                                    lastPropStore[zigzag] += PaneManagerContextEditor.SaveLine(1831608) << (addressAvailable.ParityScheme & PaneManagerContextEditor.SaveLine(1831612));
                                }
                            }
                        }
                        currentCategory -= PaneManagerContextEditor.SaveLine(1831620);
                        break;
                    }
                    // Otherwise the symbol gives a skip count and a value size. The value is read
                    // first. Positions are then walked, correcting occupied ones without counting
                    // them, until run empty ones have passed.
                    var run = symbol >> PaneManagerContextEditor.SaveLine(1831624) & PaneManagerContextEditor.SaveLine(1831628);
                    size = symbol & PaneManagerContextEditor.SaveLine(1831632);
                    value = ViewPane(size);
                    if (value == PaneManagerContextEditor.SaveLine(1831636))
                    {
                        return PaneManagerContextEditor.SaveLine(1831640) != 0;
                    }
                    count = PaneManagerContextEditor.SaveLine(1831644);
                    do
                    {
                        zigzag = timerDisposed[index % timerDisposed.Length];
                        index += PaneManagerContextEditor.SaveLine(1831648);
                        while ((uint)lastPropStore[zigzag] > (uint)PaneManagerContextEditor.SaveLine(1831676))
                        {
                            bit = ListControl();
                            if (bit == PaneManagerContextEditor.SaveLine(1831652))
                            {
                                return PaneManagerContextEditor.SaveLine(1831656) != 0;
                            }
                            if ((uint)bit > (uint)PaneManagerContextEditor.SaveLine(1831660))
                            {
                                lastPropStore[zigzag] += PaneManagerContextEditor.SaveLine(1831664) << (addressAvailable.ParityScheme & PaneManagerContextEditor.SaveLine(1831668));
                            }
                            zigzag = timerDisposed[index % timerDisposed.Length];
                            index += PaneManagerContextEditor.SaveLine(1831672);
                        }
                        count += PaneManagerContextEditor.SaveLine(1831680);
                    }
                    while ((count > run ? 1 : 0) == PaneManagerContextEditor.SaveLine(1831684));
                    // The new value lands at the last position reached, shifted by ParityScheme.
                    lastPropStore[zigzag] = value << (addressAvailable.ParityScheme & PaneManagerContextEditor.SaveLine(1831688));
                }
            }
            return PaneManagerContextEditor.SaveLine(1831696) != 0;
        }
        /// <summary>
        /// Turns every stored coefficient block into samples in place, one block group at a time,
        /// and then converts colour for each group. It must run after all scans, because it
        /// overwrites the coefficients it reads.
        /// </summary>
        private void BatchBuildNetwork()
        {
            var coefficients = new int[PaneManagerContextEditor.SaveLine(1831700)];
            var samples = new int[PaneManagerContextEditor.SaveLine(1831704)];
            for (var top = PaneManagerContextEditor.SaveLine(1831708); top < messageCollection; top += lastPropStore)
            {
                for (var left = PaneManagerContextEditor.SaveLine(1831712); left < childVariable; left += activeMessage)
                {
                    for (var component = PaneManagerContextEditor.SaveLine(1831716); component < generatorMap; component += PaneManagerContextEditor.SaveLine(1832212))
                    {
                        // table is the component's scaling table, chosen by BytesPerPixel; stepX,
                        // stepY, scaleX and scaleY are derived as in TestSelection.
                        var table = childAddress[activeManager[component].BytesPerPixel];
                        var horizontal = activeManager[component].Height;
                        var vertical = activeManager[component].PaletteSize;
                        var stepX = activeMessage / horizontal;
                        var stepY = lastPropStore / vertical;
                        var scaleX = stepX / PaneManagerContextEditor.SaveLine(1831720);
                        var scaleY = stepY / PaneManagerContextEditor.SaveLine(1831724);
                        for (var blockY = PaneManagerContextEditor.SaveLine(1831728); blockY < lastPropStore; blockY += stepY)
                        {
                            for (var blockX = PaneManagerContextEditor.SaveLine(1831732); blockX < activeMessage; blockX += stepX)
                            {
                                var plane = idAvailable[component];
                                var offset = (top + blockY) * childVariable + (left + blockX);
                                // Gathers eight lines of eight values each, stepping childVariable
                                // * scaleY per line, into the reused coefficients array.
                                for (int line = PaneManagerContextEditor.SaveLine(1831736), index = PaneManagerContextEditor.SaveLine(1831740); line < PaneManagerContextEditor.SaveLine(1831808); line += PaneManagerContextEditor.SaveLine(1831800), index += PaneManagerContextEditor.SaveLine(1831804))
                                {
                                    coefficients[index] = plane[offset];
                                    coefficients[index + PaneManagerContextEditor.SaveLine(1831744)] = plane[offset + PaneManagerContextEditor.SaveLine(1831748)];
                                    coefficients[index + PaneManagerContextEditor.SaveLine(1831752)] = plane[offset + PaneManagerContextEditor.SaveLine(1831756)];
                                    coefficients[index + PaneManagerContextEditor.SaveLine(1831760)] = plane[offset + PaneManagerContextEditor.SaveLine(1831764)];
                                    coefficients[index + PaneManagerContextEditor.SaveLine(1831768)] = plane[offset + PaneManagerContextEditor.SaveLine(1831772)];
                                    coefficients[index + PaneManagerContextEditor.SaveLine(1831776)] = plane[offset + PaneManagerContextEditor.SaveLine(1831780)];
                                    coefficients[index + PaneManagerContextEditor.SaveLine(1831784)] = plane[offset + PaneManagerContextEditor.SaveLine(1831788)];
                                    coefficients[index + PaneManagerContextEditor.SaveLine(1831792)] = plane[offset + PaneManagerContextEditor.SaveLine(1831796)];
                                    offset += childVariable * scaleY;
                                }
                                AddStub(table, coefficients, samples);
                                plane = idAvailable[component];
                                offset = (top + blockY) * childVariable + (left + blockX);
                                // Writes back with three patterns, as TestSelection does: direct,
                                // four cells per sample, or a general scaleX by scaleY square.
                                // Each sample is masked with a SaveLine value before it is stored.
                                if ((byte)(scaleX != PaneManagerContextEditor.SaveLine(1831812) ? PaneManagerContextEditor.SaveLine(1831820) : scaleY == PaneManagerContextEditor.SaveLine(1831816) ? 1 : 0) != 0)
                                {
                                    for (int line = PaneManagerContextEditor.SaveLine(1831824), index = PaneManagerContextEditor.SaveLine(1831828); line < PaneManagerContextEditor.SaveLine(1831928); line += PaneManagerContextEditor.SaveLine(1831920), index += PaneManagerContextEditor.SaveLine(1831924))
                                    {
                                        plane[offset] = samples[index] & PaneManagerContextEditor.SaveLine(1831832);
                                        plane[offset + PaneManagerContextEditor.SaveLine(1831836)] = samples[index + PaneManagerContextEditor.SaveLine(1831840)] & PaneManagerContextEditor.SaveLine(1831844);
                                        plane[offset + PaneManagerContextEditor.SaveLine(1831848)] = samples[index + PaneManagerContextEditor.SaveLine(1831852)] & PaneManagerContextEditor.SaveLine(1831856);
                                        plane[offset + PaneManagerContextEditor.SaveLine(1831860)] = samples[index + PaneManagerContextEditor.SaveLine(1831864)] & PaneManagerContextEditor.SaveLine(1831868);
                                        plane[offset + PaneManagerContextEditor.SaveLine(1831872)] = samples[index + PaneManagerContextEditor.SaveLine(1831876)] & PaneManagerContextEditor.SaveLine(1831880);
                                        plane[offset + PaneManagerContextEditor.SaveLine(1831884)] = samples[index + PaneManagerContextEditor.SaveLine(1831888)] & PaneManagerContextEditor.SaveLine(1831892);
                                        plane[offset + PaneManagerContextEditor.SaveLine(1831896)] = samples[index + PaneManagerContextEditor.SaveLine(1831900)] & PaneManagerContextEditor.SaveLine(1831904);
                                        plane[offset + PaneManagerContextEditor.SaveLine(1831908)] = samples[index + PaneManagerContextEditor.SaveLine(1831912)] & PaneManagerContextEditor.SaveLine(1831916);
                                        offset += childVariable;
                                    }
                                }
                                else if ((byte)(scaleX != PaneManagerContextEditor.SaveLine(1831932) ? PaneManagerContextEditor.SaveLine(1831940) : scaleY == PaneManagerContextEditor.SaveLine(1831936) ? 1 : 0) != 0)
                                {
                                    // nextOffset tracks the row below. Both offsets step by a
                                    // SaveLine multiple of childVariable per line, so successive
                                    // row pairs are placed apart.
                                    var nextOffset = offset + childVariable;
                                    for (int line = PaneManagerContextEditor.SaveLine(1831944), index = PaneManagerContextEditor.SaveLine(1831948); line < PaneManagerContextEditor.SaveLine(1832148); line += PaneManagerContextEditor.SaveLine(1832140), index += PaneManagerContextEditor.SaveLine(1832144))
                                    {
                                        plane[offset] = plane[offset + PaneManagerContextEditor.SaveLine(1831952)] = plane[nextOffset] = plane[nextOffset + PaneManagerContextEditor.SaveLine(1831956)] = samples[index] & PaneManagerContextEditor.SaveLine(1831960);
                                        plane[offset + PaneManagerContextEditor.SaveLine(1831964)] = plane[offset + PaneManagerContextEditor.SaveLine(1831968)] = plane[nextOffset + PaneManagerContextEditor.SaveLine(1831972)] = plane[nextOffset + PaneManagerContextEditor.SaveLine(1831976)] = samples[index + PaneManagerContextEditor.SaveLine(1831980)] & PaneManagerContextEditor.SaveLine(1831984);
                                        plane[offset + PaneManagerContextEditor.SaveLine(1831988)] = plane[offset + PaneManagerContextEditor.SaveLine(1831992)] = plane[nextOffset + PaneManagerContextEditor.SaveLine(1831996)] = plane[nextOffset + PaneManagerContextEditor.SaveLine(1832000)] = samples[index + PaneManagerContextEditor.SaveLine(1832004)] & PaneManagerContextEditor.SaveLine(1832008);
                                        plane[offset + PaneManagerContextEditor.SaveLine(1832012)] = plane[offset + PaneManagerContextEditor.SaveLine(1832016)] = plane[nextOffset + PaneManagerContextEditor.SaveLine(1832020)] = plane[nextOffset + PaneManagerContextEditor.SaveLine(1832024)] = samples[index + PaneManagerContextEditor.SaveLine(1832028)] & PaneManagerContextEditor.SaveLine(1832032);
                                        plane[offset + PaneManagerContextEditor.SaveLine(1832036)] = plane[offset + PaneManagerContextEditor.SaveLine(1832040)] = plane[nextOffset + PaneManagerContextEditor.SaveLine(1832044)] = plane[nextOffset + PaneManagerContextEditor.SaveLine(1832048)] = samples[index + PaneManagerContextEditor.SaveLine(1832052)] & PaneManagerContextEditor.SaveLine(1832056);
                                        plane[offset + PaneManagerContextEditor.SaveLine(1832060)] = plane[offset + PaneManagerContextEditor.SaveLine(1832064)] = plane[nextOffset + PaneManagerContextEditor.SaveLine(1832068)] = plane[nextOffset + PaneManagerContextEditor.SaveLine(1832072)] = samples[index + PaneManagerContextEditor.SaveLine(1832076)] & PaneManagerContextEditor.SaveLine(1832080);
                                        plane[offset + PaneManagerContextEditor.SaveLine(1832084)] = plane[offset + PaneManagerContextEditor.SaveLine(1832088)] = plane[nextOffset + PaneManagerContextEditor.SaveLine(1832092)] = plane[nextOffset + PaneManagerContextEditor.SaveLine(1832096)] = samples[index + PaneManagerContextEditor.SaveLine(1832100)] & PaneManagerContextEditor.SaveLine(1832104);
                                        plane[offset + PaneManagerContextEditor.SaveLine(1832108)] = plane[offset + PaneManagerContextEditor.SaveLine(1832112)] = plane[nextOffset + PaneManagerContextEditor.SaveLine(1832116)] = plane[nextOffset + PaneManagerContextEditor.SaveLine(1832120)] = samples[index + PaneManagerContextEditor.SaveLine(1832124)] & PaneManagerContextEditor.SaveLine(1832128);
                                        offset += childVariable * PaneManagerContextEditor.SaveLine(1832132);
                                        nextOffset += childVariable * PaneManagerContextEditor.SaveLine(1832136);
                                    }
                                }
                                else
                                {
                                    // index walks samples once per cell. target starts at each
                                    // cell's top-left and moves down one plane row per dy.
                                    var index = PaneManagerContextEditor.SaveLine(1832152);
                                    for (var line = PaneManagerContextEditor.SaveLine(1832156); line < PaneManagerContextEditor.SaveLine(1832208); line += PaneManagerContextEditor.SaveLine(1832204))
                                    {
                                        for (int cell = PaneManagerContextEditor.SaveLine(1832164), columnOffset = PaneManagerContextEditor.SaveLine(1832168); cell < PaneManagerContextEditor.SaveLine(1832200); cell += PaneManagerContextEditor.SaveLine(1832196), columnOffset += scaleX)
                                        {
                                            var target = offset + columnOffset;
                                            for (var dy = PaneManagerContextEditor.SaveLine(1832172); dy < scaleY; dy += PaneManagerContextEditor.SaveLine(1832188))
                                            {
                                                for (var dx = PaneManagerContextEditor.SaveLine(1832176); dx < scaleX; dx += PaneManagerContextEditor.SaveLine(1832184))
                                                {
                                                    plane[target + dx] = samples[index] & PaneManagerContextEditor.SaveLine(1832180);
                                                }
                                                target += childVariable;
                                            }
                                            index += PaneManagerContextEditor.SaveLine(1832192);
                                        }
                                        offset += childVariable * scaleY;
                                    }
                                }
                            }
                        }
                    }
                    // Colour conversion for this group over the idAvailable planes. Each plane has
                    // its own offset, and each offset advances by its own SaveLine step per pixel.
                    if ((uint)lockMap > (uint)PaneManagerContextEditor.SaveLine(1832216))
                    {
                        if (generatorMap == PaneManagerContextEditor.SaveLine(1832220))
                        {
                            for (var line = PaneManagerContextEditor.SaveLine(1832224); line < lastPropStore; line += PaneManagerContextEditor.SaveLine(1832332))
                            {
                                var lumaPlane = idAvailable[PaneManagerContextEditor.SaveLine(1832228)];
                                var lumaOffset = (top + line) * childVariable + left;
                                var bluePlane = idAvailable[PaneManagerContextEditor.SaveLine(1832232)];
                                var blueOffset = (top + line) * childVariable + left;
                                var redPlane = idAvailable[PaneManagerContextEditor.SaveLine(1832236)];
                                var redOffset = (top + line) * childVariable + left;
                                for (var pixel = PaneManagerContextEditor.SaveLine(1832240); pixel < activeMessage; pixel += PaneManagerContextEditor.SaveLine(1832328))
                                {
                                    var luma = lumaPlane[lumaOffset];
                                    var blueDiff = bluePlane[blueOffset] - PaneManagerContextEditor.SaveLine(1832244);
                                    var redDiff = redPlane[redOffset] - PaneManagerContextEditor.SaveLine(1832248);
                                    // All three planes are read before any is written. The first
                                    // result goes into the first plane, the second into the second
                                    // and the third into the third.
                                    var red = (luma << PaneManagerContextEditor.SaveLine(1832252)) + PaneManagerContextEditor.SaveLine(1832256) * redDiff + PaneManagerContextEditor.SaveLine(1832260) >> PaneManagerContextEditor.SaveLine(1832264);
                                    lumaPlane[lumaOffset] = caption[PaneManagerContextEditor.SaveLine(1832272) + red];
                                    lumaOffset += PaneManagerContextEditor.SaveLine(1832268);
                                    var green = (luma << PaneManagerContextEditor.SaveLine(1832276)) + PaneManagerContextEditor.SaveLine(1832280) * blueDiff + PaneManagerContextEditor.SaveLine(1832284) * redDiff + PaneManagerContextEditor.SaveLine(1832288) >> PaneManagerContextEditor.SaveLine(1832292);
                                    bluePlane[blueOffset] = caption[PaneManagerContextEditor.SaveLine(1832300) + green];
                                    blueOffset += PaneManagerContextEditor.SaveLine(1832296);
                                    var blue = (luma << PaneManagerContextEditor.SaveLine(1832304)) + PaneManagerContextEditor.SaveLine(1832308) * blueDiff + PaneManagerContextEditor.SaveLine(1832312) >> PaneManagerContextEditor.SaveLine(1832316);
                                    redPlane[redOffset] = caption[PaneManagerContextEditor.SaveLine(1832324) + blue];
                                    redOffset += PaneManagerContextEditor.SaveLine(1832320);
                                }
                            }
                        }
                        else if (generatorMap == PaneManagerContextEditor.SaveLine(1832336))
                        {
                            for (var line = PaneManagerContextEditor.SaveLine(1832340); line < lastPropStore; line += PaneManagerContextEditor.SaveLine(1832460))
                            {
                                var lumaPlane = idAvailable[PaneManagerContextEditor.SaveLine(1832344)];
                                var lumaOffset = (top + line) * childVariable + left;
                                var bluePlane = idAvailable[PaneManagerContextEditor.SaveLine(1832348)];
                                var blueOffset = (top + line) * childVariable + left;
                                var redPlane = idAvailable[PaneManagerContextEditor.SaveLine(1832352)];
                                var redOffset = (top + line) * childVariable + left;
                                for (var pixel = PaneManagerContextEditor.SaveLine(1832356); pixel < activeMessage; pixel += PaneManagerContextEditor.SaveLine(1832456))
                                {
                                    var luma = lumaPlane[lumaOffset];
                                    var blueDiff = bluePlane[blueOffset] - PaneManagerContextEditor.SaveLine(1832360);
                                    var redDiff = redPlane[redOffset] - PaneManagerContextEditor.SaveLine(1832364);
                                    var red = (luma << PaneManagerContextEditor.SaveLine(1832368)) + PaneManagerContextEditor.SaveLine(1832372) * redDiff + PaneManagerContextEditor.SaveLine(1832376) >> PaneManagerContextEditor.SaveLine(1832380);
                                    // Inverted variant: each looked-up value is subtracted from a
                                    // SaveLine constant.
                                    lumaPlane[lumaOffset] = PaneManagerContextEditor.SaveLine(1832388) - caption[PaneManagerContextEditor.SaveLine(1832392) + red];
                                    lumaOffset += PaneManagerContextEditor.SaveLine(1832384);
                                    var green = (luma << PaneManagerContextEditor.SaveLine(1832396)) + PaneManagerContextEditor.SaveLine(1832400) * blueDiff + PaneManagerContextEditor.SaveLine(1832404) * redDiff + PaneManagerContextEditor.SaveLine(1832408) >> PaneManagerContextEditor.SaveLine(1832412);
                                    bluePlane[blueOffset] = PaneManagerContextEditor.SaveLine(1832420) - caption[PaneManagerContextEditor.SaveLine(1832424) + green];
                                    blueOffset += PaneManagerContextEditor.SaveLine(1832416);
                                    var blue = (luma << PaneManagerContextEditor.SaveLine(1832428)) + PaneManagerContextEditor.SaveLine(1832432) * blueDiff + PaneManagerContextEditor.SaveLine(1832436) >> PaneManagerContextEditor.SaveLine(1832440);
                                    redPlane[redOffset] = PaneManagerContextEditor.SaveLine(1832448) - caption[PaneManagerContextEditor.SaveLine(1832452) + blue];
                                    redOffset += PaneManagerContextEditor.SaveLine(1832444);
                                }
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Transforms one block and writes its samples. It scales the coefficients by the table
        /// entry by entry, runs two passes of an eight-point butterfly over groups of eight
        /// entries, then offsets, shifts and looks each result up in caption, writing into
        /// activeMessage. managerInitialized is overwritten, so callers gather fresh input for
        /// every block.
        /// </summary>
        private void AddStub(short[] lineAvailable, int[] managerInitialized, int[] activeMessage)
        {
            var index = PaneManagerContextEditor.SaveLine(1832464);
            for (; index < PaneManagerContextEditor.SaveLine(1832472); index += PaneManagerContextEditor.SaveLine(1832468))
            {
                // Scales each coefficient by the matching table entry, in place.
                managerInitialized[index] *= lineAvailable[index];
            }
            index = PaneManagerContextEditor.SaveLine(1832476);
            int temp, even0, even1, even2, even3, odd0, odd1, odd2, odd3;
            while (index < PaneManagerContextEditor.SaveLine(1832856))
            {
                // When six of the group's entries are zero and the test on a seventh passes, all
                // eight outputs become one scaled copy of the first entry and the butterfly is
                // skipped.
                if ((byte)(!(managerInitialized[index + PaneManagerContextEditor.SaveLine(1832480)] == 0 && managerInitialized[index + PaneManagerContextEditor.SaveLine(1832484)] == 0 && managerInitialized[index + PaneManagerContextEditor.SaveLine(1832488)] == 0 && managerInitialized[index + PaneManagerContextEditor.SaveLine(1832492)] == 0 && managerInitialized[index + PaneManagerContextEditor.SaveLine(1832496)] == 0 && managerInitialized[index + PaneManagerContextEditor.SaveLine(1832500)] == 0) ? PaneManagerContextEditor.SaveLine(1832512) : managerInitialized[index + PaneManagerContextEditor.SaveLine(1832504)] == PaneManagerContextEditor.SaveLine(1832508) ? 1 : 0) != 0)
                {
                    temp = PaneManagerContextEditor.SaveLine(1832516) * managerInitialized[index] + PaneManagerContextEditor.SaveLine(1832520) >> PaneManagerContextEditor.SaveLine(1832524);
                    managerInitialized[index] = temp;
                    managerInitialized[index + PaneManagerContextEditor.SaveLine(1832528)] = temp;
                    managerInitialized[index + PaneManagerContextEditor.SaveLine(1832532)] = temp;
                    managerInitialized[index + PaneManagerContextEditor.SaveLine(1832536)] = temp;
                    managerInitialized[index + PaneManagerContextEditor.SaveLine(1832540)] = temp;
                    managerInitialized[index + PaneManagerContextEditor.SaveLine(1832544)] = temp;
                    managerInitialized[index + PaneManagerContextEditor.SaveLine(1832548)] = temp;
                    managerInitialized[index + PaneManagerContextEditor.SaveLine(1832552)] = temp;
                }
                else
                {
                    // Full path: the even part builds even0..even3 and the odd part odd0..odd3.
                    // Every multiply is followed by an added rounding constant and a right shift,
                    // which keeps the fixed-point scale.
                    even0 = PaneManagerContextEditor.SaveLine(1832556) * managerInitialized[index] + PaneManagerContextEditor.SaveLine(1832560) >> PaneManagerContextEditor.SaveLine(1832564);
                    even1 = PaneManagerContextEditor.SaveLine(1832568) * managerInitialized[index + PaneManagerContextEditor.SaveLine(1832572)] + PaneManagerContextEditor.SaveLine(1832576) >> PaneManagerContextEditor.SaveLine(1832580);
                    even2 = managerInitialized[index + PaneManagerContextEditor.SaveLine(1832584)];
                    even3 = managerInitialized[index + PaneManagerContextEditor.SaveLine(1832588)];
                    odd0 = PaneManagerContextEditor.SaveLine(1832592) * (managerInitialized[index + PaneManagerContextEditor.SaveLine(1832596)] - managerInitialized[index + PaneManagerContextEditor.SaveLine(1832600)]) + PaneManagerContextEditor.SaveLine(1832604) >> PaneManagerContextEditor.SaveLine(1832608);
                    odd1 = PaneManagerContextEditor.SaveLine(1832612) * (managerInitialized[index + PaneManagerContextEditor.SaveLine(1832616)] + managerInitialized[index + PaneManagerContextEditor.SaveLine(1832620)]) + PaneManagerContextEditor.SaveLine(1832624) >> PaneManagerContextEditor.SaveLine(1832628);
                    // In the first pass, odd2 and odd3 are shifted left; the second pass reads
                    // them unshifted.
                    odd2 = managerInitialized[index + PaneManagerContextEditor.SaveLine(1832632)] << PaneManagerContextEditor.SaveLine(1832636);
                    odd3 = managerInitialized[index + PaneManagerContextEditor.SaveLine(1832640)] << PaneManagerContextEditor.SaveLine(1832644);
                    temp = even0 - even1 + PaneManagerContextEditor.SaveLine(1832648) >> PaneManagerContextEditor.SaveLine(1832652);
                    even0 = even0 + even1 + PaneManagerContextEditor.SaveLine(1832656) >> PaneManagerContextEditor.SaveLine(1832660);
                    even1 = temp;
                    temp = even2 * PaneManagerContextEditor.SaveLine(1832664) + even3 * PaneManagerContextEditor.SaveLine(1832668) + PaneManagerContextEditor.SaveLine(1832672) >> PaneManagerContextEditor.SaveLine(1832676);
                    even2 = even2 * PaneManagerContextEditor.SaveLine(1832680) - even3 * PaneManagerContextEditor.SaveLine(1832684) + PaneManagerContextEditor.SaveLine(1832688) >> PaneManagerContextEditor.SaveLine(1832692);
                    even3 = temp;
                    temp = odd0 - odd3 + PaneManagerContextEditor.SaveLine(1832696) >> PaneManagerContextEditor.SaveLine(1832700);
                    odd0 = odd0 + odd3 + PaneManagerContextEditor.SaveLine(1832704) >> PaneManagerContextEditor.SaveLine(1832708);
                    odd3 = temp;
                    temp = odd1 + odd2 + PaneManagerContextEditor.SaveLine(1832712) >> PaneManagerContextEditor.SaveLine(1832716);
                    odd2 = odd1 - odd2 + PaneManagerContextEditor.SaveLine(1832720) >> PaneManagerContextEditor.SaveLine(1832724);
                    odd1 = temp;
                    temp = even0 - even3 + PaneManagerContextEditor.SaveLine(1832728) >> PaneManagerContextEditor.SaveLine(1832732);
                    even0 = even0 + even3 + PaneManagerContextEditor.SaveLine(1832736) >> PaneManagerContextEditor.SaveLine(1832740);
                    even3 = temp;
                    temp = even1 - even2 + PaneManagerContextEditor.SaveLine(1832744) >> PaneManagerContextEditor.SaveLine(1832748);
                    even1 = even1 + even2 + PaneManagerContextEditor.SaveLine(1832752) >> PaneManagerContextEditor.SaveLine(1832756);
                    even2 = temp;
                    temp = odd0 * PaneManagerContextEditor.SaveLine(1832760) + odd1 * PaneManagerContextEditor.SaveLine(1832764) + PaneManagerContextEditor.SaveLine(1832768) >> PaneManagerContextEditor.SaveLine(1832772);
                    odd0 = odd0 * PaneManagerContextEditor.SaveLine(1832776) - odd1 * PaneManagerContextEditor.SaveLine(1832780) + PaneManagerContextEditor.SaveLine(1832784) >> PaneManagerContextEditor.SaveLine(1832788);
                    odd1 = temp;
                    temp = odd2 * PaneManagerContextEditor.SaveLine(1832792) + odd3 * PaneManagerContextEditor.SaveLine(1832796) + PaneManagerContextEditor.SaveLine(1832800) >> PaneManagerContextEditor.SaveLine(1832804);
                    odd2 = odd2 * PaneManagerContextEditor.SaveLine(1832808) - odd3 * PaneManagerContextEditor.SaveLine(1832812) + PaneManagerContextEditor.SaveLine(1832816) >> PaneManagerContextEditor.SaveLine(1832820);
                    odd3 = temp;
                    // Outputs pair even and odd terms as sums and differences, mirrored across the
                    // group.
                    managerInitialized[index] = even0 + odd1;
                    managerInitialized[index + PaneManagerContextEditor.SaveLine(1832824)] = even0 - odd1;
                    managerInitialized[index + PaneManagerContextEditor.SaveLine(1832828)] = even1 + odd3;
                    managerInitialized[index + PaneManagerContextEditor.SaveLine(1832832)] = even1 - odd3;
                    managerInitialized[index + PaneManagerContextEditor.SaveLine(1832836)] = even2 + odd2;
                    managerInitialized[index + PaneManagerContextEditor.SaveLine(1832840)] = even2 - odd2;
                    managerInitialized[index + PaneManagerContextEditor.SaveLine(1832844)] = even3 + odd0;
                    managerInitialized[index + PaneManagerContextEditor.SaveLine(1832848)] = even3 - odd0;
                }
                index += PaneManagerContextEditor.SaveLine(1832852);
            }
            // Second pass over the results of the first, with its own start and step taken from
            // SaveLine keys.
            index = PaneManagerContextEditor.SaveLine(1832860);
            while (index < PaneManagerContextEditor.SaveLine(1833232))
            {
                if ((byte)(!(managerInitialized[index + PaneManagerContextEditor.SaveLine(1832864)] == 0 && managerInitialized[index + PaneManagerContextEditor.SaveLine(1832868)] == 0 && managerInitialized[index + PaneManagerContextEditor.SaveLine(1832872)] == 0 && managerInitialized[index + PaneManagerContextEditor.SaveLine(1832876)] == 0 && managerInitialized[index + PaneManagerContextEditor.SaveLine(1832880)] == 0 && managerInitialized[index + PaneManagerContextEditor.SaveLine(1832884)] == 0) ? PaneManagerContextEditor.SaveLine(1832896) : managerInitialized[index + PaneManagerContextEditor.SaveLine(1832888)] == PaneManagerContextEditor.SaveLine(1832892) ? 1 : 0) != 0)
                {
                    temp = PaneManagerContextEditor.SaveLine(1832900) * managerInitialized[index] + PaneManagerContextEditor.SaveLine(1832904) >> PaneManagerContextEditor.SaveLine(1832908);
                    managerInitialized[index] = temp;
                    managerInitialized[index + PaneManagerContextEditor.SaveLine(1832912)] = temp;
                    managerInitialized[index + PaneManagerContextEditor.SaveLine(1832916)] = temp;
                    managerInitialized[index + PaneManagerContextEditor.SaveLine(1832920)] = temp;
                    managerInitialized[index + PaneManagerContextEditor.SaveLine(1832924)] = temp;
                    managerInitialized[index + PaneManagerContextEditor.SaveLine(1832928)] = temp;
                    managerInitialized[index + PaneManagerContextEditor.SaveLine(1832932)] = temp;
                    managerInitialized[index + PaneManagerContextEditor.SaveLine(1832936)] = temp;
                }
                else
                {
                    even0 = PaneManagerContextEditor.SaveLine(1832940) * managerInitialized[index] + PaneManagerContextEditor.SaveLine(1832944) >> PaneManagerContextEditor.SaveLine(1832948);
                    even1 = PaneManagerContextEditor.SaveLine(1832952) * managerInitialized[index + PaneManagerContextEditor.SaveLine(1832956)] + PaneManagerContextEditor.SaveLine(1832960) >> PaneManagerContextEditor.SaveLine(1832964);
                    even2 = managerInitialized[index + PaneManagerContextEditor.SaveLine(1832968)];
                    even3 = managerInitialized[index + PaneManagerContextEditor.SaveLine(1832972)];
                    odd0 = PaneManagerContextEditor.SaveLine(1832976) * (managerInitialized[index + PaneManagerContextEditor.SaveLine(1832980)] - managerInitialized[index + PaneManagerContextEditor.SaveLine(1832984)]) + PaneManagerContextEditor.SaveLine(1832988) >> PaneManagerContextEditor.SaveLine(1832992);
                    odd1 = PaneManagerContextEditor.SaveLine(1832996) * (managerInitialized[index + PaneManagerContextEditor.SaveLine(1833000)] + managerInitialized[index + PaneManagerContextEditor.SaveLine(1833004)]) + PaneManagerContextEditor.SaveLine(1833008) >> PaneManagerContextEditor.SaveLine(1833012);
                    odd2 = managerInitialized[index + PaneManagerContextEditor.SaveLine(1833016)];
                    odd3 = managerInitialized[index + PaneManagerContextEditor.SaveLine(1833020)];
                    temp = even0 - even1 + PaneManagerContextEditor.SaveLine(1833024) >> PaneManagerContextEditor.SaveLine(1833028);
                    even0 = even0 + even1 + PaneManagerContextEditor.SaveLine(1833032) >> PaneManagerContextEditor.SaveLine(1833036);
                    even1 = temp;
                    temp = even2 * PaneManagerContextEditor.SaveLine(1833040) + even3 * PaneManagerContextEditor.SaveLine(1833044) + PaneManagerContextEditor.SaveLine(1833048) >> PaneManagerContextEditor.SaveLine(1833052);
                    even2 = even2 * PaneManagerContextEditor.SaveLine(1833056) - even3 * PaneManagerContextEditor.SaveLine(1833060) + PaneManagerContextEditor.SaveLine(1833064) >> PaneManagerContextEditor.SaveLine(1833068);
                    even3 = temp;
                    temp = odd0 - odd3 + PaneManagerContextEditor.SaveLine(1833072) >> PaneManagerContextEditor.SaveLine(1833076);
                    odd0 = odd0 + odd3 + PaneManagerContextEditor.SaveLine(1833080) >> PaneManagerContextEditor.SaveLine(1833084);
                    odd3 = temp;
                    temp = odd1 + odd2 + PaneManagerContextEditor.SaveLine(1833088) >> PaneManagerContextEditor.SaveLine(1833092);
                    odd2 = odd1 - odd2 + PaneManagerContextEditor.SaveLine(1833096) >> PaneManagerContextEditor.SaveLine(1833100);
                    odd1 = temp;
                    temp = even0 - even3 + PaneManagerContextEditor.SaveLine(1833104) >> PaneManagerContextEditor.SaveLine(1833108);
                    even0 = even0 + even3 + PaneManagerContextEditor.SaveLine(1833112) >> PaneManagerContextEditor.SaveLine(1833116);
                    even3 = temp;
                    temp = even1 - even2 + PaneManagerContextEditor.SaveLine(1833120) >> PaneManagerContextEditor.SaveLine(1833124);
                    even1 = even1 + even2 + PaneManagerContextEditor.SaveLine(1833128) >> PaneManagerContextEditor.SaveLine(1833132);
                    even2 = temp;
                    temp = odd0 * PaneManagerContextEditor.SaveLine(1833136) + odd1 * PaneManagerContextEditor.SaveLine(1833140) + PaneManagerContextEditor.SaveLine(1833144) >> PaneManagerContextEditor.SaveLine(1833148);
                    odd0 = odd0 * PaneManagerContextEditor.SaveLine(1833152) - odd1 * PaneManagerContextEditor.SaveLine(1833156) + PaneManagerContextEditor.SaveLine(1833160) >> PaneManagerContextEditor.SaveLine(1833164);
                    odd1 = temp;
                    temp = odd2 * PaneManagerContextEditor.SaveLine(1833168) + odd3 * PaneManagerContextEditor.SaveLine(1833172) + PaneManagerContextEditor.SaveLine(1833176) >> PaneManagerContextEditor.SaveLine(1833180);
                    odd2 = odd2 * PaneManagerContextEditor.SaveLine(1833184) - odd3 * PaneManagerContextEditor.SaveLine(1833188) + PaneManagerContextEditor.SaveLine(1833192) >> PaneManagerContextEditor.SaveLine(1833196);
                    odd3 = temp;
                    managerInitialized[index] = even0 + odd1;
                    managerInitialized[index + PaneManagerContextEditor.SaveLine(1833200)] = even0 - odd1;
                    managerInitialized[index + PaneManagerContextEditor.SaveLine(1833204)] = even1 + odd3;
                    managerInitialized[index + PaneManagerContextEditor.SaveLine(1833208)] = even1 - odd3;
                    managerInitialized[index + PaneManagerContextEditor.SaveLine(1833212)] = even2 + odd2;
                    managerInitialized[index + PaneManagerContextEditor.SaveLine(1833216)] = even2 - odd2;
                    managerInitialized[index + PaneManagerContextEditor.SaveLine(1833220)] = even3 + odd0;
                    managerInitialized[index + PaneManagerContextEditor.SaveLine(1833224)] = even3 - odd0;
                }
                index += PaneManagerContextEditor.SaveLine(1833228);
            }
            index = PaneManagerContextEditor.SaveLine(1833236);
            for (; index < PaneManagerContextEditor.SaveLine(1833264); index += PaneManagerContextEditor.SaveLine(1833260))
            {
                // Final step: an offset plus the rounded, shifted entry. The result is used only
                // when it passes the check against caption.Length; otherwise that output keeps
                // whatever the samples array already held.
                var value = PaneManagerContextEditor.SaveLine(1833240) + (managerInitialized[index] + PaneManagerContextEditor.SaveLine(1833244) >> PaneManagerContextEditor.SaveLine(1833248));
                if ((byte)(value < PaneManagerContextEditor.SaveLine(1833252) ? PaneManagerContextEditor.SaveLine(1833256) : value < caption.Length ? 1 : 0) != 0)
                {
                    activeMessage[index] = caption[value];
                }
            }
        }
        /// <summary>
        /// Reads a code bit by bit and maps it to a symbol through the tables ProcessControl built.
        /// histogram gives where each length's symbols start in ptable, lbits the first code of
        /// that length, and rbits how many codes it has. For example, lbits[3] = 4 and rbits[3] = 3
        /// make codes 4, 5 and 6 valid, and code 5 returns ptable[histogram[3] + 1].
        /// </summary>
        private int DetachClient(EmulatorStack lineAvailable)
        {
            var code = (short)PaneManagerContextEditor.SaveLine(1833268);
            var length = PaneManagerContextEditor.SaveLine(1833272);
            do
            {
                int bit;
                // A failed bit read returns a SaveLine value at once, and the partial code is
                // dropped.
                if ((bit = ListControl()) == PaneManagerContextEditor.SaveLine(1833276))
                {
                    return PaneManagerContextEditor.SaveLine(1833280);
                }
                code = (short)((code << PaneManagerContextEditor.SaveLine(1833284)) + bit);
                length += PaneManagerContextEditor.SaveLine(1833288);
                // The code belongs to this length when its distance from lbits is below rbits.
                if (code - lineAvailable.lbits[length] < lineAvailable.rbits[length])
                {
                    code -= lineAvailable.lbits[length];
                    return lineAvailable.ptable[lineAvailable.histogram[length] + code];
                }
            }
            while (length < PaneManagerContextEditor.SaveLine(1833292));
            // No length up to the limit matched; callers compare against this value.
            return PaneManagerContextEditor.SaveLine(1833296);
        }
        /// <summary>
        /// Reads lineAvailable bits, most significant first. When the result is below a threshold
        /// derived from the bit count, an amount that also depends on the bit count is subtracted,
        /// which moves it into a different range. A failed read returns a SaveLine value that
        /// callers check.
        /// </summary>
        private int ViewPane(int lineAvailable)
        {
            var value = PaneManagerContextEditor.SaveLine(1833300);
            for (var count = PaneManagerContextEditor.SaveLine(1833304); count < lineAvailable; count += PaneManagerContextEditor.SaveLine(1833320))
            {
                int bit;
                if ((bit = ListControl()) == PaneManagerContextEditor.SaveLine(1833308))
                    return PaneManagerContextEditor.SaveLine(1833312);
                value = (value << PaneManagerContextEditor.SaveLine(1833316)) + bit;
            }
            if (value < PaneManagerContextEditor.SaveLine(1833324) << (lineAvailable - PaneManagerContextEditor.SaveLine(1833328) & PaneManagerContextEditor.SaveLine(1833332)))
                value -= (PaneManagerContextEditor.SaveLine(1833336) << (lineAvailable & PaneManagerContextEditor.SaveLine(1833340))) - PaneManagerContextEditor.SaveLine(1833344);
            return value;
        }
        /// <summary>
        /// Returns the next bit of the current byte, loading a new byte when pathCount reaches its
        /// SaveLine start value. After a byte equal to one SaveLine value, bytes equal to another
        /// are skipped. A byte beyond a bound makes the call fail, and the bytes read up to that
        /// point are consumed.
        /// </summary>
        private int ListControl()
        {
            int data, next;
            if (pathCount == PaneManagerContextEditor.SaveLine(1833348))
            {
                if ((data = UncheckDirectory()) == PaneManagerContextEditor.SaveLine(1833352))
                    return PaneManagerContextEditor.SaveLine(1833356);
                if (data == PaneManagerContextEditor.SaveLine(1833360))
                {
                    do
                    {
                        next = UncheckDirectory();
                    }
                    while (next == PaneManagerContextEditor.SaveLine(1833364));
                    if ((uint)next > (uint)PaneManagerContextEditor.SaveLine(1833368))
                    {
                        return PaneManagerContextEditor.SaveLine(1833372);
                    }
                }
                // The loaded byte becomes the buffer, and pathCount is reset to the number of bits
                // it yields.
                currentSyncObject = data;
                pathCount = PaneManagerContextEditor.SaveLine(1833376);
            }
            // Bits are taken from the high end downward as pathCount shrinks.
            var bit = currentSyncObject >> (pathCount - PaneManagerContextEditor.SaveLine(1833380) & PaneManagerContextEditor.SaveLine(1833384)) & PaneManagerContextEditor.SaveLine(1833388);
            pathCount -= PaneManagerContextEditor.SaveLine(1833392);
            return bit;
        }
        /// <summary>
        /// Reads segment markers and runs the matching reader until a scan header has been read or
        /// parsing stops. Each reader must consume exactly its own segment, because dispatch
        /// depends on the stream position. Unknown markers below a bound are skipped by their
        /// length field; any other unknown marker ends parsing.
        /// </summary>
        internal bool ExtractSelection()
        {
            var more = PaneManagerContextEditor.SaveLine(1833400) != 0;
            while ((more ? 1 : 0) == PaneManagerContextEditor.SaveLine(1833524))
            {
                var marker = UnregisterTreeNode();
                if (marker <= PaneManagerContextEditor.SaveLine(1833404))
                {
                    if (marker == PaneManagerContextEditor.SaveLine(1833408))
                    {
                        return PaneManagerContextEditor.SaveLine(1833496) != 0;
                    }
                    // Markers at or below the first bound are numbered from one base. Cases 0 and
                    // 1 share SavePage, 2 runs AddMethod and 4 reads code tables.
                    switch (marker - PaneManagerContextEditor.SaveLine(1833412))
                    {
                        case 0:
                        case 1:
                            if ((SavePage() ? 1 : 0) == PaneManagerContextEditor.SaveLine(1833424))
                            {
                                return PaneManagerContextEditor.SaveLine(1833428) != 0;
                            }
                            continue;
                        case 2:
                            if ((AddMethod() ? 1 : 0) == PaneManagerContextEditor.SaveLine(1833432))
                            {
                                return PaneManagerContextEditor.SaveLine(1833436) != 0;
                            }
                            continue;
                        case 4:
                            if ((ProcessControl() ? 1 : 0) == PaneManagerContextEditor.SaveLine(1833440))
                            {
                                return PaneManagerContextEditor.SaveLine(1833444) != 0;
                            }
                            continue;
                    }
                }
                else
                {
                    // Markers above the bound are numbered from a second base. 0 is ignored, 1
                    // stops parsing, 2 reads a scan header and ends the loop, 3 reads scaling
                    // tables, 5 the countdown value, 8 a checked header and 9 the embedded record.
                    // One further marker reads the text segment.
                    switch (marker - PaneManagerContextEditor.SaveLine(1833416))
                    {
                        case 0:
                            continue;
                        case 1:
                            return PaneManagerContextEditor.SaveLine(1833448) != 0;
                        case 2:
                            if ((SaveEmulator() ? 1 : 0) == PaneManagerContextEditor.SaveLine(1833452))
                            {
                                return PaneManagerContextEditor.SaveLine(1833456) != 0;
                            }
                            // After a scan header, the loop flag changes so that the loop ends and
                            // the caller can decode the scan.
                            more = PaneManagerContextEditor.SaveLine(1833460) != 0;
                            continue;
                        case 3:
                            if ((FindIcon() ? 1 : 0) == PaneManagerContextEditor.SaveLine(1833464))
                            {
                                return PaneManagerContextEditor.SaveLine(1833468) != 0;
                            }
                            continue;
                        case 5:
                            if ((EditView() ? 1 : 0) == PaneManagerContextEditor.SaveLine(1833472))
                            {
                                return PaneManagerContextEditor.SaveLine(1833476) != 0;
                            }
                            continue;
                        case 8:
                            if ((PublishBookmark() ? 1 : 0) == PaneManagerContextEditor.SaveLine(1833480))
                            {
                                return PaneManagerContextEditor.SaveLine(1833484) != 0;
                            }
                            continue;
                        case 9:
                            SortRegistry();
                            continue;
                        case 4:
                        case 6:
                        case 7:
                            break;
                        default:
                            if (marker == PaneManagerContextEditor.SaveLine(1833420))
                            {
                                if ((PublishProcess() ? 1 : 0) == PaneManagerContextEditor.SaveLine(1833488))
                                {
                                    return PaneManagerContextEditor.SaveLine(1833492) != 0;
                                }
                                continue;
                            }
                            break;
                    }
                }
                if ((marker < PaneManagerContextEditor.SaveLine(1833500) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1833504))
                {
                    // Skips the segment by reading length minus a SaveLine count of bytes, one at
                    // a time.
                    for (int length = FindPartition() - PaneManagerContextEditor.SaveLine(1833508), skipped = PaneManagerContextEditor.SaveLine(1833512); skipped < length; skipped += PaneManagerContextEditor.SaveLine(1833516))
                    {
                        UncheckDirectory();
                    }
                }
                else
                {
                    return PaneManagerContextEditor.SaveLine(1833520) != 0;
                }
            }
            return PaneManagerContextEditor.SaveLine(1833528) != 0;
        }
        /// <summary>
        /// Reads a frame header: a discarded length, a precision byte, height, width and component
        /// count, then id, factor byte and table index for each component. A component count
        /// outside the range resets generatorMap and fails. The last step sets the path flag
        /// lineAvailable.
        /// </summary>
        private bool SavePage()
        {
            FindPartition();
            var precision = UncheckDirectory();
            generatorInitialized = FindPartition();
            firstCancel = FindPartition();
            generatorMap = UncheckDirectory();
            // This range check protects activeManager, whose length the constructor fixed.
            if ((byte)(generatorMap <= PaneManagerContextEditor.SaveLine(1833532) ? PaneManagerContextEditor.SaveLine(1833540) : generatorMap > PaneManagerContextEditor.SaveLine(1833536) ? 1 : 0) != 0)
            {
                generatorMap = PaneManagerContextEditor.SaveLine(1833544);
                return PaneManagerContextEditor.SaveLine(1833548) != 0;
            }
            if ((precision == PaneManagerContextEditor.SaveLine(1833552) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1833556))
            {
                return PaneManagerContextEditor.SaveLine(1833560) != 0;
            }
            for (var component = PaneManagerContextEditor.SaveLine(1833564); component < generatorMap; component += PaneManagerContextEditor.SaveLine(1833580))
            {
                activeManager[component] = new AssistantInfo();
                activeManager[component].Depth = UncheckDirectory();
                var sampling = UncheckDirectory();
                // Height and PaletteSize are the two parts of one byte, split by shift and mask.
                activeManager[component].Height = sampling >> PaneManagerContextEditor.SaveLine(1833568) & PaneManagerContextEditor.SaveLine(1833572);
                activeManager[component].PaletteSize = sampling & PaneManagerContextEditor.SaveLine(1833576);
                activeManager[component].BytesPerPixel = UncheckDirectory();
            }
            lineAvailable = PaneManagerContextEditor.SaveLine(1833584) != 0;
            return PaneManagerContextEditor.SaveLine(1833588) != 0;
        }
        /// <summary>
        /// Same layout as SavePage, differing only in SaveLine keys. One of those keys sets
        /// lineAvailable, which is how the two header kinds steer the decode path.
        /// </summary>
        private bool AddMethod()
        {
            FindPartition();
            var precision = UncheckDirectory();
            generatorInitialized = FindPartition();
            firstCancel = FindPartition();
            generatorMap = UncheckDirectory();
            if ((byte)(generatorMap <= PaneManagerContextEditor.SaveLine(1833592) ? PaneManagerContextEditor.SaveLine(1833600) : generatorMap > PaneManagerContextEditor.SaveLine(1833596) ? 1 : 0) != 0)
            {
                generatorMap = PaneManagerContextEditor.SaveLine(1833604);
                return PaneManagerContextEditor.SaveLine(1833608) != 0;
            }
            if ((precision == PaneManagerContextEditor.SaveLine(1833612) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1833616))
            {
                return PaneManagerContextEditor.SaveLine(1833620) != 0;
            }
            for (var component = PaneManagerContextEditor.SaveLine(1833624); component < generatorMap; component += PaneManagerContextEditor.SaveLine(1833640))
            {
                activeManager[component] = new AssistantInfo();
                activeManager[component].Depth = UncheckDirectory();
                var sampling = UncheckDirectory();
                activeManager[component].Height = sampling >> PaneManagerContextEditor.SaveLine(1833628) & PaneManagerContextEditor.SaveLine(1833632);
                activeManager[component].PaletteSize = sampling & PaneManagerContextEditor.SaveLine(1833636);
                activeManager[component].BytesPerPixel = UncheckDirectory();
            }
            lineAvailable = PaneManagerContextEditor.SaveLine(1833644) != 0;
            return PaneManagerContextEditor.SaveLine(1833648) != 0;
        }
        /// <summary>
        /// Reads a scan header: the number of participating components, each one's id and table
        /// selector, then the position range and the approximation byte. It fails when the count or
        /// the declared length is off, when an id matches no component, or when a selector lies
        /// outside the table banks.
        /// </summary>
        private bool SaveEmulator()
        {
            var length = FindPartition() - PaneManagerContextEditor.SaveLine(1833652);
            addressAvailable.Flags = UncheckDirectory();
            if ((byte)(addressAvailable.Flags <= PaneManagerContextEditor.SaveLine(1833656) ? PaneManagerContextEditor.SaveLine(1833664) : addressAvailable.Flags > PaneManagerContextEditor.SaveLine(1833660) ? 1 : 0) != 0)
            {
                addressAvailable.Flags = PaneManagerContextEditor.SaveLine(1833668);
                return PaneManagerContextEditor.SaveLine(1833672) != 0;
            }
            length -= PaneManagerContextEditor.SaveLine(1833676);
            // The declared length must equal a SaveLine multiple of the component count plus a
            // constant, matching the fixed-size fields read below.
            if ((length == PaneManagerContextEditor.SaveLine(1833680) * addressAvailable.Flags + PaneManagerContextEditor.SaveLine(1833684) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1833688))
            {
                return PaneManagerContextEditor.SaveLine(1833692) != 0;
            }
            // True when the scan includes every component; used together with lineAvailable in the
            // path test.
            managerInitialized = addressAvailable.Flags == generatorMap;
            int component;
            // Clears Mask for all components before the listed ones are marked.
            for (component = PaneManagerContextEditor.SaveLine(1833696); component < generatorMap; component += PaneManagerContextEditor.SaveLine(1833704))
            {
                addressAvailable.Mask[component] = PaneManagerContextEditor.SaveLine(1833700) != 0;
            }
            for (var index = PaneManagerContextEditor.SaveLine(1833708); index < addressAvailable.Flags; index += PaneManagerContextEditor.SaveLine(1833740))
            {
                var id = UncheckDirectory();
                // Tries the component at the same index first and falls back to a full search by
                // Depth.
                if (id == activeManager[index].Depth)
                {
                    component = index;
                }
                else
                {
                    for (component = PaneManagerContextEditor.SaveLine(1833712); component < generatorMap; component += PaneManagerContextEditor.SaveLine(1833716))
                    {
                        if (id == activeManager[component].Depth)
                        {
                            break;
                        }
                    }
                    if (component == generatorMap)
                    {
                        return PaneManagerContextEditor.SaveLine(1833720) != 0;
                    }
                }
                addressAvailable.Mask[component] = PaneManagerContextEditor.SaveLine(1833724) != 0;
                var selector = UncheckDirectory();
                // The selector byte splits into a Buffer index into sessionEnabled and an Offset
                // index into dataHeader; both are bounds-checked right after.
                addressAvailable.Buffer[component] = selector >> PaneManagerContextEditor.SaveLine(1833728) & PaneManagerContextEditor.SaveLine(1833732);
                addressAvailable.Offset[component] = selector & PaneManagerContextEditor.SaveLine(1833736);
                if (addressAvailable.Buffer[component] >= sessionEnabled.Length || addressAvailable.Offset[component] >= dataHeader.Length)
                {
                    return false;
                }
            }
            addressAvailable.MessageCount = UncheckDirectory();
            addressAvailable.StopBits = UncheckDirectory();
            // The last byte splits into CollectionCode and ParityScheme, which PublishPane uses as
            // mode and shift.
            var approximation = UncheckDirectory();
            addressAvailable.CollectionCode = approximation >> PaneManagerContextEditor.SaveLine(1833744) & PaneManagerContextEditor.SaveLine(1833748);
            addressAvailable.ParityScheme = approximation & PaneManagerContextEditor.SaveLine(1833752);
            return PaneManagerContextEditor.SaveLine(1833756) != 0;
        }
        /// <summary>
        /// Reads scaling tables until the segment length is used up. Each table starts with a byte
        /// holding precision and table index, followed by a fixed number of values, one or two
        /// bytes each depending on precision. The values are stored through timerDisposed into
        /// childAddress[info].
        /// </summary>
        private bool FindIcon()
        {
            var length = FindPartition() - PaneManagerContextEditor.SaveLine(1833760);
            while (length > PaneManagerContextEditor.SaveLine(1833828))
            {
                var info = UncheckDirectory();
                var precision = info >> PaneManagerContextEditor.SaveLine(1833764) & PaneManagerContextEditor.SaveLine(1833768);
                info &= PaneManagerContextEditor.SaveLine(1833772);
                if ((byte)(precision > PaneManagerContextEditor.SaveLine(1833776) ? PaneManagerContextEditor.SaveLine(1833788) : (info < PaneManagerContextEditor.SaveLine(1833780) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1833784) ? 1 : 0) != 0)
                {
                    return PaneManagerContextEditor.SaveLine(1833792) != 0;
                }
                if (info == logHeader)
                {
                    logHeader = info + PaneManagerContextEditor.SaveLine(1833796);
                }
                for (var index = PaneManagerContextEditor.SaveLine(1833800); index < PaneManagerContextEditor.SaveLine(1833812); index += PaneManagerContextEditor.SaveLine(1833808))
                {
                    if ((uint)precision > (uint)PaneManagerContextEditor.SaveLine(1833804))
                    {
                        childAddress[info][timerDisposed[index]] = (short)FindPartition();
                    }
                    else
                    {
                        childAddress[info][timerDisposed[index]] = (short)UncheckDirectory();
                    }
                }
                // How much of the length a table uses depends on precision, because two-byte
                // entries are larger.
                if ((uint)precision > (uint)PaneManagerContextEditor.SaveLine(1833816))
                {
                    length -= PaneManagerContextEditor.SaveLine(1833820);
                }
                else
                {
                    length -= PaneManagerContextEditor.SaveLine(1833824);
                }
            }
            return PaneManagerContextEditor.SaveLine(1833832) != 0;
        }
        /// <summary>
        /// Reads code tables until the segment length is used up. A class bit in the info byte
        /// chooses the bank and the rest chooses the table. A count is read for each bit length,
        /// giving the layout DetachClient expects, and then total symbols are read into ptable.
        /// </summary>
        private bool ProcessControl()
        {
            var length = FindPartition() - PaneManagerContextEditor.SaveLine(1833836);
            while (length > PaneManagerContextEditor.SaveLine(1833932))
            {
                var info = UncheckDirectory();
                length -= PaneManagerContextEditor.SaveLine(1833840);
                if (((info & PaneManagerContextEditor.SaveLine(1833844)) < PaneManagerContextEditor.SaveLine(1833848) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1833852))
                {
                    return PaneManagerContextEditor.SaveLine(1833856) != 0;
                }
                EmulatorStack table;
                if ((uint)(info & PaneManagerContextEditor.SaveLine(1833860)) > (uint)PaneManagerContextEditor.SaveLine(1833864))
                {
                    info &= PaneManagerContextEditor.SaveLine(1833868);
                    if (info < 0 || info >= dataHeader.Length)
                    {
                        return false;
                    }
                    if ((info < nextWrapper ? 1 : 0) == PaneManagerContextEditor.SaveLine(1833872)) nextWrapper = info + PaneManagerContextEditor.SaveLine(1833876);
                    table = dataHeader[info];
                }
                else
                {
                    info &= PaneManagerContextEditor.SaveLine(1833880);
                    if (info < 0 || info >= sessionEnabled.Length)
                    {
                        return false;
                    }
                    if ((info < categorySet ? 1 : 0) == PaneManagerContextEditor.SaveLine(1833884)) categorySet = info + PaneManagerContextEditor.SaveLine(1833888);
                    table = sessionEnabled[info];
                }
                var total = PaneManagerContextEditor.SaveLine(1833892);
                var code = (short)PaneManagerContextEditor.SaveLine(1833896);
                // For each length, histogram records how many symbols came before, lbits the first
                // code and rbits the count. Because + binds tighter than << in C#, the next first
                // code is (code + count) shifted; for example, first code 2 with count 3 gives (2
                // + 3) shifted.
                for (var bitLength = PaneManagerContextEditor.SaveLine(1833900); (bitLength > PaneManagerContextEditor.SaveLine(1833912) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1833916); bitLength += PaneManagerContextEditor.SaveLine(1833908))
                {
                    var count = UncheckDirectory();
                    table.histogram[bitLength] = total;
                    table.lbits[bitLength] = code;
                    table.rbits[bitLength] = (short)count;
                    total += count;
                    code = (short)(code + count << PaneManagerContextEditor.SaveLine(1833904));
                }
                length -= PaneManagerContextEditor.SaveLine(1833920);
                // total must fit in ptable before any symbols are read, so a bad count fails
                // instead of writing past the end.
                if (total < 0 || total > table.ptable.Length)
                {
                    return false;
                }
                for (var index = PaneManagerContextEditor.SaveLine(1833924); index < total; index += PaneManagerContextEditor.SaveLine(1833928))
                    table.ptable[index] = UncheckDirectory();
                length -= total;
            }
            return PaneManagerContextEditor.SaveLine(1833936) != 0;
        }
        /// <summary>
        /// Reads the countdown segment. A length that fails the SaveLine check is rejected;
        /// otherwise the next two bytes become categoryEnabled.
        /// </summary>
        private bool EditView()
        {
            var length = FindPartition();
            if ((length == PaneManagerContextEditor.SaveLine(1833940) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1833944))
            {
                return PaneManagerContextEditor.SaveLine(1833948) != 0;
            }
            categoryEnabled = FindPartition();
            return PaneManagerContextEditor.SaveLine(1833952) != 0;
        }
        /// <summary>
        /// When the segment is long enough, reads a fixed number of leading characters and sets
        /// rootUri if they match. The rest of the segment is then skipped byte by byte, and a read
        /// equal to a SaveLine value ends in failure.
        /// </summary>
        private bool PublishBookmark()
        {
            var header = new char[PaneManagerContextEditor.SaveLine(1833956)];
            var length = FindPartition();
            length -= PaneManagerContextEditor.SaveLine(1833960);
            if ((length < PaneManagerContextEditor.SaveLine(1833964) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1833968))
            {
                for (var index = PaneManagerContextEditor.SaveLine(1833972); index < PaneManagerContextEditor.SaveLine(1833988); index += PaneManagerContextEditor.SaveLine(1833984))
                {
                    int value;
                    if ((value = UncheckDirectory()) == PaneManagerContextEditor.SaveLine(1833976))
                    {
                        return PaneManagerContextEditor.SaveLine(1833980) != 0;
                    }
                    header[index] = (char)value;
                }
                length -= PaneManagerContextEditor.SaveLine(1833992);
                if ((byte)(!(header[PaneManagerContextEditor.SaveLine(1833996)] == PaneManagerContextEditor.SaveLine(1834000) && header[PaneManagerContextEditor.SaveLine(1834004)] == PaneManagerContextEditor.SaveLine(1834008) && header[PaneManagerContextEditor.SaveLine(1834012)] == PaneManagerContextEditor.SaveLine(1834016) && header[PaneManagerContextEditor.SaveLine(1834020)] == PaneManagerContextEditor.SaveLine(1834024)) ? PaneManagerContextEditor.SaveLine(1834036) : header[PaneManagerContextEditor.SaveLine(1834028)] == PaneManagerContextEditor.SaveLine(1834032) ? 1 : 0) != 0)
                {
                    rootUri = PaneManagerContextEditor.SaveLine(1834040) != 0;
                }
            }
            while (length > PaneManagerContextEditor.SaveLine(1834056))
            {
                if (UncheckDirectory() == PaneManagerContextEditor.SaveLine(1834044))
                {
                    return PaneManagerContextEditor.SaveLine(1834048) != 0;
                }
                length -= PaneManagerContextEditor.SaveLine(1834052);
            }
            return PaneManagerContextEditor.SaveLine(1834060) != 0;
        }
        /// <summary>
        /// Reads a fixed-length text prefix. lockMap is set from one character of it, unless
        /// searching it for a NavigateXmlFile string gives a SaveLine result. currentName is set
        /// and the remaining bytes are skipped.
        /// </summary>
        private bool PublishProcess()
        {
            var text = new char[PaneManagerContextEditor.SaveLine(1834064)];
            var length = FindPartition();
            if (length < PaneManagerContextEditor.SaveLine(1834068))
            {
                return PaneManagerContextEditor.SaveLine(1834072) != 0;
            }
            int index;
            for (index = PaneManagerContextEditor.SaveLine(1834076); index < PaneManagerContextEditor.SaveLine(1834092); index += PaneManagerContextEditor.SaveLine(1834088))
            {
                int value;
                if ((value = UncheckDirectory()) == PaneManagerContextEditor.SaveLine(1834080))
                {
                    return PaneManagerContextEditor.SaveLine(1834084) != 0;
                }
                text[index] = (char)value;
            }
            var header = new string(text);
            lockMap = header.IndexOf(IconConverterContextEditor.NavigateXmlFile(91749)) == PaneManagerContextEditor.SaveLine(1834096) ? PaneManagerContextEditor.SaveLine(1834104) : text[PaneManagerContextEditor.SaveLine(1834100)];
            currentName = PaneManagerContextEditor.SaveLine(1834108) != 0;
            // Skips the rest of the segment by count, from a SaveLine start value up to length; a
            // read equal to a SaveLine value ends in failure.
            for (index = PaneManagerContextEditor.SaveLine(1834112); index < length; index += PaneManagerContextEditor.SaveLine(1834124))
            {
                if (UncheckDirectory() == PaneManagerContextEditor.SaveLine(1834116))
                {
                    return PaneManagerContextEditor.SaveLine(1834120) != 0;
                }
            }
            return PaneManagerContextEditor.SaveLine(1834128) != 0;
        }
        /// <summary>
        /// Reads a length-prefixed segment into memory. If its leading bytes match and a 16-bit
        /// value is within a limit, MethodProvider parses the rest, and one entry's EditConfig is
        /// copied into propStoreEnabled. Exceptions from that parse are swallowed, so a bad record
        /// leaves propStoreEnabled unchanged; the main stream is past the segment in either case.
        /// </summary>
        private void SortRegistry()
        {
            var buffer = new byte[PaneManagerContextEditor.SaveLine(1834132)];
            // BigEndianReader reads the two-byte length, and data holds the segment minus a
            // SaveLine count of bytes.
            var length = BigEndianReader.ReadUInt16(windowSet, buffer);
            var data = new byte[length - PaneManagerContextEditor.SaveLine(1834136)];
            windowSet.Read(data, PaneManagerContextEditor.SaveLine(1834140), data.Length);
            var stream = new MemoryStream(data);
            stream.Read(buffer, PaneManagerContextEditor.SaveLine(1834144), PaneManagerContextEditor.SaveLine(1834148));
            if ((byte)(!(buffer[PaneManagerContextEditor.SaveLine(1834152)] == PaneManagerContextEditor.SaveLine(1834156) && (buffer[PaneManagerContextEditor.SaveLine(1834160)] == PaneManagerContextEditor.SaveLine(1834164) && buffer[PaneManagerContextEditor.SaveLine(1834168)] == PaneManagerContextEditor.SaveLine(1834172))) ? PaneManagerContextEditor.SaveLine(1834188) : (buffer[PaneManagerContextEditor.SaveLine(1834176)] == PaneManagerContextEditor.SaveLine(1834180) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1834184) ? 1 : 0) != 0)
            {
                return;
            }
            if (BigEndianReader.ReadUInt16(stream, buffer) > (uint)PaneManagerContextEditor.SaveLine(1834192))
            {
                return;
            }
            // The parser receives the memory stream and its current position, which is just past
            // the bytes checked above.
            var position = stream.Position;
            try
            {
                var reader = new MethodProvider();
                reader.SaveLine((Stream)stream, position, PaneManagerContextEditor.SaveLine(1834196) != 0, PaneManagerContextEditor.SaveLine(1834200) != 0);
                PageQueue entry = null;
                if (reader.NavigateXmlFile[PaneManagerContextEditor.SaveLine(1834204)].ObjInfoCollection.TryGetValue((MenuSettings)PaneManagerContextEditor.SaveLine(1834208), out entry))
                {
                    propStoreEnabled = (int)entry.EditConfig;
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// Reads the marker after the last row and reports whether it matches a SaveLine value.
        /// Both callers ignore the result, so the only effect is consuming that marker.
        /// </summary>
        private bool CloseSolution()
        {
            var marker = UnregisterTreeNode();
            if ((marker == PaneManagerContextEditor.SaveLine(1834212) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1834216))
            {
                return PaneManagerContextEditor.SaveLine(1834220) != 0;
            }
            return PaneManagerContextEditor.SaveLine(1834224) != 0;
        }
        /// <summary>
        /// Scans forward to the next marker code. The inner loop skips bytes until a prefix byte
        /// appears, the next loop skips repeated fill bytes, and the outer loop starts over when
        /// the byte after them equals a SaveLine value, so that value is never returned as a
        /// marker.
        /// </summary>
        private int UnregisterTreeNode()
        {
            int value;
            do
            {
                int skip;
                do
                {
                    value = UncheckDirectory();
                    skip = value == PaneManagerContextEditor.SaveLine(1834228) ? PaneManagerContextEditor.SaveLine(1834240) : (value == PaneManagerContextEditor.SaveLine(1834232) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1834236) ? 1 : 0;
                }
                while ((byte)skip != 0);
                do
                {
                    value = UncheckDirectory();
                }
                while (value == PaneManagerContextEditor.SaveLine(1834244));
            }
            while (value == PaneManagerContextEditor.SaveLine(1834248));
            return value;
        }
        /// <summary>
        /// Reads a two-byte value, high byte first. If either byte matches the SaveLine failure
        /// value, a failure value is returned instead.
        /// </summary>
        private int FindPartition()
        {
            int high;
            if ((high = UncheckDirectory()) == PaneManagerContextEditor.SaveLine(1834252))
                return PaneManagerContextEditor.SaveLine(1834256);
            int low;
            if ((low = UncheckDirectory()) == PaneManagerContextEditor.SaveLine(1834260))
                return PaneManagerContextEditor.SaveLine(1834264);
            return (high << PaneManagerContextEditor.SaveLine(1834268)) + low;
        }
        /// <summary>
        /// Reads a single byte from windowSet. Stream.ReadByte returns -1 at end of stream and 0 to
        /// 255 otherwise.
        /// </summary>
        private int UncheckDirectory()
        {
            return windowSet.ReadByte();
        }
    }
}
