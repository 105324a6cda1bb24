/*
 * Decodes a JPEG-style image from the stream passed to the constructor into one 8-bit sample plane
 * per component and hands the samples out in row order, with each pixel's components interleaved.
 * ExtractCommand drives the work: ListCondition reads marker segments and fills the frame, table,
 * restart and scan state until a scan header appears, and then one of two decode paths runs. The
 * whole-image path decodes every scan into the lineHandle planes with PrintOptions and converts
 * them once with ToggleOptions. The row path keeps one MCU row in currentReason and fills it on
 * demand through TestEditor. GenerateDialog, RemoveNetwork and UnregisterDomain share the cursor
 * fields idID, syncObject, parentId and queryToken, and every bit read shares the
 * userData/nextNames buffer, so each instance decodes one image in the call order ExtractCommand
 * sets up.
 */
using System;
using System.IO;
using MivaFen.Graphics;
using MivaFen.Core;
using MivaFen.Win;

namespace MivaFen.Win
{
    /// <summary>
    /// Every method reads and writes instance fields, including the stream position and the bit
    /// buffer, so calls from outside must follow ExtractCommand and then the sample readers, in
    /// that order.
    /// </summary>
    internal class PluginStack
    {
        /// <summary>
        /// Set false by UpdatePane and true by ShowSelection. When true it forces the whole-image
        /// path and makes PrintOptions decode blocks with OpenStore instead of ShowActivity.
        /// </summary>
        private bool lastFont;
        /// <summary>
        /// Set by CloneAction when the current scan lists every frame component. With lastFont
        /// false this selects the row-by-row path.
        /// </summary>
        private bool lastPath;
        /// <summary>
        /// Bias added to every queryList index, so clamp lookups can take values from -256 to 511;
        /// queryList[256 + v] yields v clamped to 0..255.
        /// </summary>
        private const int userDataPosition = 256;
        /// <summary>
        /// Fixed-point multipliers for ToggleStream's transform and for the three-channel
        /// conversion in TestEditor and ToggleOptions. The results are rounded and shifted right by
        /// 8, 10, 12, 14 or 16 bits where they are used.
        /// </summary>
        private const int valuesEnabled = 3784;
        private const int windowMap = 2276;
        private const int versionCache = 1567;
        private const int namesCount = 799;
        private const int childNames = 3406;
        private const int previousContainer = -46802;
        private const int childKeywords = -22553;
        private const int urlPosition = 4017;
        private const int dataHeader = 2896;
        private const int urlHeader = 91881;
        private const int syncObjectCollection = 116130;
        private const int addressAvailable = 5793;
        /// <summary>
        /// Width of one MCU in samples: the largest horizontal factor among the components, times
        /// 8. Set by ExtractCommand.
        /// </summary>
        private int wrapperCount;
        /// <summary>
        /// Height of one MCU in samples: the largest vertical factor, times 8. It is at most 32
        /// because IsComponentValid caps factors at 4.
        /// </summary>
        private int propStoreHeader;
        /// <summary>
        /// Width rounded up to a whole number of MCUs, used as the row stride of every lineHandle
        /// plane and as the length of each currentReason row.
        /// </summary>
        private int handlerHandle;
        /// <summary>
        /// Height rounded up to a whole number of MCUs. Only the whole-image path sets it.
        /// </summary>
        private int wrapperMap;
        /// <summary>
        /// -1 means not yet decided. 0 turns off the three- and four-component conversion in
        /// TestEditor and ToggleOptions, and any other value turns it on. FormatActivator may set
        /// it, and otherwise ExtractCommand picks it.
        /// </summary>
        private int previousNode;
        /// <summary>
        /// Per-component frame data: the id in lastFont, the horizontal and vertical factors in
        /// lastPath and wrapperCount, the quantization table index in propStoreHeader, and the
        /// running first-coefficient predictor in handlerHandle.
        /// </summary>
        private XmlFileResolver[] rootUrl = new XmlFileResolver[4];
        /// <summary>
        /// The current scan's settings as CloneAction reads them: component count, per-component
        /// membership flags and table selectors, the first and last coefficient positions, and the
        /// two nibbles of the final header byte.
        /// </summary>
        private FileAttribute urlHandle = new FileAttribute();
        /// <summary>
        /// Set when an application segment starts with a particular five-byte tag. For
        /// three-component images ExtractCommand then uses conversion mode 1.
        /// </summary>
        private bool handlerInstance;
        /// <summary>
        /// Reported through FormatCondition. It turns true once FormatActivator has parsed its
        /// segment and is reset by each ExtractCommand.
        /// </summary>
        private bool nameHandle;
        /// <summary>
        /// MCU count between restart markers, read by IncreasePage. Zero turns off all restart
        /// checks in TestEditor and PrintOptions.
        /// </summary>
        private int pathSet;
        /// <summary>
        /// Four 64-entry quantization tables, each stored in row-major block order by
        /// RebuildResource.
        /// </summary>
        private short[][] lockEnabled = new short[4][];
        /// <summary>
        /// One past the highest quantization table index, counted only while tables arrive in
        /// ascending order starting at 0.
        /// </summary>
        private int versionEnabled;
        /// <summary>
        /// Huffman tables used for the first coefficient of a block, indexed by the scan's
        /// wrapperCount selectors. lastManager holds the tables for the remaining coefficients.
        /// </summary>
        private NodeStream[] userDataCollection = new NodeStream[4];
        private int sessionPosition;
        private NodeStream[] lastManager = new NodeStream[4];
        /// <summary>
        /// Guards the one-time fill of queryList. It is an instance field, so it is always 0 when
        /// the constructor tests it.
        /// </summary>
        private int addressInstance;
        /// <summary>
        /// One past the highest second-set Huffman table index that ResolveTextFile has defined.
        /// sessionPosition does the same for the first set.
        /// </summary>
        private int fontInitialized;
        /// <summary>
        /// Component cursor for GenerateDialog. It cycles 0..uriPosition-1 within one pixel.
        /// </summary>
        private int idID;
        /// <summary>
        /// Column cursor shared by all sample readers. It wraps at nextColor.
        /// </summary>
        private int syncObject;
        /// <summary>
        /// Row cursor. Once it reaches queryHeader, all readers return -1 or nothing, and a decode
        /// failure sets it there on purpose to stop output.
        /// </summary>
        private int parentId;
        /// <summary>
        /// Image width from the frame header, exposed as UnregisterProcess. queryHeader is the
        /// height, exposed as PrintDialog.
        /// </summary>
        private int nextColor;
        private int queryHeader;
        /// <summary>
        /// Clamp table with 768 entries: indices 0..255 hold 0, 256..511 hold 0..255, and 512..767
        /// hold 255. Index 384 therefore maps 0 to 128.
        /// </summary>
        private int[] queryList = new int[768];
        /// <summary>
        /// Row path buffer: for each component, 32 row arrays holding one MCU row of samples.
        /// ExtractCommand allocates only the first propStoreHeader rows.
        /// </summary>
        private int[][][] currentReason = new int[4][][];
        /// <summary>
        /// Row inside the current currentReason MCU row. When it reaches propStoreHeader, the next
        /// read decodes another MCU row through TestEditor.
        /// </summary>
        private int queryToken;
        /// <summary>
        /// Whole-image planes, one per component, with row stride handlerHandle. They hold raw
        /// coefficients between PrintOptions passes and samples after ToggleOptions.
        /// </summary>
        private int[][] lineHandle = new int[4][];
        /// <summary>
        /// Countdown of MCUs left until the next restart marker. ExtractBookmark reloads it from
        /// pathSet.
        /// </summary>
        private int messageSet;
        /// <summary>
        /// Restart marker byte expected next. It starts at 208 (0xd0) and wraps back to 0xd0 after
        /// 0xd7.
        /// </summary>
        private int versionHandle;
        /// <summary>
        /// Number of frame components, 1 to 4 after a successful frame header.
        /// </summary>
        private int uriPosition;
        /// <summary>
        /// Starts at 1. OrderStream may replace it with a value from a parsed metadata entry, and
        /// SelectProcess reports it.
        /// </summary>
        private int wrapperCollection;
        /// <summary>
        /// In OpenStore, the number of further blocks in the current run that get refinement bits
        /// only and no new coefficients.
        /// </summary>
        private int cancelList;
        /// <summary>
        /// Byte being consumed bit by bit. userData counts how many of its bits are still unread.
        /// </summary>
        private int nextNames;
        private int userData;
        /// <summary>
        /// Source stream. Every read goes through ConnectTextFile one byte at a time, except
        /// OrderStream's direct segment reads.
        /// </summary>
        private Stream outputAvailable;
        /// <summary>
        /// Copied from ExtractCommand's first argument. When it is true, UnregisterDomain reads
        /// four bytes per pixel and converts them with PdfColorUtility.ConvertCmykToRgb.
        /// </summary>
        private bool url;
        /// <summary>
        /// Permutation of 0..63. Entry k gives the row-major block position (row*8+col) of the k-th
        /// coefficient in stream order, and it is used both to place coefficients and to store
        /// quantization tables.
        /// </summary>
        private static int[] firstUrl = new int[] { 
        0,
        1,
        8,
        16,
        9,
        2,
        3,
        10,
        17,
        24,
        32,
        25,
        18,
        11,
        4,
        5,
        12,
        19,
        26,
        33,
        40,
        48,
        41,
        34,
        27,
        20,
        13,
        6,
        7,
        14,
        21,
        28,
        35,
        42,
        49,
        56,
        57,
        50,
        43,
        36,
        29,
        22,
        15,
        23,
        30,
        37,
        44,
        51,
        58,
        59,
        52,
        45,
        38,
        31,
        39,
        46,
        53,
        60,
        61,
        54,
        47,
        55,
        62,
        63};

