/*
 * Decodes a JPEG byte stream (baseline, extended or progressive frames) into 8-bit component
 * samples and hands them out pixel by pixel or as whole rows. ConnectToolbox drives the work.
 * OpenLine walks the marker segments, storing frame, table and scan state in fields, and stops at
 * each scan header. The scan's entropy data then passes through a byte reader, a bit reader that
 * drops stuffed bytes, Huffman and magnitude decoders, dequantization with an integer inverse DCT,
 * upsampling and an optional fixed-point color conversion. A single interleaved baseline scan is
 * decoded lazily, one MCU row at a time, as HideStore or EditForm consume rows; progressive or
 * non-interleaved images first collect every scan's coefficients in whole-image buffers and
 * convert them all at once.
 */
using System;
using System.IO;

namespace MivaFen.Wpf
{
    /// <summary>
    /// All decoder and cursor state sits in instance fields shared by every method, so one instance
    /// serves one stream at a time and its calls must not interleave.
    /// </summary>
    internal class WindowSet
    {
        /// <summary>
        /// True after a frame header with marker 194 and false after 192 or 193; it selects
        /// whole-image decoding and the progressive block decoder.
        /// </summary>
        private bool activeName;
        /// <summary>
        /// True when the current scan names as many components as the frame; when false,
        /// whole-image buffering is used as well.
        /// </summary>
        private bool keywordsDisposed;
        /// <summary>
        /// MCU width in pixels: eight times the largest horizontal sampling factor, set in
        /// ConnectToolbox.
        /// </summary>
        private int filterID;
        /// <summary>
        /// MCU height in pixels: eight times the largest vertical sampling factor.
        /// </summary>
        private int cancelCollection;
        /// <summary>
        /// Row stride of the sample buffers: the image width rounded up to a whole number of MCUs.
        /// </summary>
        private int handlerCollection;
        /// <summary>
        /// Image height rounded up to whole MCUs; used only by the whole-image path.
        /// </summary>
        private int activeVariable;
        /// <summary>
        /// Color conversion choice: -1 while undecided, 0 for none, and any other value converts
        /// three- or four-component data in CloseMenuItem and IncreaseStream.
        /// </summary>
        private int valuesHandle;
        /// <summary>
        /// Set when an APP0 segment begins with the JFIF signature; ConnectToolbox then converts
        /// three-component images.
        /// </summary>
        private bool address;
        /// <summary>
        /// Set once a segment with marker 238 has been read; exposed through BuildConnection.
        /// </summary>
        private bool timerSet;
        /// <summary>
        /// Restart interval in MCUs from marker 221; 0 disables restart handling.
        /// </summary>
        private int queryCollection;
        /// <summary>
        /// One past the highest quantization table index seen, advanced only when a table arrives
        /// at exactly that index.
        /// </summary>
        private int userDataID;
        /// <summary>
        /// One past the highest DC Huffman table index defined so far.
        /// </summary>
        private int lockInitialized;
        /// <summary>
        /// One past the highest AC Huffman table index defined so far.
        /// </summary>
        private int firstSession;
        /// <summary>
        /// Component cursor of HideStore within the current pixel.
        /// </summary>
        private int cancelInitialized;
        /// <summary>
        /// Column cursor of the read-out, from 0 to width - 1.
        /// </summary>
        private int firstAddress;
        /// <summary>
        /// Row cursor of the read-out; once it reaches parentId every reader reports the end of the
        /// data.
        /// </summary>
        private int lastFont;
        /// <summary>
        /// Row within the current MCU row of the streaming buffers; reaching cancelCollection
        /// triggers decoding of the next MCU row.
        /// </summary>
        private int childManager;
        /// <summary>
        /// MCUs left before a restart marker is expected; decremented after each MCU.
        /// </summary>
        private int filterDisposed;
        /// <summary>
        /// Restart marker code expected next, cycling from 208 through 215 and back.
        /// </summary>
        private int previousOptions;
        /// <summary>
        /// Remaining end-of-band run in progressive AC scans: the number of further blocks whose
        /// band receives no new coefficients.
        /// </summary>
        private int parentSyncObject;
        /// <summary>
        /// Entropy-coded byte currently being consumed bit by bit.
        /// </summary>
        private int versionInstance;
        /// <summary>
        /// Bits of versionInstance not yet consumed (8 down to 0); at 0 the next bit read fetches a
        /// byte.
        /// </summary>
        private int optionsLength;
        /// <summary>
        /// Source stream; every byte the decoder consumes is read from it in order.
        /// </summary>
        private System.IO.Stream lineToken;
        /// <summary>
        /// Caller flag from ConnectToolbox that makes ChangePlugin use four-byte pixels and CMYK
        /// conversion.
        /// </summary>
        private bool optionsList;
        /// <summary>
        /// Fixed-point multipliers of the inverse DCT in SelectEditor (this and the next seven
        /// constants).
        /// </summary>
        private const int childSyncObject = 4017;
        private const int caption = 799;
        private const int filterSet = 3406;
        private const int syncObjectInstance = 2276;
        private const int lastPropStore = 1567;
        private const int rootCaption = 3784;
        private const int query = 5793;
        private const int optionsCount = 2896;
        /// <summary>
        /// Fixed-point multipliers, scaled by 65536, of the color conversion for three- and
        /// four-component images (this and the next three constants).
        /// </summary>
        private const int firstColor = 91881;
        private const int syncObjectCollection = -22553;
        private const int firstPath = -46802;
        private const int currentLog = 116130;
        /// <summary>
        /// Position of value zero inside colorEnabled, so colorEnabled[categoryToken + v] is v
        /// clamped to 0–255 for v from -256 to 511.
        /// </summary>
        private const int categoryToken = 256;
        /// <summary>
        /// Marks the clamp table as filled; checked in the constructor.
        /// </summary>
        private int syncObjectID;
        /// <summary>
        /// Image width in pixels from the frame header.
        /// </summary>
        private int firstSyncObject;
        /// <summary>
        /// Image height from the frame header; ConnectToolbox may replace it with its argument.
        /// </summary>
        private int parentId;
        /// <summary>
        /// Number of frame components, 1 to 4 after a valid header.
        /// </summary>
        private int containerInstance;
        /// <summary>
        /// Value taken from a marker-225 segment by SplitTreeNode; it stays 1 unless that segment
        /// supplies one.
        /// </summary>
        private int activeOutput;
        /// <summary>
        /// Per-component frame data: the id in activeName, horizontal and vertical sampling in
        /// keywordsDisposed and filterID, the quantization table index in cancelCollection, and the
        /// DC predictor in handlerCollection.
        /// </summary>
        private StoreStream[] lockCount = new StoreStream[4];
        /// <summary>
        /// Current scan header: component count, per-frame-component inclusion flags and DC/AC
        /// table indices, spectral start and end in handlerCollection and activeVariable, and the
        /// successive-approximation high and low nibbles in lockCount and lockID.
        /// </summary>
        private DriveSettings lockID = new DriveSettings();
        /// <summary>
        /// Four quantization tables, each stored in natural row-major coefficient order.
        /// </summary>
        private short[][] nameSet = new short[4][];
        /// <summary>
        /// DC Huffman tables by index.
        /// </summary>
        private ConditionDictionary[] previousPath = new ConditionDictionary[4];
        /// <summary>
        /// AC Huffman tables by index.
        /// </summary>
        private ConditionDictionary[] currentCategory = new ConditionDictionary[4];
        /// <summary>
        /// Streaming buffers: per component, one MCU height of rows, each row handlerCollection
        /// samples, holding one decoded MCU row.
        /// </summary>
        private int[][][] fontEnabled = new int[4][][];
        /// <summary>
        /// Whole-image buffers per component with row stride handlerCollection; they hold
        /// coefficients while scans are read and samples after IncreaseStream.
        /// </summary>
        private int[][] previousLock = new int[4][];
        /// <summary>
        /// Clamp table: 256 zeros, then 0 to 255, then 256 entries of 255.
        /// </summary>
        private int[] colorEnabled = new int[768];

