/*
 * Decodes a baseline or progressive JPEG stream, read one byte at a time from the stream passed to
 * the constructor, and hands out decoded samples pixel by pixel. RemoveNetwork must run first. It
 * parses markers up to the first scan header. It then either decodes every scan into whole-image
 * planes and transforms them in one pass, or, for a baseline scan that interleaves all components,
 * prepares a one-MCU-row buffer that NavigateFile refills on demand. DeployOutline, RegisterDrive,
 * FindOptions and AllocateProcess then read through a shared component, column and row cursor.
 * Huffman, quantization and sampling tables are instance state filled while parsing.
 */
using System;
using System.IO;
using MivaFen.Core;
using MivaFen.Graphics;
using MivaFen.Services;

namespace MivaFen.Xamarin.Android
{
    /// <summary>
    /// Holds all decoder state for one stream. Calls must follow the order RemoveNetwork first,
    /// then the sample readers, because the readers index arrays that RemoveNetwork allocates.
    /// </summary>
    internal class LineHelper
    {
        #region Fields

        /// <summary>
        /// MCU width in pixels: the largest horizontal sampling factor times 8, set by
        /// RemoveNetwork.
        /// </summary>
        private int activeTimer;

        /// <summary>
        /// Source stream. Every header and entropy byte is read from it through ToggleToolbox,
        /// except the APP1 payload that FormatDatabase reads directly.
        /// </summary>
        private System.IO.Stream managerPosition;

        /// <summary>
        /// Row stride of the whole-image planes: the width rounded up to a multiple of the MCU
        /// width. The streaming buffers also use it as their row length.
        /// </summary>
        private int sessionSet;

        /// <summary>
        /// Image height rounded up to a multiple of the MCU height; SearchMethod walks this padded
        /// height.
        /// </summary>
        private int nodeCache;

        /// <summary>
        /// True after a progressive frame header (ChangeSolution) and false after a sequential one
        /// (IncreaseBuilder).
        /// </summary>
        private bool versionCache;

        /// <summary>
        /// True when the current scan carries every frame component. Together with a sequential
        /// frame, this selects the streaming MCU-row path.
        /// </summary>
        private bool currentHandler;

        /// <summary>
        /// Image width from the frame header.
        /// </summary>
        private int fontInitialized;

        /// <summary>
        /// Image height from the frame header, unless RemoveNetwork was given a non-negative
        /// replacement.
        /// </summary>
        private int activePropStore;

        /// <summary>
        /// Number of frame components, 1 to 4. A rejected count sets it to 0.
        /// </summary>
        private int log;

        private int optionsCount;

        /// <summary>
        /// Per-component frame data. Each entry holds the component id (versionCache), horizontal
        /// and vertical sampling factors (currentHandler, activeTimer), quantization table slot
        /// (optionsCount) and the running DC predictor (sessionSet).
        /// </summary>
        private MenuTable[] lastWrapper = new MenuTable[4];

        /// <summary>
        /// Marks that logCount has been filled. It starts at 0 for every new instance, so the
        /// constructor always performs the fill.
        /// </summary>
        private int generatorInstance;

        /// <summary>
        /// Four quantization tables of 64 entries in row-major block order, filled by ListFile.
        /// </summary>
        private short[][] currentCategory = new short[4][];

        /// <summary>
        /// Huffman tables used for the first symbol of each block. NavigateDockingPane fills them
        /// when bit 0x10 of the class byte is clear.
        /// </summary>
        private BookmarkScope[] idPosition = new BookmarkScope[4];

        /// <summary>
        /// Huffman tables used for the remaining symbols of each block. NavigateDockingPane fills
        /// them when bit 0x10 of the class byte is set.
        /// </summary>
        private BookmarkScope[] windowPosition = new BookmarkScope[4];

        /// <summary>
        /// Value taken from Exif metadata by FormatDatabase and exposed through FindSolution. It is
        /// 1 when none is found.
        /// </summary>
        private int nextWrapper;

        /// <summary>
        /// Streaming buffers indexed as [component][row within the MCU row][x]. Each row has
        /// sessionSet entries, so NavigateFile can fill one full MCU row at a time.
        /// </summary>
        private int[][][] optionsDisposed = new int[4][][];

        /// <summary>
        /// Whole-image planes, one per component, of sessionSet × nodeCache ints. DisconnectView
        /// stores block coefficients here, and SearchMethod overwrites them with pixel values.
        /// </summary>
        private int[][] pathToken = new int[4][];

        /// <summary>
        /// Clamp table: logCount[256 + v] is 0 for v below 0, v for 0..255 and 255 for 256..511.
        /// </summary>
        private int[] logCount = new int[768];

        /// <summary>
        /// Maps the n-th coefficient in stream order to its row-major index in an 8×8 block.
        /// ConnectMenu, RegisterConfig and ListFile all store through it, so coefficients and
        /// quantization values line up element by element.
        /// </summary>
        private static int[] containerHeader = new int[]
        {
            0, 1, 8, 16, 9, 2, 3, 10,
            17, 24, 32, 25, 18, 11, 4, 5,
            12, 19, 26, 33, 40, 48, 41, 34,
            27, 20, 13, 6, 7, 14, 21, 28,
            35, 42, 49, 56, 57, 50, 43, 36,
            29, 22, 15, 23, 30, 37, 44, 51,
            58, 59, 52, 45, 38, 31, 39, 46,
            53, 60, 61, 54, 47, 55, 62, 63,
        };

        /// <summary>
        /// Fixed-point multipliers for the integer inverse transform in DeletePartition. Each
        /// product is rounded by adding half the divisor before the right shift, as in (x * k +
        /// 2048) &gt;&gt; 12.
        /// </summary>
        private const int lastPropStore = 4017;
        private const int categoryID = 799;
        private const int nodeList = 3406;
        private const int rootUrl = 2276;
        private const int childMessage = 1567;
        private const int keywordsCount = 3784;
        private const int versionID = 5793;
        private const int addressHeader = 2896;
        /// <summary>
        /// Color conversion multipliers scaled by 65536. Products are added to the first component
        /// shifted left by 16, rounded with 32768, and shifted back right by 16. SearchMethod
        /// repeats the same values as literals.
        /// </summary>
        private const int propStoreLength = 91881;
        private const int rootPath = -22553;
        private const int firstVersion = -46802;
        private const int childId = 116130;
        /// <summary>
        /// Offset of value zero inside logCount. It lets logCount[activePath + v] clamp any v from
        /// -256 to 511.
        /// </summary>
        private const int activePath = 256;

        /// <summary>
        /// Current scan header. It holds the component count (currentHandler), per-component
        /// selection flags (versionCache) and table slots (activeTimer, optionsCount), the spectral
        /// start and end (sessionSet, nodeCache), and the high and low bit-position nibbles
        /// (lastWrapper, lineDisposed).
        /// </summary>
        private AspectSettings lineDisposed = new AspectSettings();

        /// <summary>
        /// Component index of the next sample DeployOutline returns.
        /// </summary>
        private int userDataDisposed;

        /// <summary>
        /// Column of the next pixel the readers return.
        /// </summary>
        private int parentFont;

        /// <summary>
        /// Row of the next pixel the readers return. Once it reaches activePropStore, every reader
        /// returns immediately.
        /// </summary>
        private int lockLength;

        /// <summary>
        /// Set when an APP0 segment carries the JFIF identifier. It forces the color transform on
        /// for three-component images.
        /// </summary>
        private bool messageHandle;

        /// <summary>
        /// Set once a marker 0xEE segment has been read, and exposed through EditImage.
        /// </summary>
        private bool rootCancel;

        /// <summary>
        /// Restart interval in MCUs from the DRI segment. A value of 0 disables restart checks.
        /// </summary>
        private int rootReason;

        /// <summary>
        /// Row inside the streaming MCU-row buffer. Reaching optionsCount makes the next read
        /// decode a new MCU row.
        /// </summary>
        private int childOutput;

        /// <summary>
        /// MCUs left before a restart marker is due. It is decremented per MCU and reloaded from
        /// rootReason by SaveSymbol.
        /// </summary>
        private int categoryCache;

        /// <summary>
        /// First argument of RemoveNetwork, kept for AllocateProcess.
        /// </summary>
        private bool propStoreCollection;

        /// <summary>
        /// Restart marker code expected next. It cycles from 208 to 215.
        /// </summary>
        private int uriSet;

        /// <summary>
        /// Color transform mode: -1 means undecided, 0 means none, and any other value converts the
        /// components to RGB in NavigateFile and SearchMethod.
        /// </summary>
        private int containerPosition;

        /// <summary>
        /// Blocks remaining in the current end-of-band run of a progressive scan, counting the
        /// block being decoded.
        /// </summary>
        private int previousValues;

        /// <summary>
        /// Quantization table counter advanced by ListFile and reset for each image.
        /// </summary>
        private int previousTimer;

        /// <summary>
        /// Bits not yet consumed from logLength. A value of 0 makes DetachStub fetch a new byte.
        /// </summary>
        private int captionSet;

        /// <summary>
        /// One more than the highest idPosition slot defined so far.
        /// </summary>
        private int valuesHeader;

        /// <summary>
        /// One more than the highest windowPosition slot defined so far.
        /// </summary>
        private int windowList;

        /// <summary>
        /// Byte currently being split into bits by DetachStub.
        /// </summary>
        private int logLength;

        #endregion