        /// <summary>
        /// Stores the stream and allocates fixed-size tables. Nothing is read until ExtractCommand
        /// runs.
        /// </summary>
        internal PluginStack(Stream lastFont)
        {
            this.outputAvailable = lastFont;

            // -1 lets ExtractCommand choose the conversion mode unless a FormatActivator segment
            // sets it first.
            this.previousNode = -1;

            this.lastFont = false;
            lastPath = false;

            nextColor = queryHeader = 0;
            this.wrapperCollection = 1;
            this.wrapperCount = this.propStoreHeader = 0;
            this.uriPosition = 0;
            this.idID = 0;
            this.syncObject = this.parentId = this.queryToken = 0;
            // 32 row slots per component cover the tallest possible MCU (factor 4 times 8).
            currentReason[0] = new int[32][];
            currentReason[1] = new int[32][];
            currentReason[2] = new int[32][];
            currentReason[3] = new int[32][];
            lockEnabled[0] = new short[64];
            lockEnabled[1] = new short[64];
            lockEnabled[2] = new short[64];
            lockEnabled[3] = new short[64];
            userDataCollection[0] = new NodeStream();
            userDataCollection[1] = new NodeStream();
            userDataCollection[2] = new NodeStream();
            userDataCollection[3] = new NodeStream();
            lastManager[0] = new NodeStream();
            lastManager[1] = new NodeStream();
            lastManager[2] = new NodeStream();
            lastManager[3] = new NodeStream();
            // Sample buffers stay null because their sizes depend on the frame header.
            // ExtractCommand allocates them.
            for (int j = 0; j < 4; j++)
            {
                for (int i = 0; i < 32; i++)
                {
                    currentReason[j][i] = null;
                }

                lineHandle[j] = null;
            }
            if (this.addressInstance == 0)
            {
                // Indices 0..255 get 0, so any value below 0 clamps to 0. For example, a value of
                // -40 reads index 216 and gets 0.
                for (int i = -256; i < 0; i++)
                {
                    queryList[userDataPosition + i] = 0;
                }
                for (int i = 0; i < 256; i++)
                {
                    queryList[userDataPosition + i] = i;
                }
                // Indices 512..767 get 255. For example, a value of 300 reads index 556 and gets
                // 255.
                for (int i = 256; i < 512; i++)
                {
                    queryList[userDataPosition + i] = 255;
                }

                addressInstance = 1;
            }
        }

        /// <summary>
        /// Image width from the most recent frame header.
        /// </summary>
        internal int UnregisterProcess
        {
            get
            {
                return nextColor;
            }
        }

        /// <summary>
        /// Image height, or the override passed to ExtractCommand when that override is 0 or more.
        /// </summary>
        internal int PrintDialog
        {
            get
            {
                return queryHeader;
            }
        }

        /// <summary>
        /// Component count, which sets how many values each pixel contributes in GenerateDialog and
        /// RemoveNetwork.
        /// </summary>
        internal int AddReference
        {
            get
            {
                return uriPosition;
            }
        }


        /// <summary>
        /// 1 unless OrderStream found the metadata entry it looks for.
        /// </summary>
        internal int SelectProcess
        {
            get
            {
                return wrapperCollection;
            }
        }


        /// <summary>
        /// True when the image carried a segment that FormatActivator parsed.
        /// </summary>
        internal bool FormatCondition
        {
            get
            {
                return nameHandle;
            }
        }

        /// <summary>
        /// Reads headers up to the first scan and picks a decode path. It returns false if the
        /// headers fail or the padded plane size overflows int. The first argument sets url,
        /// lastPath overrides the height when it is 0 or more, and wrapperCount sets the conversion
        /// mode for three-component images when neither a segment nor the tag check decides it.
        /// </summary>
        internal bool ExtractCommand(bool lastFont, int lastPath, int wrapperCount)
        {
            this.url = lastFont;
            int num2 = wrapperCount;
            // Resets per-image state so that a reused instance does not carry flags, table counts
            // or restart settings from the previous image.
            this.lastFont = this.lastPath = false;
            nextColor = queryHeader = 0;
            this.uriPosition = 0;
            this.versionEnabled = 0;
            this.sessionPosition = 0;
            this.fontInitialized = 0;
            this.handlerInstance = false;
            this.nameHandle = false;
            this.pathSet = 0;
            // On header failure the row cursor is set to the height, so every later sample read
            // returns at once.
            if (!this.ListCondition())
            {
                this.parentId = this.queryHeader;
                return false;
            }
            if (lastPath >= 0)
            {
                queryHeader = lastPath;
            }
            // A single component is treated as one 8x8 block per MCU whatever factors it declared.
            if (this.uriPosition == 1)
            {
                this.rootUrl[0].lastPath = this.rootUrl[0].wrapperCount = 1;
            }
            // MCU size is the largest factor times 8. For example, factors 2x2, 1x1 and 1x1 give a
            // 16x16 MCU.
            this.wrapperCount = this.rootUrl[0].lastPath;
            this.propStoreHeader = this.rootUrl[0].wrapperCount;
            for (int i = 1; i < this.uriPosition; i++)
            {
                if (this.rootUrl[i].lastPath > this.wrapperCount)
                {
                    this.wrapperCount = this.rootUrl[i].lastPath;
                }
                if (this.rootUrl[i].wrapperCount > this.propStoreHeader)
                {
                    this.propStoreHeader = this.rootUrl[i].wrapperCount;
                }
            }
            this.wrapperCount *= 8;
            this.propStoreHeader *= 8;
            // Conversion mode for three components: the tagged segment forces 1, then the caller's
            // value if it is not -1, then 0 if the component ids match one fixed byte triple,
            // otherwise 1. The two halves of the id test compare the same values. Every other
            // component count gets 0.
            if (this.previousNode == -1)
            {
                if (this.uriPosition == 3)
                {
                    if (this.handlerInstance)
                    {
                        this.previousNode = 1;
                    }
                    else if (num2 != -1)
                    {
                        this.previousNode = num2;
                    }
                    else if ((((this.rootUrl[0].lastFont == 82) && (this.rootUrl[1].lastFont == 0x47)) && (this.rootUrl[2].lastFont == 0x42)) || (((this.rootUrl[0].lastFont == 0x52) && (this.rootUrl[1].lastFont == 0x47)) && (this.rootUrl[2].lastFont == 0x42)))
                    {
                        this.previousNode = 0;
                    }
                    else
                    {
                        this.previousNode = 1;
                    }
                }
                else
                {
                    this.previousNode = 0;
                }
            }
            // The whole-image path runs for lastFont images and for scans that do not include
            // every component. Otherwise the row path decodes lazily.
            if (this.lastFont || !this.lastPath)
            {
                // Rounds width up to a multiple of the MCU width. For example, width 100 with MCU
                // width 16 gives (100+15)/16 = 7 MCUs, so a stride of 112.
                this.handlerHandle = ((nextColor + this.wrapperCount) - 1) / this.wrapperCount;
                this.handlerHandle *= this.wrapperCount;
                this.wrapperMap = ((queryHeader + this.propStoreHeader) - 1) / this.propStoreHeader;
                this.wrapperMap *= this.propStoreHeader;
                // The product is checked in long so that a huge header cannot wrap int before the
                // plane allocation.
                if ((long)this.handlerHandle * this.wrapperMap > int.MaxValue)
                {
                    return false;
                }
                for (int i = 0; i < this.uriPosition; i++)
                {
                    lineHandle[i] = new int[handlerHandle * this.wrapperMap];
                }
                // Decodes the scan just parsed, then keeps going while ListCondition finds another
                // scan header. ToggleOptions turns the accumulated coefficients into samples only
                // after the last scan.
                do
                {
                    // Each scan starts expecting the first restart marker again.
                    versionHandle = 208;
                    this.ExtractBookmark();
                    this.PrintOptions();
                }
                while (this.ListCondition());
                this.ToggleOptions();
            }
            else
            {
                // The row path needs only one MCU row per component, so only the width is padded
                // here.
                this.handlerHandle = ((nextColor + this.wrapperCount) - 1) / this.wrapperCount;
                this.handlerHandle *= this.wrapperCount;
                for (int i = 0; i < this.uriPosition; i++)
                {
                    for (int j = 0; j < this.propStoreHeader; j++)
                    {
                        currentReason[i][j] = new int[handlerHandle];
                    }
                }
                // Resets predictors, the bit buffer and the restart countdown before the first MCU
                // row. Decoding itself waits for the first read.
                versionHandle = 208;
                this.ExtractBookmark();
            }
            // Read cursors start at the top-left sample of the first component.
            this.idID = 0;
            this.syncObject = 0;
            this.parentId = 0;
            if (this.lastFont || !this.lastPath)
            {
                return true;
            }
            // Marks the row buffer as used up, so the first GenerateDialog or RemoveNetwork call
            // triggers TestEditor for the first MCU row.
            this.queryToken = this.propStoreHeader;
            return true;
        }
        /// <summary>
        /// Writes every decoded pixel, consuming the read cursors through RemoveNetwork. With
        /// lastPath true it casts the stream to PdfImageStream and fills its first strip with three
        /// bytes per pixel. Otherwise it writes one row of num bytes per pixel to the stream for
        /// each image row. num is 4 for three-component images with url set, and the component
        /// count otherwise.
        /// </summary>
        internal void UnregisterDomain(Stream lastFont, bool lastPath)
        {
            int num = (((this.uriPosition == 3) && this.url) ? 4 : this.uriPosition);

            if (lastPath)
            {
                byte[] b2 = new byte[num];
                byte[] dst = ((object)lastFont as PdfImageStream).Strips[0]; 

                if (this.url)
                {
                    double r1=0, g1=0, b1=0;
                    double[] cmyk = new double[4];
                    byte r=0, g=0, b=0;
                    // One RemoveNetwork call per pixel, nextColor*queryHeader in total, filling b2
                    // from index 0 each time.
                    for (int i = 0; i < (nextColor * queryHeader); i++)
                    {
                        this.RemoveNetwork(b2, 0);
                        // Bytes are scaled to 0..1 for the converter, and results are scaled back
                        // with +0.5 so that truncation rounds. For example, 0.5 becomes
                        // (byte)128.0 = 128.
                        cmyk[0] = (double)b2[0] / 255.0;
                        cmyk[1] = (double)b2[1] / 255.0;
                        cmyk[2] = (double)b2[2] / 255.0;
                        cmyk[3] = (double)b2[3] / 255.0;
                        PdfColorUtility.ConvertCmykToRgb(cmyk, 0, ref r1, ref g1, ref b1);
                        r = (byte)(r1 * 255 + 0.5);
                        g = (byte)(g1 * 255 + 0.5);
                        b = (byte)(b1 * 255 + 0.5);
                        dst[3 * i] = r;
                        dst[3 * i + 1] = g;
                        dst[3 * i + 2] = b;
                    }
                }
                else
                {
                    // Copies the first three bytes of each pixel straight into the strip, three
                    // bytes per pixel.
                    for (int i = 0; i < (nextColor * queryHeader); i++)
                    {
                        this.RemoveNetwork(b2, 0);
                        dst[3 * i] = b2[0];
                        dst[3 * i + 1] = b2[1];
                        dst[3 * i + 2] = b2[2];
                    }

                }
            }
            else
            {
                // One row buffer is filled pixel by pixel at a stride of num and written out whole
                // after each row.
                byte[] dst = new byte[num * nextColor];
                for (int j = 0; j < queryHeader; j++)
                {
                    int offset = 0;
                    for (int i = 0; i < nextColor; i++)
                    {
                        this.RemoveNetwork(dst, offset);
                        offset += num;
                    }
                    lastFont.Write(dst, 0, dst.Length);
                }
            }
        }

