/*
 * Decodes a JPEG image, read byte by byte from a stream, into 8-bit samples for each component. It
 * handles baseline and progressive frames, sampling factors from 1 to 4, restart intervals and
 * optional colour conversion. UnregisterSymbol parses marker segments up to the first scan and
 * then picks one of two paths. If the frame is baseline and the scan covers every component,
 * RemoveDomain decodes one row of MCUs at a time whenever PublishMenuItem or JoinBookmark runs out
 * of buffered rows. Otherwise GenerateContext decodes every scan into whole-image coefficient
 * planes, and TestMenuItem turns those planes into pixels in one pass. The bit reader, DC
 * predictors, restart countdown and clamp table are fields shared by both paths, so calls must go
 * constructor, UnregisterSymbol, pixel reads or ChangeComponent, then ResolveToolbox.
 */
using System;
using System.IO;

namespace MivaFen.Mono
{
    /// <summary>
    /// Each instance keeps all state for one image and reads its stream strictly forward without
    /// seeking, so it decodes the single image that starts at the stream's current position.
    /// </summary>
    internal class AssistantFactory
    {
        /// <summary>
        /// True when the frame header came through marker 194 (DeleteDevice) and false after 192 or
        /// 193. Together with firstNode it decides whether the whole-image path or the streaming
        /// path runs.
        /// </summary>
        private bool syncObjectHandle;

        /// <summary>
        /// Set by PublishActivator when the scan lists as many components as the frame. The
        /// streaming path runs only when this is true and the frame is not progressive.
        /// </summary>
        private bool firstNode;

        /// <summary>
        /// MCU width in pixels, which is the largest horizontal sampling factor times 8. For
        /// example, it is 16 when luma is sampled 2x2.
        /// </summary>
        private int nodeInstance;

        /// <summary>
        /// MCU height in pixels, which is the largest vertical sampling factor times 8. Factors are
        /// limited to 4, so this never exceeds 32, matching the 32 row slots kept per component.
        /// </summary>
        private int handlerID;

        /// <summary>
        /// Image width rounded up to a whole number of MCUs. It is the row stride of every
        /// activeNode plane and the length of each streaming row buffer.
        /// </summary>
        private int nodeID;

        /// <summary>
        /// Image height rounded up to a whole number of MCUs, used only by the whole-image path.
        /// </summary>
        private int lastCaption;

        /// <summary>
        /// Colour conversion mode. The value -1 means not yet decided, 0 leaves samples as decoded,
        /// and any other value converts YCbCr to RGB (inverted when there are four components).
        /// ExtractDatabase can set it before UnregisterSymbol decides.
        /// </summary>
        private int nodePosition;

        /// <summary>
        /// Set by ProcessFunction when a 224 segment begins with the JFIF identifier. With three
        /// components it forces conversion.
        /// </summary>
        private bool nodeAvailable;

        /// <summary>
        /// Set once a 238 segment has been read by ExtractDatabase; exposed through InsertEmulator.
        /// </summary>
        private bool colorCount;

        /// <summary>
        /// Restart interval in MCUs as read by CopyMenuItem. Zero means the scan has no restart
        /// markers.
        /// </summary>
        private int filterHeader;

        /// <summary>
        /// Number of quantization tables loaded so far; it grows only while tables arrive in order
        /// from id 0.
        /// </summary>
        private int variableCollection;

        /// <summary>
        /// One past the highest DC table id seen in a 196 segment.
        /// </summary>
        private int activeColor;

        /// <summary>
        /// One past the highest AC table id seen in a 196 segment.
        /// </summary>
        private int firstLine;

        /// <summary>
        /// Component whose sample PublishMenuItem returns next; it cycles from 0 to
        /// addressInitialized - 1 before the column advances.
        /// </summary>
        private int logCount;

        /// <summary>
        /// Column of the next pixel to hand out; it wraps to 0 at wrapperLength.
        /// </summary>
        private int valuesSet;

        /// <summary>
        /// Row of the next pixel to hand out. Once it reaches namesCache, every reader reports the
        /// end of the image.
        /// </summary>
        private int containerLength;

        /// <summary>
        /// Row inside the buffered MCU row used by the streaming path. It equals handlerID when a
        /// new MCU row has to be decoded first.
        /// </summary>
        private int nextGenerator;

        /// <summary>
        /// MCUs left before the next restart marker is expected; UpdateNetwork reloads it from
        /// filterHeader.
        /// </summary>
        private int lineCache;

        /// <summary>
        /// Restart marker expected next. It runs from 208 up to 215 and then wraps back to 208.
        /// </summary>
        private int idCollection;

        /// <summary>
        /// Count of further blocks in a progressive AC scan that carry no new coefficients, only
        /// correction bits for ones already nonzero. DeleteIcon loads and decrements it.
        /// </summary>
        private int keywordsInitialized;

        /// <summary>
        /// Current entropy-coded byte from which ViewCommand takes bits, most significant bit
        /// first.
        /// </summary>
        private int firstManager;

        /// <summary>
        /// Bits of firstManager still unread. Zero makes ViewCommand fetch a new byte, and
        /// UpdateNetwork sets it to zero to drop leftover bits at a restart.
        /// </summary>
        private int sessionMap;

        /// <summary>
        /// Source stream. Every byte of markers, tables and entropy data comes through
        /// AllocateDialog, except that DisposeOutline reads a whole segment directly.
        /// </summary>
        private Stream parentFilter;

        /// <summary>
        /// Flag passed to UnregisterSymbol. It makes ChangeComponent read four channels per pixel
        /// and convert them to RGB through PdfColorUtility.ConvertCmykToRgb.
        /// </summary>
        private bool childFont;

        private const int wrapperCache = 4017;

        private const int managerHandle = 799;

        private const int parentWrapper = 3406;

        private const int generatorHeader = 2276;

        private const int nodeHandle = 1567;

        private const int urlInitialized = 3784;

        private const int namesHeader = 5793;

        private const int categoryInitialized = 2896;

        private const int keywordsList = 91881;

        private const int urlID = -22553;

        private const int timerAvailable = -46802;

        private const int childUri = 116130;

        private const int outputPosition = 256;

        /// <summary>
        /// Always zero on a new instance, so the constructor always builds currentWindow.
        /// </summary>
        private int cancelInitialized;

        /// <summary>
        /// Image width in pixels from the frame header.
        /// </summary>
        private int wrapperLength;

        /// <summary>
        /// Number of rows to decode. The frame header sets it, and UnregisterSymbol may replace it.
        /// </summary>
        private int namesCache;

        /// <summary>
        /// Number of components, 1 to 4. FindDeployment and DeleteDevice reset it to 0 when the
        /// count is out of range.
        /// </summary>
        private int addressInitialized;

        /// <summary>
        /// Value that DisposeOutline takes from a metadata entry, or 1 when no entry is found.
        /// </summary>
        private int userData;

        /// <summary>
        /// One record per component: identifier (syncObjectHandle), horizontal and vertical
        /// sampling (firstNode, nodeInstance), quantization table index (handlerID), and running DC
        /// predictor (nodeID).
        /// </summary>
        private DatabaseToken[] optionsLength = new DatabaseToken[4];

        /// <summary>
        /// Parameters of the current scan as read by PublishActivator: component count,
        /// per-component flags and table indexes, first and last coefficient position, and the two
        /// successive-approximation nibbles.
        /// </summary>
        private TemplateInvoker outputList = new TemplateInvoker();

        /// <summary>
        /// Four quantization tables of 64 entries. QuoteNode stores each table through idDisposed,
        /// which gives it the same layout as the decoded coefficients.
        /// </summary>
        private short[][] rootTimer = new short[4][];

        /// <summary>
        /// Four DC Huffman tables. For each code length 1 to 16 they hold the symbol offset, first
        /// code and code count, followed by the symbols.
        /// </summary>
        private ProjectDesigner[] childWrapper = new ProjectDesigner[4];

        /// <summary>
        /// Four AC Huffman tables, laid out like childWrapper.
        /// </summary>
        private ProjectDesigner[] urlInstance = new ProjectDesigner[4];

        /// <summary>
        /// Streaming path buffer: for each component, up to 32 rows of nodeID ints that hold one
        /// decoded and converted MCU row. Only the first handlerID rows are ever allocated.
        /// </summary>
        private int[][][] propStoreCollection = new int[4][][];

        /// <summary>
        /// Whole-image path buffer: one plane of nodeID * lastCaption ints per component. It holds
        /// coefficients while scans are read, and TestMenuItem overwrites them with pixel values.
        /// </summary>
        private int[][] activeNode = new int[4][];

        /// <summary>
        /// Clamp table: entry 256 + v gives v limited to 0..255 for v from -256 to 511. For
        /// example, v = -5 reads 0, v = 77 reads 77 and v = 300 reads 255.
        /// </summary>
        private int[] currentWindow = new int[768];

        /// <summary>
        /// Maps a coefficient's position in coded order to its index in the 8x8 block, counted as
        /// row * 8 + column. QuoteNode and both block decoders use it, so quantization values and
        /// coefficients land in matching slots.
        /// </summary>
        private static int[] idDisposed = new int[]
        {
        0, 1, 8, 16, 9, 2, 3, 10, 17, 24,
        32, 25, 18, 11, 4, 5, 12, 19, 26, 33,
        40, 48, 41, 34, 27, 20, 13, 6, 7, 14,
        21, 28, 35, 42, 49, 56, 57, 50, 43, 36,
        29, 22, 15, 23, 30, 37, 44, 51, 58, 59,
        52, 45, 38, 31, 39, 46, 53, 60, 61, 54,
        47, 55, 62, 63
        };

        /// <summary>
        /// Image width in pixels.
        /// </summary>
        internal int SplitSymbol
        {
            get
            {
                return wrapperLength;
            }
        }