        /// <summary>
        /// Stores the stream, marks the color transform undecided, allocates per-component tables
        /// and fills the clamp table; no byte is read until ConnectToolbox.
        /// </summary>
        internal WindowSet(System.IO.Stream activeName)
        {
            lineToken = activeName;
            valuesHandle = -1;
            this.activeName = keywordsDisposed = false;
            firstSyncObject = parentId = 0;
            activeOutput = 1;
            filterID = cancelCollection = 0;
            containerInstance = 0;
            cancelInitialized = 0;
            firstAddress = lastFont = childManager = 0;
            // Row arrays of each component are left null here; ConnectToolbox allocates them once
            // the MCU size is known.
            fontEnabled[0] = new int[32][];
            fontEnabled[1] = new int[32][];
            fontEnabled[2] = new int[32][];
            fontEnabled[3] = new int[32][];
            nameSet[0] = new short[64];
            nameSet[1] = new short[64];
            nameSet[2] = new short[64];
            nameSet[3] = new short[64];
            previousPath[0] = new ConditionDictionary();
            previousPath[1] = new ConditionDictionary();
            previousPath[2] = new ConditionDictionary();
            previousPath[3] = new ConditionDictionary();
            currentCategory[0] = new ConditionDictionary();
            currentCategory[1] = new ConditionDictionary();
            currentCategory[2] = new ConditionDictionary();
            currentCategory[3] = new ConditionDictionary();
            for (int i = 0; i < 4; i++)
            {
                for (int j = 0; j < 32; j++)
                {
                    fontEnabled[i][j] = null;
                }
                previousLock[i] = null;
            }
            // The three loops write indices 0–255 as 0, 256–511 as 0–255 and 512–767 as 255; for
            // example colorEnabled[256 + 300] is 255 and colorEnabled[256 - 5] is 0.
            if (syncObjectID == 0)
            {
                for (int i = -256; i < 0; i++)
                {
                    colorEnabled[categoryToken + i] = 0;
                }
                for (int i = 0; i < categoryToken; i++)
                {
                    colorEnabled[categoryToken + i] = i;
                }
                for (int i = categoryToken; i < 512; i++)
                {
                    colorEnabled[categoryToken + i] = 255;
                }
                syncObjectID = 1;
            }
        }
        /// <summary>
        /// Maps the n-th coefficient in zigzag order to its row-major position in an 8x8 block; the
        /// third coefficient read (index 2) lands at position 8, the first entry of the second row.
        /// </summary>
        private static int[] categoryCollection = new int[64]
        {
         0,  1,  8, 16,  9,  2,  3, 10,
        17, 24, 32, 25, 18, 11,  4,  5,
        12, 19, 26, 33, 40, 48, 41, 34,
        27, 20, 13,  6,  7, 14, 21, 28,
        35, 42, 49, 56, 57, 50, 43, 36,
        29, 22, 15, 23, 30, 37, 44, 51,
        58, 59, 52, 45, 38, 31, 39, 46,
        53, 60, 61, 54, 47, 55, 62, 63
        };
        /// <summary>
        /// Width, height, component count, the marker-225 value and the marker-238 flag; they are
        /// meaningful after ConnectToolbox.
        /// </summary>
        internal int ConnectSelection { get { return firstSyncObject; } }
        internal int UncheckComponent { get { return parentId; } }
        internal int FindWindow { get { return containerInstance; } }
        internal int ListTemplate { get { return activeOutput; } }
        internal bool BuildConnection { get { return timerSet; } }
        /// <summary>
        /// Parses headers up to the first scan and prepares decoding. activeName sets optionsList,
        /// a non-negative keywordsDisposed replaces the frame height, and filterID, if not -1,
        /// chooses the color transform when nothing in the stream decides it. Returns false when
        /// headers are missing or invalid or the buffer size would overflow; then lastFont is set
        /// to parentId so every reader reports end of data.
        /// </summary>
        internal bool ConnectToolbox(bool activeName, int keywordsDisposed, int filterID)
        {
            optionsList = activeName;
            // Every per-image field is reset so the instance can be connected again; the table
            // counts are cleared, but the tables themselves are not.
            this.activeName = this.keywordsDisposed = false;
            firstSyncObject = parentId = 0;
            containerInstance = 0;
            userDataID = 0;
            lockInitialized = 0;
            firstSession = 0;
            address = timerSet = false;
            queryCollection = 0;
            // OpenLine stops after a scan header; false means the end marker, the end of the
            // stream or a bad segment before any scan.
            if (!OpenLine())
            {
                lastFont = parentId;
                return false;
            }
            if (keywordsDisposed >= 0)
            {
                parentId = keywordsDisposed;
            }
            // A single-component image uses one-block MCUs whatever sampling factors its header
            // states.
            if (containerInstance == 1)
            {
                lockCount[0].keywordsDisposed = lockCount[0].filterID = 1;
            }
            // Example: Y at 2x2 and two chroma components at 1x1 give maxima of 2 and 2, scaled
            // below to a 16x16 MCU.
            this.filterID = lockCount[0].keywordsDisposed;
            cancelCollection = lockCount[0].filterID;
            for (int i = 1; i < containerInstance; i++)
            {
                if (lockCount[i].keywordsDisposed > this.filterID) this.filterID = lockCount[i].keywordsDisposed;
                if (lockCount[i].filterID > cancelCollection) cancelCollection = lockCount[i].filterID;
            }
            this.filterID *= 8;
            cancelCollection *= 8;
            // When the stream gave no transform, the order is: JFIF means convert, then the
            // caller's filterID, then component ids 82, 71 and 66 mean no conversion, otherwise
            // convert; any component count other than three gets none.
            if (valuesHandle == -1)
            {
                if (containerInstance == 3)
                {
                    if (address)
                        valuesHandle = 1;
                    else if (filterID != -1)
                        valuesHandle = filterID;
                    else if (lockCount[0].activeName == 82 && lockCount[1].activeName == 71 && lockCount[2].activeName == 66)
                        valuesHandle = 0;
                    else
                        valuesHandle = 1;
                }
                else valuesHandle = 0;
            }
            // Progressive or non-interleaved data needs every scan before any pixel is final, so
            // whole-image buffers are used; otherwise one MCU row is decoded at a time.
            if (this.activeName || !this.keywordsDisposed)
            {
                // Rounds up to whole MCUs: width 100 with 16-pixel MCUs gives ((100 + 15) / 16) *
                // 16 = 112.
                handlerCollection = ((firstSyncObject + this.filterID - 1) / this.filterID) * this.filterID;
                activeVariable = ((parentId + cancelCollection - 1) / cancelCollection) * cancelCollection;
                // The product is checked in 64-bit arithmetic because it becomes the length of
                // each component array.
                if ((long)handlerCollection * activeVariable > int.MaxValue)
                {
                    lastFont = parentId;
                    return false;
                }
                for (int i = 0; i < containerInstance; i++)
                {
                    previousLock[i] = new int[handlerCollection * activeVariable];
                }
                // Each pass resets the restart state and reads one scan's entropy data, then
                // OpenLine looks for the next scan header; the loop ends at the end marker or at a
                // header failure.
                do
                {
                    previousOptions = 208;
                    EditControl();
                    QuoteWindow();
                } while (OpenLine());
                // After the last scan all coefficients become samples, and the read cursors start
                // again at the top-left.
                IncreaseStream();
                cancelInitialized = firstAddress = lastFont = 0;
            }
            else
            {
                // Only one MCU row is held per component: cancelCollection rows of
                // handlerCollection samples each.
                handlerCollection = ((firstSyncObject + this.filterID - 1) / this.filterID) * this.filterID;
                for (int i = 0; i < containerInstance; i++)
                {
                    for (int j = 0; j < cancelCollection; j++)
                    {
                        fontEnabled[i][j] = new int[handlerCollection];
                    }
                }
                cancelInitialized = firstAddress = lastFont = 0;
                // Setting the MCU-row cursor to its limit makes the first read decode the first
                // MCU row.
                childManager = cancelCollection;
                previousOptions = 208;
                EditControl();
            }
            return true;
        }
        /// <summary>
        /// Drains all remaining pixels through EditForm. With keywordsDisposed true the target must
        /// be a PdfImageStream whose first strip receives three bytes per pixel; otherwise each
        /// image row of width × bytesPerPixel bytes is written to the stream. bytesPerPixel is 4
        /// for three components with optionsList set, and the component count otherwise.
        /// </summary>
        internal void ChangePlugin(System.IO.Stream activeName, bool keywordsDisposed)
        {
            int bytesPerPixel = (containerInstance == 3 && optionsList) ? 4 : containerInstance;

            if (keywordsDisposed)
            {
                byte[] row = new byte[bytesPerPixel];

                var image = activeName as MivaFen.Core.PdfImageStream;
                byte[] rgbData = image.Strips[0];

                if (optionsList)
                {
                    double cyan = 0, magenta = 0, yellow = 0;
                    double[] cmyk = new double[4];
                    byte valAR = 0, valAG = 0, valAB = 0;

                    for (int i = 0; i < (firstSyncObject * parentId); i++)
                    {
                        EditForm(row, 0);

                        // Each CMYK byte is scaled to 0–1 and converted; the three results are
                        // rounded back to bytes, so 0.5 becomes (byte)(127.5 + 0.5) = 128.
                        cmyk[0] = (double)row[0] / 255d;
                        cmyk[1] = (double)row[1] / 255d;
                        cmyk[2] = (double)row[2] / 255d;
                        cmyk[3] = (double)row[3] / 255d;
                        MivaFen.Graphics.PdfColorUtility.ConvertCmykToRgb(cmyk, 0, ref cyan, ref magenta, ref yellow);
                        valAR = (byte)((cyan * 255d) + 0.5d);
                        valAG = (byte)((magenta * 255d) + 0.5d);
                        valAB = (byte)((yellow * 255d) + 0.5d);

                        rgbData[3 * i] = valAR;
                        rgbData[(3 * i) + 1] = valAG;
                        rgbData[(3 * i) + 2] = valAB;
                    }
                }
                else
                {
                    // Without optionsList the first three bytes of each pixel are copied
                    // unchanged.
                    for (int i = 0; i < (firstSyncObject * parentId); i++)
                    {
                        EditForm(row, 0);
                        rgbData[3 * i] = row[0];
                        rgbData[(3 * i) + 1] = row[1];
                        rgbData[(3 * i) + 2] = row[2];
                    }
                }
            }
            else
            {
                // One reused buffer holds an image row; EditForm fills it pixel by pixel at
                // offsets k.
                byte[] mcu = new byte[bytesPerPixel * firstSyncObject];

                for (int i = 0; i < parentId; i++)
                {
                    for (int j = 0, k = 0; j < firstSyncObject; j++)
                    {
                        EditForm(mcu, k);
                        k += bytesPerPixel;
                    }
                    activeName.Write(mcu, 0, mcu.Length);
                }
            }
        }
        /// <summary>
        /// Drops all sample buffers so they can be collected; ConnectToolbox allocates new ones.
        /// </summary>
        internal void IncreaseActivator()
        {
            for (int i = 0; i < 4; i++)
            {
                for (int j = 0; j < 32; j++)
                {
                    fontEnabled[i][j] = null;
                }
                previousLock[i] = null;
            }
        }
        /// <summary>
        /// Returns the next sample one component at a time: all components of a pixel, then the
        /// next column, then the next row. Returns -1 after the last row or on a decoding failure.
        /// </summary>
        internal int HideStore()
        {
            if (lastFont >= parentId)
            {
                return -1;
            }
            int value;
            if (this.activeName || !this.keywordsDisposed)
            {
                // Whole-image buffers are indexed as row × stride + column.
                value = previousLock[cancelInitialized][(lastFont * handlerCollection) + firstAddress];
                if (++cancelInitialized == containerInstance)
                {
                    cancelInitialized = 0;
                    if (++firstAddress == firstSyncObject)
                    {
                        firstAddress = 0;
                        ++lastFont;
                    }
                }
            }
            else
            {
                // Streaming mode: when the current MCU row is used up, the next one is decoded
                // first and the cursors restart at its top-left.
                if (childManager >= cancelCollection)
                {
                    if (!CloseMenuItem())
                    {
                        lastFont = parentId;
                        return -1;
                    }
                    cancelInitialized = firstAddress = childManager = 0;
                }
                value = fontEnabled[cancelInitialized][childManager][firstAddress];
                if (++cancelInitialized == containerInstance)
                {
                    cancelInitialized = 0;
                    if (++firstAddress == firstSyncObject)
                    {
                        firstAddress = 0;
                        ++lastFont;
                        ++childManager;
                        // After the last row, the marker that follows the data is read through
                        // AttachContext; its result is not used here.
                        if (lastFont == parentId)
                            AttachContext();
                    }
                }
            }
            return value;
        }
        /// <summary>
        /// Copies all components of the next pixel into activeName starting at keywordsDisposed,
        /// each sample truncated to a byte, and advances one column; once the rows are exhausted
        /// nothing is written.
        /// </summary>
        internal void EditForm(byte[] activeName, int keywordsDisposed)
        {
            if (lastFont >= parentId)
            {
                return;
            }
            if (this.activeName || !this.keywordsDisposed)
            {
                for (int i = 0; i < containerInstance; i++)
                    activeName[i + keywordsDisposed] = (byte)previousLock[i][(lastFont * handlerCollection) + firstAddress];
                // The component cursor returns to 0 because a whole pixel was taken, so a
                // HideStore call made mid-pixel before this one restarts at component 0
                // afterwards.
                cancelInitialized = 0;
                if (++firstAddress == firstSyncObject)
                {
                    firstAddress = 0;
                    ++lastFont;
                }
            }
            else
            {
                if (childManager >= cancelCollection)
                {
                    if (!CloseMenuItem())
                    {
                        lastFont = parentId;
                        return;
                    }
                    cancelInitialized = firstAddress = childManager = 0;
                }
                for (int i = 0; i < containerInstance; i++)
                    activeName[i + keywordsDisposed] = (byte)fontEnabled[i][childManager][firstAddress];
                cancelInitialized = 0;
                if (++firstAddress == firstSyncObject)
                {
                    firstAddress = 0;
                    ++lastFont;
                    ++childManager;
                    if (lastFont == parentId)
                        AttachContext();
                }
            }
        }
        /// <summary>
        /// Returns the sample at the cursors without moving them, though in streaming mode it may
        /// first decode the next MCU row; returns -1 at the end or on failure.
        /// </summary>
        private int ShowServer()
        {
            if (lastFont >= parentId)
            {
                return -1;
            }
            if (this.activeName || !this.keywordsDisposed)
                return previousLock[cancelInitialized][(lastFont * handlerCollection) + firstAddress];
            else
            {
                if (childManager >= cancelCollection)
                {
                    if (!CloseMenuItem())
                    {
                        lastFont = parentId;
                        return -1;
                    }
                    cancelInitialized = firstAddress = childManager = 0;
                }
                return fontEnabled[cancelInitialized][childManager][firstAddress];
            }
        }
        /// <summary>
        /// Resets entropy state at the start of a scan and after each restart marker: it empties
        /// the bit buffer, reloads the restart countdown, zeroes every DC predictor and clears the
        /// end-of-band run.
        /// </summary>
        private void EditControl()
        {
            optionsLength = 0;
            filterDisposed = queryCollection;
            for (int i = 0; i < containerInstance; i++)
            {
                lockCount[i].handlerCollection = 0;
            }
            parentSyncObject = 0;
        }
        /// <summary>
        /// Decodes one MCU row of an interleaved baseline scan into fontEnabled, MCU by MCU across
        /// the width, and color-converts each MCU. Returns false on an unexpected restart marker or
        /// a Huffman failure.
        /// </summary>
        private bool CloseMenuItem()
        {
            int[] block = new int[64];
            int[] vals = new int[64];
            // b is the left column of the MCU; the last MCU may reach into the padding, which
            // handlerCollection covers.
            for (int b = 0; b < firstSyncObject; b += filterID)
            {
                // When the countdown reaches zero, the next marker must be the expected restart
                // marker before decoding goes on.
                if (queryCollection > 0 && filterDisposed == 0)
                {
                    if (CheckProject() != previousOptions)
                    {
                        return false;
                    }
                    if (++previousOptions == 216) previousOptions = 208;
                    EditControl();
                }
                for (int cc = 0; cc < containerInstance; cc++)
                {
                    int hs = lockCount[cc].keywordsDisposed;
                    int vs = lockCount[cc].filterID;
                    // w and h are the pixels one block of this component covers. With a 16x16 MCU,
                    // a 1x1-sampled chroma component has w = h = 16, so w8 = h8 = 2 and each
                    // sample fills a 2x2 square.
                    int w = (filterID / hs);
                    int h = (cancelCollection / vs);
                    int w8 = (w / 8);
                    int h8 = (h / 8);

                    for (int vb = 0; vb < cancelCollection; vb += h)
                    {
                        for (int hb = 0; hb < filterID; hb += w)
                        {
                            // Each block is decoded with this component's DC and AC tables and its
                            // own DC predictor, then dequantized and inverse-transformed into
                            // vals.
                            if (!ChangeWindow(previousPath[lockID.filterID[cc]], currentCategory[lockID.cancelCollection[cc]], ref lockCount[cc].handlerCollection, block))
                            {
                                return false;
                            }
                            SelectEditor(nameSet[lockCount[cc].cancelCollection], block, vals);

                            // Full-resolution blocks are copied straight across, the next case
                            // doubles them in both directions, and the last case writes each
                            // sample into an h8 × w8 area for any other ratio.
                            if (w8 == 1 && h8 == 1)
                            {
                                for (int i = 0, j = 0; i < 8; i++, j += 8)
                                {
                                    var fce = fontEnabled[cc][vb + i];

                                    fce[b + hb + 0] = vals[j + 0];
                                    fce[b + hb + 1] = vals[j + 1];
                                    fce[b + hb + 2] = vals[j + 2];
                                    fce[b + hb + 3] = vals[j + 3];
                                    fce[b + hb + 4] = vals[j + 4];
                                    fce[b + hb + 5] = vals[j + 5];
                                    fce[b + hb + 6] = vals[j + 6];
                                    fce[b + hb + 7] = vals[j + 7];
                                }
                            }
                            else if (w8 == 2 && h8 == 2)
                            {
                                for (int i = 0, j = 0; i < 16; i += 2, j += 8)
                                {
                                    var fce1 = fontEnabled[cc][vb + i];
                                    var fce2 = fontEnabled[cc][vb + i + 1];
                                    fce1[b + hb + 0] = fce1[b + hb + 1] = fce2[b + hb + 0] = fce2[b + hb + 1] = vals[j + 0];
                                    fce1[b + hb + 2] = fce1[b + hb + 3] = fce2[b + hb + 2] = fce2[b + hb + 3] = vals[j + 1];
                                    fce1[b + hb + 4] = fce1[b + hb + 5] = fce2[b + hb + 4] = fce2[b + hb + 5] = vals[j + 2];
                                    fce1[b + hb + 6] = fce1[b + hb + 7] = fce2[b + hb + 6] = fce2[b + hb + 7] = vals[j + 3];
                                    fce1[b + hb + 8] = fce1[b + hb + 9] = fce2[b + hb + 8] = fce2[b + hb + 9] = vals[j + 4];
                                    fce1[b + hb + 10] = fce1[b + hb + 11] = fce2[b + hb + 10] = fce2[b + hb + 11] = vals[j + 5];
                                    fce1[b + hb + 12] = fce1[b + hb + 13] = fce2[b + hb + 12] = fce2[b + hb + 13] = vals[j + 6];
                                    fce1[b + hb + 14] = fce1[b + hb + 15] = fce2[b + hb + 14] = fce2[b + hb + 15] = vals[j + 7];
                                }
                            }
                            else
                            {
                                int p = 0;
                                for (int i = 0, k = 0; i < 8; i++, k += h8)
                                {
                                    for (int j = 0, l = 0; j < 8; j++, l += w8)
                                    {
                                        for (int kk = 0; kk < h8; kk++)
                                        {
                                            for (int ll = 0; ll < w8; ll++)
                                            {
                                                fontEnabled[cc][vb + k + kk][b + hb + l + ll] = vals[p];
                                            }
                                        }
                                        p++;
                                    }
                                }
                            }
                        }
                    }
                }
                // One MCU is done, so the restart countdown moves on.
                filterDisposed--;
                if (valuesHandle != 0)
                {
                    int v1, v2;
                    int v;
                    // Three components: each output channel is the first sample plus fixed-point
                    // multiples of the other two after centring them on 128, rounded by adding
                    // 32768 before the shift, then clamped. Example: y = 100 with both others at
                    // 128 gives v = ((100 << 16) + 32768) >> 16 = 100 for every channel.
                    if (containerInstance == 3)
                    {
                        for (int j = 0; j < cancelCollection; j++)
                        {
                            for (int i = 0; i < filterID; i++)
                            {
                                int y, cb, cr;
                                y = fontEnabled[0][j][b + i];
                                cb = (((fontEnabled[1][j][b + i]) - 128));
                                cr = (((fontEnabled[2][j][b + i]) - 128));

                                v = ((y << 16) + (firstColor) * (cr) + 32768) >> 16;
                                fontEnabled[0][j][b + i] = colorEnabled[categoryToken + v];

                                v1 = ((y << 16) + (syncObjectCollection) * (cb) + (firstPath) * (cr) + 32768) >> 16;
                                fontEnabled[1][j][b + i] = colorEnabled[categoryToken + v1];

                                v2 = ((y << 16) + (currentLog) * (cb) + 32768) >> 16;
                                fontEnabled[2][j][b + i] = colorEnabled[categoryToken + v2];
                            }
                        }
                    }
                    else if (containerInstance == 4)
                    {
                        for (int j = 0; j < cancelCollection; j++)
                        {
                            for (int i = 0; i < filterID; i++)
                            {
                                int k, cb, cr;
                                k = fontEnabled[0][j][b + i];
                                cb = (((fontEnabled[1][j][b + i]) - 128));
                                cr = (((fontEnabled[2][j][b + i]) - 128));

                                v = ((k << 16) + (firstColor) * (cr) + 32768) >> 16;
                                fontEnabled[0][j][b + i] = 255 - colorEnabled[categoryToken + v];

                                v1 = ((k << 16) + (syncObjectCollection) * (cb) + (firstPath) * (cr) + 32768) >> 16;
                                fontEnabled[1][j][b + i] = 255 - colorEnabled[categoryToken + v1];

                                v2 = ((k << 16) + (currentLog) * (cb) + 32768) >> 16;
                                fontEnabled[2][j][b + i] = 255 - colorEnabled[categoryToken + v2];
                            }
                        }
                    }
                }
            }
            return true;
        }
        /// <summary>
        /// Reads one scan's entropy data into the whole-image coefficient buffers. Blocks are
        /// decoded with DetachQueue for progressive frames and with ChangeWindow otherwise; the
        /// method stops quietly at the first failure.
        /// </summary>
        private void QuoteWindow()
        {
            int[] block = new int[64];
            int ws;
            int hs;
            // A one-component scan uses single-block MCUs of that component, so the step is the
            // pixel area one of its blocks covers; interleaved scans step by the full MCU.
            if (lockID.keywordsDisposed == 1)
            {
                int cc;
                for (cc = 0; cc < containerInstance; cc++)
                    if (lockID.activeName[cc])
                        break;
                ws = filterID / lockCount[cc].keywordsDisposed;
                hs = cancelCollection / lockCount[cc].filterID;
            }
            else
            {
                ws = filterID;
                hs = cancelCollection;
            }
            // MCUs cover the unpadded height and width, and blocks of a component are visited only
            // when the scan includes it.
            for (int ma = 0; ma < parentId; ma += hs)
            {
                for (int na = 0; na < firstSyncObject; na += ws)
                {
                    if (queryCollection > 0 && filterDisposed == 0)
                    {
                        if (CheckProject() != previousOptions)
                        {
                            return;
                        }
                        if (++previousOptions == 216) previousOptions = 208;
                        EditControl();
                    }
                    for (int cc = 0; cc < containerInstance; cc++)
                    {
                        if (lockID.activeName[cc])
                        {
                            int hc = lockCount[cc].keywordsDisposed;
                            int vc = lockCount[cc].filterID;
                            int h = filterID / hc;
                            int v = cancelCollection / vc;
                            int h8 = v / 8;
                            for (int vb = 0; vb < hs; vb += v)
                            {
                                for (int hb = 0; hb < ws; hb += h)
                                {
                                    var pl = previousLock[cc];
                                    // A block's 64 coefficients live at its top-left image
                                    // position: eight consecutive entries per row, with rows h8
                                    // image rows apart. IncreaseStream reads them back in the same
                                    // layout.
                                    int idx = (ma + vb) * handlerCollection + (na + hb);

                                    // Current coefficients are loaded first because progressive
                                    // refinement scans add bits to values left by earlier scans.
                                    for (int i = 0, j = 0; i < 8; i++, j += 8)
                                    {
                                        block[j + 0] = pl[idx];
                                        block[j + 1] = pl[idx + 1];
                                        block[j + 2] = pl[idx + 2];
                                        block[j + 3] = pl[idx + 3];
                                        block[j + 4] = pl[idx + 4];
                                        block[j + 5] = pl[idx + 5];
                                        block[j + 6] = pl[idx + 6];
                                        block[j + 7] = pl[idx + 7];
                                        idx += handlerCollection * h8;
                                    }

                                    if (activeName)
                                    {
                                        if (!DetachQueue(previousPath[lockID.filterID[cc]], currentCategory[lockID.cancelCollection[cc]], ref lockCount[cc].handlerCollection, block))
                                        {
                                            return;
                                        }
                                    }
                                    else
                                    {
                                        if (!ChangeWindow(previousPath[lockID.filterID[cc]], currentCategory[lockID.cancelCollection[cc]], ref lockCount[cc].handlerCollection, block))
                                        {
                                            return;
                                        }
                                    }

                                    pl = previousLock[cc];
                                    idx = (ma + vb) * handlerCollection + (na + hb);

                                    for (int i = 0, j = 0; i < 8; i++, j += 8)
                                    {
                                        pl[idx] = block[j + 0];
                                        pl[idx + 1] = block[j + 1];
                                        pl[idx + 2] = block[j + 2];
                                        pl[idx + 3] = block[j + 3];
                                        pl[idx + 4] = block[j + 4];
                                        pl[idx + 5] = block[j + 5];
                                        pl[idx + 6] = block[j + 6];

                                        pl[idx + 7] = block[j + 7];
                                        idx += handlerCollection * h8;
                                    }
                                }
                            }
                        }
                    }
                    // The restart countdown counts MCUs, not blocks.
                    filterDisposed--;
                }
            }
        }
        /// <summary>
        /// Decodes one baseline block into cancelCollection in natural order. A DC difference is
        /// added to the predictor filterID, then AC run/size symbols are placed through the zigzag
        /// map. Returns false if a Huffman code or magnitude cannot be read.
        /// </summary>
        private bool ChangeWindow(ConditionDictionary activeName, ConditionDictionary keywordsDisposed, ref int filterID, int[] cancelCollection)
        {
            int acat;
            if ((acat = FindLine(activeName)) == 9999)
            {
                return false;
            }
            int dc;
            if (acat > 0)
            {
                if ((dc = AttachTemplate(acat)) == 9999)
                {
                    return false;
                }
            }
            else dc = 0;
            // The predictor keeps the running DC value; the other 63 entries are cleared because
            // only nonzero AC values are written.
            cancelCollection[0] = filterID = filterID + dc;
            for (int i = 1; i < 64; i++) cancelCollection[i] = 0;
            for (int i = 1; i < 64; )
            {
                int numz = 0;
                // Symbol 0xF0 stands for sixteen zeros; consecutive ones add 16 each, up to 48.
                for (; (acat = FindLine(keywordsDisposed)) == 0xF0
                        && numz < 48; numz += 16)
                    ;
                if (acat == 9999) return false;
                // Symbol 0 ends the block and leaves the remaining coefficients zero.
                if (acat == 0) break;
                // The high nibble is the zero run and the low nibble the magnitude size; 0x32
                // skips three zeros and reads a 2-bit value.
                numz += acat >> 4 & 0xF;
                if ((dc = AttachTemplate(acat & 0xF)) == 9999) return false;
                i += numz;
                // A position past 63 is not written, so a long run cannot index outside the block.
                if (i < 64)
                {
                    int jI = categoryCollection[i++];
                    cancelCollection[jI] = dc;
                }
            }
            return true;
        }
        /// <summary>
        /// Decodes one block's share of a progressive scan into cancelCollection, covering zigzag
        /// positions lockID.handlerCollection through lockID.activeVariable. Values are shifted
        /// left by lockID.lockID. With lockID.lockCount at zero the scan supplies first values;
        /// otherwise each coefficient gets a one-bit correction.
        /// </summary>
        private bool DetachQueue(ConditionDictionary activeName, ConditionDictionary keywordsDisposed, ref int filterID, int[] cancelCollection)
        {
            int i = lockID.handlerCollection;
            // Position 0 is handled here. A first DC scan decodes a difference, updates the
            // predictor and adds it shifted; a refinement DC scan adds a single bit at the shift.
            if (i == 0)
            {
                if (lockID.lockCount == 0)
                {
                    int acat;
                    if ((acat = FindLine(activeName)) == 9999)
                    {
                        return false;
                    }
                    if (acat > 0)
                    {
                        if ((acat = AttachTemplate(acat)) == 9999)
                        {
                            return false;
                        }
                    }
                    else acat = 0;
                    cancelCollection[0] += (filterID = filterID + acat) << lockID.lockID;
                }
                else
                {
                    int valbits;
                    if ((valbits = IncreaseDeployment()) == 9999) return false;
                    cancelCollection[0] += valbits << lockID.lockID;
                }
                i++;
            }
            // A DC-only scan ends here.
            if (lockID.activeVariable == 0) return true;
            // Inside an end-of-band run no new coefficients appear: each nonzero coefficient in
            // the band gets one correction bit, and the run shrinks by this block.
            if (parentSyncObject > 0)
            {
                while (i <= lockID.activeVariable)
                {
                    int jI = categoryCollection[i++];
                    if (cancelCollection[jI] != 0)
                    {
                        int valbit;
                        if ((valbit = IncreaseDeployment()) == -1) { return false; }
                        if (valbit != 0) cancelCollection[jI] += 1 << lockID.lockID;
                    }
                }
                parentSyncObject--;
                return true;
            }
            while (i <= lockID.activeVariable)
            {
                int acat;
                if ((acat = FindLine(keywordsDisposed)) == 9999) return false;
                // 0xF0 skips sixteen zero-valued positions; nonzero coefficients passed on the way
                // get their correction bits but do not count toward the sixteen, and % 64 keeps
                // indices within the zigzag map.
                if (acat == 0xF0)
                {
                    for (int j = 0; j < 16;)
                    {
                        int jI = categoryCollection[((i++) % 64)];
                        if (cancelCollection[jI] == 0)
                        {
                            j++;
                            continue;
                        }
                        int valbit;
                        if ((valbit = IncreaseDeployment()) == -1) { return false; }
                        if (valbit != 0) cancelCollection[jI] += 1 << lockID.lockID;
                    }
                }
                else if ((acat & 0xF) != 0)
                {
                    // A new coefficient follows run zero-valued positions. Nonzero ones passed on
                    // the way are refined as above, and the value lands on the first zero position
                    // after the run.
                    int run = (acat >> 4) & 0xF;
                    int value;
                    if ((value = AttachTemplate(acat & 0xF)) == 9999) return false;
                    int jI;
                    int j = 0;
                    do
                    {
                        jI = categoryCollection[((i++) % 64)];
                        while (cancelCollection[jI] != 0)
                        {
                            int valbit;
                            if ((valbit = IncreaseDeployment()) == -1) { return false; }
                            if (valbit != 0) cancelCollection[jI] += 1 << lockID.lockID;
                            jI = categoryCollection[((i++) % 64)];
                        }
                        j++;
                    } while (j <= run);
                    cancelCollection[jI] = value << lockID.lockID;
                }
                else
                {
                    // Size 0 with a run below 15 starts an end-of-band run. r extra bits give
                    // parentSyncObject = 2^r + bits, so r = 2 with bits 01 gives 5 blocks. The
                    // rest of this block's band is refined, and the run is reduced by one for this
                    // block.
                    int run = (acat >> 4) & 0xF;
                    parentSyncObject = 0;
                    for (int j = 0; j < run; j++)
                    {
                        int valbit;
                        if ((valbit = IncreaseDeployment()) == -1) { return false; }
                        parentSyncObject = (parentSyncObject << 1) | valbit;
                    }
                    parentSyncObject += 1 << ((acat >> 4) & 0xF);
                    while (i <= lockID.activeVariable)
                    {
                        int jI = categoryCollection[i++];
                        if (cancelCollection[jI] != 0)
                        {
                            int valbit;
                            if ((valbit = IncreaseDeployment()) == -1) { return false; }
                            if (valbit != 0) cancelCollection[jI] += 1 << lockID.lockID;
                        }
                    }
                    parentSyncObject--;
                    break;
                }
            }
            return true;
        }
        /// <summary>
        /// Turns the whole-image coefficient buffers into samples MCU by MCU over the padded size.
        /// Each block is read from its spread layout, dequantized and inverse-transformed, and
        /// written back in place, replicated by the sampling ratio. The MCU is then color-converted
        /// when valuesHandle asks for it.
        /// </summary>
        private void IncreaseStream()
        {
            int[] block = new int[64];
            int[] vals = new int[64];
            for (int n = 0; n < activeVariable; n += cancelCollection)
            {
                for (int d = 0; d < handlerCollection; d += filterID)
                {
                    for (int cc = 0; cc < containerInstance; cc++)
                    {
                        short[] smallest_array = nameSet[lockCount[cc].cancelCollection];
                        int hs = lockCount[cc].keywordsDisposed;
                        int vs = lockCount[cc].filterID;
                        int w = (filterID / hs);
                        int h = (cancelCollection / vs);
                        int w8 = (w / 8);
                        int h8 = (h / 8);
                        for (int vb = 0; vb < cancelCollection; vb += h)
                        {
                            for (int hb = 0; hb < filterID; hb += w)
                            {
                                var pl = previousLock[cc];
                                int idx = (n + vb) * handlerCollection + (d + hb);

                                for (int i = 0, j = 0; i < 8; i++, j += 8)
                                {
                                    block[j + 0] = pl[idx];
                                    block[j + 1] = pl[idx + 1];
                                    block[j + 2] = pl[idx + 2];
                                    block[j + 3] = pl[idx + 3];
                                    block[j + 4] = pl[idx + 4];
                                    block[j + 5] = pl[idx + 5];
                                    block[j + 6] = pl[idx + 6];
                                    block[j + 7] = pl[idx + 7];
                                    idx += handlerCollection * h8;
                                }

                                SelectEditor(smallest_array, block, vals);

                                // The block's area is rewritten with samples; it is the same area
                                // its coefficients occupied, so no neighbouring block's
                                // coefficients are overwritten.
                                pl = previousLock[cc];
                                idx = (n + vb) * handlerCollection + (d + hb);

                                if (w8 == 1 && h8 == 1)
                                {
                                    for (int i = 0, j = 0; i < 8; i++, j += 8)
                                    {
                                        // Masking with 0xFF keeps each stored sample within one
                                        // byte.
                                        pl[idx] = vals[j + 0] & 0xFF;
                                        pl[idx + 1] = vals[j + 1] & 0xFF;
                                        pl[idx + 2] = vals[j + 2] & 0xFF;
                                        pl[idx + 3] = vals[j + 3] & 0xFF;
                                        pl[idx + 4] = vals[j + 4] & 0xFF;
                                        pl[idx + 5] = vals[j + 5] & 0xFF;
                                        pl[idx + 6] = vals[j + 6] & 0xFF;
                                        pl[idx + 7] = vals[j + 7] & 0xFF;
                                        idx += handlerCollection;
                                    }
                                }
                                else if (w8 == 2 && h8 == 2)
                                {
                                    int idx2 = idx + handlerCollection;
                                    for (int i = 0, j = 0; i < 16; i += 2, j += 8)
                                    {
                                        pl[idx] = pl[idx + 1] = pl[idx2] = pl[idx2 + 1] = vals[j + 0] & 0xFF;
                                        pl[idx + 2] = pl[idx + 3] = pl[idx2 + 2] = pl[idx2 + 3] = vals[j + 1] & 0xFF;
                                        pl[idx + 4] = pl[idx + 5] = pl[idx2 + 4] = pl[idx2 + 5] = vals[j + 2] & 0xFF;
                                        pl[idx + 6] = pl[idx + 7] = pl[idx2 + 6] = pl[idx2 + 7] = vals[j + 3] & 0xFF;
                                        pl[idx + 8] = pl[idx + 9] = pl[idx2 + 8] = pl[idx2 + 9] = vals[j + 4] & 0xFF;
                                        pl[idx + 10] = pl[idx + 11] = pl[idx2 + 10] = pl[idx2 + 11] = vals[j + 5] & 0xFF;
                                        pl[idx + 12] = pl[idx + 13] = pl[idx2 + 12] = pl[idx2 + 13] = vals[j + 6] & 0xFF;
                                        pl[idx + 14] = pl[idx + 15] = pl[idx2 + 14] = pl[idx2 + 15] = vals[j + 7] & 0xFF;
                                        idx += handlerCollection * 2;
                                        idx2 += handlerCollection * 2;
                                    }
                                }
                                else
                                {
                                    for (int i = 0, j = 0, k = 0; i < 8; i++, k += h8)
                                    {
                                        for (int jj = 0, l = 0; jj < 8; jj++, l += w8)
                                        {
                                            int idx2 = idx + l;
                                            for (int kk = 0; kk < h8; kk++)
                                            {
                                                for (int ll = 0; ll < w8; ll++)
                                                {
                                                    pl[idx2 + ll] = vals[j] & 0xFF;
                                                }
                                                idx2 += handlerCollection;
                                            }
                                            j++;
                                        }

                                        idx += handlerCollection * h8;
                                    }
                                }
                            }
                        }
                    }
                    // Uses the same fixed-point conversion and inversion as CloseMenuItem, over
                    // the rows and columns of this MCU.
                    if (valuesHandle != 0)
                    {
                        if (containerInstance == 3)
                        {
                            for (int i = 0; i < cancelCollection; i++)
                            {
                                var pl0 = previousLock[0];
                                var pl1 = previousLock[1];
                                var pl2 = previousLock[2];

                                int idx0 = (n + i) * handlerCollection + d;
                                int idx1 = (n + i) * handlerCollection + d;
                                int idx2 = (n + i) * handlerCollection + d;

                                for (int j = 0; j < filterID; j++)
                                {
                                    int k, cb, cr, v;
                                    k = pl0[idx0];
                                    cb = pl1[idx1] - 128;
                                    cr = pl2[idx2] - 128;

                                    v = ((k << 16) + firstColor * cr + 32768) >> 16;
                                    pl0[idx0++] = colorEnabled[categoryToken + v];

                                    v = ((k << 16) + syncObjectCollection * cb + firstPath * cr + 32768) >> 16;
                                    pl1[idx1++] = colorEnabled[categoryToken + v];

                                    v = ((k << 16) + currentLog * cb + 32768) >> 16;
                                    pl2[idx2++] = colorEnabled[categoryToken + v];
                                }
                            }
                        }
                        else if (containerInstance == 4)
                        {
                            for (int i = 0; i < cancelCollection; i++)
                            {
                                var pl0 = previousLock[0];
                                var pl1 = previousLock[1];
                                var pl2 = previousLock[2];

                                int idx0 = (n + i) * handlerCollection + d;
                                int idx1 = (n + i) * handlerCollection + d;
                                int idx2 = (n + i) * handlerCollection + d;

                                for (int j = 0; j < filterID; j++)
                                {
                                    int k, cb, cr, v;

                                    k = pl0[idx0];
                                    cb = pl1[idx1] - 128;
                                    cr = pl2[idx2] - 128;
                                    v = ((k << 16) + firstColor * cr + 32768) >> 16;
                                    pl0[idx0++] = 255 - colorEnabled[categoryToken + v];

                                    v = ((k << 16) + syncObjectCollection * cb + firstPath * cr + 32768) >> 16;
                                    pl1[idx1++] = 255 - colorEnabled[categoryToken + v];

                                    v = ((k << 16) + currentLog * cb + 32768) >> 16;
                                    pl2[idx2++] = 255 - colorEnabled[categoryToken + v];
                                }
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Multiplies the block by quantization table activeName, runs a separable integer inverse
        /// DCT in place on keywordsDisposed (rows, then columns), and writes level-shifted, clamped
        /// samples to filterID; keywordsDisposed is overwritten.
        /// </summary>
        private void SelectEditor(short[] activeName, int[] keywordsDisposed, int[] filterID)
        {
            for (int i = 0; i < 64; i++) keywordsDisposed[i] *= activeName[i];

            int bone, btwo, bthree, bfour, bfive, bsix, bseven, beight;
            int x;

            for (int i = 0; i < 64; i += 8)
            {

                // A row whose seven AC terms are zero transforms to a constant, so its scaled DC
                // value is copied across the row.
                if (keywordsDisposed[i + 1] == 0
                    && keywordsDisposed[i + 2] == 0
                    && keywordsDisposed[i + 3] == 0
                    && keywordsDisposed[i + 4] == 0
                    && keywordsDisposed[i + 5] == 0
                    && keywordsDisposed[i + 6] == 0
                    && keywordsDisposed[i + 7] == 0)
                {
                    x = (query * keywordsDisposed[i + 0] + 512) >> 10;
                    keywordsDisposed[i + 0] = x;
                    keywordsDisposed[i + 1] = x;
                    keywordsDisposed[i + 2] = x;
                    keywordsDisposed[i + 3] = x;
                    keywordsDisposed[i + 4] = x;
                    keywordsDisposed[i + 5] = x;
                    keywordsDisposed[i + 6] = x;
                    keywordsDisposed[i + 7] = x;
                    continue;
                }

                // Butterfly stages follow: sums and differences are halved with rounding, and each
                // rotation pair uses fixed-point multipliers with a rounding term of half the
                // divisor.
                bone = (query * keywordsDisposed[i + 0] + 128) >> 8;
                bfive = (query * keywordsDisposed[i + 4] + 128) >> 8;
                btwo = keywordsDisposed[i + 2];
                bsix = keywordsDisposed[i + 6];
                bseven = (optionsCount * (keywordsDisposed[i + 1] - keywordsDisposed[i + 7]) + 128) >> 8;
                bfour = (optionsCount * (keywordsDisposed[i + 1] + keywordsDisposed[i + 7]) + 128) >> 8;
                bthree = keywordsDisposed[i + 3] << 4;
                beight = keywordsDisposed[i + 5] << 4;
                x = (bone - bfive + 1) >> 1;
                bone = (bone + bfive + 1) >> 1;
                bfive = x;
                x = (btwo * rootCaption + bsix * lastPropStore + 128) >> 8;
                btwo = (btwo * lastPropStore - bsix * rootCaption + 128) >> 8;
                bsix = x;
                x = (bseven - beight + 1) >> 1;
                bseven = (bseven + beight + 1) >> 1;
                beight = x;
                x = (bfour + bthree + 1) >> 1;
                bthree = (bfour - bthree + 1) >> 1;
                bfour = x;

                x = (bone - bsix + 1) >> 1;
                bone = (bone + bsix + 1) >> 1;
                bsix = x;

                x = (bfive - btwo + 1) >> 1;
                bfive = (bfive + btwo + 1) >> 1;
                btwo = x;

                x = (bseven * syncObjectInstance + bfour * filterSet + 2048) >> 12;
                bseven = (bseven * filterSet - bfour * syncObjectInstance + 2048) >> 12;
                bfour = x;
                x = (bthree * caption + beight * childSyncObject + 2048) >> 12;
                bthree = (bthree * childSyncObject - beight * caption + 2048) >> 12;
                beight = x;

                keywordsDisposed[i + 0] = bone + bfour;
                keywordsDisposed[i + 7] = bone - bfour;
                keywordsDisposed[i + 1] = bfive + beight;
                keywordsDisposed[i + 6] = bfive - beight;
                keywordsDisposed[i + 2] = btwo + bthree;
                keywordsDisposed[i + 5] = btwo - bthree;
                keywordsDisposed[i + 3] = bsix + bseven;
                keywordsDisposed[i + 4] = bsix - bseven;
            }

            // The column pass repeats the stages along each column, with its own shifts.
            for (int i = 0; i < 8; i++)
            {
                if (keywordsDisposed[i + 8] == 0
                    && keywordsDisposed[i + 16] == 0
                    && keywordsDisposed[i + 24] == 0
                    && keywordsDisposed[i + 32] == 0
                    && keywordsDisposed[i + 40] == 0
                    && keywordsDisposed[i + 48] == 0
                    && keywordsDisposed[i + 56] == 0)
                {
                    x = (query * keywordsDisposed[i + 0] + 8192) >> 14;
                    keywordsDisposed[i + 0] = x;
                    keywordsDisposed[i + 8] = x;
                    keywordsDisposed[i + 16] = x;
                    keywordsDisposed[i + 24] = x;
                    keywordsDisposed[i + 32] = x;
                    keywordsDisposed[i + 40] = x;
                    keywordsDisposed[i + 48] = x;
                    keywordsDisposed[i + 56] = x;
                    continue;
                }

                bone = (query * keywordsDisposed[i + 0] + 2048) >> 12;
                bfive = (query * keywordsDisposed[i + 32] + 2048) >> 12;
                btwo = keywordsDisposed[i + 16];
                bsix = keywordsDisposed[i + 48];
                bseven = (optionsCount * (keywordsDisposed[i + 8] - keywordsDisposed[i + 56]) + 2048) >> 12;
                bfour = (optionsCount * (keywordsDisposed[i + 8] + keywordsDisposed[i + 56]) + 2048) >> 12;
                bthree = keywordsDisposed[i + 24];
                beight = keywordsDisposed[i + 40];
                x = (bone - bfive + 1) >> 1;
                bone = (bone + bfive + 1) >> 1;
                bfive = x;
                x = (btwo * rootCaption + bsix * lastPropStore + 2048) >> 12;
                btwo = (btwo * lastPropStore - bsix * rootCaption + 2048) >> 12;
                bsix = x;
                x = (bseven - beight + 1) >> 1;
                bseven = (bseven + beight + 1) >> 1;
                beight = x;
                x = (bfour + bthree + 1) >> 1;
                bthree = (bfour - bthree + 1) >> 1;
                bfour = x;

                x = (bone - bsix + 1) >> 1;
                bone = (bone + bsix + 1) >> 1;
                bsix = x;

                x = (bfive - btwo + 1) >> 1;
                bfive = (bfive + btwo + 1) >> 1;
                btwo = x;

                x = (bseven * syncObjectInstance + bfour * filterSet + 2048) >> 12;
                bseven = (bseven * filterSet - bfour * syncObjectInstance + 2048) >> 12;
                bfour = x;
                x = (bthree * caption + beight * childSyncObject + 2048) >> 12;
                bthree = (bthree * childSyncObject - beight * caption + 2048) >> 12;
                beight = x;

                keywordsDisposed[i + 0] = bone + bfour;
                keywordsDisposed[i + 56] = bone - bfour;
                keywordsDisposed[i + 8] = bfive + beight;
                keywordsDisposed[i + 48] = bfive - beight;
                keywordsDisposed[i + 16] = btwo + bthree;
                keywordsDisposed[i + 40] = btwo - bthree;
                keywordsDisposed[i + 24] = bsix + bseven;
                keywordsDisposed[i + 32] = bsix - bseven;
            }
            // (x + 8) >> 4 drops the remaining fractional bits, and adding 384 applies the +128
            // level shift plus the clamp table's 256 offset. A lone dequantized DC of 64 gives 362
            // after the row pass and 128 after the column pass, then (128 + 8) >> 4 = 8, index 392
            // and sample 136 everywhere; an all-zero block gives 128.
            for (int i = 0; i < 64; i++)
            {
                int idx = (keywordsDisposed[i] + 8 >> 4) + 384;
                // An index outside the table leaves that output entry as it was.
                if (idx >= 0 && idx < colorEnabled.Length)
                {
                    filterID[i] = colorEnabled[(idx)];
                }
            }
        }
        /// <summary>
        /// Decodes one Huffman symbol by reading up to 16 bits, most significant first. For each
        /// code length L the table gives the first code (keywordsDisposed), the code count
        /// (filterID) and the index of the first symbol (activeName). If length-2 codes start at 0
        /// with 3 codes, bits 10 give code 2, and 2 - 0 &lt; 3 selects symbol activeName[2] + 2.
        /// Returns 9999 when the bits run out or no length up to 16 matches.
        /// </summary>
        private int FindLine(ConditionDictionary activeName)
        {
            short code = 0;
            for (int i = 0; ; i++)
            {
                int idx;
                if ((idx = IncreaseDeployment()) == -1)
                {
                    return 9999;
                }
                code = (short)((code << 1) + idx);
                if (code - activeName.keywordsDisposed[i + 1] < activeName.filterID[i + 1])
                {
                    code -= activeName.keywordsDisposed[i + 1];
                    return activeName.cancelCollection[activeName.activeName[i + 1] + code];
                }
                if (i >= 15) break;
            }
            return 9999;
        }
        /// <summary>
        /// Reads activeName bits as an unsigned number and maps it to the signed value of that size
        /// class, where the lower half of the range is negative. For size 3, bits 010 (2) give 2 -
        /// 7 = -5 and bits 110 give 6. Size 0 reads nothing and returns 0, because 1 &lt;&lt; -1 is
        /// int.MinValue in C#. Returns 9999 if the bits run out.
        /// </summary>
        private int AttachTemplate(int activeName)
        {
            int value;
            for (int i = value = 0; i < activeName; i++)
            {
                int idx;
                if ((idx = IncreaseDeployment()) == -1)
                {
                    return 9999;
                }
                value = (value << 1) + idx;
            }
            if (value < (1 << (activeName - 1))) value -= (1 << activeName) - 1;
            return value;
        }
        /// <summary>
        /// Returns the next entropy bit, most significant first, or -1. A 255 byte must be
        /// followed, after any further 255 fill bytes, by 0, the stuffed byte, which is dropped;
        /// any other follower is a marker and ends the data with -1.
        /// </summary>
        private int IncreaseDeployment()
        {
            if (optionsLength == 0)
            {
                int num1;
                if ((num1 = RegisterAssistant()) == -1)
                {
                    return -1;
                }
                if (num1 == 255)
                {
                    int num2;
                    while ((num2 = RegisterAssistant()) == 255)
                        ;
                    if (num2 != 0)
                    {
                        return -1;
                    }
                }
                // For a stuffed pair the 255 itself is the data byte.
                versionInstance = num1;
                optionsLength = 8;
            }
            int num3 = (versionInstance >> (optionsLength - 1)) & 1;
            optionsLength--;
            return num3;
        }
        /// <summary>
        /// Reads marker segments until a scan header is parsed (true). Returns false when the
        /// stream ends, when the end marker 217 appears, when a handler rejects its segment, or
        /// when an unknown marker below 224 shows up.
        /// </summary>
        internal bool OpenLine()
        {
            int num = 0;
            bool Eoi = false;
            for (; !Eoi; )
            {
                switch (num = CheckProject())
                {
                    case -1: return false;
                    case 192: if (!UnregisterTextFile()) return false; break;
                    case 193: if (!UnregisterTextFile()) return false; break;
                    case 194: if (!CloseXmlFile()) return false; break;
                    case 196: if (!SortBitmap()) return false; break;
                    case 217: return false;
                    case 218: if (!FreePlugin()) return false; Eoi = true; break;
                    case 219: if (!ExitDomain()) return false; break;
                    case 221: if (!LoadControl()) return false; break;
                    case 224: if (!UpdateConfig()) return false; break;
                    case 225: SplitTreeNode(); break;
                    case 238: if (!BuildDomain()) return false; break;
                    // Unknown markers from 224 up are skipped using their two-byte length, which
                    // counts its own two bytes.
                    default:
                        if (num < 224) return false;
                        for (int length = RebuildEmulator() - 2, i = 0; i < length; i++)
                        {
                            RegisterAssistant();
                        }
                        break;
                    // Marker 216 carries no segment and is passed over.
                    case 216: break;
                }
            }
            return true;
        }
        /// <summary>
        /// Parses a frame header for markers 192 and 193 and marks the frame as not progressive.
        /// The header holds 8-bit precision, height, width and 1–4 components, each with an id,
        /// sampling factors and a quantization table index.
        /// </summary>
        private bool UnregisterTextFile()
        {
            int length = RebuildEmulator();
            int num = RegisterAssistant();
            parentId = RebuildEmulator();
            firstSyncObject = RebuildEmulator();
            containerInstance = RegisterAssistant();
            // An invalid count is reset to 0 so loops bounded by it do nothing.
            if (containerInstance <= 0 || containerInstance > 4) { containerInstance = 0; return false; }
            if (num != 8) return false;
            // A zero height passes this check, while the width must be positive; a truncated
            // stream yields -1 and fails.
            if (parentId < 0 || firstSyncObject <= 0) return false;
            for (int i = 0; i < containerInstance; i++)
            {
                lockCount[i] = new StoreStream();
                lockCount[i].activeName = RegisterAssistant();
                int num2 = RegisterAssistant();
                lockCount[i].keywordsDisposed = (num2 >> 4) & 0xF;
                lockCount[i].filterID = num2 & 0xF;
                lockCount[i].cancelCollection = RegisterAssistant();
                if (!IsValidComponent(lockCount[i])) return false;
            }
            activeName = false;
            return true;
        }
        /// <summary>
        /// Same frame-header parsing for marker 194, marking the frame progressive.
        /// </summary>
        private bool CloseXmlFile()
        {
            int length = RebuildEmulator();
            int num = RegisterAssistant();
            parentId = RebuildEmulator();
            firstSyncObject = RebuildEmulator();
            containerInstance = RegisterAssistant();
            if (containerInstance <= 0 || containerInstance > 4) { containerInstance = 0; return false; }
            if (num != 8) return false;
            if (parentId < 0 || firstSyncObject <= 0) return false;
            for (int i = 0; i < containerInstance; i++)
            {
                lockCount[i] = new StoreStream();
                lockCount[i].activeName = RegisterAssistant();
                int num2 = RegisterAssistant();
                lockCount[i].keywordsDisposed = (num2 >> 4) & 0xF;
                lockCount[i].filterID = num2 & 0xF;
                lockCount[i].cancelCollection = RegisterAssistant();
                if (!IsValidComponent(lockCount[i])) return false;
            }
            activeName = true;
            return true;
        }
        /// <summary>
        /// Sampling factors of 1–4 and a table index of 0–3 keep later divisions nonzero and table
        /// lookups in range.
        /// </summary>
        private static bool IsValidComponent(StoreStream component)
        {
            return component.keywordsDisposed >= 1 && component.keywordsDisposed <= 4
                && component.filterID >= 1 && component.filterID <= 4
                && component.cancelCollection >= 0 && component.cancelCollection < 4;
        }
        /// <summary>
        /// Parses a scan header: a component count of 1–4, each component's table selectors, a
        /// spectral start and end of 0–63, and the successive-approximation nibbles.
        /// </summary>
        private bool FreePlugin()
        {
            int num1 = RebuildEmulator() - 2;
            lockID.keywordsDisposed = RegisterAssistant();
            if (lockID.keywordsDisposed <= 0 || lockID.keywordsDisposed > 4)
            {
                lockID.keywordsDisposed = 0;
                return false;
            }
            num1--;
            // Length check: three components need 2·3 + 3 = 9 bytes after the count byte, which is
            // a segment length of 12.
            if (num1 != 2 * lockID.keywordsDisposed + 3) return false;
            keywordsDisposed = lockID.keywordsDisposed == containerInstance;
            for (int i = 0; i < containerInstance; i++) lockID.activeName[i] = false;
            int cii;
            for (int i = 0; i < lockID.keywordsDisposed; i++)
            {
                int num2 = RegisterAssistant();
                if (i < containerInstance && num2 == lockCount[i].activeName)
                    cii = i;
                else
                {
                    for (cii = 0; cii < containerInstance; cii++) if (num2 == lockCount[cii].activeName) break;
                    if (cii == containerInstance) return false;
                }
                lockID.activeName[cii] = true;
                int num3 = RegisterAssistant();
                lockID.filterID[cii] = (num3 >> 4) & 0xF;
                lockID.cancelCollection[cii] = num3 & 0xF;
                if (lockID.filterID[cii] >= 4 || lockID.cancelCollection[cii] >= 4) return false;
            }
            lockID.handlerCollection = RegisterAssistant();
            lockID.activeVariable = RegisterAssistant();
            if (lockID.handlerCollection < 0 || lockID.handlerCollection > 63
                || lockID.activeVariable < 0 || lockID.activeVariable > 63) return false;
            int num4 = RegisterAssistant();
            lockID.lockCount = (num4 >> 4) & 0xF;
            lockID.lockID = num4 & 0xF;
            return true;
        }
        /// <summary>
        /// Reads quantization tables until the segment length is used up. A high nibble of 0 means
        /// 8-bit entries and 1 means 16-bit; the low nibble is the index 0–3. Entries arrive in
        /// zigzag order and are stored in natural order.
        /// </summary>
        private bool ExitDomain()
        {
            for (int num = RebuildEmulator() - 2; num > 0;)
            {
                int num1 = RegisterAssistant();
                int num2 = num1 >> 4 & 0xF;
                num1 &= 0xF;
                if (num2 > 1 || num1 >= 4) return false;
                if (num1 == userDataID) userDataID = num1 + 1;
                for (int index = 0; index < 64; index++)
                {
                    if (num2 != 0)
                        nameSet[num1][categoryCollection[index]] = (short)RebuildEmulator();
                    else
                        nameSet[num1][categoryCollection[index]] = (short)RegisterAssistant();
                }
                // Bytes consumed per table: one table byte plus 64 or 128 value bytes.
                if (num2 != 0)
                    num -= 0x81;
                else
                    num -= 0x41;
            }
            return true;
        }
        /// <summary>
        /// Reads Huffman tables until the segment is used up. Bit 4 of the class byte selects the
        /// AC set, otherwise DC, and the low nibble is the index. For each code length 1–16 the
        /// loop stores the first symbol index, the first code and the count, giving canonical codes
        /// where each length's first code is (previous first + previous count) &lt;&lt; 1. Counts
        /// 0, 1, 5 for lengths 1–3 give first codes 0, 0 and 2.
        /// </summary>
        private bool SortBitmap()
        {
            int num1 = RebuildEmulator() - 2;
            while (num1 > 0)
            {
                int num2 = RegisterAssistant();
                num1--;
                if ((num2 & 0xF) >= 4) return false;
                ConditionDictionary conditionDictionary;
                if ((num2 & 0x10) != 0)
                {
                    num2 &= 0xF;
                    if (num2 >= firstSession) firstSession = num2 + 1;
                    conditionDictionary = currentCategory[num2];
                }
                else
                {
                    num2 &= 0xF;
                    if (num2 >= lockInitialized) lockInitialized = num2 + 1;
                    conditionDictionary = previousPath[num2];
                }
                int num3 = 0;
                short num4 = 0;
                for (int index = 1; index <= 16; index++)
                {
                    int num5 = RegisterAssistant();
                    conditionDictionary.activeName[index] = (short)num3;
                    conditionDictionary.keywordsDisposed[index] = num4;
                    conditionDictionary.filterID[index] = (short)num5;
                    num3 += num5;
                    num4 = (short)((num4 + num5) << 1);
                }
                num1 -= 16;
                for (int index = 0; index < num3; index++)
                    conditionDictionary.cancelCollection[index] = RegisterAssistant();
                num1 -= num3;
            }
            return true;
        }
        /// <summary>
        /// Reads the restart interval; the segment length must be 4.
        /// </summary>
        private bool LoadControl()
        {
            if (RebuildEmulator() != 4) return false;
            queryCollection = RebuildEmulator();
            return true;
        }
        /// <summary>
        /// Reads an APP0 segment and sets address when its first five payload bytes are 'J', 'F',
        /// 'I', 'F' and zero. The rest of the segment is skipped; returns false if the stream ends.
        /// </summary>
        private bool UpdateConfig()
        {
            char[] cardBytes = new char[5];
            int num1 = RebuildEmulator();
            int num2 = num1 - 2;
            if (num2 >= 5)
            {
                for (int index = 0; index < 5; index++)
                {
                    int num3;
                    if ((num3 = RegisterAssistant()) == -1) return false;
                    cardBytes[index] = (char)num3;
                }
                num2 -= 5;
                if (cardBytes[0] == 'J' && cardBytes[1] == 'F' && cardBytes[2] == 'I'
                    && cardBytes[3] == 'F' && cardBytes[4] == '\0')
                {
                    address = true;
                }
            }
            for (; num2 > 0; num2--)
            {
                if (RegisterAssistant() == -1) return false;
            }
            return true;
        }
        /// <summary>
        /// Reads a marker-238 segment of at least 14 bytes. If its first 12 bytes contain the text
        /// from ToolboxDesigner.EnableMenuItem(70222), the twelfth byte becomes the color transform
        /// choice; otherwise the choice is -1 (undecided). The remaining bytes are skipped.
        /// </summary>
        private bool BuildDomain()
        {
            char[] choiceBytes = new char[12];
            int num1;
            if ((num1 = RebuildEmulator()) < 14) return false;
            for (int index = 0; index < 12; index++)
            {
                int num2;
                if ((num2 = RegisterAssistant()) == -1) return false;
                choiceBytes[index] = (char)num2;
            }
            valuesHandle = new string(choiceBytes).IndexOf(ToolboxDesigner.EnableMenuItem(70222)) == -1 ? -1 : choiceBytes[11];
            timerSet = true;
            // 14 is the two length bytes plus the twelve bytes already read.
            for (int index = 14; index < num1; index++)
            {
                if (RegisterAssistant() == -1) return false;
            }
            return true;
        }
        /// <summary>
        /// Reads a marker-225 segment whole into memory, so the main stream stays aligned whatever
        /// the segment holds. If the segment starts with the expected four-byte signature and a
        /// zero 16-bit word, StoreManager parses it, and one entry, if present, sets activeOutput.
        /// Any exception from that parsing is swallowed.
        /// </summary>
        private void SplitTreeNode()
        {
            byte[] ath3bytes = new byte[64];
            int length = MivaFen.Services.PdfNumberReader.ReadUShort(lineToken, ath3bytes) - 2;
            byte[] byteArrayBuffer = new byte[length];
            lineToken.Read(byteArrayBuffer, 0, length);
            MemoryStream inputStream0big = new MemoryStream(byteArrayBuffer);
            inputStream0big.Read(ath3bytes, 0, 4);
            if (ath3bytes[0] != 0x45 || ath3bytes[1] != 0x78 || ath3bytes[2] != 0x69 || ath3bytes[3] != 0x66)
            {
                return;
            }
            if (MivaFen.Services.PdfNumberReader.ReadUShort(inputStream0big, ath3bytes) != 0)
            {
                return;
            }

            long savedPos = inputStream0big.Position;

            try
            {
                var image = new StoreManager();

                image.CloseAssistant(inputStream0big, savedPos, false, false);
                NodeStack nodeStack0;
                if (image.EnableMenuItem[0].CleanSymbol.TryGetValue(MemoryTable.lockInitialized, out nodeStack0))
                {
                    activeOutput = (int)nodeStack0.ProcessMemory;
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// Reads the next marker and reports whether it is 217, the end marker.
        /// </summary>
        private bool AttachContext()
        {
            if (CheckProject() != 217)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Skips to the next marker, passing over bytes other than 255, fill bytes of 255 and
        /// stuffed 255-0 pairs. Returns the marker code, or -1 at the end of the stream.
        /// </summary>
        private int CheckProject()
        {
            int marker;
            while (true)
            {
                marker = RegisterAssistant();
                if (marker != 255 && marker != -1) continue;
                while ((marker = RegisterAssistant()) == 255) ;
                if (marker != 0) break;
            }
            return marker;
        }
        /// <summary>
        /// Reads a big-endian 16-bit value, so bytes 0x01 0x2C give 300; returns -1 if either byte
        /// is missing.
        /// </summary>
        private int RebuildEmulator()
        {
            int m1, m2;
            if ((m1 = RegisterAssistant()) == -1)
            {
                return -1;
            }
            if ((m2 = RegisterAssistant()) == -1)
            {
                return -1;
            }
            return (m1 << 8) + m2;
        }
        /// <summary>
        /// Reads one byte from the stream, or -1 at its end.
        /// </summary>
        private int RegisterAssistant()
        {
            return lineToken.ReadByte();
        }
    }
}