        /// <summary>
        /// Drops the sample buffers. ExtractCommand allocates new ones for the next image, and any
        /// reads in between would find null arrays.
        /// </summary>
        internal void AllocateEmulator()
        {

            for (int j = 0; j < 4; j++)
            {
                for (int i = 0; i < 32; i++)
                {
                    currentReason[j][i] = null;
                }

                lineHandle[j] = null;
            }

        }


        /// <summary>
        /// Returns the next single sample and advances through components, then columns, then rows.
        /// For three components the calls yield c0, c1, c2 of pixel (0,0), then those of pixel
        /// (0,1). It returns -1 past the last row or when an MCU row fails to decode.
        /// </summary>
        internal int GenerateDialog()
        {
            int num;
            if (parentId >= queryHeader)
            {
                return -1;
            }
            // On the whole-image path a sample sits at row*handlerHandle+column in the component's
            // plane.
            if (lastFont || !lastPath)
            {
                num = lineHandle[idID][(parentId * handlerHandle) + syncObject];
                if (++idID == uriPosition)
                {
                    idID = 0;
                    if (++syncObject == nextColor)
                    {
                        this.syncObject = 0;
                        parentId++;
                    }
                }
                return num;
            }
            // Row path: the buffered MCU row is used up, so the next one is decoded. A decode
            // failure ends output by moving the row cursor to the end.
            if (this.queryToken >= this.propStoreHeader)
            {
                if (!this.TestEditor())
                {
                    parentId = queryHeader;
                    return -1;
                }
                idID = 0;
                this.syncObject = 0;
                this.queryToken = 0;
            }
            // queryToken picks the row inside the buffered MCU row, while parentId counts image
            // rows.
            num = currentReason[idID][this.queryToken][this.syncObject];
            if (++idID == this.uriPosition)
            {
                this.idID = 0;
                if (++this.syncObject == nextColor)
                {
                    this.syncObject = 0;
                    parentId++;
                    this.queryToken++;
                    // After the last row one more marker is read through SortStream, and its
                    // result is not used.
                    if (parentId == queryHeader)
                    {
                        this.SortStream();
                    }
                }
            }
            return num;
        }

        /// <summary>
        /// Copies every component of the next pixel into lastFont starting at index lastPath,
        /// truncated to bytes, then advances one column. It shares cursors with GenerateDialog and
        /// sets idID to 0, so it always starts at component 0. It does nothing past the last row.
        /// </summary>
        internal void RemoveNetwork(byte[] lastFont, int lastPath)
        {
            if (parentId >= this.queryHeader)
            {
                return;
            }
            if (this.lastFont || !this.lastPath)
            {
                for (int i = 0; i < this.uriPosition; i++)
                {
                    lastFont[i + lastPath] = (byte)(this.lineHandle[i][(this.parentId * this.handlerHandle) + this.syncObject]);
                }
                this.idID = 0;
                if (++this.syncObject == nextColor)
                {
                    this.syncObject = 0;
                    parentId++;
                }
                return;
            }
            if (this.queryToken >= this.propStoreHeader)
            {
                if (!this.TestEditor())
                {
                    parentId = queryHeader;
                    return;
                }
                this.idID = 0;
                this.syncObject = 0;
                this.queryToken = 0;
            }
            for (int i = 0; i < this.uriPosition; i++)
            {
                lastFont[i + lastPath] = (byte)(this.currentReason[i][this.queryToken][this.syncObject]);
            }
            this.idID = 0;
            if (++this.syncObject == nextColor)
            {
                this.syncObject = 0;
                parentId++;
                this.queryToken++;
                if (parentId == this.queryHeader)
                {
                    this.SortStream();
                }
            }
        }

        /// <summary>
        /// Returns the sample at the current cursors without advancing them. On the row path it may
        /// still decode the next MCU row, or set parentId to end on failure.
        /// </summary>
        private int EnableDevice()
        {
            if (parentId >= queryHeader)
            {
                return -1;
            }
            if (lastFont || !lastPath)
            {
                return lineHandle[idID][(parentId * this.handlerHandle) + this.syncObject];
            }
            if (this.queryToken >= this.propStoreHeader)
            {
                if (!this.TestEditor())
                {
                    this.parentId = queryHeader;
                    return -1;
                }
                this.idID = 0;
                this.syncObject = 0;
                this.queryToken = 0;
            }
            return (currentReason[idID][this.queryToken][this.syncObject]);
        }

        /// <summary>
        /// Clears the bit buffer so the next bit read fetches a fresh byte, reloads the restart
        /// countdown, zeroes each scan component's predictor and ends any block run. It is called
        /// at scan start and after every restart marker.
        /// </summary>
        private void ExtractBookmark()
        {
            this.userData = 0;
            this.messageSet = this.pathSet;
            for (int i = 0; i < this.uriPosition; i++)
            {
                this.rootUrl[i].handlerHandle = 0;
            }
            this.cancelList = 0;
        }

        /// <summary>
        /// Decodes one MCU row of a single sequential scan into currentReason. For each block it
        /// reads coefficients, dequantizes and transforms them, and replicates samples by the
        /// component's upsampling factor, then applies the optional three- or four-component
        /// conversion. It returns false on a restart mismatch or a bad Huffman code.
        /// </summary>
        private bool TestEditor()
        {
            int[] numArray = new int[0x40];
            int[] dst = new int[0x40];
            int n = 0;
            while (n < nextColor)
            {
                // With restarts on and the countdown at zero, the next marker must be the expected
                // restart byte. The expected byte then advances, and 0xd8 wraps back to 0xd0.
                if (((this.pathSet > 0) && (this.messageSet == 0)) && (this.ExitOutline() != this.versionHandle))
                {
                    return false;
                }
                if (((this.pathSet > 0) && (this.messageSet == 0)) && ++this.versionHandle == 0xd8)
                {
                    this.versionHandle = 0xd0;
                }
                if ((this.pathSet > 0) && (this.messageSet == 0))
                {
                    this.ExtractBookmark();
                }
                for (int i = 0; i < this.uriPosition; i++)
                {
                    int num3 = this.rootUrl[i].lastPath;
                    int num4 = this.rootUrl[i].wrapperCount;
                    // num5 and num6 are the area one block covers in the MCU, and num7 and num8
                    // are the replication factors. For example, with a 16-wide MCU a component
                    // with factor 1 gets num5 16 and num7 2, and one with factor 2 gets num5 8 and
                    // num7 1.
                    int num5 = this.wrapperCount / num3;
                    int num6 = this.propStoreHeader / num4;
                    int num7 = num5 / 8;
                    int num8 = num6 / 8;
                    int index = 0;
                    while (index < this.propStoreHeader)
                    {
                        int num10 = 0;
                        while (num10 < this.wrapperCount)
                        {
                            // Always uses the single-pass block decoder, because this path runs
                            // only when lastFont is false.
                            if (!ShowActivity(this.userDataCollection[this.urlHandle.wrapperCount[i]], this.lastManager[this.urlHandle.propStoreHeader[i]], ref this.rootUrl[i].handlerHandle, numArray))
                            {
                                return false;
                            }
                            this.ToggleStream(this.lockEnabled[this.rootUrl[i].propStoreHeader], numArray, dst);
                            // Factor 1 both ways: the 8x8 result is copied row by row into eight
                            // buffer rows.
                            if ((num7 == 1) && (num8 == 1))
                            {
                                int num11 = 0;
                                int num14 = 0;
                                while (num11 < 8)
                                {
                                    int[] array = this.currentReason[i][index + num11];
                                    array[n + num10] = dst[num14];
                                    array[(n + num10) + 1] = dst[num14 + 1];
                                    array[(n + num10) + 2] = dst[num14 + 2];
                                    array[(n + num10) + 3] = dst[num14 + 3];
                                    array[(n + num10) + 4] = dst[num14 + 4];
                                    array[(n + num10) + 5] = dst[num14 + 5];
                                    array[(n + num10) + 6] = dst[num14 + 6];
                                    array[(n + num10) + 7] = dst[num14 + 7];
                                    num11++;
                                    num14 += 8;
                                }
                            }
                            else if ((num7 == 2) && (num8 == 2))
                            {
                                int num12 = 0;
                                int num15 = 0;
                                while (num12 < 0x10)
                                {
                                    int[] numArray3 = this.currentReason[i][index + num12];
                                    int[] numArray4 = this.currentReason[i][(index + num12) + 1];
                                    int num16;
                                    numArray4[(n + num10) + 1] = numArray4[(n + num10) + 0] = numArray3[(n + num10) + 1] = numArray3[(n + num10) + 0] = num16 = dst[num15];
                                    numArray4[(n + num10) + 3] = numArray4[(n + num10) + 2] = numArray3[(n + num10) + 3] = numArray3[(n + num10) + 2] = num16 = dst[num15 + 1];
                                    numArray4[(n + num10) + 5] = numArray4[(n + num10) + 4] = numArray3[(n + num10) + 5] = numArray3[(n + num10) + 4] = num16 = dst[num15 + 2];
                                    numArray4[(n + num10) + 7] = numArray4[(n + num10) + 6] = numArray3[(n + num10) + 7] = numArray3[(n + num10) + 6] = num16 = dst[num15 + 3];
                                    numArray4[(n + num10) + 9] = numArray4[(n + num10) + 8] = numArray3[(n + num10) + 9] = numArray3[(n + num10) + 8] = num16 = dst[num15 + 4];
                                    numArray4[(n + num10) + 11] = numArray4[(n + num10) + 10] = numArray3[(n + num10) + 11] = numArray3[(n + num10) + 10] = num16 = dst[num15 + 5];
                                    numArray4[(n + num10) + 13] = numArray4[(n + num10) + 12] = numArray3[(n + num10) + 13] = numArray3[(n + num10) + 12] = num16 = dst[num15 + 6];
                                    numArray4[(n + num10) + 15] = numArray4[(n + num10) + 14] = numArray3[(n + num10) + 15] = numArray3[(n + num10) + 14] = num16 = dst[num15 + 7];
                                    num12 += 2;
                                    num15 += 8;
                                }
                            }
                            else
                            {
                                int num13 = 0;
                                int num12 = 0;
                                int num17 = 0;
                                while (num12 < 8)
                                {
                                    int num18 = 0;
                                    int num19 = 0;
                                    while (num18 < 8)
                                    {
                                        for (int j = 0; j < num8; j++)
                                        {
                                            for (int k = 0; k < num7; k++)
                                            {
                                                this.currentReason[i][(index + num17) + j][((n + num10) + num19) + k] = dst[num13];
                                            }
                                        }
                                        num13++;
                                        num18++;
                                        num19 += num7;
                                    }
                                    num12++;
                                    num17 += num8;
                                }
                            }
                            num10 += num5;
                        }
                        index += num6;
                    }
                }
                // Counts this MCU toward the restart interval.
                this.messageSet--;
                // The conversion takes the first component as is and offsets the other two by 128.
                // It combines them with multipliers scaled by 65536, rounds with 0x8000 and shifts
                // right 16, then clamps through queryList. The four-component variant stores 255
                // minus each clamped value and leaves the fourth plane untouched.
                if (this.previousNode != 0)
                {
                    if (this.uriPosition == 3)
                    {
                        for (int m = 0; m < this.propStoreHeader; m++)
                        {
                            for (int i = 0; i < this.wrapperCount; i++)
                            {
                                int num24 = this.currentReason[0][m][n + i];
                                int num25 = this.currentReason[1][m][n + i] - 0x80;
                                int num26 = this.currentReason[2][m][n + i] - 0x80;
                                int num27 = (((num24 << 0x10) + (urlHeader * num26)) + 0x8000) >> 0x10;

                                this.currentReason[0][m][n + i] = this.queryList[userDataPosition + num27];
                                int num28 = (((num24 << 0x10) + (childKeywords * num25)) + (previousContainer * num26)) + 0x8000;
                                num28 = num28 >> 0x10;
                                this.currentReason[1][m][n + i] = this.queryList[userDataPosition + num28];
                                int num29 = (((num24 << 0x10) + (syncObjectCollection * num25)) + 0x8000) >> 0x10;
                                this.currentReason[2][m][n + i] = this.queryList[userDataPosition + num29];
                            }

                        }
                    }
                    else if (this.uriPosition == 4)
                    {
                        for (int m = 0; m < this.propStoreHeader; m++)
                        {
                            for (int i = 0; i < this.wrapperCount; i++)
                            {
                                int num24 = this.currentReason[0][m][n + i];
                                int num25 = this.currentReason[1][m][n + i] - 0x80;
                                int num26 = this.currentReason[2][m][n + i] - 0x80;
                                int num27 = (((num24 << 0x10) + (urlHeader * num26)) + 0x8000) >> 0x10;
                                this.currentReason[0][m][n + i] = 0xff - this.queryList[userDataPosition + num27];
                                int num28 = (((num24 << 0x10) + (childKeywords * num25)) + (previousContainer * num26)) + 0x8000;
                                num28 = num28 >> 0x10;
                                this.currentReason[1][m][n + i] = 0xff - this.queryList[userDataPosition + num28];
                                int num29 = (((num24 << 0x10) + (syncObjectCollection * num25)) + 0x8000) >> 0x10;
                                this.currentReason[2][m][n + i] = 0xff - this.queryList[userDataPosition + num29];
                            }
                        }
                    }
                }
                // Moves to the next MCU column, one MCU width further along each buffer row.
                n += this.wrapperCount;
            }
            return true;
        }