        /// <summary>
        /// Number of rows that will be delivered.
        /// </summary>
        internal int DisconnectToolbar
        {
            get
            {
                return namesCache;
            }
        }

        /// <summary>
        /// Number of components, which is also the number of samples per pixel that JoinBookmark
        /// writes.
        /// </summary>
        internal int HideQueue
        {
            get
            {
                return addressInitialized;
            }
        }

        /// <summary>
        /// Value found by DisposeOutline, 1 by default.
        /// </summary>
        internal int ClearControl
        {
            get
            {
                return userData;
            }
        }

        /// <summary>
        /// Whether a 238 segment was present.
        /// </summary>
        internal bool InsertEmulator
        {
            get
            {
                return colorCount;
            }
        }

        /// <summary>
        /// Only stores the stream and prepares buffers and tables; no bytes are read until
        /// UnregisterSymbol.
        /// </summary>
        internal AssistantFactory(Stream syncObjectHandle)
        {
            parentFilter = syncObjectHandle;
            // -1 leaves the conversion choice to UnregisterSymbol unless a 238 segment sets it
            // first.
            nodePosition = -1;
            this.syncObjectHandle = (firstNode = false);
            wrapperLength = (namesCache = 0);
            userData = 1;
            nodeInstance = (handlerID = 0);
            addressInitialized = 0;
            logCount = 0;
            valuesSet = (containerLength = (nextGenerator = 0));
            // 32 row slots per component cover the tallest possible MCU, 4 * 8 rows.
            propStoreCollection[0] = new int[32][];
            propStoreCollection[1] = new int[32][];
            propStoreCollection[2] = new int[32][];
            propStoreCollection[3] = new int[32][];
            rootTimer[0] = new short[64];
            rootTimer[1] = new short[64];
            rootTimer[2] = new short[64];
            rootTimer[3] = new short[64];
            // Each component slot gets its own DC and AC table objects, so UnregisterActivator can
            // fill them in place.
            childWrapper[0] = new ProjectDesigner();
            childWrapper[1] = new ProjectDesigner();
            childWrapper[2] = new ProjectDesigner();
            childWrapper[3] = new ProjectDesigner();
            urlInstance[0] = new ProjectDesigner();
            urlInstance[1] = new ProjectDesigner();
            urlInstance[2] = new ProjectDesigner();
            urlInstance[3] = new ProjectDesigner();
            int index = 0;
            while (index < 4)
            {
                for (int i = 0; i < 32; i++)
                {
                    propStoreCollection[index][i] = null;
                }
                activeNode[index] = null;
                index++;
            }
            if (cancelInitialized == 0)
            {
                // Fills the table in three bands: 0 for negative inputs, identity for 0..255, and
                // 255 for 256..511.
                index = -256;
                while (index < 0)
                {
                    currentWindow[256 + index] = 0;
                    index++;
                }
                index = 0;
                while (index < 256)
                {
                    currentWindow[256 + index] = index;
                    index++;
                }
                index = 256;
                while (index < 512)
                {
                    currentWindow[256 + index] = 255;
                    index++;
                }
                cancelInitialized = 1;
            }
        }

        /// <summary>
        /// Resets per-image state, parses headers up to the first scan, and prepares the chosen
        /// decoding path. The first parameter sets childFont. A nonnegative second parameter
        /// replaces the row count, and a third parameter other than -1 picks the conversion mode
        /// when nothing else decided it. It returns false on a bad header or an image too large to
        /// buffer.
        /// </summary>
        internal bool UnregisterSymbol(bool syncObjectHandle, int firstNode, int nodeInstance)
        {
            childFont = syncObjectHandle;
            this.syncObjectHandle = (this.firstNode = false);
            wrapperLength = (namesCache = 0);
            addressInitialized = 0;
            variableCollection = 0;
            activeColor = 0;
            firstLine = 0;
            nodeAvailable = (colorCount = false);
            filterHeader = 0;
            // If no scan header is reached, containerLength is set to namesCache, so later pixel
            // reads report the end at once.
            if (!ViewDomain())
            {
                containerLength = namesCache;
                return false;
            }
            if (firstNode >= 0)
            {
                namesCache = firstNode;
            }
            // A single component is treated as unsampled, whatever factors the header gave.
            if (addressInitialized == 1)
            {
                optionsLength[0].firstNode = (optionsLength[0].nodeInstance = 1);
            }
            // The MCU size comes from the largest sampling factors across components. For example,
            // factors 2x2, 1x1, 1x1 give nodeInstance = handlerID = 16.
            this.nodeInstance = optionsLength[0].firstNode;
            handlerID = optionsLength[0].nodeInstance;
            for (int i = 1; i < addressInitialized; i++)
            {
                if (optionsLength[i].firstNode > this.nodeInstance)
                {
                    this.nodeInstance = optionsLength[i].firstNode;
                }
                if (optionsLength[i].nodeInstance > handlerID)
                {
                    handlerID = optionsLength[i].nodeInstance;
                }
            }
            this.nodeInstance *= 8;
            handlerID *= 8;
            // Priority order for three components: a JFIF segment, then the caller's value, then
            // the component identifiers. Identifiers of exactly 82, 71 and 66 turn conversion off;
            // anything else turns it on. Any other component count never converts unless a 238
            // segment already chose a mode.
            if (nodePosition == -1)
            {
                if (addressInitialized == 3)
                {
                    if (nodeAvailable)
                    {
                        nodePosition = 1;
                    }
                    else if (nodeInstance != -1)
                    {
                        nodePosition = nodeInstance;
                    }
                    else if (optionsLength[0].syncObjectHandle == 82 && optionsLength[1].syncObjectHandle == 71 && optionsLength[2].syncObjectHandle == 66)
                    {
                        nodePosition = 0;
                    }
                    else
                    {
                        nodePosition = 1;
                    }
                }
                else
                {
                    nodePosition = 0;
                }
            }
            if (this.syncObjectHandle || !this.firstNode)
            {
                // Rounds up to whole MCUs. For example, width 100 with a 16-pixel MCU gives (100 +
                // 15) / 16 * 16 = 112.
                nodeID = (wrapperLength + this.nodeInstance - 1) / this.nodeInstance * this.nodeInstance;
                lastCaption = (namesCache + handlerID - 1) / handlerID * handlerID;
                // The product is checked in 64 bits because it is used as a single array length
                // for each plane.
                if ((long)nodeID * lastCaption > int.MaxValue)
                {
                    return false;
                }
                for (int j = 0; j < addressInitialized; j++)
                {
                    activeNode[j] = new int[nodeID * lastCaption];
                }
                bool moreScans;
                // Decodes scans one after another. ViewDomain returns true only when it stops at
                // another scan header, so the loop ends at the end marker or on the first parse
                // failure.
                do
                {
                    // Every scan starts expecting the first restart marker again.
                    idCollection = 208;
                    UpdateNetwork();
                    GenerateContext();
                    moreScans = ViewDomain();
                }
                while (moreScans);
                // Pixels are produced only after every scan has contributed its coefficients.
                TestMenuItem();
                // Read position starts at the top left for PublishMenuItem and JoinBookmark.
                logCount = 0;
                valuesSet = 0;
                containerLength = 0;
            }
            else
            {
                // The streaming path needs only one MCU row per component, so it allocates
                // handlerID rows of the padded width.
                nodeID = (wrapperLength + this.nodeInstance - 1) / this.nodeInstance * this.nodeInstance;
                for (int j = 0; j < addressInitialized; j++)
                {
                    for (int k = 0; k < handlerID; k++)
                    {
                        propStoreCollection[j][k] = new int[nodeID];
                    }
                }
                logCount = 0;
                valuesSet = 0;
                containerLength = 0;
                // Starting at handlerID makes the first pixel read decode the first MCU row.
                nextGenerator = handlerID;
                idCollection = 208;
                UpdateNetwork();
            }
            return true;
        }

        /// <summary>
        /// Writes the whole image to the given stream. When firstNode is true, it fills the first
        /// strip of a PdfImageStream with 3 bytes per pixel, converting four-channel data to RGB if
        /// childFont is set. Otherwise it writes one row of interleaved samples at a time with
        /// Stream.Write.
        /// </summary>
        internal void ChangeComponent(Stream syncObjectHandle, bool firstNode)
        {
            // Three components with childFont still take four bytes per pixel. JoinBookmark writes
            // only the first three, so the fourth stays zero.
            int channels = (addressInitialized == 3 && childFont) ? 4 : addressInitialized;
            if (firstNode)
            {
                byte[] pixel = new byte[channels];
                byte[] strip = (syncObjectHandle as MivaFen.Core.PdfImageStream).Strips[0];
                if (childFont)
                {
                    double red = 0.0;
                    double green = 0.0;
                    double blue = 0.0;
                    double[] cmyk = new double[4];
                    byte redByte = 0;
                    byte greenByte = 0;
                    byte blueByte = 0;
                    // Each JoinBookmark call advances the read position by one pixel, so the loop
                    // runs exactly width * height times.
                    for (int i = 0; i < wrapperLength * namesCache; i++)
                    {
                        JoinBookmark(pixel, 0);
                        cmyk[0] = pixel[0] / 255.0;
                        cmyk[1] = pixel[1] / 255.0;
                        cmyk[2] = pixel[2] / 255.0;
                        cmyk[3] = pixel[3] / 255.0;
                        MivaFen.Graphics.PdfColorUtility.ConvertCmykToRgb(cmyk, 0, ref red, ref green, ref blue);
                        // Adding 0.5 before the byte cast rounds to nearest. For example, a
                        // channel value of 0.5 gives 128.0, which becomes 128.
                        redByte = (byte)(red * 255.0 + 0.5);
                        greenByte = (byte)(green * 255.0 + 0.5);
                        blueByte = (byte)(blue * 255.0 + 0.5);
                        strip[3 * i] = redByte;
                        strip[3 * i + 1] = greenByte;
                        strip[3 * i + 2] = blueByte;
                    }
                    return;
                }
                for (int i = 0; i < wrapperLength * namesCache; i++)
                {
                    JoinBookmark(pixel, 0);
                    strip[3 * i] = pixel[0];
                    strip[3 * i + 1] = pixel[1];
                    strip[3 * i + 2] = pixel[2];
                }
                return;
            }
            // The row buffer holds channels bytes per pixel, and JoinBookmark fills it in place at
            // each pixel's offset.
            byte[] row = new byte[channels * wrapperLength];
            int y = 0;
            int offset;
            for (; y < namesCache; y++)
            {
                offset = 0;
                for (int x = 0; x < wrapperLength; x++)
                {
                    JoinBookmark(row, offset);
                    offset += channels;
                }
                syncObjectHandle.Write(row, 0, row.Length);
            }
        }