        /// <summary>
        /// The argument is the source stream, despite its name. Construction only allocates buffers
        /// and the clamp table; no bytes are read until RemoveNetwork.
        /// </summary>
        internal LineHelper(System.IO.Stream versionCache)
        {
            managerPosition = versionCache;
            // -1 leaves the color transform undecided until a 0xEE segment or RemoveNetwork
            // chooses one.
            containerPosition = -1;
            this.versionCache = this.currentHandler = false;
            fontInitialized = activePropStore = 0;
            nextWrapper = 1;
            activeTimer = optionsCount = 0;
            log = 0;
            userDataDisposed = 0;
            parentFont = lockLength = childOutput = 0;


            // At most 32 rows per component are needed, because sampling factors are limited to 4
            // and 4 × 8 = 32. The row arrays themselves are created in RemoveNetwork.
            optionsDisposed[0] = new int[32][];
            optionsDisposed[1] = new int[32][];
            optionsDisposed[2] = new int[32][];
            optionsDisposed[3] = new int[32][];

            // Four table slots, because every table index read from the stream is checked to be
            // below 4.
            currentCategory[0] = new short[64];
            currentCategory[1] = new short[64];
            currentCategory[2] = new short[64];
            currentCategory[3] = new short[64];

            idPosition[0] = new BookmarkScope();
            idPosition[1] = new BookmarkScope();
            idPosition[2] = new BookmarkScope();
            idPosition[3] = new BookmarkScope();

            windowPosition[0] = new BookmarkScope();
            windowPosition[1] = new BookmarkScope();
            windowPosition[2] = new BookmarkScope();
            windowPosition[3] = new BookmarkScope();

            int i = 0;

            // Clears all buffer references; RemoveNetwork allocates only the ones the chosen
            // decoding path needs.
            for (; i < 4; i++)
            {
                for (int j = 0; j < 32; j++)
                {
                    optionsDisposed[i][j] = null;
                }

                pathToken[i] = null;
            }

            if (generatorInstance == 0)
            {
                // Indices 0..255, standing for values -256..-1, clamp to 0.
                i = -256;

                for (; i < 0; i++)
                {
                    logCount[activePath + i] = 0;
                }

                i = 0;

                // Indices 256..511 map to themselves minus 256, so values 0..255 pass through
                // unchanged.
                for (; i < activePath; i++)
                {
                    logCount[activePath + i] = i;
                }

                i = activePath;

                // Indices 512..767, standing for values 256..511, clamp to 255; for example,
                // logCount[256 + 300] is 255.
                for (; i < 512; i++)
                {
                    logCount[activePath + i] = 255;
                }
                generatorInstance = 1;
            }
        }

        #region Properties

        /// <summary>
        /// Image width in pixels from the frame header.
        /// </summary>
        internal int EditDirectory
        {
            get { return fontInitialized; }
        }

        /// <summary>
        /// Image height, possibly replaced by the height passed to RemoveNetwork.
        /// </summary>
        internal int CloseSelection
        {
            get { return activePropStore; }
        }

        /// <summary>
        /// Number of frame components, or 0 after a rejected frame header.
        /// </summary>
        internal int BuildWindow
        {
            get { return log; }
        }

        /// <summary>
        /// Exif value found by FormatDatabase, otherwise 1.
        /// </summary>
        internal int FindSolution
        {
            get { return nextWrapper; }
        }

        /// <summary>
        /// True once a marker 0xEE segment has been parsed.
        /// </summary>
        internal bool EditImage
        {
            get { return rootCancel; }
        }

        #endregion

        /// <summary>
        /// Parses headers and prepares decoding, returning false if they are missing or invalid;
        /// lockLength is then left at the height so every reader returns at once. A non-negative
        /// second argument replaces the header height. A third argument other than -1 picks the
        /// color transform for three-component images without JFIF.
        /// </summary>
        internal bool RemoveNetwork(bool versionCache, int currentHandler, int activeTimer)
        {
            // In AllocateProcess this flag adds a fourth byte per pixel for three-component images
            // and selects the CMYK conversion path.
            propStoreCollection = versionCache;

            // Per-image header state is cleared so a reused instance starts from fresh frame and
            // scan values.
            this.versionCache = this.currentHandler = false;
            fontInitialized = activePropStore = 0;
            log = 0;
            previousTimer = 0;
            valuesHeader = 0;
            windowList = 0;

            messageHandle = false;
            rootCancel = false;
            rootReason = 0;

            // Reads markers up to and including the first scan header. Frame, table and restart
            // settings exist only after this returns true.
            if (!ResolveTextFile())
            {
                lockLength = activePropStore;
                return false;
            }
            // The replacement height also limits how many rows the readers return.
            if (currentHandler >= 0) activePropStore = currentHandler;

            // For a single component the sampling factors are forced to 1×1, so the MCU is one 8×8
            // block whatever the header says.
            if (log == 1)
            {
                lastWrapper[0].currentHandler = lastWrapper[0].activeTimer = 1;
            }

            // A factor of 0 would make the MCU size zero, and a factor above 4 would need more
            // than the 32 rows the streaming buffers hold.
            for (int c = 0; c < log; c++)
            {
                if (lastWrapper[c].currentHandler < 1 || lastWrapper[c].currentHandler > 4 ||
                    lastWrapper[c].activeTimer < 1 || lastWrapper[c].activeTimer > 4)
                {
                    lockLength = activePropStore;
                    return false;
                }
            }

            // The MCU size is the largest sampling factor times 8. With one component at 2×2 and
            // two at 1×1, activeTimer and optionsCount both become 16.
            this.activeTimer = lastWrapper[0].currentHandler;
            optionsCount = lastWrapper[0].activeTimer;
            int i = 1;

            for (; i < log; i++)
            {
                if (lastWrapper[i].currentHandler > this.activeTimer) this.activeTimer = lastWrapper[i].currentHandler;
                if (lastWrapper[i].activeTimer > optionsCount) optionsCount = lastWrapper[i].activeTimer;
            }

            this.activeTimer *= 8;
            optionsCount *= 8;
            // The transform is chosen only while still undecided. Three components get 1 for JFIF,
            // else the caller's choice if not -1, else 0 when the component ids are 82, 71 and 66,
            // else 1. Other component counts get 0.
            if (containerPosition == -1)
            {
                if (log == 3)
                {
                    if (messageHandle) containerPosition = 1;
                    else if (activeTimer != -1) containerPosition = activeTimer;
                    else if ((lastWrapper[0].versionCache == 82 && lastWrapper[1].versionCache == 71 &&
                              lastWrapper[2].versionCache == 66))
                    {
                        containerPosition = 0;
                    }
                    else containerPosition = 1;
                }
                else containerPosition = 0;
            }

            int k;
            // Progressive images, and scans that carry only some components, need the whole image
            // in memory, because later scans add to coefficients stored earlier. Only a sequential
            // scan carrying every component can be decoded one MCU row at a time.
            if (this.versionCache || !this.currentHandler)
            {
                // Rounds the width up to whole MCUs; a width of 100 with an MCU of 16 gives (100 +
                // 15) / 16 × 16 = 112.
                sessionSet = (fontInitialized + this.activeTimer - 1) / this.activeTimer * this.activeTimer;
                nodeCache = (activePropStore + optionsCount - 1) / optionsCount * optionsCount;

                // The product is formed in long so a huge header cannot overflow the plane size
                // before it is rejected.
                if ((long)sessionSet * nodeCache > int.MaxValue)
                {
                    lockLength = activePropStore;
                    return false;
                }

                i = 0;

                for (; i < log; i++)
                {
                    // One int per padded pixel for each component.
                    pathToken[i] = new int[sessionSet * nodeCache];
                }

                bool flag;

                // Each pass decodes one scan. ResolveTextFile then parses any tables up to the
                // next scan header and returns false at EOI or on an error, which ends the loop.
                do
                {
                    // Restart marker numbering starts again at 208 in every scan.
                    uriSet = 208;

                    SaveSymbol();
                    DisconnectView();

                    flag = ResolveTextFile();
                } while (flag);

                // Dequantization, inverse transform, upsampling and color conversion run once,
                // after all scans have contributed their coefficients.
                SearchMethod();

                // Puts the read cursor at the first sample.
                userDataDisposed = 0;
                parentFont = lockLength = 0;
            }
            else
            {
                // Only the padded width is needed here. Rows beyond the image height are still
                // decoded into the MCU-row buffer but never read.
                sessionSet = (fontInitialized + this.activeTimer - 1) / this.activeTimer * this.activeTimer;

                i = 0;

                for (; i < log; i++)
                {
                    for (k = 0; k < optionsCount; k++)
                    {
                        // One row array per pixel row of an MCU row, for each component.
                        optionsDisposed[i][k] = new int[sessionSet];
                    }
                }

                userDataDisposed = 0;
                parentFont = lockLength = 0;
                // Setting the row index to the MCU height makes the first read call NavigateFile.
                childOutput = optionsCount;
                uriSet = 208;
                // The entropy data begins right after the scan header, so the bit reader and DC
                // predictors are reset here before NavigateFile first runs.
                SaveSymbol();
            }

            return true;
        }

        /// <summary>
        /// Writes every decoded pixel either into the first strip of the PdfImageStream passed in,
        /// three bytes per pixel, or row by row to the given stream. It reads through
        /// RegisterDrive, so it must follow a successful RemoveNetwork and it moves the shared
        /// cursor.
        /// </summary>
        internal void AllocateProcess(System.IO.Stream versionCache, bool currentHandler)
        {
            byte[] data = new byte[4];

            // Bytes per pixel: the component count, raised to 4 for three-component images when
            // RemoveNetwork's first argument was true.
            int num = log == 3 && propStoreCollection ? 4 : log;

            if (currentHandler)
            {
                byte[] b = new byte[num];
                // The strip path requires the stream to be a PdfImageStream.
                PdfImageStream imageStream = versionCache as PdfImageStream;
                var strip = imageStream.Strips[0];

                if (propStoreCollection)
                {
                    double R = 0;
                    double G = 0;
                    double B = 0;

                    double[] colorComponents = new double[4];

                    byte r = 0;
                    byte g = 0;
                    byte bb = 0;

                    // Each RegisterDrive call fills b with one pixel. The four components are
                    // scaled to 0..1 and converted, and each result is rounded; for example, 0.5
                    // gives (byte)(127.5 + 0.5) = 128.
                    for (int i = 0; i < fontInitialized * activePropStore; i++)
                    {
                        RegisterDrive(b, 0);

                        colorComponents[0] = b[0] / 255.0;
                        colorComponents[1] = b[1] / 255.0;
                        colorComponents[2] = b[2] / 255.0;
                        colorComponents[3] = b[3] / 255.0;

                        PdfColorUtility.ConvertCmykToRgb(colorComponents, 0, ref R, ref G, ref B);

                        r = (byte)(R * 255 + 0.5);
                        g = (byte)(G * 255 + 0.5);
                        bb = (byte)(B * 255 + 0.5);

                        strip[3 * i] = r;
                        strip[3 * i + 1] = g;
                        strip[3 * i + 2] = bb;
                    }
                }
                else
                {
                    // Copies the first three components of each pixel into the strip unchanged.
                    for (int i = 0; i < fontInitialized * activePropStore; i++)
                    {
                        RegisterDrive(b, 0);
                        strip[3 * i] = b[0];
                        strip[3 * i + 1] = b[1];
                        strip[3 * i + 2] = b[2];
                    }
                }
            }
            else
            {
                // One output row. Pixel p starts at byte p × num, and its components occupy
                // consecutive bytes.
                byte[] buffer = new byte[num * fontInitialized];

                {
                    for (int row = 0; row < activePropStore; row++)
                    {
                        int pos = 0;
                        for (int p = 0; p < fontInitialized; p++)
                        {
                            RegisterDrive(buffer, pos);
                            pos += num;
                        }
                        // When num is 4 and there are three components, the fourth byte of each
                        // pixel is never written and stays 0.
                        versionCache.Write(buffer, 0, buffer.Length);
                    }
                }
            }
        }