        /// <summary>
        /// Decodes one scan into the lineHandle planes, touching only the components the scan
        /// lists. Coefficients are loaded from each block's area, updated by OpenStore or replaced
        /// by ShowActivity, and stored back. The planes therefore accumulate raw coefficients until
        /// ToggleOptions converts them, and returns stop the scan early on errors.
        /// </summary>
        private void PrintOptions()
        {
            int[] numArray = new int[0x40];
            int num3;
            int num4;
            int num6;
            if (this.urlHandle.lastPath == 1)
            {
                // In a one-component scan the loop steps by that component's block footprint
                // instead of a whole MCU. For example, in a 16x16 MCU a 1x1 component steps 16, so
                // every block is visited once.
                for (num3 = 0; num3 < this.uriPosition; num3++)
                {
                    if (this.urlHandle.lastFont[num3])
                    {
                        break;
                    }
                }
                num4 = this.wrapperCount / this.rootUrl[num3].lastPath;
                num6 = this.propStoreHeader / this.rootUrl[num3].wrapperCount;
            }
            else
            {
                num4 = this.wrapperCount;
                num6 = this.propStoreHeader;
            }
            int index = 0;

            while (index < this.queryHeader)
            {
                int n = 0;
                while (n < nextColor)
                {
                    // Restart handling here matches TestEditor, but it counts one unit per step of
                    // this loop, which is a single block in one-component scans.
                    if (((this.pathSet > 0) && (this.messageSet == 0)) && (this.ExitOutline() != this.versionHandle))
                    {
                        return;
                    }
                    if (((this.pathSet > 0) && (this.messageSet == 0)) && ++this.versionHandle == 0xd8)
                    {
                        this.versionHandle = 0xd0;
                    }
                    if ((this.pathSet > 0) && (this.messageSet == 0))
                    {
                        this.ExtractBookmark();
                    }
                    for (num3 = 0; num3 < this.uriPosition; num3++)
                    {
                        if (this.urlHandle.lastFont[num3])
                        {
                            int num9 = this.rootUrl[num3].lastPath;
                            int num10 = this.rootUrl[num3].wrapperCount;
                            int num11 = this.wrapperCount / num9;
                            int num12 = this.propStoreHeader / num10;
                            int num13 = num12 / 8;
                            int num14 = 0;
                            while (num14 < num6)
                            {
                                int num15 = 0;
                                while (num15 < num4)
                                {
                                    int[] numArray2 = this.lineHandle[num3];
                                    // Coefficient rows of a block are spaced handlerHandle*num13
                                    // apart, the same vertical stride ToggleOptions later uses.
                                    // Each block's 64 coefficients therefore sit inside the region
                                    // its expanded samples will fill.
                                    int num16 = ((index + num14) * this.handlerHandle) + (n + num15);
                                    int num17 = 0;
                                    int num18 = 0;
                                    while (num17 < 8)
                                    {
                                        numArray[num18] = numArray2[num16];
                                        numArray[num18 + 1] = numArray2[num16 + 1];
                                        numArray[num18 + 2] = numArray2[num16 + 2];
                                        numArray[num18 + 3] = numArray2[num16 + 3];
                                        numArray[num18 + 4] = numArray2[num16 + 4];
                                        numArray[num18 + 5] = numArray2[num16 + 5];
                                        numArray[num18 + 6] = numArray2[num16 + 6];
                                        numArray[num18 + 7] = numArray2[num16 + 7];
                                        num16 += this.handlerHandle * num13;
                                        num17++;
                                        num18 += 8;
                                    }
                                    // Refinement-capable decoding for lastFont images. The plain
                                    // decoder overwrites all 64 values.
                                    if (this.lastFont)
                                    {
                                        if (!this.OpenStore(this.userDataCollection[this.urlHandle.wrapperCount[num3]], this.lastManager[this.urlHandle.propStoreHeader[num3]], ref this.rootUrl[num3].handlerHandle, numArray))
                                        {
                                            return;
                                        }
                                    }
                                    else if (!ShowActivity(this.userDataCollection[this.urlHandle.wrapperCount[num3]], this.lastManager[this.urlHandle.propStoreHeader[num3]], ref this.rootUrl[num3].handlerHandle, numArray))
                                    {
                                        return;
                                    }
                                    numArray2 = this.lineHandle[num3];
                                    num16 = ((index + num14) * this.handlerHandle) + (n + num15);
                                    num17 = 0;
                                    num18 = 0;
                                    while (num17 < 8)
                                    {
                                        numArray2[num16] = numArray[num18];
                                        numArray2[num16 + 1] = numArray[num18 + 1];
                                        numArray2[num16 + 2] = numArray[num18 + 2];
                                        numArray2[num16 + 3] = numArray[num18 + 3];
                                        numArray2[num16 + 4] = numArray[num18 + 4];
                                        numArray2[num16 + 5] = numArray[num18 + 5];
                                        numArray2[num16 + 6] = numArray[num18 + 6];
                                        numArray2[num16 + 7] = numArray[num18 + 7];
                                        num16 += this.handlerHandle * num13;
                                        num17++;
                                        num18 += 8;
                                    }
                                    num15 += num11;
                                }
                                num14 += num12;
                            }
                        }
                    }
                    // One unit counted toward the restart interval for each step in n.
                    this.messageSet--;
                    n += num4;
                }
                index += num6;
            }
        }

        /// <summary>
        /// Decodes one block's coefficients in a single pass. The first value is a Huffman-coded
        /// size plus extra bits, added to the running predictor wrapperCount. The rest come as
        /// run/size symbols from lastPath, placed through firstUrl into the zeroed array. For
        /// example, symbol 0x23 skips two zero positions and reads a 3-bit value. It returns false
        /// when a code or bits are missing.
        /// </summary>
        private bool ShowActivity(NodeStream lastFont, NodeStream lastPath, ref int wrapperCount, int[] propStoreHeader)
        {
            int num = this.SplitCommand(lastFont);
            if (num == 0x270f)
            {
                return false;
            }
            int num3;
            if (num > 0)
            {
                num3 = this.DeleteToolbox(num);
                if (num3 == 0x270f)
                {
                    return false;
                }
            }
            else
            {
                num3 = 0;
            }
            propStoreHeader[0] = wrapperCount = wrapperCount + num3;
            for (int i = 1; i < 0x40; i++)
            {
                propStoreHeader[i] = 0;
            }
            int k = 1;
            while (k < 0x40)
            {
                int num4 = 0;
                int index = this.SplitCommand(lastPath);
                // Symbol 240 adds a run of 16 zeros, up to three times (48), before the symbol
                // that carries a value is read.
                while ((index == 240) && (num4 < 0x30))
                {
                    num4 += 0x10;
                    index = this.SplitCommand(lastPath);
                }
                if (index == 0x270f)
                {
                    return false;
                }
                // Symbol 0 ends the block, leaving the rest of the 64 values at zero.
                if (index == 0)
                {
                    break;
                }
                num4 += (index >> 4) & 15;
                num = index & 15;
                num3 = this.DeleteToolbox(num);
                if (num3 == 0x270f)
                {
                    return false;
                }
                k += num4;
                // A run that passes position 63 writes nothing and ends the loop.
                if (k < 0x40)
                {
                    index = firstUrl[k++];
                    propStoreHeader[index] = num3;
                }
            }
            return true;
        }