        /// <summary>
        /// Drops every plane and row buffer so the memory can be reclaimed. Any pixel read after
        /// this needs the buffers that UnregisterSymbol allocates.
        /// </summary>
        internal void ResolveToolbox()
        {
            for (int i = 0; i < 4; i++)
            {
                for (int j = 0; j < 32; j++)
                {
                    propStoreCollection[i][j] = null;
                }
                activeNode[i] = null;
            }
        }

        /// <summary>
        /// Returns one sample and advances: first through the components of a pixel, then along the
        /// row, then to the next row. It returns -1 once all namesCache rows are done or decoding
        /// fails.
        /// </summary>
        internal int PublishMenuItem()
        {
            if (containerLength >= namesCache)
            {
                return -1;
            }
            int value;
            if (syncObjectHandle || !firstNode)
            {
                // Planes are addressed as row * nodeID + column, with nodeID as the padded stride.
                value = activeNode[logCount][containerLength * nodeID + valuesSet];
                if (++logCount == addressInitialized)
                {
                    logCount = 0;
                    if (++valuesSet == wrapperLength)
                    {
                        valuesSet = 0;
                        containerLength++;
                    }
                }
            }
            else
            {
                // When the buffered MCU row is used up, the next one is decoded before reading. A
                // failure marks the image as finished.
                if (nextGenerator >= handlerID)
                {
                    if (!RemoveDomain())
                    {
                        containerLength = namesCache;
                        return -1;
                    }
                    logCount = 0;
                    valuesSet = 0;
                    nextGenerator = 0;
                }
                value = propStoreCollection[logCount][nextGenerator][valuesSet];
                if (++logCount == addressInitialized)
                {
                    logCount = 0;
                    if (++valuesSet == wrapperLength)
                    {
                        valuesSet = 0;
                        containerLength++;
                        nextGenerator++;
                        // After the last row, CleanAssembly reads on to the next marker.
                        if (containerLength == namesCache)
                        {
                            CleanAssembly();
                        }
                    }
                }
            }
            return value;
        }

        /// <summary>
        /// Copies all component samples of the next pixel into the buffer starting at the given
        /// offset, then moves to the next pixel. It decodes further MCU rows exactly as
        /// PublishMenuItem does.
        /// </summary>
        internal void JoinBookmark(byte[] syncObjectHandle, int firstNode)
        {
            if (containerLength >= namesCache)
            {
                return;
            }
            if (this.syncObjectHandle || !this.firstNode)
            {
                for (int i = 0; i < addressInitialized; i++)
                {
                    // Samples already lie in 0..255 after TestMenuItem or RemoveDomain, so the
                    // byte cast keeps their value.
                    syncObjectHandle[i + firstNode] = (byte)activeNode[i][containerLength * nodeID + valuesSet];
                }
                logCount = 0;
                if (++valuesSet == wrapperLength)
                {
                    valuesSet = 0;
                    containerLength++;
                    return;
                }
            }
            else
            {
                if (nextGenerator >= handlerID)
                {
                    if (!RemoveDomain())
                    {
                        containerLength = namesCache;
                        return;
                    }
                    logCount = 0;
                    valuesSet = 0;
                    nextGenerator = 0;
                }
                for (int i = 0; i < addressInitialized; i++)
                {
                    syncObjectHandle[i + firstNode] = (byte)propStoreCollection[i][nextGenerator][valuesSet];
                }
                logCount = 0;
                if (++valuesSet == wrapperLength)
                {
                    valuesSet = 0;
                    containerLength++;
                    nextGenerator++;
                    if (containerLength == namesCache)
                    {
                        CleanAssembly();
                    }
                }
            }
        }

        /// <summary>
        /// Returns the sample PublishMenuItem would return next without moving the column, row or
        /// component counters. It still decodes a new MCU row when the buffer is used up.
        /// </summary>
        private int UncheckDomain()
        {
            if (containerLength >= namesCache)
            {
                return -1;
            }
            if (syncObjectHandle || !firstNode)
            {
                return activeNode[logCount][containerLength * nodeID + valuesSet];
            }
            if (nextGenerator >= handlerID)
            {
                if (!RemoveDomain())
                {
                    containerLength = namesCache;
                    return -1;
                }
                logCount = 0;
                valuesSet = 0;
                nextGenerator = 0;
            }
            return propStoreCollection[logCount][nextGenerator][valuesSet];
        }

        /// <summary>
        /// State reset at the start of a scan and after each restart marker. Bit buffer, restart
        /// countdown, DC predictors and the empty-block run all start over, matching the entropy
        /// coder's reset at those points.
        /// </summary>
        private void UpdateNetwork()
        {
            sessionMap = 0;
            lineCache = filterHeader;
            for (int i = 0; i < addressInitialized; i++)
            {
                optionsLength[i].nodeID = 0;
            }
            keywordsInitialized = 0;
        }

        /// <summary>
        /// Decodes one MCU row of a baseline interleaved scan into propStoreCollection. For each
        /// MCU it decodes, dequantizes and inverse-transforms every block, expands subsampled
        /// components to MCU resolution, and then converts colour. It returns false when a block or
        /// restart marker fails.
        /// </summary>
        private bool RemoveDomain()
        {
            int[] coefficients = new int[64];
            int[] samples = new int[64];
            int x = 0;
            while (x < wrapperLength)
            {
                // A restart is due once lineCache reaches zero. The next marker must be the
                // expected one, or the row is abandoned.
                if (filterHeader > 0 && lineCache == 0)
                {
                    if (SortSelection() != idCollection)
                    {
                        return false;
                    }
                    if (++idCollection == 216)
                    {
                        idCollection = 208;
                    }
                    UpdateNetwork();
                }
                for (int i = 0; i < addressInitialized; i++)
                {
                    int hSamp = optionsLength[i].firstNode;
                    int vSamp = optionsLength[i].nodeInstance;
                    // Block footprint in pixels for this component. For example, in a 16x16 MCU,
                    // luma with factor 2 gets 8 x 8 and chroma with factor 1 gets 16 x 16, a scale
                    // of 2.
                    int blockWidth = nodeInstance / hSamp;
                    int blockHeight = handlerID / vSamp;
                    int scaleX = blockWidth / 8;
                    int scaleY = blockHeight / 8;
                    int j = 0;
                    while (j < handlerID)
                    {
                        int k = 0;
                        while (k < nodeInstance)
                        {
                            // Each component uses the DC and AC tables chosen in the scan header
                            // and keeps its own predictor.
                            if (!DeleteMethod(childWrapper[outputList.nodeInstance[i]], urlInstance[outputList.handlerID[i]], ref optionsLength[i].nodeID, coefficients))
                            {
                                return false;
                            }
                            // Dequantizes with the component's table and turns the 64 coefficients
                            // into 64 samples in 0..255.
                            ToggleAssembly(rootTimer[optionsLength[i].handlerID], coefficients, samples);
                            if (scaleX == 1 && scaleY == 1)
                            {
                                int row = 0;
                                int index = 0;
                                while (row < 8)
                                {
                                    int[] line = propStoreCollection[i][j + row];
                                    int start = x + k;
                                    line[start] = samples[index];
                                    line[start + 1] = samples[index + 1];
                                    line[start + 2] = samples[index + 2];
                                    line[start + 3] = samples[index + 3];
                                    line[start + 4] = samples[index + 4];
                                    line[start + 5] = samples[index + 5];
                                    line[start + 6] = samples[index + 6];
                                    line[start + 7] = samples[index + 7];
                                    row++;
                                    index += 8;
                                }
                            }
                            else if (scaleX == 2 && scaleY == 2)
                            {
                                int row = 0;
                                int index = 0;
                                while (row < 16)
                                {
                                    int[] upper = propStoreCollection[i][j + row];
                                    int[] lower = propStoreCollection[i][j + row + 1];
                                    int start = x + k;
                                    for (int n = 0; n < 8; n++)
                                    {
                                        int value = samples[index + n];
                                        upper[start + 2 * n] = value;
                                        upper[start + 2 * n + 1] = value;
                                        lower[start + 2 * n] = value;
                                        lower[start + 2 * n + 1] = value;
                                    }
                                    row += 2;
                                    index += 8;
                                }
                            }
                            else
                            {
                                // Other sampling ratios repeat each sample scaleX times across and
                                // scaleY times down.
                                int row = 0;
                                int index = 0;
                                int yOffset = 0;
                                while (row < 8)
                                {
                                    int col = 0;
                                    int xOffset = 0;
                                    while (col < 8)
                                    {
                                        for (int dy = 0; dy < scaleY; dy++)
                                        {
                                            for (int dx = 0; dx < scaleX; dx++)
                                            {
                                                propStoreCollection[i][j + yOffset + dy][x + k + xOffset + dx] = samples[index];
                                            }
                                        }
                                        index++;
                                        col++;
                                        xOffset += scaleX;
                                    }
                                    row++;
                                    yOffset += scaleY;
                                }
                            }
                            k += blockWidth;
                        }
                        j += blockHeight;
                    }
                }
                // One MCU has been decoded, so the restart countdown drops by one.
                lineCache--;
                if (nodePosition != 0)
                {
                    if (addressInitialized == 3)
                    {
                        for (int j = 0; j < handlerID; j++)
                        {
                            int k = 0;
                            while (k < nodeInstance)
                            {
                                int luma = propStoreCollection[0][j][x + k];
                                int cb = propStoreCollection[1][j][x + k] - 128;
                                int cr = propStoreCollection[2][j][x + k] - 128;
                                // Fixed-point YCbCr to RGB with coefficients scaled by 65536;
                                // adding 32768 before the shift rounds. For example, luma 100 and
                                // Cr byte 138 (cr = 10) give red = (6553600 + 918810 + 32768) >>
                                // 16 = 114.
                                int red = luma * 65536 + 91881 * cr + 32768 >> 16;
                                propStoreCollection[0][j][x + k] = currentWindow[256 + red];
                                int green = luma * 65536 - 22553 * cb - 46802 * cr + 32768 >> 16;
                                propStoreCollection[1][j][x + k] = currentWindow[256 + green];
                                int blue = luma * 65536 + 116130 * cb + 32768 >> 16;
                                propStoreCollection[2][j][x + k] = currentWindow[256 + blue];
                                k++;
                            }
                        }
                    }
                    else if (addressInitialized == 4)
                    {
                        for (int j = 0; j < handlerID; j++)
                        {
                            int k = 0;
                            while (k < nodeInstance)
                            {
                                int luma = propStoreCollection[0][j][x + k];
                                int cb = propStoreCollection[1][j][x + k] - 128;
                                int cr = propStoreCollection[2][j][x + k] - 128;
                                int red = luma * 65536 + 91881 * cr + 32768 >> 16;
                                // With four components the converted channels are inverted, and
                                // the fourth channel is left as decoded.
                                propStoreCollection[0][j][x + k] = 255 - currentWindow[256 + red];
                                int green = luma * 65536 - 22553 * cb - 46802 * cr + 32768 >> 16;
                                propStoreCollection[1][j][x + k] = 255 - currentWindow[256 + green];
                                int blue = luma * 65536 + 116130 * cb + 32768 >> 16;
                                propStoreCollection[2][j][x + k] = 255 - currentWindow[256 + blue];
                                k++;
                            }
                        }
                    }
                }
                // Moves one MCU to the right. The buffer is nodeID wide, so the last, partly
                // outside MCU still fits.
                x += this.nodeInstance;
            }
            return true;
        }