        /// <summary>
        /// Drops the references to all sample buffers so their memory can be reclaimed.
        /// RemoveNetwork must run again before any reader is used.
        /// </summary>
        internal void ExtractCondition()
        {
            for (int i = 0; i < 4; i++)
            {
                for (int j = 0; j < 32; j++)
                {
                    optionsDisposed[i][j] = null;
                }

                pathToken[i] = null;
            }
        }

        /// <summary>
        /// Returns the next sample and advances the cursor through the components of one pixel,
        /// then the next pixel, then the next row. It returns -1 once all rows have been read or
        /// decoding fails. With three components the order is components 0, 1 and 2 of pixel (0,0),
        /// then those of pixel (1,0).
        /// </summary>
        internal int DeployOutline()
        {
            if (lockLength >= activePropStore) return -1;

            int ret;

            if (versionCache || !currentHandler)
            {
                // The planes share the padded stride, so row y, column x is at y × sessionSet + x.
                ret = pathToken[userDataDisposed][lockLength * sessionSet + parentFont];

                if (++userDataDisposed == log)
                {
                    userDataDisposed = 0;
                    if (++parentFont == fontInitialized)
                    {
                        parentFont = 0;
                        lockLength++;
                    }
                }
            }
            else
            {
                // The buffered MCU row is used up, so the next one is decoded and the cursor
                // restarts at its top-left.
                if (childOutput >= optionsCount)
                {
                    if (!NavigateFile())
                    {
                        // On a decode failure the cursor moves to the end, so later calls return
                        // -1 at once.
                        lockLength = activePropStore;

                        return -1;
                    }

                    userDataDisposed = 0;
                    parentFont = 0;
                    childOutput = 0;
                }

                // childOutput is the row inside the current MCU row, not the image row.
                ret = optionsDisposed[userDataDisposed][childOutput][parentFont];

                if (++userDataDisposed == log)
                {
                    userDataDisposed = 0;
                    if (++parentFont == fontInitialized)
                    {
                        parentFont = 0;
                        lockLength++;
                        childOutput++;

                        // After the last image row, the next marker is read and checked for EOI.
                        if (lockLength == activePropStore)
                        {
                            PublishServer();
                        }
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// Copies all components of the next pixel into the array starting at the given offset and
        /// advances by one pixel. Once the image is finished or decoding fails, the array is left
        /// untouched. Values are already clamped to 0..255, so the byte cast keeps them intact.
        /// </summary>
        internal void RegisterDrive(byte[] versionCache, int currentHandler)
        {
            if (lockLength >= activePropStore) return;

            int c;

            if (this.versionCache || !this.currentHandler)
            {
                for (c = 0; c < log; c++)
                {
                    versionCache[c + currentHandler] = (byte)(pathToken[c][lockLength * sessionSet + parentFont]);
                }

                // The whole pixel was consumed here, so a following DeployOutline call starts at
                // component 0.
                userDataDisposed = 0;

                if (++parentFont == fontInitialized)
                {
                    parentFont = 0;
                    lockLength++;
                }
            }
            else
            {
                // Same refill rule as in DeployOutline.
                if (childOutput >= optionsCount)
                {
                    if (!NavigateFile())
                    {
                        lockLength = activePropStore;

                        return;
                    }

                    userDataDisposed = 0;
                    parentFont = 0;
                    childOutput = 0;
                }

                for (c = 0; c < log; c++)
                {
                    versionCache[c + currentHandler] = (byte)(optionsDisposed[c][childOutput][parentFont]);
                }

                userDataDisposed = 0;

                if (++parentFont == fontInitialized)
                {
                    parentFont = 0;
                    lockLength++;
                    childOutput++;

                    if (lockLength == activePropStore)
                    {
                        PublishServer();
                    }
                }
            }
        }

        /// <summary>
        /// Returns the next sample without moving the cursor, or -1 at the end. In the streaming
        /// path it may still decode the next MCU row, which replaces the buffer and leaves the
        /// position at that row's start.
        /// </summary>
        int FindOptions()
        {
            if (lockLength >= activePropStore) return -1;

            if (versionCache || !currentHandler)
            {
                return pathToken[userDataDisposed][lockLength * sessionSet + parentFont];
            }
            else
            {
                if (childOutput >= optionsCount)
                {
                    if (!NavigateFile())
                    {
                        lockLength = activePropStore;

                        return -1;
                    }

                    userDataDisposed = 0;
                    parentFont = 0;
                    childOutput = 0;
                }

                return optionsDisposed[userDataDisposed][childOutput][parentFont];
            }
        }

        /// <summary>
        /// Resets per-interval decoding state: an empty bit buffer so the next bit starts on a
        /// fresh byte, the restart countdown, every component's DC predictor, and the end-of-band
        /// run. It is called at the start of each scan and after each restart marker.
        /// </summary>
        private void SaveSymbol()
        {
            captionSet = 0;
            categoryCache = rootReason;
            int i = 0;

            for (; i < log; i++)
            {
                lastWrapper[i].sessionSet = 0;
            }

            previousValues = 0;
        }

        /// <summary>
        /// Decodes one sequential MCU row into optionsDisposed, one MCU at a time from left to
        /// right. For each component it decodes the component's blocks, dequantizes and transforms
        /// them, and spreads the samples over the MCU by sampling ratio, then converts the MCU's
        /// colors. It returns false on a Huffman or restart error.
        /// </summary>
        private bool NavigateFile()
        {
            int[] tmpblock1 = new int[64];
            int[] tmpblock2 = new int[64];

            int x = 0;

            while (x < fontInitialized)
            {
                // When the restart countdown reaches zero, the next marker in the stream must be
                // the expected restart code before decoding continues.
                if (rootReason > 0 && categoryCache == 0)
                {
                    int marker = DeleteRegistry();

                    // Any other marker ends this MCU row with a failure.
                    if (marker != uriSet)
                    {
                        return false;
                    }
                    // Restart codes cycle 208, 209, ..., 215 and then back to 208.
                    if (++uriSet == 216)
                    {
                        uriSet = 208;
                    }
                    SaveSymbol();
                }

                int i;

                for (i = 0; i < log; i++)
                {
                    int hsampling = lastWrapper[i].currentHandler;
                    int vsampling = lastWrapper[i].activeTimer;
                    // scalex and scaley are the pixels one block of this component covers. With an
                    // MCU of 16 and sampling 1, each block covers 16×16 and every sample is
                    // doubled (stepx = stepy = 2). With sampling 2 it covers 8×8, and the loops
                    // visit two blocks in each direction.
                    int scalex = activeTimer / hsampling;
                    int scaley = optionsCount / vsampling;
                    int stepx = scalex / 8;
                    int stepy = scaley / 8;

                    int y;

                    for (y = 0; y < optionsCount; y += scaley)
                    {
                        int blockx;

                        for (blockx = 0; blockx < activeTimer; blockx += scalex)
                        {
                            // The DC predictor lives in the component's MenuTable and is updated
                            // by reference. The table slots come from the scan header.
                            if (
                                !ConnectMenu(idPosition[lineDisposed.activeTimer[i]],
                                    windowPosition[lineDisposed.optionsCount[i]], ref lastWrapper[i].sessionSet,
                                    tmpblock1))
                                return false;
                            // Dequantizes with the component's table and leaves 64 pixel values in
                            // tmpblock2 in row-major order.
                            DeletePartition(currentCategory[lastWrapper[i].optionsCount], tmpblock1, tmpblock2);

                            int yy, xx;
                            // Full-resolution component: each 8-sample row is copied straight into
                            // the buffer row.
                            if (stepx == 1 && stepy == 1)
                            {
                                yy = 0;
                                int temp = 0;

                                while (yy < 8)
                                {
                                    int[] temparray = optionsDisposed[i][y + yy];
                                    temparray[x + blockx] = tmpblock2[temp];
                                    temparray[x + blockx + 1] = tmpblock2[temp + 1];
                                    temparray[x + blockx + 2] = tmpblock2[temp + 2];
                                    temparray[x + blockx + 3] = tmpblock2[temp + 3];
                                    temparray[x + blockx + 4] = tmpblock2[temp + 4];
                                    temparray[x + blockx + 5] = tmpblock2[temp + 5];
                                    temparray[x + blockx + 6] = tmpblock2[temp + 6];
                                    temparray[x + blockx + 7] = tmpblock2[temp + 7];

                                    yy++;
                                    temp += 8;
                                }
                            }
                            else if (stepx == 2 && stepy == 2)
                            {
                                // Each sample fills a 2×2 square. yy advances by 2, so the 16
                                // buffer rows take 8 source rows.
                                yy = 0;
                                int temp = 0;

                                while (yy < 16)
                                {
                                    int[] temparray = optionsDisposed[i][y + yy];
                                    int[] temparray2 = optionsDisposed[i][y + yy + 1];

                                    temparray2[x + blockx + 1] = temparray[x + blockx] = temparray2[x + blockx] = temparray[x + blockx + 1] = tmpblock2[temp];
                                    temparray2[x + blockx + 3] = temparray[x + blockx + 2] = temparray2[x + blockx + 2] = temparray[x + blockx + 3] = tmpblock2[temp + 1];
                                    temparray2[x + blockx + 5] = temparray[x + blockx + 4] = temparray2[x + blockx + 4] = temparray[x + blockx + 5] = tmpblock2[temp + 2];
                                    temparray2[x + blockx + 7] = temparray[x + blockx + 6] = temparray2[x + blockx + 6] = temparray[x + blockx + 7] = tmpblock2[temp + 3];
                                    temparray2[x + blockx + 9] = temparray[x + blockx + 8] = temparray2[x + blockx + 8] = temparray[x + blockx + 9] = tmpblock2[temp + 4];
                                    temparray2[x + blockx + 11] = temparray[x + blockx + 10] = temparray2[x + blockx + 10] = temparray[x + blockx + 11] = tmpblock2[temp + 5];
                                    temparray2[x + blockx + 13] = temparray[x + blockx + 12] = temparray2[x + blockx + 12] = temparray[x + blockx + 13] = tmpblock2[temp + 6];
                                    temparray2[x + blockx + 15] = temparray[x + blockx + 14] = temparray2[x + blockx + 14] = temparray[x + blockx + 15] = tmpblock2[temp + 7];

                                    yy += 2;
                                    temp += 8;
                                }
                            }
                            else
                            {
                                // Any other ratio repeats each sample over a stepx × stepy
                                // rectangle; for example, stepx 2 and stepy 1 for a component
                                // halved only horizontally.
                                int temp = 0;
                                yy = 0;
                                int currentRow = 0;

                                while (yy < 8)
                                {
                                    int xx2;
                                    int yscale;

                                    xx2 = 0;
                                    xx = 0;

                                    while (xx2 < 8)
                                    {
                                        for (yscale = 0; yscale < stepy; yscale++)
                                        {
                                            int xscale;
                                            for (xscale = 0; xscale < stepx; xscale++)
                                            {
                                                optionsDisposed[i][y + currentRow + yscale][x + blockx + xx + xscale] = tmpblock2[temp];
                                            }
                                        }
                                        temp++;
                                        xx2++;
                                        xx += stepx;
                                    }

                                    yy++;
                                    currentRow += stepy;
                                }
                            }
                        }
                    }
                }

                // One MCU has been completed toward the restart interval.
                categoryCache--;

                if (containerPosition != 0)
                {
                    // Converts three components in place over this MCU's columns and all its rows.
                    // The first component keeps full weight, and the other two are centered on 0
                    // by subtracting 128. With all three at 128, g and b are 0, and every output
                    // is ((128 << 16) + 32768) >> 16 = 128.
                    if (log == 3)
                    {
                        int y = 0;

                        for (; y < optionsCount; y++)
                        {
                            int p;
                            for (p = 0; p < activeTimer; p++)
                            {
                                int r = optionsDisposed[0][y][x + p];
                                int g = optionsDisposed[1][y][x + p] - 128;
                                int b = optionsDisposed[2][y][x + p] - 128;

                                // logCount clamps the result to 0..255 for any value from -256 to
                                // 511.
                                int rr = ((r << 16) + propStoreLength * b + 32768) >> 16;

                                optionsDisposed[0][y][x + p] = logCount[activePath + rr];
                                int gg = ((r << 16) + rootPath * g + firstVersion * b + 32768) >> 16;

                                optionsDisposed[1][y][x + p] = logCount[activePath + gg];
                                int bb = ((r << 16) + childId * g + 32768) >> 16;

                                optionsDisposed[2][y][x + p] = logCount[activePath + bb];
                            }
                        }
                    }
                    else if (log == 4)
                    {
                        // Four components get the same conversion, but each result is stored as
                        // 255 minus the value. The fourth component keeps its decoded value.
                        int y = 0;

                        for (; y < optionsCount; y++)
                        {
                            int p;
                            for (p = 0; p < activeTimer; p++)
                            {
                                int r = optionsDisposed[0][y][x + p];
                                int g = optionsDisposed[1][y][x + p] - 128;
                                int b = optionsDisposed[2][y][x + p] - 128;

                                int rr = ((r << 16) + propStoreLength * b + 32768) >> 16;

                                optionsDisposed[0][y][x + p] = 255 - logCount[activePath + rr];
                                int gg = ((r << 16) + rootPath * g + firstVersion * b + 32768) >> 16;

                                optionsDisposed[1][y][x + p] = 255 - logCount[activePath + gg];
                                int bb = ((r << 16) + childId * g + 32768) >> 16;

                                optionsDisposed[2][y][x + p] = 255 - logCount[activePath + bb];
                            }
                        }
                    }
                }

                // Moves to the next MCU column.
                x += activeTimer;
            }

            return true;
        }

        /// <summary>
        /// Decodes the entropy data of one scan into coefficient blocks in pathToken for
        /// whole-image decoding. A single-component scan walks that component's blocks one at a
        /// time; an interleaved scan walks MCUs. Progressive scans refine stored coefficients
        /// through RegisterConfig, and sequential scans overwrite them through ConnectMenu. A
        /// restart mismatch or decode error returns early, leaving the remaining blocks unchanged.
        /// </summary>
        private void DisconnectView()
        {
            int[] tmpblock = new int[64];
            int blockx, blocky, stepx, stepy;
            int i, j, k, x;

            // In a single-component scan each step is one block of the first selected component.
            // With an MCU of 16 and that component at 1×1, stepx is 16, because its one block
            // spans 16 pixels.
            if (lineDisposed.currentHandler == 1)
            {
                for (i = 0; i < log; i++)
                {
                    if (lineDisposed.versionCache[i]) break;
                }

                stepx = activeTimer / lastWrapper[i].currentHandler;
                stepy = optionsCount / lastWrapper[i].activeTimer;
            }
            else
            {
                stepx = activeTimer;
                stepy = optionsCount;
            }

            // The walk covers the image width and height, not the padded size.
            blocky = 0;

            while (blocky < activePropStore)
            {
                blockx = 0;

                while (blockx < fontInitialized)
                {
                    // Same restart check as in NavigateFile.
                    if (rootReason > 0 && categoryCache == 0)
                    {
                        int marker = DeleteRegistry();

                        if (marker != uriSet)
                        {
                            return;
                        }
                        if (++uriSet == 216)
                        {
                            uriSet = 208;
                        }
                        SaveSymbol();
                    }

                    for (i = 0; i < log; i++)
                    {
                        if (lineDisposed.versionCache[i])
                        {
                            int hsampling;
                            int vsampling;
                            int scalex;
                            int scaley;
                            int qtab;

                            hsampling = lastWrapper[i].currentHandler;
                            vsampling = lastWrapper[i].activeTimer;
                            scalex = activeTimer / hsampling;
                            scaley = optionsCount / vsampling;
                            // qtab is the vertical spread of one block. With scaley 16 it is 2, so
                            // coefficient rows sit two pixel rows apart, where SearchMethod
                            // gathers them.
                            qtab = scaley / 8;

                            j = 0;

                            while (j < stepy)
                            {
                                k = 0;
                                while (k < stepx)
                                {
                                    // A block's 64 coefficients are stored in the plane at the
                                    // block's top-left pixel, 8 consecutive ints per row.
                                    int[] optionscondition = pathToken[i];
                                    int t =
                                        (blocky + j) * sessionSet + (blockx + k);

                                    int ty = 0;
                                    x = 0;

                                    while (ty < 8)
                                    {
                                        tmpblock[x] = optionscondition[t];
                                        tmpblock[x + 1] = optionscondition[t + 1];
                                        tmpblock[x + 2] = optionscondition[t + 2];
                                        tmpblock[x + 3] = optionscondition[t + 3];
                                        tmpblock[x + 4] = optionscondition[t + 4];
                                        tmpblock[x + 5] = optionscondition[t + 5];
                                        tmpblock[x + 6] = optionscondition[t + 6];
                                        tmpblock[x + 7] = optionscondition[t + 7];

                                        // Steps down to the row that holds the next 8
                                        // coefficients.
                                        t += sessionSet * qtab;
                                        ty++;
                                        x += 8;
                                    }

                                    // Progressive refinement adds to the coefficients gathered
                                    // above, while a sequential block replaces them entirely.
                                    if (versionCache)
                                    {
                                        if (
                                            !RegisterConfig(idPosition[lineDisposed.activeTimer[i]],
                                                windowPosition[lineDisposed.optionsCount[i]],
                                                ref lastWrapper[i].sessionSet,
                                                tmpblock))
                                            return;
                                    }
                                    else
                                    {
                                        if (
                                            !ConnectMenu(idPosition[lineDisposed.activeTimer[i]],
                                                windowPosition[lineDisposed.optionsCount[i]],
                                                ref lastWrapper[i].sessionSet,
                                                tmpblock))
                                            return;
                                    }

                                    // Writes the updated block back to the same positions it was
                                    // gathered from.
                                    optionscondition = pathToken[i];
                                    t = (blocky + j) * sessionSet + (blockx + k);

                                    ty = 0;
                                    x = 0;

                                    while (ty < 8)
                                    {
                                        optionscondition[t] = tmpblock[x];
                                        optionscondition[t + 1] = tmpblock[x + 1];
                                        optionscondition[t + 2] = tmpblock[x + 2];
                                        optionscondition[t + 3] = tmpblock[x + 3];
                                        optionscondition[t + 4] = tmpblock[x + 4];
                                        optionscondition[t + 5] = tmpblock[x + 5];
                                        optionscondition[t + 6] = tmpblock[x + 6];
                                        optionscondition[t + 7] = tmpblock[x + 7];

                                        t += sessionSet * qtab;
                                        ty++;
                                        x += 8;
                                    }

                                    // Within an MCU, a component's blocks sit scalex pixels apart
                                    // horizontally and scaley pixels apart vertically.
                                    k += scalex;
                                }

                                j += scaley;
                            }
                        }
                    }
                    // Counts one MCU, or one block in a single-component scan, toward the restart
                    // interval.
                    categoryCache--;
                    blockx += stepx;
                }

                blocky += stepy;
            }
        }

        /// <summary>
        /// Decodes one sequential block: a DC difference added to the predictor passed by
        /// reference, then the other values stored at their row-major positions, with all remaining
        /// positions left 0. It returns false if a Huffman code or value cannot be read.
        /// </summary>
        private bool ConnectMenu(BookmarkScope versionCache, BookmarkScope currentHandler, ref int activeTimer,
            int[] optionsCount)
        {
            int code;
            int type;
            int val;

            // The first symbol is the bit size of the difference. Size 0 means a difference of 0
            // with no extra bits.
            type = NavigateXmlFile(versionCache);

            if (type == 9999) return false;

            if (type > 0)
            {
                val = IncreaseForm(type);

                if (val == 9999) return false;
            }
            else val = 0;

            // A predictor of 10 plus a difference of -3 gives coefficient 7, and 7 stays as the
            // predictor for the component's next block.
            optionsCount[0] = activeTimer = activeTimer + val;

            int n;

            // Clears the remaining positions, because only nonzero values appear in the stream.
            for (n = 1; n < 64; n++)
            {
                optionsCount[n] = 0;
            }

            n = 1;

            while (n < 64)
            {
                code = 0;

                type = NavigateXmlFile(currentHandler);

                // Symbol 0xF0 is a run of 16 zeros. Up to three in a row are added into code
                // before the next symbol is read.
                while (type == 0xf0 && code < 0x30)
                {
                    code += 16;
                    type = NavigateXmlFile(currentHandler);
                }

                if (type == 9999) return false;

                // Symbol 0 ends the block, and all remaining coefficients stay 0.
                if (type == 0) break;

                // The high nibble is the zero run and the low nibble the value size. Symbol 0x23
                // at n = 1 skips two positions, stores a 3-bit value at stream position 3, and
                // continues from 4.
                code += (type >> 4) & 0xf;
                type &= 0xf;
                val = IncreaseForm(type);

                if (val == 9999) return false;

                n += code;

                // Positions past 63 are not stored.
                if (n < 64)
                {
                    int q = containerHeader[n++];
                    optionsCount[q] = val;
                }
            }

            return true;
        }

        /// <summary>
        /// Decodes one block's part of a progressive scan, adding into the existing coefficients
        /// between the scan's spectral start and end. New values are shifted left by the scan's low
        /// bit-position nibble. It returns false when a Huffman code or value cannot be read.
        /// </summary>
        private bool RegisterConfig(BookmarkScope versionCache, BookmarkScope currentHandler, ref int activeTimer,
            int[] optionsCount)
        {
            int coefnum;
            int val, type;
            // k starts at the spectral start, so the DC part is handled only for scans whose band
            // begins at 0.
            int k = lineDisposed.sessionSet;

            if (k == 0)
            {
                // In a first DC scan the difference is added to the predictor, and the shifted
                // predictor is added to the coefficient; with a shift of 1 and a predictor of 5,
                // 10 is added.
                if (lineDisposed.lastWrapper == 0)
                {
                    type = NavigateXmlFile(versionCache);

                    if (type == 9999) return false;

                    if (type > 0)
                    {
                        val = IncreaseForm(type);

                        if (val == 9999) return false;
                    }
                    else val = 0;

                    optionsCount[0] += (activeTimer = activeTimer + val) << lineDisposed.lineDisposed;
                }
                else
                {
                    // Later DC scans only add one refinement bit at the current bit position.
                    val = DetachStub();

                    if (val == 9999) return false;

                    optionsCount[0] += val << lineDisposed.lineDisposed;
                }

                k++;
            }

            // A band end of 0 means the scan carries DC only, so no further data follows for this
            // block.
            if (lineDisposed.nodeCache != 0)
            {
                int l;

                // Inside an end-of-band run the block has no new values. Only coefficients that
                // are already nonzero get one refinement bit each, and the run count drops by one.
                if (previousValues > 0)
                {
                    //
                    //Sequential scan
                    //

                    while (k <= lineDisposed.nodeCache)
                    {
                        l = containerHeader[k++];

                        if (optionsCount[l] != 0)
                        {
                            val = DetachStub();

                            if (val == -1) return false;

                            if (val != 0) optionsCount[l] += 1 << lineDisposed.lineDisposed;
                        }
                    }

                    //
                    //End of block processing
                    //

                    previousValues--;

                    return true;
                }

                while (k <= lineDisposed.nodeCache)
                {
                    coefnum = NavigateXmlFile(currentHandler);

                    if (coefnum == 9999) return false;

                    int m;

                    // Skips 16 zero coefficients and reads a refinement bit for each nonzero
                    // coefficient passed on the way.
                    if (coefnum == 0xF0) // 0xF0=ZRL
                    {
                        m = 0;

                        while (m < 16)
                        {
                            // The modulo keeps the index inside the 64-entry table when k runs
                            // past 63.
                            l = containerHeader[k++ % containerHeader.Length];

                            if (optionsCount[l] == 0)
                            {
                                m++;
                            }
                            else
                            {
                                val = DetachStub();

                                if (val == -1) return false;

                                if (val != 0) optionsCount[l] += 1 << lineDisposed.lineDisposed;
                            }
                        }
                    }
                    else if ((coefnum & 0xF) == 0)
                    {
                        // A zero size starts an end-of-band run, and the high nibble gives how
                        // many extra bits follow. Symbol 0x20 with bits 01 gives 1 + 4 = 5 blocks,
                        // this one included, so 4 remain after the decrement below.
                        l = coefnum >> 4; //Count
                        previousValues = 0;

                        for (m = 0; m < l; m++)
                        {
                            val = DetachStub();

                            if (val == -1) return false;

                            previousValues = (previousValues << 1) + val;
                        }

                        previousValues += 1 << l;

                        //
                        //Sequential scan
                        //

                        while (k <= lineDisposed.nodeCache)
                        {
                            l = containerHeader[k++];

                            if (optionsCount[l] != 0)
                            {
                                val = DetachStub();

                                if (val == -1) return false;

                                if (val != 0) optionsCount[l] += 1 << lineDisposed.lineDisposed;
                            }
                        }

                        //
                        //End of block processing
                        //

                        previousValues--;

                        return true;
                    }
                    else
                    {
                        // Otherwise the high nibble is the number of zero coefficients to skip and
                        // the low nibble the value size. Nonzero coefficients passed on the way
                        // get a refinement bit.
                        int n = (coefnum >> 4) & 0xf;
                        type = coefnum & 0xf;
                        val = IncreaseForm(type);

                        if (val == 9999) return false;

                        m = 0;

                        // The loop stops on the (n + 1)-th zero position. With n = 2 it passes two
                        // zeros and places the new value on the third.
                        do
                        {
                            l = containerHeader[k++ % containerHeader.Length];

                            while (optionsCount[l] != 0)
                            {
                                val = DetachStub();

                                if (val == -1) return false;

                                if (val != 0) optionsCount[l] += 1 << lineDisposed.lineDisposed;

                                l = containerHeader[k++ % containerHeader.Length];
                            }

                            m++;
                        } while (m <= n);

                        // The new value replaces the zero at that position, shifted to the current
                        // bit position.
                        optionsCount[l] = val << lineDisposed.lineDisposed;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Turns the coefficient planes filled by DisconnectView into pixels in place, one MCU at a
        /// time over the padded image. Each block is gathered, dequantized, transformed and written
        /// back over the area it covers, then the MCU's colors are converted. It must run only
        /// after every scan is decoded, because it overwrites the coefficients.
        /// </summary>
        private void SearchMethod()
        {
            int[] tmpblock1 = new int[64];
            int[] tmpblock2 = new int[64];

            short[] quantizationTable;
            int y;

            int blocky = 0;

            while (blocky < nodeCache)
            {
                int blockx = 0;

                while (blockx < sessionSet)
                {
                    int i;

                    for (i = 0; i < log; i++)
                    {
                        quantizationTable = currentCategory[lastWrapper[i].optionsCount];

                        // WPR and HPR are how many pixels each sample fills across and down; for a
                        // 1×1 component in a 16×16 MCU both are 2.
                        int scalex = activeTimer / lastWrapper[i].currentHandler;
                        int scaley = optionsCount / lastWrapper[i].activeTimer;

                        int WPR = scalex >> 3;
                        int HPR = scaley >> 3;

                        int blockx2;
                        for (blockx2 = 0; blockx2 < optionsCount; blockx2 += scaley)
                        {
                            int blockx1;

                            for (blockx1 = 0; blockx1 < activeTimer; blockx1 += scalex)
                            {
                                // Gathers the block from the same layout DisconnectView wrote,
                                // with coefficient rows HPR pixel rows apart.
                                int[] _pathToken = pathToken[i];
                                int _index = (blocky + blockx2) *
                                             sessionSet + (blockx + blockx1);

                                int k = 0;
                                int l = 0;

                                while (k < 8)
                                {
                                    tmpblock1[l] = _pathToken[_index];
                                    tmpblock1[l + 1] = _pathToken[_index + 1];
                                    tmpblock1[l + 2] = _pathToken[_index + 2];
                                    tmpblock1[l + 3] = _pathToken[_index + 3];
                                    tmpblock1[l + 4] = _pathToken[_index + 4];
                                    tmpblock1[l + 5] = _pathToken[_index + 5];
                                    tmpblock1[l + 6] = _pathToken[_index + 6];
                                    tmpblock1[l + 7] = _pathToken[_index + 7];

                                    _index += sessionSet * HPR;
                                    k++;
                                    l += 8;
                                }

                                DeletePartition(quantizationTable, tmpblock1, tmpblock2);

                                // The pixels are written back starting at the block's top-left,
                                // over the area that held its coefficients.
                                _pathToken = pathToken[i];
                                _index = (blocky + blockx2) *
                                         sessionSet + (blockx + blockx1);

                                if (WPR == 1 && HPR == 1)
                                {
                                    k = 0;
                                    l = 0;

                                    while (k < 8)
                                    {
                                        _pathToken[_index] = tmpblock2[l] & 0xFF;
                                        _pathToken[_index + 1] = tmpblock2[l + 1] & 0xFF;
                                        _pathToken[_index + 2] = tmpblock2[l + 2] & 0xFF;
                                        _pathToken[_index + 3] = tmpblock2[l + 3] & 0xFF;
                                        _pathToken[_index + 4] = tmpblock2[l + 4] & 0xFF;
                                        _pathToken[_index + 5] = tmpblock2[l + 5] & 0xFF;
                                        _pathToken[_index + 6] = tmpblock2[l + 6] & 0xFF;
                                        _pathToken[_index + 7] = tmpblock2[l + 7] & 0xFF;

                                        _index += sessionSet;
                                        k++;
                                        l += 8;
                                    }
                                }
                                else if (WPR == 2 && HPR == 2)
                                {
                                    // temprow is the pixel row just below _index, so each sample
                                    // fills a 2×2 square.
                                    int temprow = _index + sessionSet;

                                    k = 0;
                                    l = 0;

                                    while (k < 16)
                                    {
                                        _pathToken[_index] = _pathToken[_index + 1] = _pathToken[temprow] =
                                            _pathToken[temprow + 1] = tmpblock2[l] & 0xFF;
                                        _pathToken[_index + 2] = _pathToken[_index + 3] = _pathToken[temprow + 2] =
                                            _pathToken[temprow + 3] = tmpblock2[l + 1] & 0xFF;
                                        _pathToken[_index + 4] = _pathToken[_index + 5] = _pathToken[temprow + 4] =
                                            _pathToken[temprow + 5] = tmpblock2[l + 2] & 0xFF;
                                        _pathToken[_index + 6] = _pathToken[_index + 7] = _pathToken[temprow + 6] =
                                            _pathToken[temprow + 7] = tmpblock2[l + 3] & 0xFF;
                                        _pathToken[_index + 8] = _pathToken[_index + 9] = _pathToken[temprow + 8] =
                                            _pathToken[temprow + 9] = tmpblock2[l + 4] & 0xFF;
                                        _pathToken[_index + 10] = _pathToken[_index + 11] = _pathToken[temprow + 10] =
                                            _pathToken[temprow + 11] = tmpblock2[l + 5] & 0xFF;
                                        _pathToken[_index + 12] = _pathToken[_index + 13] = _pathToken[temprow + 12] =
                                            _pathToken[temprow + 13] = tmpblock2[l + 6] & 0xFF;
                                        _pathToken[_index + 14] = _pathToken[_index + 15] = _pathToken[temprow + 14] =
                                            _pathToken[temprow + 15] = tmpblock2[l + 7] & 0xFF;

                                        _index += sessionSet << 1;
                                        temprow += sessionSet << 1;
                                        k += 2;
                                        l += 8;
                                    }
                                }
                                else
                                {
                                    // General case: each sample is repeated over a WPR × HPR
                                    // rectangle, and the rectangles are laid out 8 across and 8
                                    // down.
                                    l = 0;
                                    k = 0;

                                    int currentRow = 0;

                                    while (k < 8)
                                    {
                                        y = 0;

                                        int cy = 0;

                                        while (y < 8)
                                        {
                                            int tmpidx = _index + cy;

                                            for (int iy = 0; iy < HPR; iy++)
                                            {
                                                for (int ix = 0; ix < WPR; ix++)
                                                {
                                                    _pathToken[tmpidx + ix] = tmpblock2[l] & 0xFF;
                                                }
                                                tmpidx += sessionSet;
                                            }

                                            l++;
                                            y++;
                                            cy += WPR;
                                        }

                                        _index += sessionSet * HPR;
                                        k++;
                                        currentRow += HPR;
                                    }
                                }
                            }
                        }
                    }

                    // Same color conversion as in NavigateFile; the literals equal
                    // propStoreLength, rootPath, firstVersion and childId.
                    if (containerPosition != 0)
                    {
                        if (log == 3)
                        {
                            int blockx2 = 0;

                            for (; blockx2 < optionsCount; blockx2++)
                            {
                                int[] pathtoken1 = pathToken[0];

                                // The three indices start at the same pixel and advance together
                                // across the MCU row.
                                int idx1 = ((blocky + blockx2) * sessionSet) + blockx;
                                int[] pathtoken2 = pathToken[1];

                                int idx2 = ((blocky + blockx2) * sessionSet) + blockx;
                                int[] pathtoken3 = pathToken[2];

                                int idx3 = ((blocky + blockx2) * sessionSet) + blockx;

                                int blockx1 = 0;

                                for (; blockx1 < activeTimer; blockx1++)
                                {
                                    int r = pathtoken1[idx1];
                                    int g = pathtoken2[idx2] - 128;
                                    int b = pathtoken3[idx3] - 128;

                                    int rr = ((r << 16) + 91881 * b + 32768) >> 16;
                                    pathtoken1[idx1++] = logCount[256 + rr];
                                    int gg = ((r << 16) + (-22553) * g - 46802 * b + 32768) >> 16;

                                    pathtoken2[idx2++] = logCount[256 + gg];
                                    int bb = ((r << 16) + 116130 * g + 32768) >> 16;

                                    pathtoken3[idx3++] = logCount[256 + bb];
                                }
                            }
                        }
                        else if (log == 4)
                        {
                            int blockx2 = 0;

                            for (; blockx2 < optionsCount; blockx2++)
                            {
                                int[] pathtoken1 = pathToken[0];

                                int idx1 = ((blocky + blockx2) * sessionSet) + blockx;
                                int[] pathtoken2 = pathToken[1];

                                int idx2 = ((blocky + blockx2) * sessionSet) + blockx;
                                int[] pathtoken3 = pathToken[2];

                                int idx3 = ((blocky + blockx2) * sessionSet) + blockx;

                                int blockx1 = 0;

                                for (; blockx1 < activeTimer; blockx1++)
                                {
                                    int r = pathtoken1[idx1];
                                    int g = pathtoken2[idx2] - 128;
                                    int b = pathtoken3[idx3] - 128;

                                    int rr = ((r << 16) + 91881 * b + 32768) >> 16;
                                    pathtoken1[idx1++] = 255 - logCount[256 + rr];
                                    int gg = ((r << 16) + (-22553) * g - 46802 * b + 32768) >> 16;

                                    pathtoken2[idx2++] = 255 - logCount[256 + gg];
                                    int bb = ((r << 16) + 116130 * g + 32768) >> 16;

                                    pathtoken3[idx3++] = 255 - logCount[256 + bb];
                                }
                            }
                        }
                    }

                    blockx += activeTimer;
                }

                blocky += optionsCount;
            }
        }

        /// <summary>
        /// Dequantizes a block in place, then runs a two-pass integer inverse transform, rows first
        /// and columns second. It writes 64 clamped pixel values to the third array and overwrites
        /// the input with intermediate values. Both arrays are in row-major order, which is why
        /// coefficients and quantization values are stored through containerHeader.
        /// </summary>
        private void DeletePartition(short[] versionCache, int[] currentHandler, int[] activeTimer)
        {
            int i, j;

            // Element-wise dequantization; both arrays are in the same row-major order.
            for (i = 0; i < 64; i++)
            {
                currentHandler[i] *= versionCache[i];
            }

            for (i = 0; i < 64; i += 8)
            {
                // A row whose last seven values are zero has a constant result, so its first value
                // is scaled once and copied across. For example, 16 becomes (5793 × 16 + 512) >>
                // 10 = 91.
                if ((currentHandler[i + 1] == 0) &&
                    (currentHandler[i + 2] == 0) &&
                    (currentHandler[i + 3] == 0) &&
                    (currentHandler[i + 4] == 0) &&
                    (currentHandler[i + 5] == 0) &&
                    (currentHandler[i + 6] == 0) &&
                    (currentHandler[i + 7] == 0))
                {
                    j = ((versionID * currentHandler[i]) + 512) >> 10;

                    currentHandler[i] = j;
                    currentHandler[i + 1] = j;
                    currentHandler[i + 2] = j;
                    currentHandler[i + 3] = j;
                    currentHandler[i + 4] = j;
                    currentHandler[i + 5] = j;
                    currentHandler[i + 6] = j;
                    currentHandler[i + 7] = j;
                }
                else
                {
                    // General row case: butterfly stages with rounding before each shift, while
                    // inputs 3 and 5 are shifted left by 4 instead of multiplied.
                    int x0 = ((versionID * currentHandler[i]) + 128) >> 8;
                    int x1 = ((versionID * currentHandler[i + 4]) + 128) >> 8;
                    int x2 = currentHandler[i + 2];
                    int x3 = currentHandler[i + 6];
                    int x4 = ((addressHeader * (currentHandler[i + 1] - currentHandler[i + 7])) + 128) >> 8;
                    int x7 = ((addressHeader * (currentHandler[i + 1] + currentHandler[i + 7])) + 128) >> 8;
                    int x5 = currentHandler[i + 3] << 4;
                    int x6 = currentHandler[i + 5] << 4;

                    j = ((x0 - x1 + 1) >> 1);
                    x0 = ((x0 + x1 + 1) >> 1);
                    x1 = j;
                    j = ((x2 * keywordsCount + x3 * childMessage + 128) >> 8);
                    x2 = ((x2 * childMessage - x3 * keywordsCount + 128) >> 8);

                    x3 = j;
                    j = ((x4 - x6 + 1) >> 1);
                    x4 = ((x4 + x6 + 1) >> 1);
                    x6 = j;
                    j = ((x7 + x5 + 1) >> 1);
                    x5 = ((x7 - x5 + 1) >> 1);

                    x7 = j;
                    j = ((x0 - x3 + 1) >> 1);
                    x0 = ((x0 + x3 + 1) >> 1);
                    x3 = j;
                    j = ((x1 - x2 + 1) >> 1);
                    x1 = ((x1 + x2 + 1) >> 1);

                    x2 = j;
                    j = ((x4 * rootUrl + x7 * nodeList + 2048) >> 12);
                    x4 = ((x4 * nodeList - x7 * rootUrl + 2048) >> 12);
                    x7 = j;
                    j = ((x5 * categoryID + x6 * lastPropStore + 2048) >> 12);
                    x5 = ((x5 * lastPropStore - x6 * categoryID + 2048) >> 12);

                    x6 = j;
                    // Each output pair is the sum and difference of an even and an odd term:
                    // positions 0 and 7, 1 and 6, 2 and 5, and 3 and 4.
                    currentHandler[i] = x0 + x7;
                    currentHandler[i + 7] = x0 - x7;

                    currentHandler[i + 1] = x1 + x6;
                    currentHandler[i + 6] = x1 - x6;

                    currentHandler[i + 2] = x2 + x5;
                    currentHandler[i + 5] = x2 - x5;

                    currentHandler[i + 3] = x3 + x4;
                    currentHandler[i + 4] = x3 - x4;
                }
            }

            // The column pass repeats the row structure on stride-8 elements, with larger shifts.
            for (i = 0; i < 8; i++)
            {
                // Constant columns take the same shortcut, using a shift of 14 instead of 10.
                if ((currentHandler[i + 8] == 0) &&
                    (currentHandler[i + 16] == 0) &&
                    (currentHandler[i + 24] == 0) &&
                    (currentHandler[i + 32] == 0) &&
                    (currentHandler[i + 40] == 0) &&
                    (currentHandler[i + 48] == 0) &&
                    (currentHandler[i + 56] == 0))
                {
                    j = ((versionID * currentHandler[i]) + 8192) >> 14;

                    currentHandler[i] = j;
                    currentHandler[i + 8] = j;
                    currentHandler[i + 16] = j;
                    currentHandler[i + 24] = j;
                    currentHandler[i + 32] = j;
                    currentHandler[i + 40] = j;
                    currentHandler[i + 48] = j;
                    currentHandler[i + 56] = j;
                }
                else
                {
                    int x0 = ((versionID * currentHandler[i]) + 2048) >> 12;
                    int x1 = ((versionID * currentHandler[i + 32]) + 2048) >> 12;
                    int x2 = currentHandler[i + 16];
                    int x3 = currentHandler[i + 48];
                    int x4 = ((addressHeader * (currentHandler[i + 8] - currentHandler[i + 56])) + 2048) >> 12;
                    int x7 = ((addressHeader * (currentHandler[i + 8] + currentHandler[i + 56])) + 2048) >> 12;
                    int x5 = currentHandler[i + 24];
                    int x6 = currentHandler[i + 40];

                    j = ((x0 - x1 + 1) >> 1);
                    x0 = ((x0 + x1 + 1) >> 1);
                    x1 = j;

                    j = ((x2 * keywordsCount + x3 * childMessage + 2048) >> 12);
                    x2 = ((x2 * childMessage - x3 * keywordsCount + 2048) >> 12);
                    x3 = j;

                    j = ((x4 - x6 + 1) >> 1);
                    x4 = ((x4 + x6 + 1) >> 1);
                    x6 = j;

                    j = ((x7 + x5 + 1) >> 1);
                    x5 = ((x7 - x5 + 1) >> 1);
                    x7 = j;

                    j = ((x0 - x3 + 1) >> 1);
                    x0 = ((x0 + x3 + 1) >> 1);
                    x3 = j;

                    j = ((x1 - x2 + 1) >> 1);
                    x1 = ((x1 + x2 + 1) >> 1);
                    x2 = j;

                    j = ((x4 * rootUrl + x7 * nodeList + 2048) >> 12);
                    x4 = ((x4 * nodeList - x7 * rootUrl + 2048) >> 12);
                    x7 = j;

                    j = ((x5 * categoryID + x6 * lastPropStore + 2048) >> 12);
                    x5 = ((x5 * lastPropStore - x6 * categoryID + 2048) >> 12);
                    x6 = j;

                    currentHandler[i] = x0 + x7;
                    currentHandler[i + 56] = x0 - x7;

                    currentHandler[i + 8] = x1 + x6;
                    currentHandler[i + 48] = x1 - x6;

                    currentHandler[i + 16] = x2 + x5;
                    currentHandler[i + 40] = x2 - x5;

                    currentHandler[i + 24] = x3 + x4;
                    currentHandler[i + 32] = x3 - x4;
                }
            }

            //
            //FSCALE
            //

            for (i = 0; i < 64; i++)
            {
                // Rounds off four fractional bits, adds 128 and clamps through logCount. A value
                // of 0 maps to index 384 and pixel 128, 2048 to index 512 and 255, and -2048 to
                // index 256 and 0. Indices outside the table are skipped, leaving that output
                // entry as it was.
                int index = 384 + ((currentHandler[i] + 8) >> 4);

                if (index >= 0 && index < logCount.Length) activeTimer[i] = logCount[index];
            }
        }

        /// <summary>
        /// Decodes one Huffman symbol by reading bits until the code falls inside one length's
        /// range. For each length, the table holds the first code, the number of codes and the
        /// offset of that length's symbols. It returns 9999 when the stream ends or no code of up
        /// to 16 bits matches. With no 1-bit codes and two 2-bit codes, bits 01 give the second
        /// 2-bit symbol.
        /// </summary>
        int NavigateXmlFile(BookmarkScope versionCache)
        {
            short code = 0;

            int bit;
            int l = 0;

            do
            {
                if ((bit = DetachStub()) == -1)
                {
                    return (9999);
                }

                code = (short)((code << 1) + bit);
                l++;

                if (code - versionCache.currentHandler[l] < versionCache.activeTimer[l])
                {
                    code -= (short)versionCache.currentHandler[l];

                    return versionCache.optionsCount[versionCache.versionCache[l] + code];
                }
            } while (l < 16);

            return (9999);
        }

        /// <summary>
        /// Reads the given number of bits as an unsigned value and maps it to a signed one, where
        /// values below half the range are negative. For size 3, bits 010 give 2 - 7 = -5 and bits
        /// 101 give 5. For size 0 no bits are read and 0 is returned; 9999 means the stream ended.
        /// </summary>
        int IncreaseForm(int versionCache)
        {
            int tmp = 0;

            {
                int bit;

                int j = 0;

                for (; j < versionCache; j++)
                {
                    if ((bit = DetachStub()) == -1)
                    {
                        return 9999;
                    }

                    tmp = (tmp << 1) + bit;
                }
            }

            if (tmp < 1 << (versionCache - 1))
            {
                tmp -= (1 << versionCache) - 1;
            }

            return (tmp);
        }

        /// <summary>
        /// Returns the next entropy-coded bit, most significant first. It returns -1 at the end of
        /// the stream or when a marker interrupts the data. A 0xFF byte counts as data only when a
        /// 0 byte follows it, and repeated 0xFF bytes before that 0 are skipped.
        /// </summary>
        int DetachStub()
        {
            int byteIn;

            if (captionSet == 0)
            {
                if ((byteIn = ToggleToolbox()) == -1)
                    return -1;

                if (byteIn == 0xFF)
                {
                    int val;

                    do
                    {
                        val = ToggleToolbox();
                    } while (val == 0xFF);

                    if (val != 0) return -1;
                }

                logLength = byteIn;
                captionSet = 8;
            }

            // With 8 bits left, bit 7 of logLength is returned, then bit 6, and so on.
            int bit = (logLength >> (captionSet - 1)) & 1;

            captionSet -= 1;

            return bit;
        }

        /// <summary>
        /// Reads markers and their segments until a scan header is parsed, and then returns true
        /// with the entropy data next in the stream. It returns false at EOI, at the end of the
        /// stream, on a failed segment, or on an unhandled marker below 0xE0. It serves both before
        /// the first scan and between scans.
        /// </summary>
        internal bool ResolveTextFile()
        {
            int marker;
            int j;
            bool done;

            done = false;

            while (!done)
            {
                marker = DeleteRegistry();

                if (marker != -1)
                {
                    switch (marker)
                    {
                        case 0xc0: //SOF0 (sequential dct)
                            if (IncreaseBuilder()) continue;

                            return false;

                        case 0xc1: //SOF1 (extended sequential dct)
                            if (IncreaseBuilder()) continue;
                            return false;
                        case 0xc2: //SOF2 (progressive)
                            if (ChangeSolution()) continue;
                            return false;

                        case 0xc4: //DHT
                            if (NavigateDockingPane()) continue;
                            return false;

                        case 0xd9: //EOI
                            return false;

                        case 0xda: //SOS
                            if (ExtractPlugin())
                            {
                                done = true;
                                continue;
                            }
                            else
                            {
                                return false;
                            }

                        case 0xdb: //DQT
                            if (ListFile()) continue;
                            return false;

                        case 0xdd: //DRI
                            if (SortQueue()) continue;
                            return false;

                        case 0xe0: //APP0
                            if (UncheckOptions()) continue;
                            return false;

                        case 0xe1: //APP1
                            FormatDatabase();
                            continue;

                        case 0xee:
                            if (SearchIcon()) continue;
                            return false;

                        // SOI has no payload to skip.
                        case 0xd8: //SOI

                            continue;

                        default:
                            break;
                    }
                    int len;

                    // Unhandled markers from 0xE0 up carry a length that counts its own two bytes,
                    // so a length of 10 skips 8 payload bytes.
                    if (marker >= 0xe0)
                    {
                        len = DisposeView() - 2;

                        for (j = 0; j < len; j++)
                        {
                            ToggleToolbox();
                        }
                    }
                    else
                    {
                        // Any other marker stops header parsing.
                        return false;
                    }
                }
                else
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Parses a sequential frame header: precision, height, width and component count. For each
        /// component it then reads the id, the sampling factors and the quantization table slot.
        /// Only 8-bit precision and 1 to 4 components are accepted.
        /// </summary>
        private bool IncreaseBuilder()
        {
            // Consumes the segment length; the fields that follow are read one by one.
            int pos = DisposeView();
            int i;

            int code = ToggleToolbox();

            activePropStore = DisposeView();
            fontInitialized = DisposeView();
            log = ToggleToolbox();

            // The count is checked before the precision, so a bad count always leaves log at 0.
            if ((log <= 0) || (log > 4))
            {
                log = 0;

                return false;
            }

            if (code != 8) return false;

            for (i = 0; i < log; i++)
            {
                lastWrapper[i] = new MenuTable();
                lastWrapper[i].versionCache = ToggleToolbox();

                int h = ToggleToolbox();

                // A byte 0x21 gives a horizontal factor of 2 and a vertical factor of 1.
                lastWrapper[i].currentHandler = (h >> 4) & 0xf;
                lastWrapper[i].activeTimer = h & 0xf;
                lastWrapper[i].optionsCount = ToggleToolbox();

                if (lastWrapper[i].optionsCount < 0 || lastWrapper[i].optionsCount >= 4) return false;
            }

            versionCache = false;
            return true;
        }

        /// <summary>
        /// Same parsing as IncreaseBuilder for a progressive frame. The only difference is the
        /// progressive mark, which makes RemoveNetwork decode the whole image before any sample is
        /// read.
        /// </summary>
        private bool ChangeSolution()
        {
            int pos = DisposeView();
            int code = ToggleToolbox();

            activePropStore = DisposeView();
            fontInitialized = DisposeView();
            log = ToggleToolbox();

            if ((log <= 0) || (log > 4))
            {
                log = 0;

                return false;
            }

            if (code != 8) return false;

            for (int i = 0; i < log; i++)
            {
                lastWrapper[i] = new MenuTable();
                lastWrapper[i].versionCache = ToggleToolbox();

                int h = ToggleToolbox();

                lastWrapper[i].currentHandler = (h >> 4) & 0xf;
                lastWrapper[i].activeTimer = h & 0xf;
                lastWrapper[i].optionsCount = ToggleToolbox();

                if (lastWrapper[i].optionsCount < 0 || lastWrapper[i].optionsCount >= 4) return false;
            }

            versionCache = true;

            return true;
        }

        /// <summary>
        /// Parses a scan header. It reads which frame components the scan carries, their two table
        /// slots, the spectral band, and the two bit-position nibbles used by RegisterConfig.
        /// </summary>
        private bool ExtractPlugin()
        {
            int i;
            int c;
            int cc;

            int len = DisposeView() - 2;

            lineDisposed.currentHandler = ToggleToolbox();

            if ((lineDisposed.currentHandler <= 0) || (lineDisposed.currentHandler > 4) ||
                (lineDisposed.currentHandler > log))
            {
                lineDisposed.currentHandler = 0;

                return false;
            }

            len -= 1;

            // The segment length must be 6 plus 2 per component. Since 2 and then 1 were
            // subtracted, two components require len to be 7.
            if (len != (2 * lineDisposed.currentHandler + 3)) return false;

            // True only when the scan carries every frame component.
            currentHandler = lineDisposed.currentHandler == log;

            int j;

            for (j = 0; j < log; j++)
            {
                lineDisposed.versionCache[j] = false;
            }

            for (cc = 0; cc < lineDisposed.currentHandler; cc++)
            {
                c = ToggleToolbox();

                // Ids are matched by position first, then searched across all frame components; an
                // unknown id rejects the scan.
                if (c == lastWrapper[cc].versionCache)
                {
                    j = cc;
                }
                else
                {
                    for (j = 0; j < log; j++)
                    {
                        if (c == lastWrapper[j].versionCache) break;
                    }

                    if (j == log) return false;
                }

                lineDisposed.versionCache[j] = true;

                i = ToggleToolbox();
                lineDisposed.activeTimer[j] = (i >> 4) & 0xf;
                lineDisposed.optionsCount[j] = i & 0xf;

                // Both table slots must be below 4 to index idPosition and windowPosition.
                if (lineDisposed.activeTimer[j] >= 4 || lineDisposed.optionsCount[j] >= 4) return false;
            }

            lineDisposed.sessionSet = ToggleToolbox();
            lineDisposed.nodeCache = ToggleToolbox();

            // The band limits are checked only for progressive frames.
            if (versionCache &&
                (lineDisposed.sessionSet < 0 || lineDisposed.sessionSet > 63 ||
                 lineDisposed.nodeCache < 0 || lineDisposed.nodeCache > 63))
                return false;

            i = ToggleToolbox();
            lineDisposed.lastWrapper = (i >> 4) & 0xf;
            lineDisposed.lineDisposed = i & 0xf;

            return true;
        }

        /// <summary>
        /// Parses quantization tables until the segment length is used up. The high nibble of each
        /// table's first byte picks 8- or 16-bit entries, and the low nibble picks slot 0..3.
        /// Entries arrive in stream order and are stored at row-major positions through
        /// containerHeader.
        /// </summary>
        private bool ListFile()
        {
            int n, prec;
            int i;

            int len = DisposeView() - 2;

            while (len > 0)
            {
                n = ToggleToolbox();
                prec = (n >> 4) & 0xf;
                n &= 0xf;

                if (prec > 1 || n >= 4) return false;

                if (n == previousTimer) previousTimer = n + 1;

                for (i = 0; i < 64; i++)
                {
                    if (prec != 0)
                    {
                        currentCategory[n][containerHeader[i]] = (short)DisposeView();
                    }
                    else
                    {
                        currentCategory[n][containerHeader[i]] = (short)ToggleToolbox();
                    }
                }

                // A table uses 1 + 64 bytes, or 1 + 128 bytes with 16-bit entries.
                if (prec != 0) len -= 129;
                else len -= 65;
            }

            return true;
        }

        /// <summary>
        /// Parses Huffman tables. Bit 0x10 of the class byte selects a slot in windowPosition,
        /// otherwise in idPosition, and the low nibble picks one of four slots. Sixteen code counts
        /// per length follow, then the symbols in order.
        /// </summary>
        private bool NavigateDockingPane()
        {
            BookmarkScope t;

            int len = DisposeView() - 2;

            while (len > 0)
            {
                int lclass = ToggleToolbox();

                len -= 1;

                if ((lclass & 0xf) >= 4) return false;

                if ((lclass & 0x10) != 0)
                {
                    lclass &= 0xf;

                    if (lclass >= windowList) windowList = lclass + 1;

                    t = windowPosition[lclass];
                }
                else
                {
                    lclass &= 0xf;

                    if (lclass >= valuesHeader) valuesHeader = lclass + 1;

                    t = idPosition[lclass];
                }

                short size;
                int j = 0;
                size = 0;

                // Builds the ranges NavigateXmlFile checks. The first code of each length is
                // (previous first + previous count) << 1, so counts 0, 2 and 1 give first codes 0,
                // 0 and 4 for lengths 1, 2 and 3.
                int vs = 1;

                for (; vs <= 16; vs++)
                {
                    int n = ToggleToolbox();

                    t.versionCache[vs] = j;
                    t.currentHandler[vs] = size;
                    t.activeTimer[vs] = (short)n;
                    j += n;
                    size = (short)((size + n) << 1);
                }

                len -= 16;

                vs = 0;

                for (; vs < j; vs++)
                {
                    t.optionsCount[vs] = ToggleToolbox();
                }

                len -= j;
            }

            return true;
        }

        /// <summary>
        /// Parses the restart interval. The segment length must be 4, and the value that follows is
        /// the number of MCUs between restart markers, with 0 disabling the checks.
        /// </summary>
        private bool SortQueue()
        {
            int i = DisposeView();

            if (i != 4) return false;

            rootReason = DisposeView();

            return true;
        }

        /// <summary>
        /// Skips an APP0 segment, setting messageHandle when its first five bytes are the JFIF
        /// identifier. Segments shorter than five payload bytes are skipped without any check.
        /// </summary>
        private bool UncheckOptions()
        {
            int len, i;
            char[] id = new char[5];

            len = DisposeView();
            len -= 2;

            if (len >= 5)
            {
                for (i = 0; i < 5; i++)
                {
                    int tempValue;

                    if ((tempValue = ToggleToolbox()) == -1)
                    {
                        return false;
                    }

                    id[i] = (char)tempValue;
                }

                len -= 5;

                if (id[0] == 'J' &&
                    id[1] == 'F' &&
                    id[2] == 'I' &&
                    id[3] == 'F' &&
                    id[4] == '\0')
                {
                    messageHandle = true;
                }
            }

            // Whatever remains of the segment is consumed byte by byte; the end of the stream
            // fails the segment.
            while (len > 0)
            {
                if (ToggleToolbox() == -1)
                {
                    return false;
                }

                len -= 1;
            }

            return true;
        }

        /// <summary>
        /// Parses a marker 0xEE segment by reading 12 identifier bytes. When they contain the
        /// string returned by TextFileStack.ShowDomain(67988), the color transform mode is taken
        /// from the last byte; otherwise it is reset to undecided. rootCancel is set either way.
        /// </summary>
        private bool SearchIcon()
        {
            int i;
            char[] id = new char[12];
            int len = DisposeView();

            // The length includes its own two bytes, so 14 is the minimum that holds the 12
            // identifier bytes.
            if (len < 14) return false;

            for (i = 0; i < 12; i++)
            {
                int tempValue;

                if ((tempValue = ToggleToolbox()) == -1)
                {
                    return false;
                }

                id[i] = (char)tempValue;
            }

            string message = new string(id);

            containerPosition = message.IndexOf(TextFileStack.ShowDomain(67988)) != -1 ? id[11] : -1;
            rootCancel = true;

            // Starting at 14 accounts for the length field and the identifier already read.
            for (i = 14; i < len; i++)
            {
                if (ToggleToolbox() == -1)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Reads an APP1 segment into memory. When it carries Exif data, it looks up one entry with
        /// ConditionFactory and stores that entry's value in nextWrapper. The payload is read in
        /// full before any check, so the early returns do not change how much of the stream is
        /// consumed.
        /// </summary>
        private void FormatDatabase()
        {
            byte[] buffer = new byte[64];
            int count = PdfNumberReader.ReadUShort(managerPosition, buffer);
            var buf = new byte[count - 2];
            int r = managerPosition.Read(buf, 0, buf.Length);
            MemoryStream ms = new MemoryStream(buf);

            ms.Read(buffer, 0, 4);

            if (buffer[0] != 'E' || buffer[1] != 'x' || buffer[2] != 'i' || buffer[3] != 'f')
            {
                return;
            }

            // The two bytes after the identifier must be 0 before the metadata is parsed.
            if (PdfNumberReader.ReadUShort(ms, buffer) != 0)
            {
                return;
            }

            // Parsing starts right after the identifier and the two zero bytes.
            long position = ms.Position;

            // Exceptions from metadata parsing are discarded, so unreadable Exif data leaves
            // nextWrapper unchanged and header parsing continues.
            try
            {
                ConditionFactory converter = new ConditionFactory();
                converter.JoinImage(ms, position, false, false);

                ServerLayout info = null;

                if (converter.ShowDomain[0].RebuildIcon.TryGetValue(ClientHelper.valuesHeader, out info))
                {
                    nextWrapper = (int)info.UpdateQueue;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Reads the next marker after the last MCU row and reports whether it is EOI.
        /// </summary>
        private bool PublishServer()
        {
            int marker = DeleteRegistry();
            if (marker != 0xD9)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        #region

        /// <summary>
        /// Scans forward to the next marker and returns its code. Bytes are skipped until 0xFF,
        /// further 0xFF fill bytes are skipped, and a following 0 marks stuffed data so the scan
        /// continues. It returns -1 at the end of the stream.
        /// </summary>
        int DeleteRegistry()
        {
            int c;

            while (true)
            {
                c = ToggleToolbox();

                if (c != 0xff && c != -1) continue;

                do
                {
                    c = ToggleToolbox();
                } while (c == 255);

                if (c != 0) break;
            }

            return c;
        }

        /// <summary>
        /// Reads a big-endian 16-bit value, or -1 at the end of the stream; bytes 0x01 and 0x2C
        /// give 300.
        /// </summary>
        int DisposeView()
        {
            int h;
            int l;

            if ((h = ToggleToolbox()) == -1)
            {
                return -1;
            }

            if ((l = ToggleToolbox()) == -1)
            {
                return -1;
            }

            return (h << 8) + l;
        }

        /// <summary>
        /// Stream.ReadByte returns -1 at the end of the stream, which every caller treats as the
        /// end of the data.
        /// </summary>
        int ToggleToolbox()
        {
            return managerPosition.ReadByte();
        }

        #endregion
    }
}