        /// <summary>
        /// Applies one scan's contribution to a block of accumulated coefficients. Position 0
        /// either gets its first value, shifted left by the scan's low nibble, or gets one
        /// refinement bit. Positions from the scan's start to its end then either continue a
        /// pending run of refinement-only blocks, or read symbols that add refinement bits to
        /// nonzero coefficients while skipping zero ones and placing new coefficients.
        /// </summary>
        private bool OpenStore(NodeStream lastFont, NodeStream lastPath, ref int wrapperCount, int[] propStoreHeader)
        {
            int urlHandle = this.urlHandle.handlerHandle;
            int num2;
            int num3;
            int num4;
            int handlerHandle;
            // The scan starts at position 0, so the first coefficient is handled here: a full
            // value when the high nibble is 0, otherwise a single bit added at the bit position
            // given by the low nibble.
            if (urlHandle == 0)
            {
                if (this.urlHandle.rootUrl == 0)
                {
                    handlerHandle = this.SplitCommand(lastFont);
                    if (handlerHandle == 0x270f)
                    {
                        return false;
                    }
                    if (handlerHandle > 0)
                    {
                        num2 = this.DeleteToolbox(handlerHandle);
                        if (num2 == 0x270f)
                        {
                            return false;
                        }
                    }
                    else
                    {
                        num2 = 0;
                    }
                    wrapperCount = wrapperCount + num2;
                    propStoreHeader[0] += wrapperCount << this.urlHandle.urlHandle;
                }
                else
                {
                    num4 = this.ClearEditor();
                    if (num4 == -1)
                    {
                        return false;
                    }
                    propStoreHeader[0] += num4 << this.urlHandle.urlHandle;
                }
                // The coefficient loops below start at position 1 once position 0 is done.
                urlHandle++;
            }
            // An end position of 0 means the scan covers only the first coefficient.
            if (this.urlHandle.wrapperMap == 0)
            {
                return true;
            }
            // Inside a pending run, this block gets only refinement bits for coefficients that are
            // already nonzero, and the run shrinks by one.
            if (this.cancelList > 0)
            {
                while (urlHandle <= this.urlHandle.wrapperMap)
                {
                    num3 = firstUrl[urlHandle++];
                    if (propStoreHeader[num3] != 0)
                    {
                        num4 = this.ClearEditor();
                        if (num4 == -1)
                        {
                            return false;
                        }
                        if (num4 != 0)
                        {
                            propStoreHeader[num3] += 1 << this.urlHandle.urlHandle;
                        }
                    }
                }
                this.cancelList--;
                return true;
            }
            int index;
            while (urlHandle <= this.urlHandle.wrapperMap)
            {
                handlerHandle = this.SplitCommand(lastPath);
                if (handlerHandle == 0x270f)
                {
                    return false;
                }
                if (handlerHandle == 240)
                {
                    index = 0;
                    while (index < 16)
                    {
                        // The modulo keeps firstUrl indexing in range when a run of 16 goes past
                        // position 63.
                        num3 = firstUrl[urlHandle++ % firstUrl.Length];
                        if (propStoreHeader[num3] == 0)
                        {
                            index++;
                        }
                        else
                        {
                            num4 = this.ClearEditor();
                            if (num4 == -1)
                            {
                                return false;
                            }
                            if (num4 != 0)
                            {
                                propStoreHeader[num3] += 1 << this.urlHandle.urlHandle;
                            }
                        }
                    }
                }
                else if ((handlerHandle & 15) == 0)
                {
                    num3 = handlerHandle >> 4;
                    this.cancelList = 0;
                    for (index = 0; index < num3; index++)
                    {
                        num4 = this.ClearEditor();
                        if (num4 == -1)
                        {
                            return false;
                        }
                        this.cancelList = (this.cancelList << 1) | num4;
                    }
                    // Run length is 2^r plus r extra bits. For example, r = 2 with bits 01 gives
                    // 4+1 = 5 blocks, and the decrement below counts the current block, leaving 4.
                    this.cancelList += 1 << num3;
                    while (urlHandle <= this.urlHandle.wrapperMap)
                    {
                        num3 = firstUrl[urlHandle++];
                        if (propStoreHeader[num3] != 0)
                        {
                            num4 = this.ClearEditor();
                            if (num4 == -1)
                            {
                                return false;
                            }
                            if (num4 != 0)
                            {
                                propStoreHeader[num3] += 1 << this.urlHandle.urlHandle;
                            }
                        }
                    }
                    this.cancelList--;
                    return true;
                }
                else
                {
                    // High nibble: how many zero positions to skip. Low nibble: size of the new
                    // value. Nonzero positions passed along the way get refinement bits instead of
                    // counting toward the skip.
                    int num5 = (handlerHandle >> 4) & 15;
                    handlerHandle &= 15;
                    num2 = this.DeleteToolbox(handlerHandle);
                    if (num2 == 0x270f)
                    {
                        return false;
                    }
                    index = 0;
                    do
                    {
                        num3 = firstUrl[urlHandle++ % firstUrl.Length];
                        while (propStoreHeader[num3] != 0)
                        {
                            num4 = this.ClearEditor();
                            if (num4 == -1)
                            {
                                return false;
                            }
                            if (num4 != 0)
                            {
                                propStoreHeader[num3] += 1 << this.urlHandle.urlHandle;
                            }
                            num3 = firstUrl[urlHandle++ % firstUrl.Length];
                        }
                        index++;
                    }
                    while (index <= num5);
                    // The new coefficient lands at the first zero position after the skip, scaled
                    // by the scan's low nibble.
                    propStoreHeader[num3] = num2 << this.urlHandle.urlHandle;
                }
            }
            return true;
        }

        /// <summary>
        /// Runs once after all scans on the whole-image path. For each block it gathers 64
        /// coefficients with the same vertical stride PrintOptions used, transforms them with
        /// ToggleStream, and writes the samples back over the block's expanded region, then applies
        /// the optional conversion per MCU. Working in place is possible because each block's
        /// coefficients are copied out before its region is overwritten.
        /// </summary>
        private void ToggleOptions()
        {
            int[] numArray = new int[0x40];
            int[] numArray2 = new int[0x40];
            int n = 0;
            while (n < this.wrapperMap)
            {
                int num3 = 0;
                while (num3 < this.handlerHandle)
                {
                    for (int i = 0; i < this.uriPosition; i++)
                    {
                        // Each component uses the quantization table its frame entry names.
                        short[] numArray3 = this.lockEnabled[this.rootUrl[i].propStoreHeader];
                        int num5 = this.rootUrl[i].lastPath;
                        int num6 = this.rootUrl[i].wrapperCount;
                        int num7 = this.wrapperCount / num5;
                        int num8 = this.propStoreHeader / num6;
                        int num9 = num7 / 8;
                        int num10 = num8 / 8;
                        int index = 0;
                        while (index < this.propStoreHeader)
                        {
                            int num12 = 0;
                            while (num12 < this.wrapperCount)
                            {
                                int[] numArray4 = this.lineHandle[i];
                                int num13 = ((n + index) * this.handlerHandle) + (num3 + num12);
                                int num14 = 0;
                                int num15 = 0;
                                while (num14 < 8)
                                {
                                    numArray[num15] = numArray4[num13];
                                    numArray[num15 + 1] = numArray4[num13 + 1];
                                    numArray[num15 + 2] = numArray4[num13 + 2];
                                    numArray[num15 + 3] = numArray4[num13 + 3];
                                    numArray[num15 + 4] = numArray4[num13 + 4];
                                    numArray[num15 + 5] = numArray4[num13 + 5];
                                    numArray[num15 + 6] = numArray4[num13 + 6];
                                    numArray[num15 + 7] = numArray4[num13 + 7];
                                    num13 += this.handlerHandle * num10;
                                    num14++;
                                    num15 += 8;
                                }
                                this.ToggleStream(numArray3, numArray, numArray2);
                                numArray4 = this.lineHandle[i];
                                num13 = ((n + index) * this.handlerHandle) + (num3 + num12);
                                // Factor 1 both ways: an 8x8 block writes eight consecutive rows.
                                if ((num9 == 1) && (num10 == 1))
                                {
                                    num14 = 0;
                                    num15 = 0;
                                    while (num14 < 8)
                                    {
                                        // Values are already 0..255 from the clamp lookup, and the
                                        // mask keeps them within a byte.
                                        numArray4[num13] = numArray2[num15] & 0xff;
                                        numArray4[num13 + 1] = numArray2[num15 + 1] & 0xff;
                                        numArray4[num13 + 2] = numArray2[num15 + 2] & 0xff;
                                        numArray4[num13 + 3] = numArray2[num15 + 3] & 0xff;
                                        numArray4[num13 + 4] = numArray2[num15 + 4] & 0xff;
                                        numArray4[num13 + 5] = numArray2[num15 + 5] & 0xff;
                                        numArray4[num13 + 6] = numArray2[num15 + 6] & 0xff;
                                        numArray4[num13 + 7] = numArray2[num15 + 7] & 0xff;
                                        num13 += this.handlerHandle;
                                        num14++;
                                        num15 += 8;
                                    }
                                }
                                else if ((num9 == 2) && (num10 == 2))
                                {
                                    int num16 = num13 + this.handlerHandle;
                                    num14 = 0;
                                    num15 = 0;
                                    while (num14 < 0x10)
                                    {
                                        numArray4[num13] = numArray4[num13 + 1] = numArray4[num16] = numArray4[num16 + 1] = numArray2[num15] & 0xff;
                                        numArray4[num13 + 2] = numArray4[num13 + 3] = numArray4[num16 + 2] = numArray4[num16 + 3] = numArray2[num15 + 1] & 0xff;
                                        numArray4[num13 + 4] = numArray4[num13 + 5] = numArray4[num16 + 4] = numArray4[num16 + 5] = numArray2[num15 + 2] & 0xff;
                                        numArray4[num13 + 6] = numArray4[num13 + 7] = numArray4[num16 + 6] = numArray4[num16 + 7] = numArray2[num15 + 3] & 0xff;
                                        numArray4[num13 + 8] = numArray4[num13 + 9] = numArray4[num16 + 8] = numArray4[num16 + 9] = numArray2[num15 + 4] & 0xff;
                                        numArray4[num13 + 10] = numArray4[num13 + 11] = numArray4[num16 + 10] = numArray4[num16 + 11] = numArray2[num15 + 5] & 0xff;
                                        numArray4[num13 + 12] = numArray4[num13 + 13] = numArray4[num16 + 12] = numArray4[num16 + 13] = numArray2[num15 + 6] & 0xff;
                                        numArray4[num13 + 14] = numArray4[num13 + 15] = numArray4[num16 + 14] = numArray4[num16 + 15] = numArray2[num15 + 7] & 0xff;
                                        num13 += this.handlerHandle * 2;
                                        num16 += this.handlerHandle * 2;
                                        num14 += 2;
                                        num15 += 8;
                                    }
                                }
                                else
                                {
                                    num15 = 0;
                                    num14 = 0;
                                    int num17 = 0;
                                    while (num14 < 8)
                                    {
                                        int num18 = 0;
                                        int num19 = 0;
                                        while (num18 < 8)
                                        {
                                            int start = num13 + num19;
                                            for (int j = 0; j < num10; j++)
                                            {
                                                for (int k = 0; k < num9; k++)
                                                {
                                                    numArray4[start + k] = numArray2[num15] & 0xff;
                                                }
                                                start += this.handlerHandle;
                                            }
                                            num15++;
                                            num18++;
                                            num19 += num9;
                                        }
                                        num13 += this.handlerHandle * num10;
                                        num14++;
                                        num17 += num10;
                                    }
                                }
                                num12 += num7;
                            }
                            index += num8;
                        }
                    }
                    // Same conversion as TestEditor, applied in place to the first three planes
                    // for each row of this MCU.
                    if (this.previousNode != 0)
                    {
                        int[] numArray5;
                        int num20;
                        int[] numArray6;
                        int num21;
                        int[] numArray7;
                        int num22;
                        int num23;
                        int num24;
                        int num25;
                        if (this.uriPosition == 3)
                        {
                            for (int m = 0; m < this.propStoreHeader; m++)
                            {
                                numArray5 = this.lineHandle[0];
                                num20 = ((n + m) * this.handlerHandle) + num3;
                                numArray6 = this.lineHandle[1];
                                num21 = ((n + m) * this.handlerHandle) + num3;
                                numArray7 = this.lineHandle[2];
                                num22 = ((n + m) * this.handlerHandle) + num3;
                                for (int i = 0; i < this.wrapperCount; i++)
                                {
                                    num23 = numArray5[num20];
                                    num24 = numArray6[num21] - 0x80;
                                    num25 = numArray7[num22] - 0x80;
                                    int num26 = (((num23 << 0x10) + (urlHeader * num25)) + 0x8000) >> 0x10;
                                    numArray5[num20++] = this.queryList[userDataPosition + num26];
                                    int num27 = (((num23 << 0x10) + (childKeywords * num24)) + (previousContainer * num25)) + 0x8000;
                                    num27 = num27 >> 0x10;
                                    numArray6[num21++] = this.queryList[userDataPosition + num27];
                                    int num28 = (((num23 << 0x10) + (syncObjectCollection * num24)) + 0x8000) >> 0x10;
                                    numArray7[num22++] = this.queryList[userDataPosition + num28];
                                }
                            }
                        }
                        else if (this.uriPosition == 4)
                        {
                            for (int m = 0; m < this.propStoreHeader; m++)
                            {
                                numArray5 = this.lineHandle[0];
                                num20 = ((n + m) * this.handlerHandle) + num3;
                                numArray6 = this.lineHandle[1];
                                num21 = ((n + m) * this.handlerHandle) + num3;
                                numArray7 = this.lineHandle[2];
                                num22 = ((n + m) * this.handlerHandle) + num3;
                                for (int i = 0; i < this.wrapperCount; i++)
                                {
                                    num23 = numArray5[num20];
                                    num24 = numArray6[num21] - 0x80;
                                    num25 = numArray7[num22] - 0x80;
                                    int num26 = (((num23 << 0x10) + (urlHeader * num25)) + 0x8000) >> 0x10;
                                    numArray5[num20++] = 0xff - this.queryList[userDataPosition + num26];
                                    int num27 = (((num23 << 0x10) + (childKeywords * num24)) + (previousContainer * num25)) + 0x8000;
                                    num27 = num27 >> 0x10;
                                    numArray6[num21++] = 0xff - this.queryList[userDataPosition + num27];
                                    int num28 = (((num23 << 0x10) + (syncObjectCollection * num24)) + 0x8000) >> 0x10;
                                    numArray7[num22++] = 0xff - this.queryList[userDataPosition + num28];
                                }
                            }
                        }
                    }
                    // Next MCU column. The outer loop then steps one MCU height down.
                    num3 += this.wrapperCount;
                }
                n += this.propStoreHeader;
            }
        }