        /// <summary>
        /// Decodes one whole scan into the activeNode planes, reading each block's stored
        /// coefficients, updating them and storing them back. Repeated scans therefore build up
        /// coefficients over several passes. It returns silently on any decoding or restart failure
        /// and leaves the rest to the next ViewDomain call.
        /// </summary>
        private void GenerateContext()
        {
            int[] coefficients = new int[64];
            int offset;
            int stepX;
            int stepY;
            int component;
            int blockX;
            int blockY;
            // A scan with a single component steps one block of that component at a time. Scans
            // with more components step whole MCUs.
            if (outputList.firstNode == 1)
            {
                for (component = 0; component < addressInitialized; component++)
                {
                    if (outputList.syncObjectHandle[component])
                    {
                        break;
                    }
                }
                stepX = this.nodeInstance / optionsLength[component].firstNode;
                stepY = handlerID / optionsLength[component].nodeInstance;
            }
            else
            {
                stepX = this.nodeInstance;
                stepY = handlerID;
            }
            int i = 0;
            while (i < namesCache)
            {
                int j = 0;
                while (j < wrapperLength)
                {
                    if (filterHeader > 0 && lineCache == 0)
                    {
                        if (SortSelection() != idCollection)
                        {
                            return;
                        }
                        if (++idCollection == 216)
                        {
                            idCollection = 208;
                        }
                        UpdateNetwork();
                    }
                    for (component = 0; component < addressInitialized; component++)
                    {
                        if (outputList.syncObjectHandle[component])
                        {
                            int hSamp = optionsLength[component].firstNode;
                            int vSamp = optionsLength[component].nodeInstance;
                            // Footprint of one block of this component in MCU pixels; rowStep is
                            // how many plane rows separate consecutive coefficient rows.
                            int blockWidth = this.nodeInstance / hSamp;
                            int blockHeight = handlerID / vSamp;
                            int rowStep = blockHeight / 8;
                            blockY = 0;
                            while (blockY < stepY)
                            {
                                blockX = 0;
                                while (blockX < stepX)
                                {
                                    int[] plane = activeNode[component];
                                    // Coefficients sit at the block's top-left corner: 8
                                    // contiguous ints per row, with rows rowStep plane rows apart.
                                    // TestMenuItem reads them with the same stride.
                                    offset = (i + blockY) * nodeID + (j + blockX);
                                    int row = 0;
                                    int index = 0;
                                    while (row < 8)
                                    {
                                        coefficients[index] = plane[offset];
                                        coefficients[index + 1] = plane[offset + 1];
                                        coefficients[index + 2] = plane[offset + 2];
                                        coefficients[index + 3] = plane[offset + 3];
                                        coefficients[index + 4] = plane[offset + 4];
                                        coefficients[index + 5] = plane[offset + 5];
                                        coefficients[index + 6] = plane[offset + 6];
                                        coefficients[index + 7] = plane[offset + 7];
                                        offset += nodeID * rowStep;
                                        row++;
                                        index += 8;
                                    }
                                    // Progressive scans refine the existing values. Baseline scans
                                    // decode all 64 coefficients afresh.
                                    if (syncObjectHandle)
                                    {
                                        if (!DeleteIcon(childWrapper[outputList.nodeInstance[component]], urlInstance[outputList.handlerID[component]], ref optionsLength[component].nodeID, coefficients))
                                        {
                                            return;
                                        }
                                    }
                                    else if (!DeleteMethod(childWrapper[outputList.nodeInstance[component]], urlInstance[outputList.handlerID[component]], ref optionsLength[component].nodeID, coefficients))
                                    {
                                        return;
                                    }
                                    // The refined coefficients go back to the same 64 slots they
                                    // were read from.
                                    plane = activeNode[component];
                                    offset = (i + blockY) * nodeID + (j + blockX);
                                    row = 0;
                                    index = 0;
                                    while (row < 8)
                                    {
                                        plane[offset] = coefficients[index];
                                        plane[offset + 1] = coefficients[index + 1];
                                        plane[offset + 2] = coefficients[index + 2];
                                        plane[offset + 3] = coefficients[index + 3];
                                        plane[offset + 4] = coefficients[index + 4];
                                        plane[offset + 5] = coefficients[index + 5];
                                        plane[offset + 6] = coefficients[index + 6];
                                        plane[offset + 7] = coefficients[index + 7];
                                        offset += nodeID * rowStep;
                                        row++;
                                        index += 8;
                                    }
                                    blockX += blockWidth;
                                }
                                blockY += blockHeight;
                            }
                        }
                    }
                    lineCache--;
                    j += stepX;
                }
                i += stepY;
            }
        }

        /// <summary>
        /// Decodes one baseline block into the 64-entry array and updates the component's DC
        /// predictor. It returns false when the bit stream ends, a marker appears, or a code is
        /// invalid.
        /// </summary>
        private bool DeleteMethod(ProjectDesigner syncObjectHandle, ProjectDesigner firstNode, ref int nodeInstance, int[] handlerID)
        {
            // The DC symbol is the bit length of the difference from the previous block's DC
            // value; zero means no difference bits follow.
            int size = ChangeConnection(syncObjectHandle);
            if (size == 9999)
            {
                return false;
            }
            int value;
            if (size > 0)
            {
                value = ResolveQueue(size);
                if (value == 9999)
                {
                    return false;
                }
            }
            else
            {
                value = 0;
            }
            // The stored DC is the running sum of differences, so a restart or a new scan must
            // reset the predictor first.
            handlerID[0] = (nodeInstance += value);
            for (int k = 1; k < 64; k++)
            {
                handlerID[k] = 0;
            }
            int index = 1;
            int symbol;
            while (index < 64)
            {
                int run = 0;
                symbol = ChangeConnection(firstNode);
                // Symbol 240 stands for 16 zeros. Up to three such symbols in a row are folded
                // into the run before the next symbol is read.
                while (symbol == 240 && run < 48)
                {
                    run += 16;
                    symbol = ChangeConnection(firstNode);
                }
                if (symbol == 9999)
                {
                    return false;
                }
                // Symbol 0 ends the block, and the remaining coefficients stay zero.
                if (symbol == 0)
                {
                    break;
                }
                // High nibble: zeros to skip. Low nibble: bit length of the value. For example,
                // symbol 35 skips 2 zeros and reads a 3-bit value.
                run += (symbol >> 4 & 15);
                size = (symbol & 15);
                value = ResolveQueue(size);
                if (value == 9999)
                {
                    return false;
                }
                // A run that goes past position 63 drops the value, so the array is never indexed
                // out of range.
                index += run;
                if (index < 64)
                {
                    int position = idDisposed[index++];
                    handlerID[position] = value;
                }
            }
            return true;
        }

        /// <summary>
        /// Decodes or refines one block in a progressive scan, covering the positions from
        /// outputList.nodeID to outputList.lastCaption. Values are shifted left by the low nibble
        /// of the scan's approximation byte. When the high nibble is nonzero, single bits refine
        /// values that are already nonzero. It returns false on a bit stream or table failure.
        /// </summary>
        private bool DeleteIcon(ProjectDesigner syncObjectHandle, ProjectDesigner firstNode, ref int nodeInstance, int[] handlerID)
        {
            // A start position of 0 means this scan carries DC data.
            int position = outputList.nodeID;
            if (position == 0)
            {
                int value;
                // First DC pass: the difference is decoded and added to the predictor, and the
                // predictor is shifted into the coefficient.
                if (outputList.optionsLength == 0)
                {
                    int size = ChangeConnection(syncObjectHandle);
                    if (size == 9999)
                    {
                        return false;
                    }
                    if (size > 0)
                    {
                        value = ResolveQueue(size);
                        if (value == 9999)
                        {
                            return false;
                        }
                    }
                    else
                    {
                        value = 0;
                    }
                    handlerID[0] += (nodeInstance += value) << outputList.outputList;
                }
                else
                {
                    // DC refinement pass: one bit adds 1 << shift to the coefficient.
                    value = ViewCommand();
                    if (value == -1)
                    {
                        return false;
                    }
                    handlerID[0] += value << outputList.outputList;
                }
                position++;
            }
            // A scan whose last position is 0 carries DC only.
            if (outputList.lastCaption == 0)
            {
                return true;
            }
            // Inside a run of empty blocks, no symbols are read. Only correction bits for
            // coefficients that are already nonzero are consumed.
            if (keywordsInitialized > 0)
            {
                while (position <= outputList.lastCaption)
                {
                    int index = idDisposed[position++];
                    if (handlerID[index] != 0)
                    {
                        int bit = ViewCommand();
                        if (bit == -1)
                        {
                            return false;
                        }
                        if (bit != 0)
                        {
                            handlerID[index] += 1 << outputList.outputList;
                        }
                    }
                }
                keywordsInitialized--;
                return true;
            }
            while (position <= outputList.lastCaption)
            {
                int symbol = ChangeConnection(firstNode);
                if (symbol == 9999)
                {
                    return false;
                }
                // Symbol 240 steps over 16 positions whose coefficients are zero, reading a
                // correction bit for each nonzero one passed on the way.
                if (symbol == 240)
                {
                    int zeros = 0;
                    while (zeros < 16)
                    {
                        int index = idDisposed[position++ % idDisposed.Length];
                        if (handlerID[index] == 0)
                        {
                            zeros++;
                        }
                        else
                        {
                            int bit = ViewCommand();
                            if (bit == -1)
                            {
                                return false;
                            }
                            if (bit != 0)
                            {
                                handlerID[index] += 1 << outputList.outputList;
                            }
                        }
                    }
                }
                else
                {
                    // A zero low nibble starts a run of empty blocks. With r extra bits b, the run
                    // length is 2^r + b, counting this block. For example, r = 2 and bits 01 give
                    // 5.
                    if ((symbol & 15) == 0)
                    {
                        int runBits = symbol >> 4;
                        keywordsInitialized = 0;
                        for (int l = 0; l < runBits; l++)
                        {
                            int bit = ViewCommand();
                            if (bit == -1)
                            {
                                return false;
                            }
                            keywordsInitialized = (keywordsInitialized << 1 | bit);
                        }
                        // The current block uses up one unit of the run right away, after its
                        // remaining nonzero coefficients are refined.
                        keywordsInitialized += 1 << runBits;
                        while (position <= outputList.lastCaption)
                        {
                            int coefficient = idDisposed[position++];
                            if (handlerID[coefficient] != 0)
                            {
                                int bit = ViewCommand();
                                if (bit == -1)
                                {
                                    return false;
                                }
                                if (bit != 0)
                                {
                                    handlerID[coefficient] += 1 << outputList.outputList;
                                }
                            }
                        }
                        keywordsInitialized--;
                        return true;
                    }
                    // In refinement scans the size is 1, so ResolveQueue yields +1 for bit 1 and
                    // -1 for bit 0.
                    int run = symbol >> 4 & 15;
                    int size = symbol & 15;
                    int value = ResolveQueue(size);
                    if (value == 9999)
                    {
                        return false;
                    }
                    int target;
                    int skipped = 0;
                    // Counts run + 1 zero positions, refining nonzero coefficients along the way.
                    // The last zero position found receives the new value.
                    do
                    {
                        target = idDisposed[position++ % idDisposed.Length];
                        while (handlerID[target] != 0)
                        {
                            int bit = ViewCommand();
                            if (bit == -1)
                            {
                                return false;
                            }
                            if (bit != 0)
                            {
                                handlerID[target] += 1 << outputList.outputList;
                            }
                            target = idDisposed[position++ % idDisposed.Length];
                        }
                        skipped++;
                    }
                    while (skipped <= run);
                    handlerID[target] = value << outputList.outputList;
                }
            }
            return true;
        }