        /// <summary>
        /// Multiplies lastPath in place by the quantization table, runs a fixed-point transform
        /// over rows and then over columns, and writes clamped samples into wrapperCount. lastPath
        /// is destroyed in the process. Each pass ends with a butterfly that pairs index k with
        /// 7-k.
        /// </summary>
        private void ToggleStream(short[] lastFont, int[] lastPath, int[] wrapperCount)
        {
            for (int i = 0; i < 0x40; i++)
            {
                lastPath[i] *= lastFont[i];
            }
            for (int i = 0; i < 0x40; i += 8)
            {
                // A row whose last seven values are zero gives eight equal outputs, so the
                // butterfly is skipped. For example, a first value of 16 gives (5793*16+512)>>10 =
                // 91 in all eight slots.
                if (((((lastPath[i + 1] == 0) && (lastPath[i + 2] == 0)) && ((lastPath[i + 3] == 0) && (lastPath[i + 4] == 0))) && (((lastPath[i + 5] == 0) && (lastPath[i + 6] == 0)) && (lastPath[i + 7] == 0))))
                {
                    int num2 = (((addressAvailable * lastPath[i]) + 0x200) >> 10);
                    lastPath[i] = num2;
                    lastPath[i + 1] = num2;
                    lastPath[i + 2] = num2;
                    lastPath[i + 3] = num2;
                    lastPath[i + 4] = num2;
                    lastPath[i + 5] = num2;
                    lastPath[i + 6] = num2;
                    lastPath[i + 7] = num2;
                }
                else
                {
                    // Row pass: the inputs are scaled with a rounding constant of 0x80 and a shift
                    // of 8. Later stages halve with rounding through +1 >> 1.
                    int num2 = (addressAvailable * lastPath[i]) + 0x80;
                    num2 = num2 >> 8;
                    int num3 = (addressAvailable * lastPath[i + 4]) + 0x80;
                    num3 = num3 >> 8;
                    int num4 = lastPath[i + 2];
                    int num5 = lastPath[i + 6];
                    int num6 = (dataHeader * (lastPath[i + 1] - lastPath[i + 7])) + 0x80;
                    num6 = num6 >> 8;
                    int num7 = (dataHeader * (lastPath[i + 1] + lastPath[i + 7])) + 0x80;
                    num7 = num7 >> 8;
                    int num8 = lastPath[i + 3] << 4;
                    int num9 = lastPath[i + 5] << 4;

                    int num10 = ((num2 - num3) + 1) >> 1;
                    num2 = ((num2 + num3) + 1) >> 1;
                    num3 = num10;
                    num10 = ((num4 * valuesEnabled) + (num5 * versionCache)) + 0x80;
                    num10 = num10 >> 8;
                    num4 = ((num4 * versionCache) - (num5 * valuesEnabled)) + 0x80;
                    num4 = num4 >> 8;
                    num5 = num10;
                    num10 = (num6 - num9 + 1) >> 1;
                    num6 = (num6 + num9 + 1) >> 1;
                    num9 = num10;
                    num10 = (num7 + num8 + 1) >> 1;
                    num8 = (num7 - num8 + 1) >> 1;
                    num7 = num10;
                    num10 = (num2 - num5 + 1) >> 1;
                    num2 = (num2 + num5 + 1) >> 1;
                    num5 = num10;
                    num10 = (num3 - num4 + 1) >> 1;
                    num3 = (num3 + num4 + 1) >> 1;
                    num4 = num10;
                    num10 = (((num6 * windowMap) + (num7 * childNames)) + 0x800) >> 12;
                    num6 = (((num6 * childNames) - (num7 * windowMap)) + 0x800) >> 12;
                    num7 = num10;
                    num10 = (((num8 * namesCount) + (num9 * urlPosition)) + 0x800) >> 12;
                    num8 = (((num8 * urlPosition) - (num9 * namesCount)) + 0x800) >> 12;
                    num9 = num10;

                    lastPath[i] = num2 + num7;
                    lastPath[i + 7] = num2 - num7;
                    lastPath[i + 1] = num3 + num9;
                    lastPath[i + 6] = num3 - num9;
                    lastPath[i + 2] = num4 + num8;
                    lastPath[i + 5] = num4 - num8;
                    lastPath[i + 3] = num5 + num6;
                    lastPath[i + 4] = num5 - num6;

                }
            }
            // Column pass over each of the eight columns, stepping 8 between elements. It uses a
            // rounding constant of 0x800 and a shift of 12.
            for (int i = 0; i < 8; i++)
            {
                // A column whose last seven values are zero is filled with one value, using a
                // rounding constant of 0x2000 and a shift of 14.
                if (((((lastPath[i + 8] == 0) && (lastPath[i + 0x10] == 0)) && ((lastPath[i + 0x18] == 0) && (lastPath[i + 0x20] == 0))) && (((lastPath[i + 40] == 0) && (lastPath[i + 0x30] == 0)) && (lastPath[i + 0x38] == 0))))
                {
                    int num2 = (((addressAvailable * lastPath[i]) + 0x2000) >> 14);
                    lastPath[i] = num2;
                    lastPath[i + 8] = num2;
                    lastPath[i + 0x10] = num2;
                    lastPath[i + 0x18] = num2;
                    lastPath[i + 0x20] = num2;
                    lastPath[i + 40] = num2;
                    lastPath[i + 0x30] = num2;
                    lastPath[i + 0x38] = num2;
                }
                else
                {
                    int num2 = (addressAvailable * lastPath[i]) + 0x800;
                    num2 = num2 >> 12;
                    int num3 = (addressAvailable * lastPath[i + 0x20]) + 0x800;
                    num3 = num3 >> 12;
                    int num4 = lastPath[i + 0x10];
                    int num5 = lastPath[i + 0x30];
                    int num6 = (dataHeader * (lastPath[i + 8] - lastPath[i + 0x38])) + 0x800;
                    num6 = num6 >> 12;
                    int num7 = (dataHeader * (lastPath[i + 8] + lastPath[i + 0x38])) + 0x800;
                    num7 = num7 >> 12;
                    int num8 = lastPath[i + 0x18];
                    int num9 = lastPath[i + 40];
                    int num10 = ((num2 - num3) + 1) >> 1;
                    num2 = ((num2 + num3) + 1) >> 1;
                    num3 = num10;
                    num10 = (((num4 * valuesEnabled) + (num5 * versionCache)) + 0x800) >> 12;
                    num4 = (((num4 * versionCache) - (num5 * valuesEnabled)) + 0x800) >> 12;
                    num5 = num10;
                    num10 = ((num6 - num9) + 1) >> 1;
                    num6 = ((num6 + num9) + 1) >> 1;
                    num9 = num10;
                    num10 = ((num7 + num8) + 1) >> 1;
                    num8 = ((num7 - num8) + 1) >> 1;
                    num7 = num10;
                    num10 = ((num2 - num5) + 1) >> 1;
                    num2 = ((num2 + num5) + 1) >> 1;
                    num5 = num10;
                    num10 = ((num3 - num4) + 1) >> 1;
                    num3 = ((num3 + num4) + 1) >> 1;
                    num4 = num10;
                    num10 = (((num6 * windowMap) + (num7 * childNames)) + 0x800) >> 12;
                    num6 = (((num6 * childNames) - (num7 * windowMap)) + 0x800) >> 12;
                    num7 = num10;
                    num10 = (((num8 * namesCount) + (num9 * urlPosition)) + 0x800) >> 12;
                    num8 = (((num8 * urlPosition) - (num9 * namesCount)) + 0x800) >> 12;
                    num9 = num10;

                    lastPath[i] = num2 + num7;
                    lastPath[i + 0x38] = num2 - num7;
                    lastPath[i + 8] = num3 + num9;
                    lastPath[i + 0x30] = num3 - num9;
                    lastPath[i + 0x10] = num4 + num8;
                    lastPath[i + 40] = num4 - num8;
                    lastPath[i + 0x18] = num5 + num6;
                    lastPath[i + 0x20] = num5 - num6;
                }
            }
            for (int i = 0; i < 0x40; i++)
            {
                // (v+8)>>4 divides by 16 with rounding, and 0x180 (384) centres the result at 128
                // in queryList. For example, v = 0 gives 128, and v = -2048 gives index 256 and
                // value 0. Indices outside the table leave the output entry unchanged.
                int index = 0x180 + (((lastPath[i] + 8) >> 4));
                if ((index >= 0) && (index < (this.queryList.Length)))
                {
                    wrapperCount[i] = queryList[index];
                }
            }
        }