        /// <summary>
        /// Turns the coefficient planes into pixels in place, one MCU at a time. For each block it
        /// gathers the 64 coefficients from their strided slots, inverse-transforms them, and
        /// writes the samples back over the block's footprint. Then it applies the same colour
        /// conversion as RemoveDomain to the whole MCU.
        /// </summary>
        private void TestMenuItem()
        {
            int[] coefficients = new int[64];
            int[] samples = new int[64];
            for (int i = 0; i < lastCaption; i += handlerID)
            {
                for (int j = 0; j < nodeID; j += nodeInstance)
                {
                    for (int k = 0; k < addressInitialized; k++)
                    {
                        short[] table = rootTimer[optionsLength[k].handlerID];
                        int hSamp = optionsLength[k].firstNode;
                        int vSamp = optionsLength[k].nodeInstance;
                        int blockWidth = nodeInstance / hSamp;
                        int blockHeight = handlerID / vSamp;
                        int scaleX = blockWidth / 8;
                        int scaleY = blockHeight / 8;
                        for (int l = 0; l < handlerID; l += blockHeight)
                        {
                            for (int m = 0; m < nodeInstance; m += blockWidth)
                            {
                                int[] plane = activeNode[k];
                                // Each block's coefficients are read completely before its
                                // footprint is overwritten. The footprint covers exactly the
                                // coefficient slots, so no neighbouring block is disturbed.
                                int offset = (i + l) * nodeID + (j + m);
                                int row = 0;
                                int index = 0;
                                while (row < 8)
                                {
                                    coefficients[index] = plane[offset];
                                    coefficients[index + 1] = plane[offset + 1];
                                    coefficients[index + 2] = plane[offset + 2];
                                    coefficients[index + 3] = plane[offset + 3];
                                    coefficients[index + 4] = plane[offset + 4];
                                    coefficients[index + 5] = plane[offset + 5];
                                    coefficients[index + 6] = plane[offset + 6];
                                    coefficients[index + 7] = plane[offset + 7];
                                    offset += nodeID * scaleY;
                                    row++;
                                    index += 8;
                                }
                                // Uses the quantization table named by this component's frame
                                // record.
                                ToggleAssembly(table, coefficients, samples);
                                plane = activeNode[k];
                                offset = (i + l) * nodeID + (j + m);
                                // The & 255 keeps only the low 8 bits of each sample written into
                                // the int planes.
                                if (scaleX == 1 && scaleY == 1)
                                {
                                    row = 0;
                                    index = 0;
                                    while (row < 8)
                                    {
                                        plane[offset] = (samples[index] & 255);
                                        plane[offset + 1] = (samples[index + 1] & 255);
                                        plane[offset + 2] = (samples[index + 2] & 255);
                                        plane[offset + 3] = (samples[index + 3] & 255);
                                        plane[offset + 4] = (samples[index + 4] & 255);
                                        plane[offset + 5] = (samples[index + 5] & 255);
                                        plane[offset + 6] = (samples[index + 6] & 255);
                                        plane[offset + 7] = (samples[index + 7] & 255);
                                        offset += nodeID;
                                        row++;
                                        index += 8;
                                    }
                                }
                                else if (scaleX == 2 && scaleY == 2)
                                {
                                    // next points at the row below offset, so each sample fills a
                                    // 2x2 square and the loop advances two rows at a time.
                                    int next = offset + nodeID;
                                    row = 0;
                                    index = 0;
                                    while (row < 16)
                                    {
                                        plane[offset] = (plane[offset + 1] = (plane[next] = (plane[next + 1] = (samples[index] & 255))));
                                        plane[offset + 2] = (plane[offset + 3] = (plane[next + 2] = (plane[next + 3] = (samples[index + 1] & 255))));
                                        plane[offset + 4] = (plane[offset + 5] = (plane[next + 4] = (plane[next + 5] = (samples[index + 2] & 255))));
                                        plane[offset + 6] = (plane[offset + 7] = (plane[next + 6] = (plane[next + 7] = (samples[index + 3] & 255))));
                                        plane[offset + 8] = (plane[offset + 9] = (plane[next + 8] = (plane[next + 9] = (samples[index + 4] & 255))));
                                        plane[offset + 10] = (plane[offset + 11] = (plane[next + 10] = (plane[next + 11] = (samples[index + 5] & 255))));
                                        plane[offset + 12] = (plane[offset + 13] = (plane[next + 12] = (plane[next + 13] = (samples[index + 6] & 255))));
                                        plane[offset + 14] = (plane[offset + 15] = (plane[next + 14] = (plane[next + 15] = (samples[index + 7] & 255))));
                                        offset += nodeID * 2;
                                        next += nodeID * 2;
                                        row += 2;
                                        index += 8;
                                    }
                                }
                                else
                                {
                                    // Repeats each sample over a scaleX by scaleY rectangle for
                                    // other sampling ratios.
                                    index = 0;
                                    row = 0;
                                    while (row < 8)
                                    {
                                        int col = 0;
                                        int xOffset = 0;
                                        while (col < 8)
                                        {
                                            int target = offset + xOffset;
                                            for (int dy = 0; dy < scaleY; dy++)
                                            {
                                                for (int dx = 0; dx < scaleX; dx++)
                                                {
                                                    plane[target + dx] = (samples[index] & 255);
                                                }
                                                target += nodeID;
                                            }
                                            index++;
                                            col++;
                                            xOffset += scaleX;
                                        }
                                        offset += nodeID * scaleY;
                                        row++;
                                    }
                                }
                            }
                        }
                    }
                    // Conversion runs over the full MCU, including the padding beyond the image
                    // width or height.
                    if (nodePosition != 0)
                    {
                        if (addressInitialized == 3)
                        {
                            for (int l = 0; l < handlerID; l++)
                            {
                                int[] yPlane = activeNode[0];
                                int yOffset = (i + l) * nodeID + j;
                                int[] cbPlane = activeNode[1];
                                int cbOffset = (i + l) * nodeID + j;
                                int[] crPlane = activeNode[2];
                                int crOffset = (i + l) * nodeID + j;
                                for (int m = 0; m < nodeInstance; m++)
                                {
                                    int luma = yPlane[yOffset];
                                    int cb = cbPlane[cbOffset] - 128;
                                    int cr = crPlane[crOffset] - 128;
                                    int red = luma * 65536 + 91881 * cr + 32768 >> 16;
                                    yPlane[yOffset++] = currentWindow[256 + red];
                                    int green = luma * 65536 - 22553 * cb - 46802 * cr + 32768 >> 16;
                                    cbPlane[cbOffset++] = currentWindow[256 + green];
                                    int blue = luma * 65536 + 116130 * cb + 32768 >> 16;
                                    crPlane[crOffset++] = currentWindow[256 + blue];
                                }
                            }
                        }
                        else if (addressInitialized == 4)
                        {
                            for (int l = 0; l < handlerID; l++)
                            {
                                int[] yPlane = activeNode[0];
                                int yOffset = (i + l) * nodeID + j;
                                int[] cbPlane = activeNode[1];
                                int cbOffset = (i + l) * nodeID + j;
                                int[] crPlane = activeNode[2];
                                int crOffset = (i + l) * nodeID + j;
                                for (int m = 0; m < nodeInstance; m++)
                                {
                                    int luma = yPlane[yOffset];
                                    int cb = cbPlane[cbOffset] - 128;
                                    int cr = crPlane[crOffset] - 128;
                                    int red = luma * 65536 + 91881 * cr + 32768 >> 16;
                                    yPlane[yOffset++] = 255 - currentWindow[256 + red];
                                    int green = luma * 65536 - 22553 * cb - 46802 * cr + 32768 >> 16;
                                    cbPlane[cbOffset++] = 255 - currentWindow[256 + green];
                                    int blue = luma * 65536 + 116130 * cb + 32768 >> 16;
                                    crPlane[crOffset++] = 255 - currentWindow[256 + blue];
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Dequantizes 64 coefficients in place using the table, runs an 8-point fixed-point
        /// inverse DCT over each row and then each column, and writes level-shifted, clamped
        /// samples to the output array.
        /// </summary>
        private void ToggleAssembly(short[] syncObjectHandle, int[] firstNode, int[] nodeInstance)
        {
            for (int i = 0; i < 64; i++)
            {
                firstNode[i] *= syncObjectHandle[i];
            }
            for (int i = 0; i < 64; i += 8)
            {
                // When a row has only its first coefficient set, the whole row becomes that one
                // scaled value. Scaling matches the full path, which multiplies by 5793, shifts by
                // 8 and later halves twice, 10 bits in all.
                if (firstNode[i + 1] == 0 && firstNode[i + 2] == 0 && firstNode[i + 3] == 0 && firstNode[i + 4] == 0 && firstNode[i + 5] == 0 && firstNode[i + 6] == 0 && firstNode[i + 7] == 0)
                {
                    int value = 5793 * firstNode[i] + 512 >> 10;
                    firstNode[i] = value;
                    firstNode[i + 1] = value;
                    firstNode[i + 2] = value;
                    firstNode[i + 3] = value;
                    firstNode[i + 4] = value;
                    firstNode[i + 5] = value;
                    firstNode[i + 6] = value;
                    firstNode[i + 7] = value;
                }
                else
                {
                    // Row pass results keep extra fractional bits, which the column pass and the
                    // final shift by 4 remove.
                    int even0 = 5793 * firstNode[i] + 128 >> 8;
                    int even1 = 5793 * firstNode[i + 4] + 128 >> 8;
                    int even2 = firstNode[i + 2];
                    int even3 = firstNode[i + 6];
                    int odd0 = 2896 * (firstNode[i + 1] - firstNode[i + 7]) + 128 >> 8;
                    int odd1 = 2896 * (firstNode[i + 1] + firstNode[i + 7]) + 128 >> 8;
                    int odd2 = firstNode[i + 3] << 4;
                    int odd3 = firstNode[i + 5] << 4;
                    // Each (a + b + 1) >> 1 butterfly halves its inputs with rounding, which keeps
                    // intermediate values in range.
                    int temp = even0 - even1 + 1 >> 1;
                    even0 = even0 + even1 + 1 >> 1;
                    even1 = temp;
                    temp = even2 * 3784 + even3 * 1567 + 128 >> 8;
                    even2 = even2 * 1567 - even3 * 3784 + 128 >> 8;
                    even3 = temp;
                    temp = odd0 - odd3 + 1 >> 1;
                    odd0 = odd0 + odd3 + 1 >> 1;
                    odd3 = temp;
                    temp = odd1 + odd2 + 1 >> 1;
                    odd2 = odd1 - odd2 + 1 >> 1;
                    odd1 = temp;
                    temp = even0 - even3 + 1 >> 1;
                    even0 = even0 + even3 + 1 >> 1;
                    even3 = temp;
                    temp = even1 - even2 + 1 >> 1;
                    even1 = even1 + even2 + 1 >> 1;
                    even2 = temp;
                    temp = odd0 * 2276 + odd1 * 3406 + 2048 >> 12;
                    odd0 = odd0 * 3406 - odd1 * 2276 + 2048 >> 12;
                    odd1 = temp;
                    temp = odd2 * 799 + odd3 * 4017 + 2048 >> 12;
                    odd2 = odd2 * 4017 - odd3 * 799 + 2048 >> 12;
                    odd3 = temp;
                    firstNode[i] = even0 + odd1;
                    firstNode[i + 7] = even0 - odd1;
                    firstNode[i + 1] = even1 + odd3;
                    firstNode[i + 6] = even1 - odd3;
                    firstNode[i + 2] = even2 + odd2;
                    firstNode[i + 5] = even2 - odd2;
                    firstNode[i + 3] = even3 + odd0;
                    firstNode[i + 4] = even3 - odd0;
                }
            }
            for (int i = 0; i < 8; i++)
            {
                if (firstNode[i + 8] == 0 && firstNode[i + 16] == 0 && firstNode[i + 24] == 0 && firstNode[i + 32] == 0 && firstNode[i + 40] == 0 && firstNode[i + 48] == 0 && firstNode[i + 56] == 0)
                {
                    // Column shortcut: shifting by 14 matches the full path's shift by 12 followed
                    // by two halvings.
                    int value = 5793 * firstNode[i] + 8192 >> 14;
                    firstNode[i] = value;
                    firstNode[i + 8] = value;
                    firstNode[i + 16] = value;
                    firstNode[i + 24] = value;
                    firstNode[i + 32] = value;
                    firstNode[i + 40] = value;
                    firstNode[i + 48] = value;
                    firstNode[i + 56] = value;
                }
                else
                {
                    int even0 = 5793 * firstNode[i] + 2048 >> 12;
                    int even1 = 5793 * firstNode[i + 32] + 2048 >> 12;
                    int even2 = firstNode[i + 16];
                    int even3 = firstNode[i + 48];
                    int odd0 = 2896 * (firstNode[i + 8] - firstNode[i + 56]) + 2048 >> 12;
                    int odd1 = 2896 * (firstNode[i + 8] + firstNode[i + 56]) + 2048 >> 12;
                    int odd2 = firstNode[i + 24];
                    int odd3 = firstNode[i + 40];
                    int temp = even0 - even1 + 1 >> 1;
                    even0 = even0 + even1 + 1 >> 1;
                    even1 = temp;
                    temp = even2 * 3784 + even3 * 1567 + 2048 >> 12;
                    even2 = even2 * 1567 - even3 * 3784 + 2048 >> 12;
                    even3 = temp;
                    temp = odd0 - odd3 + 1 >> 1;
                    odd0 = odd0 + odd3 + 1 >> 1;
                    odd3 = temp;
                    temp = odd1 + odd2 + 1 >> 1;
                    odd2 = odd1 - odd2 + 1 >> 1;
                    odd1 = temp;
                    temp = even0 - even3 + 1 >> 1;
                    even0 = even0 + even3 + 1 >> 1;
                    even3 = temp;
                    temp = even1 - even2 + 1 >> 1;
                    even1 = even1 + even2 + 1 >> 1;
                    even2 = temp;
                    temp = odd0 * 2276 + odd1 * 3406 + 2048 >> 12;
                    odd0 = odd0 * 3406 - odd1 * 2276 + 2048 >> 12;
                    odd1 = temp;
                    temp = odd2 * 799 + odd3 * 4017 + 2048 >> 12;
                    odd2 = odd2 * 4017 - odd3 * 799 + 2048 >> 12;
                    odd3 = temp;
                    firstNode[i] = even0 + odd1;
                    firstNode[i + 56] = even0 - odd1;
                    firstNode[i + 8] = even1 + odd3;
                    firstNode[i + 48] = even1 - odd3;
                    firstNode[i + 16] = even2 + odd2;
                    firstNode[i + 40] = even2 - odd2;
                    firstNode[i + 24] = even3 + odd0;
                    firstNode[i + 32] = even3 - odd0;
                }
            }
            for (int i = 0; i < 64; i++)
            {
                // Divides by 16 with rounding. The offset 384 is the table's 256 plus the 128
                // level shift, so a result of 0 reads entry 384, which is 128.
                int index = 384 + (firstNode[i] + 8 >> 4);
                // An index outside the table leaves that output element unchanged.
                if (index >= 0 && index < this.currentWindow.Length)
                {
                    nodeInstance[i] = this.currentWindow[index];
                }
            }
        }

        /// <summary>
        /// Reads bits until they form a code in the table and returns its symbol, or 9999 when the
        /// data runs out or no code matches within 16 bits. Example with counts 0, 2, 1 for lengths
        /// 1 to 3: bits 1, 0, 0 build 4 at length 3, which equals that length's first code, so it
        /// returns the symbol at that length's offset.
        /// </summary>
        private int ChangeConnection(ProjectDesigner syncObjectHandle)
        {
            short code = 0;
            int length = 0;
            do
            {
                int bit = ViewCommand();
                if (bit == -1)
                {
                    return 9999;
                }
                code = (short)(code << 1 | bit);
                length++;
                // A code of this length is valid when it lies within count codes of the first code
                // for this length.
                if (code - syncObjectHandle.firstNode[length] < syncObjectHandle.nodeInstance[length])
                {
                    code -= syncObjectHandle.firstNode[length];
                    return syncObjectHandle.handlerID[syncObjectHandle.syncObjectHandle[length] + code];
                }
            }
            while (length < 16);
            return 9999;
        }

        /// <summary>
        /// Reads the given number of bits as a signed value. A leading 0 bit marks a negative
        /// number. For example, 3 bits 010 read 2, which is below 4, so the result is 2 - 7 = -5,
        /// while bits 101 give 5.
        /// </summary>
        private int ResolveQueue(int syncObjectHandle)
        {
            int value = 0;
            for (int i = 0; i < syncObjectHandle; i++)
            {
                int bit = ViewCommand();
                if (bit == -1)
                {
                    return 9999;
                }
                value = (value << 1 | bit);
            }
            // For zero bits the shift count wraps to 31 and the comparison fails, so the result is
            // 0.
            if (value < 1 << syncObjectHandle - 1)
            {
                value -= (1 << syncObjectHandle) - 1;
            }
            return value;
        }

        /// <summary>
        /// Returns the next entropy-coded bit, or -1 at the end of the stream or at a marker. A 255
        /// byte counts as data only when 0 follows it (extra 255 bytes in between are skipped). Any
        /// other following byte is consumed and ends the bit stream.
        /// </summary>
        private int ViewCommand()
        {
            if (sessionMap == 0)
            {
                int value;
                if ((value = AllocateDialog()) == -1)
                {
                    return -1;
                }
                if (value == 255)
                {
                    int next;
                    while ((next = AllocateDialog()) == 255)
                    {
                    }
                    if (next != 0)
                    {
                        return -1;
                    }
                }
                firstManager = value;
                sessionMap = 8;
            }
            // Takes bits from the most significant end. For example, byte 181 yields 1, 0, 1, 1,
            // 0, 1, 0, 1.
            int result = firstManager >> sessionMap - 1 & 1;
            sessionMap--;
            return result;
        }

        /// <summary>
        /// Reads marker segments and hands each to its parser until a scan header has been read,
        /// then returns true. It returns false at the end marker, at the end of the stream, on an
        /// unknown marker below 224, or when any parser fails.
        /// </summary>
        internal bool ViewDomain()
        {
            bool done = false;
            int marker = 0;
            while (!done)
            {
                marker = this.SortSelection();
                switch (marker)
                {
                    case -1:
                        return false;
                    // Both 192 and 193 frames are read by FindDeployment and decoded on the
                    // baseline path.
                    case 192:
                    case 193:
                        if (!this.FindDeployment())
                        {
                            return false;
                        }
                        break;
                    case 194:
                        if (!this.DeleteDevice())
                        {
                            return false;
                        }
                        break;
                    case 196:
                        if (!this.UnregisterActivator())
                        {
                            return false;
                        }
                        break;
                    // Marker 216 carries no data and is passed over.
                    case 216:
                        break;
                    case 217:
                        return false;
                    // A scan header ends the loop, so the caller decodes the scan's entropy data
                    // next.
                    case 218:
                        if (!this.PublishActivator())
                        {
                            return false;
                        }
                        done = true;
                        break;
                    case 219:
                        if (!this.QuoteNode())
                        {
                            return false;
                        }
                        break;
                    case 221:
                        if (!this.CopyMenuItem())
                        {
                            return false;
                        }
                        break;
                    case 224:
                        if (!this.ProcessFunction())
                        {
                            return false;
                        }
                        break;
                    case 225:
                        this.DisposeOutline();
                        break;
                    case 238:
                        if (!this.ExtractDatabase())
                        {
                            return false;
                        }
                        break;
                    // Other segments from 224 upward are skipped by their 2-byte length, which
                    // counts itself.
                    default:
                        if (marker < 224)
                        {
                            return false;
                        }
                        int length = this.CheckQueue() - 2;
                        for (int j = 0; j < length; j++)
                        {
                            this.AllocateDialog();
                        }
                        break;
                }
            }
            return true;
        }

        /// <summary>
        /// Reads a frame header: precision, height, width, component count, and then per component
        /// an identifier, sampling nibbles and table index. Precision must be 8, counts 1 to 4,
        /// sampling factors 1 to 4, table index 0 to 3. It marks the frame as baseline.
        /// </summary>
        private bool FindDeployment()
        {
            this.CheckQueue();
            int precision = this.AllocateDialog();
            this.namesCache = this.CheckQueue();
            this.wrapperLength = this.CheckQueue();
            this.addressInitialized = this.AllocateDialog();
            // The count is checked before the precision, so an impossible count also clears
            // addressInitialized.
            if (this.addressInitialized <= 0 || this.addressInitialized > 4)
            {
                this.addressInitialized = 0;
                return false;
            }
            if (precision != 8)
            {
                return false;
            }
            for (int i = 0; i < this.addressInitialized; i++)
            {
                this.optionsLength[i] = new DatabaseToken();
                this.optionsLength[i].syncObjectHandle = this.AllocateDialog();
                int sampling = this.AllocateDialog();
                // High nibble: horizontal factor. Low nibble: vertical factor. For example, byte
                // 33 gives 2 and 1.
                this.optionsLength[i].firstNode = (sampling >> 4 & 15);
                this.optionsLength[i].nodeInstance = (sampling & 15);
                this.optionsLength[i].handlerID = this.AllocateDialog();
                if (this.optionsLength[i].firstNode < 1 || this.optionsLength[i].firstNode > 4 || this.optionsLength[i].nodeInstance < 1 || this.optionsLength[i].nodeInstance > 4 || this.optionsLength[i].handlerID < 0 || this.optionsLength[i].handlerID >= 4)
                {
                    return false;
                }
            }
            this.syncObjectHandle = false;
            return true;
        }

        /// <summary>
        /// Same header layout and checks as FindDeployment, but it marks the frame as progressive
        /// so GenerateContext uses DeleteIcon.
        /// </summary>
        private bool DeleteDevice()
        {
            this.CheckQueue();
            int precision = this.AllocateDialog();
            this.namesCache = this.CheckQueue();
            this.wrapperLength = this.CheckQueue();
            this.addressInitialized = this.AllocateDialog();
            if (this.addressInitialized <= 0 || this.addressInitialized > 4)
            {
                this.addressInitialized = 0;
                return false;
            }
            if (precision != 8)
            {
                return false;
            }
            for (int i = 0; i < this.addressInitialized; i++)
            {
                this.optionsLength[i] = new DatabaseToken();
                this.optionsLength[i].syncObjectHandle = this.AllocateDialog();
                int sampling = this.AllocateDialog();
                this.optionsLength[i].firstNode = (sampling >> 4 & 15);
                this.optionsLength[i].nodeInstance = (sampling & 15);
                this.optionsLength[i].handlerID = this.AllocateDialog();
                if (this.optionsLength[i].firstNode < 1 || this.optionsLength[i].firstNode > 4 || this.optionsLength[i].nodeInstance < 1 || this.optionsLength[i].nodeInstance > 4 || this.optionsLength[i].handlerID < 0 || this.optionsLength[i].handlerID >= 4)
                {
                    return false;
                }
            }
            this.syncObjectHandle = true;
            return true;
        }

        /// <summary>
        /// Reads a scan header: the components in the scan with their DC and AC table nibbles, then
        /// the first and last coefficient position and the approximation byte. It checks the
        /// segment length and rejects unknown component identifiers and table indexes above 3.
        /// </summary>
        private bool PublishActivator()
        {
            int length = this.CheckQueue() - 2;
            this.outputList.firstNode = this.AllocateDialog();
            if (this.outputList.firstNode <= 0 || this.outputList.firstNode > 4)
            {
                this.outputList.firstNode = 0;
                return false;
            }
            length--;
            // Each listed component takes 2 bytes, and 3 more follow. For example, a
            // three-component scan needs 9 bytes after the count.
            if (length != 2 * this.outputList.firstNode + 3)
            {
                return false;
            }
            // This comparison decides between the streaming and whole-image paths for a baseline
            // frame.
            this.firstNode = (this.outputList.firstNode == this.addressInitialized);
            for (int i = 0; i < this.addressInitialized; i++)
            {
                this.outputList.syncObjectHandle[i] = false;
            }
            for (int j = 0; j < this.outputList.firstNode; j++)
            {
                int componentId = this.AllocateDialog();
                int k;
                // Components usually appear in frame order, so the same index is tried before
                // searching all records.
                if (componentId == this.optionsLength[j].syncObjectHandle)
                {
                    k = j;
                }
                else
                {
                    for (k = 0; k < this.addressInitialized; k++)
                    {
                        if (componentId == this.optionsLength[k].syncObjectHandle)
                        {
                            break;
                        }
                    }
                    if (k == this.addressInitialized)
                    {
                        return false;
                    }
                }
                this.outputList.syncObjectHandle[k] = true;
                int tables = this.AllocateDialog();
                // A -1 from the end of the stream fails the check instead of becoming a table
                // index.
                if (tables < 0 || (tables >> 4 & 15) >= 4 || (tables & 15) >= 4)
                {
                    return false;
                }
                this.outputList.nodeInstance[k] = (tables >> 4 & 15);
                this.outputList.handlerID[k] = (tables & 15);
            }
            // Start and end positions limit the coefficients DeleteIcon touches. Baseline decoding
            // ignores them and always reads full blocks.
            this.outputList.nodeID = this.AllocateDialog();
            this.outputList.lastCaption = this.AllocateDialog();
            int approximation = this.AllocateDialog();
            this.outputList.optionsLength = (approximation >> 4 & 15);
            this.outputList.outputList = (approximation & 15);
            return true;
        }

        /// <summary>
        /// Reads one or more quantization tables from a 219 segment. Each table starts with a byte
        /// holding a precision nibble (0 for 8-bit entries, 1 for 16-bit) and an id below 4.
        /// </summary>
        private bool QuoteNode()
        {
            int remaining = this.CheckQueue() - 2;
            while (remaining > 0)
            {
                int tableId = this.AllocateDialog();
                int precision = tableId >> 4 & 15;
                tableId &= 15;
                if (precision > 1 || tableId >= 4)
                {
                    return false;
                }
                // Only a table that directly follows the last loaded id increases the count.
                if (tableId == this.variableCollection)
                {
                    this.variableCollection = tableId + 1;
                }
                for (int i = 0; i < 64; i++)
                {
                    if (precision != 0)
                    {
                        // Entries arrive in coded order and are stored through idDisposed, the
                        // same mapping the block decoders use for coefficients.
                        this.rootTimer[tableId][idDisposed[i]] = (short)this.CheckQueue();
                    }
                    else
                    {
                        this.rootTimer[tableId][idDisposed[i]] = (short)this.AllocateDialog();
                    }
                }
                // Each table uses 1 id byte plus 64 or 128 entry bytes of the segment.
                if (precision != 0)
                {
                    remaining -= 129;
                }
                else
                {
                    remaining -= 65;
                }
            }
            return true;
        }

        /// <summary>
        /// Reads one or more Huffman tables from a 196 segment. Bit 16 of the first byte selects an
        /// AC table, otherwise DC, and the low nibble is the id.
        /// </summary>
        private bool UnregisterActivator()
        {
            int remaining = this.CheckQueue() - 2;
            while (remaining > 0)
            {
                int tableInfo = this.AllocateDialog();
                remaining--;
                if ((tableInfo & 15) >= 4)
                {
                    return false;
                }
                ProjectDesigner projectDesigner;
                if ((tableInfo & 16) != 0)
                {
                    tableInfo &= 15;
                    if (tableInfo >= this.firstLine)
                    {
                        this.firstLine = tableInfo + 1;
                    }
                    projectDesigner = this.urlInstance[tableInfo];
                }
                else
                {
                    tableInfo &= 15;
                    if (tableInfo >= this.activeColor)
                    {
                        this.activeColor = tableInfo + 1;
                    }
                    projectDesigner = this.childWrapper[tableInfo];
                }
                int total = 0;
                short code = 0;
                // Builds canonical codes: each length's first code is the previous first code plus
                // the previous count, doubled. For example, counts 0, 2, 1 give first codes 0, 0
                // and 4 for lengths 1 to 3.
                for (int length = 1; length <= 16; length++)
                {
                    int count = this.AllocateDialog();
                    projectDesigner.syncObjectHandle[length] = total;
                    projectDesigner.firstNode[length] = code;
                    projectDesigner.nodeInstance[length] = (short)count;
                    total += count;
                    code = (short)(code + count << 1);
                }
                remaining -= 16;
                for (int i = 0; i < total; i++)
                {
                    projectDesigner.handlerID[i] = this.AllocateDialog();
                }
                remaining -= total;
            }
            return true;
        }

        /// <summary>
        /// Reads the restart interval. The segment length must be exactly 4 bytes.
        /// </summary>
        private bool CopyMenuItem()
        {
            if (this.CheckQueue() != 4)
            {
                return false;
            }
            this.filterHeader = this.CheckQueue();
            return true;
        }

        /// <summary>
        /// Reads a 224 segment, records whether it starts with the JFIF identifier, and skips the
        /// rest of its bytes. It returns false if the stream ends inside the segment.
        /// </summary>
        private bool ProcessFunction()
        {
            int remaining = this.CheckQueue();
            remaining -= 2;
            if (remaining >= 5)
            {
                char[] identifier = new char[5];
                for (int i = 0; i < 5; i++)
                {
                    int value;
                    if ((value = this.AllocateDialog()) == -1)
                    {
                        return false;
                    }
                    identifier[i] = (char)value;
                }
                remaining -= 5;
                if (identifier[0] == 'J' && identifier[1] == 'F' && identifier[2] == 'I' && identifier[3] == 'F' && identifier[4] == '\0')
                {
                    this.nodeAvailable = true;
                }
            }
            while (remaining > 0)
            {
                if (this.AllocateDialog() == -1)
                {
                    return false;
                }
                remaining--;
            }
            return true;
        }

        /// <summary>
        /// Reads a 238 segment of at least 14 bytes. When the first 12 bytes contain the string
        /// from ClientSettings.CloneDirectory(67857), the last of them becomes the conversion mode,
        /// otherwise the mode reverts to -1. The remaining bytes are skipped.
        /// </summary>
        private bool ExtractDatabase()
        {
            int length = this.CheckQueue();
            if (length < 14)
            {
                return false;
            }
            char[] header = new char[12];
            int i;
            for (i = 0; i < 12; i++)
            {
                int value;
                if ((value = this.AllocateDialog()) == -1)
                {
                    return false;
                }
                header[i] = (char)value;
            }
            int nodePosition;
            string consoleCache = new string(header);
            if (consoleCache.IndexOf(ClientSettings.CloneDirectory(67857)) != -1)
            {
                nodePosition = header[11];
            }
            else
            {
                nodePosition = -1;
            }
            this.nodePosition = nodePosition;
            this.colorCount = true;
            // The length counts its own 2 bytes plus the 12 already read, so length - 14 bytes
            // remain.
            for (i = 14; i < length; i++)
            {
                if (this.AllocateDialog() == -1)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Reads a 225 segment whole. If it has the expected 4-byte signature followed by two zero
        /// bytes, it is parsed with ControlConverter and an entry's value is copied into userData.
        /// </summary>
        private void DisposeOutline()
        {
            byte[] buffer = new byte[64];
            // The length is read with PdfNumberReader.ReadUShort and includes its own 2 bytes,
            // which are subtracted.
            byte[] data = new byte[MivaFen.Services.PdfNumberReader.ReadUShort(this.parentFilter, buffer) - 2];
            this.parentFilter.Read(data, 0, data.Length);
            MemoryStream memoryStream = new MemoryStream(data);
            memoryStream.Read(buffer, 0, 4);
            if (buffer[0] != 69 || buffer[1] != 120 || buffer[2] != 105 || buffer[3] != 102 || MivaFen.Services.PdfNumberReader.ReadUShort(memoryStream, buffer) != 0)
            {
                return;
            }
            long position = memoryStream.Position;
            // Parsing errors are swallowed. The segment has already been consumed, so decoding
            // continues and userData keeps its previous value.
            try
            {
                ControlConverter converter = new ControlConverter();
                converter.Register(memoryStream, position, false, false);
                DomainInfo entry = null;
                // Only the first directory the converter produces is searched, for the key
                // TreeNodeLoader.activeColor.
                if (converter.CloneDirectory[0].ReplaceGroup.TryGetValue(TreeNodeLoader.activeColor, out entry))
                {
                    this.userData = (int)entry.DisposeMethod;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Reads up to the next marker and reports whether it is the end marker 217. Callers only
        /// need the read to happen.
        /// </summary>
        private bool CleanAssembly()
        {
            return this.SortSelection() == 217;
        }

        /// <summary>
        /// Discards bytes until it finds 255 followed by a byte other than 0 or 255, and returns
        /// that byte. Pairs of 255 and 0 are stuffed data and are skipped. At the end of the stream
        /// it returns -1.
        /// </summary>
        private int SortSelection()
        {
            int marker;
            while (true)
            {
                marker = this.AllocateDialog();
                if (marker != 255 && marker != -1)
                {
                    continue;
                }
                while ((marker = this.AllocateDialog()) == 255)
                {
                }
                if (marker != 0)
                {
                    break;
                }
            }
            return marker;
        }

        /// <summary>
        /// Reads a big-endian 16-bit value, or -1 if either byte is missing. For example, bytes 1
        /// and 2 give 258.
        /// </summary>
        private int CheckQueue()
        {
            int high;
            if ((high = this.AllocateDialog()) == -1)
            {
                return -1;
            }
            int low;
            if ((low = this.AllocateDialog()) == -1)
            {
                return -1;
            }
            return high << 8 | low;
        }

        /// <summary>
        /// Returns the next byte as 0 to 255, or -1 at the end of the stream.
        /// </summary>
        private int AllocateDialog()
        {
            return this.parentFilter.ReadByte();
        }
    }
}