        /// <summary>
        /// Reads one Huffman code bit by bit, up to 16 bits. At each length L, if the code minus
        /// the first code lastPath[L] is below the count wrapperCount[L], the symbol at
        /// propStoreHeader[lastFont[L] + offset] is returned. It returns the sentinel 0x270f on end
        /// of data or when no length matches.
        /// </summary>
        private int SplitCommand(NodeStream lastFont)
        {
            short num3 = 0;
            int length = 0;
            while (length < 0x10)
            {
                int num4;
                if ((num4 = this.ClearEditor()) == -1)
                {
                    return 0x270f;
                }
                num3 = (short)((num3 << 1) + num4);
                length++;
                if ((num3 - lastFont.lastPath[length]) < lastFont.wrapperCount[length])
                {
                    num3 = (short)(num3 - lastFont.lastPath[length]);
                    return lastFont.propStoreHeader[lastFont.lastFont[length] + num3];
                }
            }
            return 0x270f;
        }

        /// <summary>
        /// Reads lastFont bits as an unsigned number, then sign-extends it: when the top bit is
        /// clear the value is negative. For example, 3 bits 010 give 2-7 = -5, and 110 gives 6.
        /// With a count of 0 it returns 0, because the shift count -1 is masked to 31 and the bound
        /// becomes negative.
        /// </summary>
        private int DeleteToolbox(int lastFont)
        {
            int num = 0;
            for (int i = 0; i < lastFont; i++)
            {
                int num3;
                if ((num3 = this.ClearEditor()) == -1)
                {
                    return 0x270f;
                }
                num = (num << 1) + num3;
            }
            if (num < (1 << (lastFont - 1)))
            {
                num -= (1 << lastFont) - 1;
            }
            return num;
        }

        /// <summary>
        /// Returns the next bit, most significant first, or -1 at end of stream. A loaded 0xFF byte
        /// must be followed by zero after any extra 0xFF bytes, otherwise -1 is returned. A marker
        /// inside the data therefore stops bit reading.
        /// </summary>
        private int ClearEditor()
        {
            if (this.userData == 0)
            {
                int num;
                if ((num = this.ConnectTextFile()) == -1)
                {
                    return -1;
                }
                if (num == 0xff)
                {
                    int num2;
                    do
                    {
                        num2 = this.ConnectTextFile();
                    }
                    while (num2 == 0xff);
                    if (num2 != 0)
                    {
                        return -1;
                    }
                }
                // The 0xFF byte itself is kept as the data byte, and the zero after it is
                // consumed.
                this.nextNames = num;
                this.userData = 8;
            }
            int num4 = (this.nextNames >> (this.userData - 1)) & 1;
            this.userData--;
            return num4;
        }

        /// <summary>
        /// Reads markers and dispatches their segment handlers until a scan header has been parsed,
        /// then returns true. It returns false when a handler fails, on byte 0xd9, or on an
        /// unhandled marker below 0xe0. Byte 0xd8 is accepted without a segment.
        /// </summary>
        internal bool ListCondition()
        {
            bool flag = false;
            int index = 0;
            while (!flag)
            {
                index = this.ExitOutline();
                switch (index)
                {
                    case 0xc0:
                    case 0xc1:
                        if (!this.UpdatePane())
                        {
                            return false;
                        }
                        break;

                    case 0xc2:
                        if (!this.ShowSelection())
                        {
                            return false;
                        }
                        break;

                    case 0xc4:
                        if (!this.ResolveTextFile())
                        {
                            return false;
                        }
                        break;

                    case 0xd8:
                        break;

                    case 0xd9:
                        return false;

                    case 0xda:
                        if (!this.CloneAction())
                        {
                            return false;
                        }
                        flag = true;
                        break;

                    case 0xdb:
                        if (!this.RebuildResource())
                        {
                            return false;
                        }
                        break;

                    case 0xdd:
                        if (!this.IncreasePage())
                        {
                            return false;
                        }
                        break;

                    case 0xe0:
                        if (!this.UpdateStub())
                        {
                            return false;
                        }
                        break;

                    case 0xe1:
                        this.OrderStream();
                        break;

                    case 0xee:
                        if (!this.FormatActivator())
                        {
                            return false;
                        }
                        break;

                    default:
                        {
                            if (index < 0xe0)
                            {
                                return false;
                            }
                            // Segment lengths include their own two bytes, so length-2 payload
                            // bytes are skipped. At end of stream ListControl gives -1 and nothing
                            // is skipped.
                            int num3 = this.ListControl() - 2;
                            for (int i = 0; i < num3; i++)
                            {
                                this.ConnectTextFile();
                            }
                        }
                        break;
                }
            }
            return true;
        }

        /// <summary>
        /// Reads a frame header: a length that is not used, a precision that must be 8, height,
        /// width and a component count of 1..4. Each component then takes three bytes: id, a factor
        /// byte split into nibbles, and a table index. It marks the single-pass mode.
        /// </summary>
        private bool UpdatePane()
        {
            int num5 = this.ListControl();
            int num = this.ConnectTextFile();
            queryHeader = this.ListControl();
            nextColor = this.ListControl();
            this.uriPosition = this.ConnectTextFile();
            // The count is checked before the component loop because rootUrl holds exactly four
            // entries.
            if ((this.uriPosition <= 0) || (this.uriPosition > 4))
            {
                this.uriPosition = 0;
                return false;
            }
            if (num != 8)
            {
                return false;
            }
            // A height of 0 is accepted, but a width of 0 is not.
            if ((queryHeader < 0) || (nextColor <= 0))
            {
                return false;
            }
            for (int i = 0; i < this.uriPosition; i++)
            {
                this.rootUrl[i] = new XmlFileResolver();
                this.rootUrl[i].lastFont = this.ConnectTextFile();
                int num2 = this.ConnectTextFile();
                this.rootUrl[i].lastPath = (num2 >> 4) & 15;
                this.rootUrl[i].wrapperCount = num2 & 15;
                this.rootUrl[i].propStoreHeader = this.ConnectTextFile();
                if (!this.IsComponentValid(this.rootUrl[i]))
                {
                    return false;
                }
            }
            lastFont = false;
            return true;
        }

        /// <summary>
        /// Same frame layout as UpdatePane, but it sets lastFont, which routes decoding through the
        /// whole-image path and OpenStore.
        /// </summary>
        private bool ShowSelection()
        {
            int num5 = this.ListControl();
            int num = this.ConnectTextFile();
            queryHeader = this.ListControl();
            nextColor = this.ListControl();
            this.uriPosition = this.ConnectTextFile();
            if ((this.uriPosition <= 0) || (this.uriPosition > 4))
            {
                this.uriPosition = 0;
                return false;
            }
            if (num != 8)
            {
                return false;
            }
            if ((queryHeader < 0) || (nextColor <= 0))
            {
                return false;
            }
            for (int i = 0; i < this.uriPosition; i++)
            {
                this.rootUrl[i] = new XmlFileResolver();
                this.rootUrl[i].lastFont = this.ConnectTextFile();
                int num2 = this.ConnectTextFile();
                this.rootUrl[i].lastPath = (num2 >> 4) & 15;
                this.rootUrl[i].wrapperCount = num2 & 15;
                this.rootUrl[i].propStoreHeader = this.ConnectTextFile();
                if (!this.IsComponentValid(this.rootUrl[i]))
                {
                    return false;
                }
            }
            lastFont = true;
            return true;
        }

        /// <summary>
        /// Factors of 1..4 keep the MCU within the 32 row buffers and make the factor divisions in
        /// the decoders exact enough. The table index must name one of the four quantization
        /// tables.
        /// </summary>
        private bool IsComponentValid(XmlFileResolver component)
        {
            return (component.lastPath >= 1) && (component.lastPath <= 4)
                && (component.wrapperCount >= 1) && (component.wrapperCount <= 4)
                && (component.propStoreHeader >= 0) && (component.propStoreHeader < this.lockEnabled.Length);
        }

        /// <summary>
        /// Reads a scan header. The length minus the count byte must equal 2*count+3; for example,
        /// three components need 9 more bytes. Each listed id is matched to a frame component,
        /// checking the same position first. Table selectors must name existing tables, and start
        /// and end positions must lie in 0..63.
        /// </summary>
        private bool CloneAction()
        {
            int num = this.ListControl() - 2;
            this.urlHandle.lastPath = this.ConnectTextFile();
            if ((this.urlHandle.lastPath <= 0) || (this.urlHandle.lastPath > 4))
            {
                this.urlHandle.lastPath = 0;
                return false;
            }
            num--;
            if (num != ((2 * this.urlHandle.lastPath) + 3))
            {
                return false;
            }
            if (this.urlHandle.lastPath > this.uriPosition)
            {
                return false;
            }
            // The scan covers every component only when its count equals the frame's count.
            lastPath = this.urlHandle.lastPath == this.uriPosition;
            for (int i = 0; i < this.uriPosition; i++)
            {
                // Membership flags from the previous scan are cleared before this scan sets its
                // own.
                this.urlHandle.lastFont[i] = false;
            }
            for (int i = 0; i < this.urlHandle.lastPath; i++)
            {
                int num4 = this.ConnectTextFile();
                if (num4 == this.rootUrl[i].lastFont)
                {
                    num = i;
                }
                else
                {
                    for (num = 0; num < this.uriPosition; num++)
                    {
                        if (num4 == this.rootUrl[num].lastFont)
                        {
                            break;
                        }
                    }
                    if (num == this.uriPosition)
                    {
                        return false;
                    }
                }
                this.urlHandle.lastFont[num] = true;
                int num3 = this.ConnectTextFile();
                this.urlHandle.wrapperCount[num] = (num3 >> 4) & 15;
                this.urlHandle.propStoreHeader[num] = num3 & 15;
                if ((this.urlHandle.wrapperCount[num] >= this.userDataCollection.Length) || (this.urlHandle.propStoreHeader[num] >= this.lastManager.Length))
                {
                    return false;
                }
            }
            this.urlHandle.handlerHandle = this.ConnectTextFile();
            this.urlHandle.wrapperMap = this.ConnectTextFile();
            if ((this.urlHandle.handlerHandle < 0) || (this.urlHandle.handlerHandle >= firstUrl.Length) || (this.urlHandle.wrapperMap < 0) || (this.urlHandle.wrapperMap >= firstUrl.Length))
            {
                return false;
            }
            int num2 = this.ConnectTextFile();
            this.urlHandle.rootUrl = (num2 >> 4) & 15;
            this.urlHandle.urlHandle = num2 & 15;
            return true;
        }

        /// <summary>
        /// Reads quantization table entries until the segment is used up. A high nibble of 0 means
        /// 64 one-byte entries and 1 means 64 two-byte entries, and the low nibble is the table
        /// index below 4. Entries are stored through firstUrl into row-major positions, and 65 or
        /// 129 bytes are subtracted from the remaining length.
        /// </summary>
        private bool RebuildResource()
        {
            int num = this.ListControl() - 2;
            while (num > 0)
            {
                int num2 = this.ConnectTextFile();
                int num4 = (num2 >> 4) & 15;
                num2 &= 15;
                if ((num4 > 1) || (num2 >= 4))
                {
                    return false;
                }
                if (num2 == this.versionEnabled)
                {
                    this.versionEnabled = num2 + 1;
                }
                for (int i = 0; i < 0x40; i++)
                {
                    if (num4 != 0)
                    {
                        this.lockEnabled[num2][firstUrl[i]] = (short)this.ListControl();
                    }
                    else
                    {
                        this.lockEnabled[num2][firstUrl[i]] = (short)this.ConnectTextFile();
                    }
                }
                if (num4 != 0)
                {
                    num -= 0x81;
                }
                else
                {
                    num -= 0x41;
                }
            }
            return true;
        }

        /// <summary>
        /// Reads Huffman tables until the segment is used up. Bit 0x10 selects lastManager instead
        /// of userDataCollection, and the low nibble is the index below 4. Sixteen count bytes
        /// build per-length start index, first code and count, followed by the symbols. A symbol
        /// total larger than the table's capacity is rejected.
        /// </summary>
        private bool ResolveTextFile()
        {
            int num = this.ListControl() - 2;
            while (num > 0)
            {
                int num2 = this.ConnectTextFile();
                num--;
                if ((num2 & 15) >= 4)
                {
                    return false;
                }
                NodeStream streamlfessage;
                if ((num2 & 0x10) != 0)
                {
                    if ((num2 &= 15) >= this.fontInitialized)
                    {
                        this.fontInitialized = num2 + 1;
                    }
                    streamlfessage = this.lastManager[num2];
                }
                else
                {
                    if ((num2 &= 15) >= this.sessionPosition)
                    {
                        this.sessionPosition = num2 + 1;
                    }
                    streamlfessage = this.userDataCollection[num2];
                }
                int num3 = 0;
                short num4 = 0;
                for (int i = 1; i <= 16; i++)
                {
                    int num5 = this.ConnectTextFile();
                    streamlfessage.lastFont[i] = num3;
                    streamlfessage.lastPath[i] = num4;
                    streamlfessage.wrapperCount[i] = (short)num5;
                    num3 += num5;
                    // Canonical codes: the next length's first code is (first code + count)
                    // shifted left once. For example, counts 0 then 2 give first codes 0, 0, then
                    // 4 for length 3.
                    num4 = (short)((num4 + num5) << 1);
                }
                num -= 0x10;
                if (num3 > streamlfessage.propStoreHeader.Length)
                {
                    return false;
                }
                for (int i = 0; i < num3; i++)
                {
                    streamlfessage.propStoreHeader[i] = this.ConnectTextFile();
                }
                num -= num3;
            }
            return true;
        }

        /// <summary>
        /// A restart-interval segment must have length 4. Its value becomes pathSet, and 0 turns
        /// restart checks off.
        /// </summary>
        private bool IncreasePage()
        {
            if (this.ListControl() != 4)
            {
                return false;
            }
            this.pathSet = this.ListControl();
            return true;
        }

        /// <summary>
        /// Reads an application segment. When it holds at least five payload bytes, those five are
        /// compared with a fixed tag whose match sets handlerInstance, and all remaining payload
        /// bytes are skipped. It returns false if the stream ends early.
        /// </summary>
        private bool UpdateStub()
        {
            char[] chArray = new char[5];
            int num = this.ListControl();
            num -= 2;
            if (num >= 5)
            {
                for (int i = 0; i < 5; i++)
                {
                    int currentPage;
                    if ((currentPage = this.ConnectTextFile()) == -1)
                    {
                        return false;
                    }
                    chArray[i] = (char)currentPage;
                }
                num -= 5;
                if ((((chArray[0] == 'J') && (chArray[1] == 'F')) && ((chArray[2] == 'I') && (chArray[3] == 'F'))) && (chArray[4] == '\0'))
                {
                    this.handlerInstance = true;
                }
            }
            while (num > 0)
            {
                if (this.ConnectTextFile() == -1)
                {
                    return false;
                }
                num--;
            }
            return true;
        }
        /// <summary>
        /// Reads another application segment of at least 14 bytes and checks its first 12 payload
        /// bytes for a fixed string from ActivatorEditor.ConnectActivity. On a match the conversion
        /// mode becomes payload byte 11, otherwise -1 so ExtractCommand decides. The remaining
        /// length-14 bytes are skipped.
        /// </summary>
        private bool FormatActivator()
        {
            int currentPage;
            int length;
            char[] chArray = new char[12];
            if ((length = this.ListControl()) < 14)
            {
                return false;
            }
            for (int i = 0; i < 12; i++)
            {
                if ((currentPage = this.ConnectTextFile()) == -1)
                {
                    return false;
                }
                chArray[i] = (char)currentPage;
            }            
            string str = new string(chArray);
            if (str.IndexOf(ActivatorEditor.ConnectActivity(71052)) != -1)
            {
                this.previousNode = chArray[11];
            }
            else
            {
                this.previousNode = -1;
            }
            this.nameHandle = true;
            for (int i = 14; i < length; i++)
            {
                if (this.ConnectTextFile() == -1)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Reads a segment straight from the stream into memory. When the payload starts with a
        /// fixed four-byte signature followed by a zero word, it parses the rest with
        /// GroupAttribute and copies one entry's FindTemplate into wrapperCollection. Any exception
        /// from that parsing is swallowed, leaving the previous value.
        /// </summary>
        private void OrderStream()
        {
            byte[] Attribute = new byte[0x40];
            int streamHandle = MivaFen.Services.PdfNumberReader.ReadUShort(this.outputAvailable, Attribute);
            byte[] buffer = new byte[streamHandle - 2];
            int currentPlugin = this.outputAvailable.Read(buffer, 0, buffer.Length);
            MemoryStream stream = new MemoryStream(buffer);
            int maxDataSize = stream.Read(Attribute, 0, 4);
            if ((((Attribute[0] == 0x45) && (Attribute[1] == 120)) && (Attribute[2] == 0x69)) && (Attribute[3] == 0x66))
            {
                if (MivaFen.Services.PdfNumberReader.ReadUShort(stream, Attribute) == 0)
                {
                    long streamPosition = stream.Position;
                    try
                    {
                        GroupAttribute editor = new GroupAttribute();
                        editor.RegisterClient((Stream)stream, streamPosition, false, false);
                        AddinDictionary value2 = null;
                        if (editor.ConnectActivity[0].DisconnectFile.TryGetValue(DiskAttribute.sessionPosition, out value2))
                        {
                            this.wrapperCollection = (int)value2.FindTemplate;
                        }
                    }
                    catch
                    {
                    }
                }
            }
        }

        /// <summary>
        /// Reads the next marker and reports whether it is 0xd9. GenerateDialog and RemoveNetwork
        /// do not use the result.
        /// </summary>
        private bool SortStream()
        {
            return (this.ExitOutline() == 0xd9);
        }

        /// <summary>
        /// Skips bytes up to a 0xFF and past any further 0xFF bytes. A following zero is stuffed
        /// data, so the search goes on; otherwise that byte is returned as the marker. At end of
        /// stream the inner read gives -1, which is returned.
        /// </summary>
        private int ExitOutline()
        {
            int num;
            while (true)
            {
                num = this.ConnectTextFile();
                if ((num != 0xff) && (num != -1))
                {
                    continue;
                }
                do
                {
                    num = this.ConnectTextFile();
                }
                while (num == 0xff);
                if (num != 0)
                {
                    break;
                }
            }
            return num;
        }

        /// <summary>
        /// Reads a big-endian 16-bit value. For example, bytes 0x01 and 0x02 give 258. It returns
        /// -1 if either byte is missing.
        /// </summary>
        private int ListControl()
        {
            int num;
            if ((num = this.ConnectTextFile()) == -1)
            {
                return -1;
            }
            int num2;
            if ((num2 = this.ConnectTextFile()) == -1)
            {
                return -1;
            }
            return ((num << 8) + num2);
        }

        /// <summary>
        /// Every byte the decoder consumes passes through here. It returns -1 at end of stream, as
        /// Stream.ReadByte does.
        /// </summary>
        private int ConnectTextFile()
        {
            return this.outputAvailable.ReadByte();
        }

    }
}
