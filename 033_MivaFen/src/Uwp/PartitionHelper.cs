/*
 * Decodes a JPEG stream, read byte by byte from the stream given to the constructor. It handles
 * baseline and progressive frames, restart intervals, Huffman and quantization tables, and the
 * JFIF, Exif and Adobe application segments. EditBitmap must be called first: it parses markers up
 * to the first start-of-scan, sizes the MCU and buffers, and picks one of two paths. Either every
 * scan is decoded into whole-image coefficient planes and then inverse-transformed and
 * color-converted, or, for a baseline scan covering all components, a one-MCU-row buffer is set up
 * and refilled on demand. FindDisk, SearchResource and EnableCondition then walk the samples in
 * component, column and row order through one shared cursor, so their calls affect each other.
 * Below the marker level, LoadDomain, ExitReference and CheckView pull single bits from the
 * stream.
 */
using System;
using System.IO;

namespace MivaFen.Uwp
{
    internal class PartitionHelper
    {
        #region Fields

        private const int queryInstance = 4017;    // 2*2048*Math.Cos(pi/16)
        private const int nameHeader = 799;    // 2*2048*Math.Sin(pi/16)
        private const int propStoreEnabled = 3406;    // 2*2048*Math.Cos(3*pi/16)
        private const int nextOutput = 2276;    // 2*2048*Math.Sin(3*pi/16)
        private const int currentTimer = 1567;
        private const int lastVersion = 3784;
        private const int activeWindow = 5793;    // sqrt(2)
        private const int windowCount = 2896;    // 1/sqrt(2)
        private const int managerInitialized = 91881;    // 65536 * 1.402 + 0.5;
        private const int firstNode = -22553;    // 65536 * -0.34414 + 0.5;
        private const int urlList = -46802;    // 65536 * -0.71414 + 0.5;
        private const int rootUrl = 116130;    // 65536 * 1.772 + 0.5;
        private const int syncObjectLength = 256;    // number of unique colors

        /// <summary>
        /// Set to 1 once the constructor has filled the clamp table in firstValues.
        /// </summary>
        private int colorCount;

        /// <summary>
        /// Maps a coefficient's position in scan order (0..63) to its index in a row-major 8x8
        /// block. It is used both when decoded coefficients are placed and when quantization tables
        /// are stored, so both end up in the same natural order that ReduceView multiplies element
        /// by element.
        /// </summary>
        private static int[] firstUrl = new int[] {
            0,  1,  8,  16, 9,  2,  3,  10,
            17, 24, 32, 25, 18, 11, 4,  5,
            12, 19, 26, 33, 40, 48, 41, 34,
            27, 20, 13, 6,  7,  14, 21, 28,
            35, 42, 49, 56, 57, 50, 43, 36,
            29, 22, 15, 23, 30, 37, 44, 51,
            58, 59, 52, 45, 38, 31, 39, 46,
            53, 60, 61, 54, 47, 55, 62, 63
        };

        /// <summary>
        /// Frame components from the SOF segment, in frame order. Each holds the component id, its
        /// horizontal and vertical sampling factors (1..4), its quantization table index and the
        /// running DC predictor, which is passed by ref into the block decoders.
        /// </summary>
        private DomainAttribute[] captionMap = new DomainAttribute[4];
        /// <summary>
        /// Parameters of the current scan: component count, which frame components take part, their
        /// DC and AC table indices, the spectral band start and end, and the
        /// successive-approximation high and low bit positions.
        /// </summary>
        private ControlType idAvailable = new ControlType();
        /// <summary>
        /// Four quantization tables of 64 entries each, filled by SearchSelection in natural block
        /// order; IsValidComponent limits a component's table index to this array's length.
        /// </summary>
        private short[][] captionLength = new short[4][];
        /// <summary>
        /// DC Huffman tables 0..3, filled by CloneActivator when the class bit of a table id is
        /// clear.
        /// </summary>
        private TemplateResolver[] childOutput = new TemplateResolver[4];
        /// <summary>
        /// AC Huffman tables 0..3, filled by CloneActivator when the class bit (16) of a table id
        /// is set.
        /// </summary>
        private TemplateResolver[] pathID = new TemplateResolver[4];
        /// <summary>
        /// Per component, up to 32 rows (8 times the largest allowed sampling factor of 4) of
        /// padded width, holding one decoded MCU row in the streaming baseline path; EditBitmap
        /// allocates only the first idToken rows.
        /// </summary>
        private int[][][] propStoreInstance = new int[4][][];
        /// <summary>
        /// Per component, a whole padded image of userDataToken by lastReason values, used when the
        /// image is buffered. It first holds quantized coefficients laid out block by block, and
        /// DisposeDevice overwrites it in place with samples.
        /// </summary>
        private int[][] nextLock = new int[4][];
        /// <summary>
        /// Clamp table of three ranges of 256 entries: index 256 + x gives 0 for x in -256..-1, x
        /// for 0..255 and 255 for 256..511, so any value in that range is clamped by one lookup.
        /// </summary>
        private int[] firstValues = new int[768];
        /// <summary>
        /// Image width from the frame header.
        /// </summary>
        private int wrapperHeader;
        /// <summary>
        /// Image height from the frame header, unless the caller of EditBitmap overrides it; the
        /// read loops stop at this many rows.
        /// </summary>
        private int nextAddress;
        /// <summary>
        /// Number of frame components, 1..4 once a frame header has been accepted.
        /// </summary>
        private int rootNode;
        /// <summary>
        /// Starts at 1 and is replaced only by the value found in an Exif segment's first
        /// directory.
        /// </summary>
        private int categoryHeader;

        #endregion

        #region private variables

        /// <summary>
        /// Color transform choice. -1 means not yet decided, 0 leaves samples as decoded, and any
        /// other value converts YCbCr to RGB (with four components, the converted first three
        /// planes are also inverted). An Adobe segment sets it from its transform byte; otherwise
        /// EditBitmap picks a default.
        /// </summary>
        private int managerHandle = -1;
        /// <summary>
        /// True for a progressive frame, false for a baseline or extended one; together with
        /// nextLine it selects buffered or streaming decoding.
        /// </summary>
        private bool activeCategory;
        /// <summary>
        /// True when the current scan contains every frame component; only a non-progressive scan
        /// with this set is decoded in streaming mode.
        /// </summary>
        private bool nextLine;
        /// <summary>
        /// The caller's flag from EditBitmap. In EnableCondition it makes a three-component image
        /// take four bytes per pixel and makes the strip path run CMYK to RGB conversion.
        /// </summary>
        private bool previousLine;
        /// <summary>
        /// MCU width and height in pixels: 8 times the largest horizontal and vertical sampling
        /// factor.
        /// </summary>
        private int manager, idToken;
        /// <summary>
        /// Width and height rounded up to whole MCUs; the buffered planes have this size.
        /// </summary>
        private int userDataToken, lastReason;
        /// <summary>
        /// Set when a JFIF APP0 segment is seen; it forces color conversion for three-component
        /// images.
        /// </summary>
        private bool generatorHeader;
        private bool lockToken;
        /// <summary>
        /// Restart interval in MCUs from the DRI segment; 0 means no restart markers are expected.
        /// </summary>
        private int userDataLength;
        /// <summary>
        /// Read cursor: the component index within the current pixel.
        /// </summary>
        private int windowMap;
        /// <summary>
        /// Read cursor: column and row of the next pixel. reasonList reaching nextAddress marks the
        /// end, and error paths set it there so the readers return nothing more.
        /// </summary>
        private int rootCaption, reasonList;
        /// <summary>
        /// Raised to q + 1 by SearchSelection only when a table id q equals its current value.
        /// </summary>
        private int messageCount;
        /// <summary>
        /// One more than the highest DC table id defined so far.
        /// </summary>
        private int childCaption;
        /// <summary>
        /// One more than the highest AC table id defined so far.
        /// </summary>
        private int lineCollection;
        /// <summary>
        /// Row of the propStoreInstance MCU-row buffer that the read cursor is on; reaching idToken
        /// triggers decoding of the next MCU row.
        /// </summary>
        private int childMessage;
        /// <summary>
        /// Remaining end-of-band run in progressive AC scans: the number of blocks that still
        /// receive only refinement bits.
        /// </summary>
        private int nodeList;
        /// <summary>
        /// Byte currently being consumed bit by bit by CheckView.
        /// </summary>
        private int logLength;
        /// <summary>
        /// Bits of logLength not yet consumed; 0 makes CheckView read a new byte.
        /// </summary>
        private int rootNames;
        /// <summary>
        /// MCUs left before the next restart marker is due.
        /// </summary>
        private int versionInitialized;
        /// <summary>
        /// Restart marker expected next, cycling through 0xD0..0xD7.
        /// </summary>
        private int nextName;
        /// <summary>
        /// Input stream. Every byte the decoder reads comes through UnregisterLine, except the bulk
        /// read of an Exif segment.
        /// </summary>
        private Stream captionDisposed;

        #endregion

        #region Internal properties

        internal int SelectBookmark
        {
            get { return wrapperHeader; }
        }

        internal int ChangeMethod
        {
            get { return nextAddress; }
        }

        internal int RegisterDrive
        {
            get { return rootNode; }
        }

        internal int UpdatePackage
        {
            get { return categoryHeader; }
        }

        internal bool ChangeIcon
        {
            get { return lockToken; }
        }

        #endregion

        /// <summary>
        /// Only stores the stream and allocates empty tables; nothing is read until EditBitmap is
        /// called. The row arrays and per-component planes stay null until EditBitmap allocates the
        /// ones the image needs.
        /// </summary>
        internal PartitionHelper(Stream activeCategory)
        {
            this.captionDisposed = activeCategory;
            this.managerHandle = -1;

            this.activeCategory = this.nextLine = false;
            this.wrapperHeader = this.nextAddress = 0;
            this.categoryHeader = 1;
            this.manager = this.idToken = 0;
            this.rootNode = 0;
            this.windowMap = 0;
            this.rootCaption = this.reasonList = this.childMessage = 0;

            this.propStoreInstance[0] = new int[32][];
            this.propStoreInstance[1] = new int[32][];
            this.propStoreInstance[2] = new int[32][];
            this.propStoreInstance[3] = new int[32][];

            this.captionLength[0] = new short[64];
            this.captionLength[1] = new short[64];
            this.captionLength[2] = new short[64];
            this.captionLength[3] = new short[64];

            this.childOutput[0] = new TemplateResolver();
            this.childOutput[1] = new TemplateResolver();
            this.childOutput[2] = new TemplateResolver();
            this.childOutput[3] = new TemplateResolver();

            this.pathID[0] = new TemplateResolver();
            this.pathID[1] = new TemplateResolver();
            this.pathID[2] = new TemplateResolver();
            this.pathID[3] = new TemplateResolver();

            int i;
            for (i = 0; i < 4; i++)
            {
                int j;
                for (j = 0; j < 32; j++) this.propStoreInstance[i][j] = null;
                this.nextLock[i] = null;
            }

            // Fills the clamp table in three ranges. For example, firstValues[256 + (-5)] becomes
            // 0, firstValues[256 + 40] becomes 40 and firstValues[256 + 300] becomes 255.
            if (colorCount == 0)
            {
                i = -PartitionHelper.syncObjectLength;
                for (; i < 0; i++) this.firstValues[PartitionHelper.syncObjectLength + i] = 0;
                i = 0;
                for (; i < PartitionHelper.syncObjectLength; i++) this.firstValues[PartitionHelper.syncObjectLength + i] = i;
                i = PartitionHelper.syncObjectLength;
                for (; i < (2 * PartitionHelper.syncObjectLength); i++) this.firstValues[PartitionHelper.syncObjectLength + i] = PartitionHelper.syncObjectLength - 1;
                colorCount = 1;
            }
        }

        /// <summary>
        /// Parses markers through the first SOS, sizes the MCU and buffers, and prepares decoding.
        /// Returns false if the headers cannot be read or a padded plane would exceed int.MaxValue
        /// values. activeCategory is kept for EnableCondition, a nextLine of 0 or more replaces the
        /// frame height, and manager is the caller's transform choice, used only when neither an
        /// Adobe nor a JFIF segment has decided it.
        /// </summary>
        internal bool EditBitmap(bool activeCategory, int nextLine, int manager)
        {
            this.previousLine = activeCategory;
            // Clears the per-image state before parsing; the SOF and SOS handlers set width,
            // height, component count and the scan layout again.
            this.activeCategory = this.nextLine = false;
            this.wrapperHeader = this.nextAddress = 0;
            this.rootNode = 0;
            this.messageCount = 0;
            this.childCaption = 0;
            this.lineCollection = 0;
            this.generatorHeader = false;
            this.lockToken = false;
            this.userDataLength = 0;

            // On a missing or unsupported marker the cursor is moved to the end, so the readers
            // return nothing.
            if (!this.BatchBuildNetwork())
            {
                this.reasonList = this.nextAddress;
                return false;
            }

            // The caller's height replaces the frame's; the padded height and all row loops then
            // use it.
            if (nextLine >= 0) this.nextAddress = nextLine;

            // A single-component image is treated as 1x1 sampled whatever the header says, so its
            // MCU is one 8x8 block.
            if (this.rootNode == 1)
            {
                this.captionMap[0].nextLine = this.captionMap[0].manager = 1;
            }

            // Takes the largest sampling factors over all components and scales them by 8. For
            // example, factors 2x2, 1x1 and 1x1 give a 16x16 MCU.
            this.manager = this.captionMap[0].nextLine;
            this.idToken = this.captionMap[0].manager;
            int i = 1;
            for (; i < this.rootNode; i++)
            {
                if (this.captionMap[i].nextLine > this.manager) this.manager = this.captionMap[i].nextLine;
                if (this.captionMap[i].manager > this.idToken) this.idToken = this.captionMap[i].manager;
            }
            this.manager *= 8;
            this.idToken *= 8;

            // Default when no Adobe segment set the transform. With three components, JFIF forces
            // conversion, then the caller's value is used if it is not -1, then component ids 'R',
            // 'G', 'B' mean no conversion, and otherwise conversion applies. Any other component
            // count is left unconverted.
            if (this.managerHandle == -1)
            {
                if (this.rootNode == 3)
                {
                    if (this.generatorHeader) this.managerHandle = 1;
                    else if (manager != -1) this.managerHandle = manager;
                    else if (captionMap[0].activeCategory == 'R' && captionMap[1].activeCategory == 'G' && captionMap[2].activeCategory == 'B') this.managerHandle = 0;
                    else this.managerHandle = 1;
                }
                else this.managerHandle = 0;
            }

            int j;
            // Buffered path, taken for progressive frames and for scans that do not cover every
            // component: all scans are decoded into whole-image coefficient planes before any
            // sample can be read.
            if (this.activeCategory || !this.nextLine)
            {
                // Rounds the size up to whole MCUs. For example, width 100 with a 16-pixel MCU
                // gives ((100 + 15) / 16) * 16 = 112.
                this.userDataToken = ((this.wrapperHeader + this.manager - 1) / this.manager) * this.manager;
                this.lastReason = ((this.nextAddress + this.idToken - 1) / this.idToken) * this.idToken;
                // The product is computed in long so that a huge header is rejected rather than
                // overflowing the array size.
                if ((long)this.userDataToken * this.lastReason > int.MaxValue)
                {
                    this.reasonList = this.nextAddress;
                    return false;
                }

                i = 0;
                for (; i < this.rootNode; i++) this.nextLock[i] = new int[this.userDataToken * this.lastReason];

                // Decodes each scan in turn: reset the restart state, decode the scan into the
                // planes, then parse markers up to the next SOS. The loop ends when
                // BatchBuildNetwork returns false, which happens at EOI or on an error.
                while (true)
                {
                    // Every scan starts by expecting RST0.
                    this.nextName = 0xd0;
                    this.FindAction();
                    this.ProcessReference();
                    bool value = this.BatchBuildNetwork();

                    if (!value) break;
                }

                // The inverse DCT and color conversion run over the planes only after all scans
                // are in; the cursor then goes back to the top-left.
                this.DisposeDevice();
                this.windowMap = 0;
                this.rootCaption = this.reasonList = 0;
            }
            else
            {
                // Streaming path: only one MCU row per component is kept, idToken rows of padded
                // width.
                this.userDataToken = ((this.wrapperHeader + this.manager - 1) / this.manager) * this.manager;
                i = 0;
                for (; i < this.rootNode; i++)
                {
                    for (j = 0; j < this.idToken; j++) this.propStoreInstance[i][j] = new int[this.userDataToken];
                }

                this.windowMap = 0;
                this.rootCaption = this.reasonList = 0;
                // Marks the row buffer as used up, so the first read decodes the first MCU row
                // through ChangeServer.
                this.childMessage = this.idToken;
                this.nextName = 0xd0;
                this.FindAction();
            }

            return true;
        }

        /// <summary>
        /// Copies every decoded pixel out through SearchResource, so it consumes the shared cursor
        /// from wherever it stands. With nextLine set, samples go into the first strip of a
        /// PdfImageStream at three bytes per pixel; otherwise each row is written to activeCategory
        /// as nComp bytes per pixel.
        /// </summary>
        internal void EnableCondition(Stream activeCategory, bool nextLine)
        {
            byte[] colorMode = new byte[4];
            // A three-component image with the caller's flag gets four bytes per pixel.
            // SearchResource fills only the first three, so the fourth keeps the zero the new
            // array starts with.
            int nComp = this.rootNode == 3 && this.previousLine ? 4 : this.rootNode;
            byte[] line, strip;

            if (nextLine)
            {
                line = new byte[nComp];
                strip = (activeCategory as MivaFen.Core.PdfImageStream).Strips[0];

                // Each pixel's four bytes are scaled to 0..1 as CMYK, converted to RGB by
                // PdfColorUtility and rounded back to bytes. For example, r = 0.5 becomes
                // (byte)(127.5 + 0.5) = 128.
                if (this.previousLine)
                {
                    double r = 0, g = 0, b = 0;                                                          // Temp RGB values
                    double[] cmyk = new double[4];

                    byte rgbr = 0;
                    byte rgbg = 0;
                    byte rgbb = 0;

                    // The strip is written at 3 * i, so it must hold at least three bytes for each
                    // of width times height pixels.
                    for (int i = 0; i < this.wrapperHeader * this.nextAddress; i++)
                    {
                        this.SearchResource(line, 0);

                        cmyk[0] = line[0] / 255D;
                        cmyk[1] = line[1] / 255D;
                        cmyk[2] = line[2] / 255D;
                        cmyk[3] = line[3] / 255D;

                        MivaFen.Graphics.PdfColorUtility.ConvertCmykToRgb(cmyk, 0, ref r, ref g, ref b);

                        rgbr = (byte)((r * 255D) + 0.5);
                        rgbg = (byte)((g * 255D) + 0.5);
                        rgbb = (byte)((b * 255D) + 0.5);

                        strip[3 * i] = rgbr;
                        strip[(3 * i) + 1] = rgbg;
                        strip[(3 * i) + 2] = rgbb;
                    }
                }
                else
                {
                    // Copies the first three bytes of each pixel as they are.
                    for (int i = 0; i < this.wrapperHeader * this.nextAddress; i++)
                    {
                        this.SearchResource(line, 0);
                        strip[3 * i] = line[0];
                        strip[(3 * i) + 1] = line[1];
                        strip[(3 * i) + 2] = line[2];
                    }
                }

                return;
            }

            // One row buffer is reused. Each SearchResource call fills nComp bytes at offset and
            // moves the cursor one pixel on.
            byte[] data = new byte[nComp * this.wrapperHeader];
            for (int row = 0; row < this.nextAddress; row++)
            {
                int offset = 0;

                for (int col = 0; col < this.wrapperHeader; col++, offset += nComp) this.SearchResource(data, offset);

                activeCategory.Write(data, 0, data.Length);
            }
        }

        /// <summary>
        /// Drops the row and plane buffers; the readers need a new EditBitmap call before they can
        /// be used again, because the buffers are now null.
        /// </summary>
        internal void DeleteToolbox()
        {
            for (int i = 0; i < 4; i++)
            {
                for (int j = 0; j < 32; j++) this.propStoreInstance[i][j] = null;
                this.nextLock[i] = null;
            }
        }

        /// <summary>
        /// Returns one sample and advances the cursor by one component, wrapping to the next column
        /// and then the next row. For example, with three components, after component 2 of column 4
        /// the next call returns component 0 of column 5. Returns -1 once all rows are read or
        /// decoding fails.
        /// </summary>
        internal int FindDisk()
        {
            if (this.reasonList >= this.nextAddress) return -1;

            int currPos;
            if (this.activeCategory || !this.nextLine)
            {
                // Buffered planes are indexed row times padded width plus column.
                currPos = this.nextLock[this.windowMap][this.reasonList * this.userDataToken + this.rootCaption];
                if (++this.windowMap == this.rootNode)
                {
                    this.windowMap = 0;
                    if (++this.rootCaption == this.wrapperHeader)
                    {
                        this.rootCaption = 0;
                        this.reasonList++;
                    }
                }
            }
            else
            {
                // In streaming mode the next MCU row is decoded when the buffer is used up; a
                // decode failure ends the image.
                if (this.childMessage >= this.idToken)
                {
                    if (!this.ChangeServer())
                    {
                        this.reasonList = this.nextAddress;
                        return -1;
                    }
                    this.windowMap = 0;
                    this.rootCaption = 0;
                    this.childMessage = 0;
                }

                currPos = this.propStoreInstance[this.windowMap][this.childMessage][this.rootCaption];
                if (++this.windowMap == this.rootNode)
                {
                    this.windowMap = 0;
                    if (++this.rootCaption == this.wrapperHeader)
                    {
                        this.rootCaption = 0;
                        this.reasonList++;
                        this.childMessage++;

                        // After the last row the EOI marker is looked for; the result does not
                        // change what is returned.
                        if (this.reasonList == this.nextAddress)
                        {
                            bool value = this.IncreaseMenuItem();
                        }
                    }
                }
            }

            return currPos;
        }

        /// <summary>
        /// Like FindDisk, but writes every component of one pixel into activeCategory starting at
        /// index nextLine and advances a whole pixel. It does nothing once all rows are read.
        /// Sample values are truncated to bytes.
        /// </summary>
        internal void SearchResource(byte[] activeCategory, int nextLine)
        {
            if (this.reasonList >= this.nextAddress) return;

            int c;
            if (this.activeCategory || !this.nextLine)
            {
                for (c = 0; c < this.rootNode; c++)
                {
                    activeCategory[c + nextLine] = (byte)this.nextLock[c][this.reasonList * this.userDataToken + this.rootCaption];
                }

                // windowMap is reset so that a following FindDisk call starts at component 0 of
                // the next pixel.
                this.windowMap = 0;
                if (++this.rootCaption == this.wrapperHeader)
                {
                    this.rootCaption = 0;
                    this.reasonList++;
                }
            }
            else
            {
                if (this.childMessage >= this.idToken)
                {
                    if (!this.ChangeServer())
                    {
                        this.reasonList = this.nextAddress;
                        return;
                    }
                    this.windowMap = 0;
                    this.rootCaption = 0;
                    this.childMessage = 0;
                }

                for (c = 0; c < this.rootNode; c++)
                {
                    activeCategory[c + nextLine] = (byte)this.propStoreInstance[c][this.childMessage][this.rootCaption];
                }

                this.windowMap = 0;
                if (++this.rootCaption == this.wrapperHeader)
                {
                    this.rootCaption = 0;
                    this.reasonList++;
                    this.childMessage++;

                    if (this.reasonList == this.nextAddress)
                    {
                        bool value = this.IncreaseMenuItem();
                    }
                }
            }
        }

        /// <summary>
        /// Returns the sample at the cursor without moving it, or -1 past the last row. In
        /// streaming mode it may first decode the next MCU row, which resets the cursor within the
        /// buffer.
        /// </summary>
        private int AddStore()
        {
            if (this.reasonList >= this.nextAddress) return -1;

            if (this.activeCategory || !this.nextLine) return this.nextLock[this.windowMap][this.reasonList * this.userDataToken + this.rootCaption];
            if (this.childMessage >= this.idToken)
            {
                if (!this.ChangeServer())
                {
                    this.reasonList = this.nextAddress;
                    return -1;
                }
                this.windowMap = 0;
                this.rootCaption = 0;
                this.childMessage = 0;
            }

            return this.propStoreInstance[this.windowMap][this.childMessage][this.rootCaption];
        }

        /// <summary>
        /// Resets state at the start of a scan or after a restart marker. Leftover bits are
        /// discarded so decoding restarts on a byte boundary, the restart countdown is reloaded,
        /// every DC predictor is zeroed and the end-of-band run is cleared.
        /// </summary>
        private void FindAction()
        {
            this.rootNames = 0;
            this.versionInitialized = this.userDataLength;
            int i;
            for (i = 0; i < this.rootNode; i++) this.captionMap[i].userDataToken = 0;
            this.nodeList = 0;
        }

        /// <summary>
        /// Decodes one MCU row of a baseline scan into propStoreInstance. For each MCU across the
        /// padded width it handles a due restart marker, decodes every block of every component,
        /// inverse-transforms it and writes the samples enlarged by the component's subsampling,
        /// then converts that MCU's colors. Returns false when a code, a value or the expected
        /// restart marker cannot be read.
        /// </summary>
        private bool ChangeServer()
        {
            int[] u = new int[64];
            int[] t = new int[64];
            int[] data, data2;
            int i, j, k, l, m, n, rowstep;
            int i0 = 0;
            while (i0 < this.wrapperHeader)
            {
                int j0;
                // When the restart countdown reaches zero, the next marker must be the expected
                // RSTn. The expected number then cycles within 0xD0..0xD7, and predictors and the
                // bit buffer are reset.
                if (this.userDataLength > 0 && this.versionInitialized == 0)
                {
                    if (this.AttachComponent() != this.nextName)
                    {
                        return false;
                    }
                    this.nextName++;
                    if (this.nextName == 0xd8) this.nextName = 0xd0;
                    this.FindAction();
                }

                for (j0 = 0; j0 < this.rootNode; j0++)
                {
                    // m and n are the pixel width and height one block covers. For example, in a
                    // 16x16 MCU a 1x1 component has m = n = 16, so xstep = ystep = 2 and each
                    // sample fills a 2x2 area.
                    k = this.captionMap[j0].nextLine;
                    l = this.captionMap[j0].manager;
                    m = this.manager / k;
                    n = this.idToken / l;
                    int xstep = m / 8;
                    int ystep = n / 8;

                    for (j = 0; j < this.idToken; j += n)
                    {
                        for (i = 0; i < this.manager; i += m)
                        {
                            // The block is decoded with the component's DC and AC tables and its
                            // DC predictor, then dequantized and inverse-transformed into t.
                            if (!this.ClearBitmap(this.childOutput[this.idAvailable.manager[j0]], this.pathID[this.idAvailable.idToken[j0]], ref this.captionMap[j0].userDataToken, u)) return false;
                            this.ReduceView(this.captionLength[this.captionMap[j0].idToken], u, t);

                            // Unscaled component: the 8x8 result is copied row by row.
                            if (xstep == 1 && ystep == 1)
                            {
                                int rows = 0;
                                int offset = 0;
                                while (rows < 8)
                                {
                                    data = this.propStoreInstance[j0][j + rows];
                                    data[i0 + i] = t[offset];
                                    data[i0 + i + 1] = t[offset + 1];
                                    data[i0 + i + 2] = t[offset + 2];
                                    data[i0 + i + 3] = t[offset + 3];
                                    data[i0 + i + 4] = t[offset + 4];
                                    data[i0 + i + 5] = t[offset + 5];
                                    data[i0 + i + 6] = t[offset + 6];
                                    data[i0 + i + 7] = t[offset + 7];

                                    rows++;
                                    offset += 8;
                                }
                            }
                            else if (xstep == 2 && ystep == 2)
                            {
                                // Subsampled by two in both directions: each sample is written to
                                // a 2x2 square, filling two buffer rows for every row of t.
                                int rows = 0;
                                int offset = 0;
                                while (rows < 16)
                                {
                                    data = this.propStoreInstance[j0][j + rows];
                                    data2 = this.propStoreInstance[j0][j + rows + 1];
                                    data[i0 + i] = data[i0 + i + 1] = data2[i0 + i] = data2[i0 + i + 1] = 1 * t[offset];
                                    data[i0 + i + 2] = data[i0 + i + 3] = data2[i0 + i + 2] = data2[i0 + i + 3] = 1 * t[offset + 1];
                                    data[i0 + i + 4] = data[i0 + i + 5] = data2[i0 + i + 4] = data2[i0 + i + 5] = 1 * t[offset + 2];
                                    data[i0 + i + 6] = data[i0 + i + 7] = data2[i0 + i + 6] = data2[i0 + i + 7] = 1 * t[offset + 3];
                                    data[i0 + i + 8] = data[i0 + i + 9] = data2[i0 + i + 8] = data2[i0 + i + 9] = 1 * t[offset + 4];
                                    data[i0 + i + 10] = data[i0 + i + 11] = data2[i0 + i + 10] = data2[i0 + i + 11] = 1 * t[offset + 5];
                                    data[i0 + i + 12] = data[i0 + i + 13] = data2[i0 + i + 12] = data2[i0 + i + 13] = 1 * t[offset + 6];
                                    data[i0 + i + 14] = data[i0 + i + 15] = data2[i0 + i + 14] = data2[i0 + i + 15] = 1 * t[offset + 7];

                                    rows += 2;
                                    offset += 8;
                                }
                            }
                            else
                            {
                                // General case: every sample fills an xstep by ystep rectangle.
                                // For example, a 1x2 component in a frame whose largest factors
                                // are 4x2 has m = 32 and n = 8, so xstep 4 and ystep 1.
                                int offset = 0;
                                int rows = 0;
                                rowstep = 0;

                                while (rows < 8)
                                {
                                    int cols = 0;
                                    int colstep = 0;
                                    while (cols < 8)
                                    {
                                        for (int v = 0; v < ystep; v++)
                                        {
                                            for (int u0 = 0; u0 < xstep; u0++)
                                            {
                                                this.propStoreInstance[j0][j + rowstep + v][i0 + i + colstep + u0] = t[offset];
                                            }
                                        }

                                        offset++;
                                        cols++;
                                        colstep += xstep;
                                    }

                                    rows++;
                                    rowstep += ystep;
                                }
                            }
                        }
                    }
                }

                // Each finished MCU counts toward the restart interval.
                this.versionInitialized--;
                // Converts only this MCU's columns, over all idToken rows of the buffer.
                if (this.managerHandle != 0)
                {
                    if (this.rootNode == 3)
                    {
                        for (k = 0; k < this.idToken; k++)
                        {
                            for (j = 0; j < this.manager; j += 1)
                            {
                                int rgb_y = this.propStoreInstance[0][k][i0 + j];
                                int uuu = this.propStoreInstance[1][k][i0 + j] - 128;
                                int vvv = this.propStoreInstance[2][k][i0 + j] - 128;

                                // YCbCr to RGB in 16.16 fixed point with rounding. For example, Y
                                // = 100 and Cr = 138 give R = (6553600 + 91881 * 10 + 32768) >> 16
                                // = 114, which the table then clamps.
                                l = ((rgb_y << 16) + PartitionHelper.managerInitialized * vvv + 32768) >> 16;
                                this.propStoreInstance[0][k][i0 + j] = this.firstValues[PartitionHelper.syncObjectLength + l];

                                m = ((rgb_y << 16) + PartitionHelper.firstNode * uuu + PartitionHelper.urlList * vvv + 32768) >> 16;
                                this.propStoreInstance[1][k][i0 + j] = this.firstValues[PartitionHelper.syncObjectLength + m];
                   
                                n = ((rgb_y << 16) + PartitionHelper.rootUrl * uuu + 32768) >> 16;
                                this.propStoreInstance[2][k][i0 + j] = this.firstValues[PartitionHelper.syncObjectLength + n];
                            }
                        }
                    }
                    else if (this.rootNode == 4)
                    {
                        // Four components: the first three planes get the same conversion and each
                        // result is inverted as 255 minus the value; the fourth plane is left as
                        // decoded.
                        for (k = 0; k < this.idToken; k++)
                        {
                            for (j = 0; j < this.manager; j += 1)
                            {
                                int rgb_y = this.propStoreInstance[0][k][i0 + j];
                                int uuu = this.propStoreInstance[1][k][i0 + j] - 128;
                                int vvv = this.propStoreInstance[2][k][i0 + j] - 128;

                                l = ((rgb_y << 16) + PartitionHelper.managerInitialized * vvv + 32768) >> 16;
                                this.propStoreInstance[0][k][i0 + j] = PartitionHelper.syncObjectLength - 1 - this.firstValues[PartitionHelper.syncObjectLength + l];

                                m = ((rgb_y << 16) + PartitionHelper.firstNode * uuu + PartitionHelper.urlList * vvv + 32768) >> 16;
                                this.propStoreInstance[1][k][i0 + j] = PartitionHelper.syncObjectLength - 1 - this.firstValues[PartitionHelper.syncObjectLength + m];
                   
                                n = ((rgb_y << 16) + PartitionHelper.rootUrl * uuu + 32768) >> 16;
                                this.propStoreInstance[2][k][i0 + j] = PartitionHelper.syncObjectLength - 1 - this.firstValues[PartitionHelper.syncObjectLength + n];
                            }
                        }
                    }
                }

                // Moves on to the next MCU column.
                i0 += this.manager;
            }

            return true;
        }

        /// <summary>
        /// Decodes one scan into the whole-image coefficient planes. A one-component scan walks
        /// that component's blocks one at a time; a scan with several components walks whole MCUs.
        /// For each block it copies the current coefficients out of the plane, lets the progressive
        /// or baseline block decoder update them and writes them back, so values from earlier scans
        /// are refined. It stops silently on a decode or restart error and leaves the rest of the
        /// planes unchanged.
        /// </summary>
        private void ProcessReference()
        {
            int[] t = new int[64];
            int i, j, xstep, ystep;

            // In a one-component scan the MCU is a single block, covering xstep by ystep pixels of
            // the enlarged grid.
            if (this.idAvailable.nextLine == 1)
            {
                // Finds the one component that takes part in the scan.
                for (i = 0; i < this.rootNode; i++) if (this.idAvailable.activeCategory[i]) break;

                xstep = this.manager / this.captionMap[i].nextLine;
                ystep = this.idToken / this.captionMap[i].manager;
            }
            else
            {
                xstep = this.manager;
                ystep = this.idToken;
            }

            for (int j0 = 0; j0 < this.nextAddress; j0 += ystep)
            {
                for (int i0 = 0; i0 < this.wrapperHeader; i0 += xstep)
                {
                    int i1, j1, k, l, m, n;
                    int[] p;

                    if (this.userDataLength > 0 && this.versionInitialized == 0)
                    {
                        if (this.AttachComponent() != this.nextName)
                        {
                            return;
                        }
                        this.nextName++;
                        if (this.nextName == 0xd8) this.nextName = 0xd0;
                        this.FindAction();
                    }

                    for (i = 0; i < this.rootNode; i++)
                    {
                        if (this.idAvailable.activeCategory[i])
                        {
                            k = this.captionMap[i].nextLine;
                            l = this.captionMap[i].manager;
                            m = this.manager / k;
                            n = this.idToken / l;
                            // A block's eight rows lie ystep2 plane rows apart, the same layout
                            // DisposeDevice later reads; a component with ystep2 = 2 uses every
                            // other row.
                            int ystep2 = n / 8;

                            for (j = 0; j < ystep; j += n)
                            {
                                for (i1 = 0; i1 < xstep; i1 += m)
                                {
                                    p = this.nextLock[i];
                                    // The block's top-left corner in the plane, at row j0 + j and
                                    // column i0 + i1.
                                    int offset = ((j0 + j) * this.userDataToken) + (i0 + i1);
                                    int k0 = 0;
                                    int j2 = 0;

                                    while (k0 < 8)
                                    {
                                        t[j2] = p[offset];
                                        t[j2 + 1] = p[offset + 1];
                                        t[j2 + 2] = p[offset + 2];
                                        t[j2 + 3] = p[offset + 3];
                                        t[j2 + 4] = p[offset + 4];
                                        t[j2 + 5] = p[offset + 5];
                                        t[j2 + 6] = p[offset + 6];
                                        t[j2 + 7] = p[offset + 7];

                                        offset += this.userDataToken * ystep2;
                                        k0++;
                                        j2 += 8;
                                    }

                                    // Progressive scans refine the stored coefficients; baseline
                                    // scans overwrite them.
                                    if (this.activeCategory)
                                    {
                                        if (!this.ClearSelection(this.childOutput[this.idAvailable.manager[i]], this.pathID[this.idAvailable.idToken[i]], ref this.captionMap[i].userDataToken, t)) return;
                                    }
                                    else if (!this.ClearBitmap(this.childOutput[this.idAvailable.manager[i]], this.pathID[this.idAvailable.idToken[i]], ref this.captionMap[i].userDataToken, t)) return;

                                    p = this.nextLock[i];
                                    offset = ((j0 + j) * this.userDataToken) + (i0 + i1);
                                    k0 = 0;
                                    j2 = 0;

                                    while (k0 < 8)
                                    {
                                        p[offset] = t[j2];
                                        p[offset + 1] = t[j2 + 1];
                                        p[offset + 2] = t[j2 + 2];
                                        p[offset + 3] = t[j2 + 3];
                                        p[offset + 4] = t[j2 + 4];
                                        p[offset + 5] = t[j2 + 5];
                                        p[offset + 6] = t[j2 + 6];
                                        p[offset + 7] = t[j2 + 7];

                                        offset += this.userDataToken * ystep2;
                                        k0++;
                                        j2 += 8;
                                    }
                                }
                            }
                        }
                    }
                    // Each MCU counts toward the restart interval.
                    this.versionInitialized--;
                }
            }
        }

        /// <summary>
        /// Decodes one baseline block into idToken in natural order. A DC difference is added to
        /// the component's predictor, passed by ref and updated, and becomes coefficient 0. AC
        /// run/size symbols then fill the rest, and all other coefficients stay zero. Returns false
        /// when a code or value cannot be read.
        /// </summary>
        private bool ClearBitmap(TemplateResolver activeCategory, TemplateResolver nextLine, ref int manager, int[] idToken)
        {
            int j1;
            int t = this.LoadDomain(activeCategory);
            // 9999 is the error value of LoadDomain and ExitReference.
            if (t == 9999) return false;
            int diff;
            if (t > 0)
            {
                diff = this.ExitReference(t);
                if (diff == 9999) return false;
            }
            else diff = 0;
            // For example, predictor 50 and difference -5 store 45 both as the new predictor and
            // as the DC coefficient.
            idToken[0] = manager += diff;

            int k = 1;
            for (; k < 64; k++) idToken[k] = 0;

            k = 1;
            int k2;
            while (k < 64)
            {
                int e = 0;
                t = this.LoadDomain(nextLine);
                // Symbol 0xF0 stands for 16 zero coefficients. Up to three of them are consumed
                // here before the next symbol, each adding 16 to the run e.
                for (; t == 0xF0 && e < 48; e += 16, t = this.LoadDomain(nextLine)) ;
                if (t == 9999) return false;
                // Symbol 0 ends the block; the remaining coefficients keep the zeros set above.
                if (t == 0) break;
                // The high nibble is the zero run and the low nibble the value's bit size. For
                // example, 0x23 skips two zeros and reads a 3-bit value.
                e += (t >> 4) & 0xF;
                j1 = t & 0xF;
                diff = this.ExitReference(j1);
                if (diff == 9999) return false;
                // A run that goes past position 63 places nothing, and the loop then ends because
                // k is at least 64.
                if ((k += e) < 64)
                {
                    k2 = PartitionHelper.firstUrl[k++];
                    idToken[k2] = diff;
                }
            }

            return true;
        }

        /// <summary>
        /// Updates one block of a progressive scan in place, using the band limits and
        /// successive-approximation bits in idAvailable. A DC scan (band start 0) either adds a new
        /// DC value shifted left by the low bit position or, on a refinement pass, one more bit. An
        /// AC scan handles end-of-band runs through nodeList, zero runs and new coefficients, and
        /// adds 1 &lt;&lt; low bit to coefficients already nonzero whenever their refinement bit is
        /// set.
        /// </summary>
        private bool ClearSelection(TemplateResolver activeCategory, TemplateResolver nextLine, ref int manager, int[] idToken)
        {
            int e, j1;
            int k = this.idAvailable.userDataToken;

            if (k == 0)
            {
                // First DC pass: the decoded difference updates the predictor, and the predictor
                // shifted by the low bit position is added. For example, predictor 12 with low bit
                // 1 adds 24.
                if (this.idAvailable.captionMap == 0)
                {
                    j1 = this.LoadDomain(activeCategory);
                    if (j1 == 9999) return false;
                    if (j1 > 0)
                    {
                        e = this.ExitReference(j1);
                        if (e == 9999) return false;
                    }
                    else e = 0;
                    idToken[0] += (manager += e) << this.idAvailable.idAvailable;
                }
                else
                {
                    // DC refinement: one raw bit, added at the low bit position.
                    int bit = this.CheckView();
                    if (bit == 9999) return false;
                    idToken[0] += bit << this.idAvailable.idAvailable;
                }

                k++;
            }

            // A DC-only scan ends here.
            if (this.idAvailable.lastReason == 0) return true;

            // Inside an end-of-band run the block gets no new coefficients, only refinement bits
            // for those already nonzero, and the run shrinks by one.
            if (this.nodeList > 0)
            {
                while (k <= this.idAvailable.lastReason)
                {
                    int z = PartitionHelper.firstUrl[k++];
                    if (idToken[z] != 0)
                    {
                        int bit = this.CheckView();
                        if (bit == -1) return false;
                        if (bit != 0) idToken[z] += 1 << this.idAvailable.idAvailable;
                    }
                }
                this.nodeList--;
                return true;
            }

            while (k <= this.idAvailable.lastReason)
            {
                j1 = this.LoadDomain(nextLine);
                if (j1 == 9999) return false;
                int i1;
                // ZRL: moves past 16 zero coefficients, refining any nonzero ones passed on the
                // way; the modulo keeps the index within the table.
                if (j1 == 0xF0)
                {
                    for (i1 = 0; i1 < 16;)
                    {
                        int z = PartitionHelper.firstUrl[k++ % PartitionHelper.firstUrl.Length];
                        if (idToken[z] == 0) i1++;
                        else
                        {
                            int bit = this.CheckView();
                            if (bit == -1) return false;
                            if (bit != 0) idToken[z] += 1 << this.idAvailable.idAvailable;
                        }
                    }
                    continue;
                }
                // EOBn: the run length is 2^z plus z extra bits. For example, z = 2 with bits 01
                // gives 4 + 1 = 5 blocks including this one, which is finished here.
                if ((j1 & 0xF) == 0)
                {
                    int z = j1 >> 4;
                    this.nodeList = 0;
                    for (i1 = 0; i1 < z; i1++)
                    {
                        int bit = this.CheckView();
                        if (bit == -1) return false;
                        this.nodeList = ((this.nodeList << 1) | bit);
                    }
                    this.nodeList = this.nodeList + (1 << z);
                    while (k <= this.idAvailable.lastReason)
                    {
                        z = PartitionHelper.firstUrl[k++];
                        if (idToken[z] != 0)
                        {
                            int bit = this.CheckView();
                            if (bit == -1) return false;
                            if (bit != 0) idToken[z] += 1 << this.idAvailable.idAvailable;
                        }
                    }
                    this.nodeList--;
                    break;
                }
                // Run/size symbol: skip e zero coefficients, refining nonzero ones in between, and
                // place the new value, shifted by the low bit position, at the next zero position.
                e = (j1 >> 4) & 0xF;
                j1 &= 0xF;
                int diff = this.ExitReference(j1);
                if (diff == 9999) return false;
                i1 = 0;
                int z2;
                // The do-while stops at the (e + 1)th zero position, which is where the new
                // coefficient goes.
                do
                {
                    z2 = PartitionHelper.firstUrl[k++ % PartitionHelper.firstUrl.Length];
                    while (idToken[z2] != 0)
                    {
                        int bit = this.CheckView();
                        if (bit == -1) return false;
                        if (bit != 0) idToken[z2] += 1 << this.idAvailable.idAvailable;
                        z2 = PartitionHelper.firstUrl[k++ % PartitionHelper.firstUrl.Length];
                    }
                    i1++;
                } while (i1 <= e);
                idToken[z2] = diff << this.idAvailable.idAvailable;
            }

            return true;
        }

        /// <summary>
        /// Turns the buffered coefficient planes into samples once all scans are decoded. For each
        /// MCU of the padded image and each component block, it gathers the 64 coefficients,
        /// inverse-transforms them and writes the samples back into the same plane, enlarged by the
        /// component's subsampling. It then converts that MCU's colors like ChangeServer. A block's
        /// output stays inside the m2 by n2 area its own coefficients occupy, so no unread block is
        /// overwritten.
        /// </summary>
        private void DisposeDevice()
        {
            int[] z3 = new int[64];
            int[] u = new int[64];
            short[] qnt;
            int i, j, xstep, ystep, i2, j2, k2, l2, m2, n2, rowstep, m, n;

            int j0 = 0;
            while (j0 < this.lastReason)
            {
                int i0 = 0;
                while (i0 < this.userDataToken)
                {
                    int x, y, xpos, ypos, k0, l0, m0, n0, o0;
                    int[] p, q, r;

                    for (j = 0; j < this.rootNode; j++)
                    {
                        qnt = this.captionLength[this.captionMap[j].idToken];
                        k2 = this.captionMap[j].nextLine;
                        l2 = this.captionMap[j].manager;
                        m2 = this.manager / k2;
                        n2 = this.idToken / l2;
                        xstep = m2 / 8;
                        ystep = n2 / 8;

                        for (y = 0; y < this.idToken; y += n2)
                        {
                            for (x = 0; x < this.manager; x += m2)
                            {
                                q = this.nextLock[j];
                                int offset = ((j0 + y) * this.userDataToken) + (i0 + x);

                                k0 = 0;
                                l0 = 0;
                                while (k0 < 8)
                                {
                                    z3[l0] = q[offset];
                                    z3[l0 + 1] = q[offset + 1];
                                    z3[l0 + 2] = q[offset + 2];
                                    z3[l0 + 3] = q[offset + 3];
                                    z3[l0 + 4] = q[offset + 4];
                                    z3[l0 + 5] = q[offset + 5];
                                    z3[l0 + 6] = q[offset + 6];
                                    z3[l0 + 7] = q[offset + 7];

                                    // ProcessReference stored the coefficient rows ystep rows
                                    // apart, so they are gathered with the same stride.
                                    offset += this.userDataToken * ystep;
                                    k0++;
                                    l0 += 8;
                                }

                                this.ReduceView(qnt, z3, u);
                                q = this.nextLock[j];
                                offset = ((j0 + y) * this.userDataToken) + (i0 + x);
                                if (xstep == 1 && ystep == 1)
                                {
                                    k0 = 0;
                                    l0 = 0;
                                    while (k0 < 8)
                                    {
                                        q[offset] = u[l0] & 0xFF;
                                        q[offset + 1] = u[l0 + 1] & 0xFF;
                                        q[offset + 2] = u[l0 + 2] & 0xFF;
                                        q[offset + 3] = u[l0 + 3] & 0xFF;
                                        q[offset + 4] = u[l0 + 4] & 0xFF;
                                        q[offset + 5] = u[l0 + 5] & 0xFF;
                                        q[offset + 6] = u[l0 + 6] & 0xFF;
                                        q[offset + 7] = u[l0 + 7] & 0xFF;

                                        offset += this.userDataToken;
                                        k0++;
                                        l0 += 8;
                                    }
                                }
                                else if (xstep == 2 && ystep == 2)
                                {
                                    // optr points one row below offset, so each sample fills a 2x2
                                    // square.
                                    int optr = offset + this.userDataToken;
                                    k0 = 0;
                                    l0 = 0;
                                    while (k0 < 16)
                                    {
                                        q[offset] = q[offset + 1] = q[optr] = q[optr + 1] = u[l0] & 0xFF;
                                        q[offset + 2] = q[offset + 3] = q[optr + 2] = q[optr + 3] = u[l0 + 1] & 0xFF;
                                        q[offset + 4] = q[offset + 5] = q[optr + 4] = q[optr + 5] = u[l0 + 2] & 0xFF;
                                        q[offset + 6] = q[offset + 7] = q[optr + 6] = q[optr + 7] = u[l0 + 3] & 0xFF;
                                        q[offset + 8] = q[offset + 9] = q[optr + 8] = q[optr + 9] = u[l0 + 4] & 0xFF;
                                        q[offset + 10] = q[offset + 11] = q[optr + 10] = q[optr + 11] = u[l0 + 5] & 0xFF;
                                        q[offset + 12] = q[offset + 13] = q[optr + 12] = q[optr + 13] = u[l0 + 6] & 0xFF;
                                        q[offset + 14] = q[offset + 15] = q[optr + 14] = q[optr + 15] = u[l0 + 7] & 0xFF;

                                        offset += this.userDataToken * 2;
                                        optr += this.userDataToken * 2;
                                        k0 += 2;
                                        l0 += 8;
                                    }
                                }
                                else
                                {
                                    l0 = 0;
                                    k0 = 0;
                                    rowstep = 0;
                                    while (k0 < 8)
                                    {
                                        n0 = 0;
                                        o0 = 0;
                                        while (n0 < 8)
                                        {
                                            int tmp = offset + o0;
                                            for (ypos = 0; ypos < ystep; ypos++)
                                            {
                                                for (xpos = 0; xpos < xstep; xpos++) q[tmp + xpos] = u[l0] & 0xFF;
                                                tmp += this.userDataToken;
                                            }

                                            l0++;
                                            n0++;
                                            o0 += xstep;
                                        }

                                        offset += this.userDataToken * ystep;
                                        k0++;
                                        rowstep += ystep;
                                    }
                                }
                            }
                        }
                    }

                    // Color conversion runs right after each MCU's blocks, over its idToken rows
                    // and manager columns.
                    if (this.managerHandle != 0)
                    {
                        if (this.rootNode == 3)
                        {
                            for (y = 0; y < this.idToken; y++)
                            {
                                p = this.nextLock[0];
                                int idx0 = ((j0 + y) * this.userDataToken) + i0;
                                q = this.nextLock[1];
                                int idx1 = ((j0 + y) * this.userDataToken) + i0;
                                r = this.nextLock[2];
                                int idx2 = ((j0 + y) * this.userDataToken) + i0;

                                for (x = 0; x < this.manager; x += 1)
                                {
                                    int rgb_y = p[idx0];
                                    int uuu = q[idx1] - 128;
                                    int vvv = r[idx2] - 128;

                                    n = ((rgb_y << 16) + PartitionHelper.managerInitialized * vvv + 32768) >> 16;
                                    p[idx0++] = this.firstValues[PartitionHelper.syncObjectLength + n];

                                    o0 = ((rgb_y << 16) + PartitionHelper.firstNode * uuu + PartitionHelper.urlList * vvv + 32768) >> 16;
                                    q[idx1++] = this.firstValues[PartitionHelper.syncObjectLength + o0];

                                    m = ((rgb_y << 16) + PartitionHelper.rootUrl * uuu + 32768) >> 16;
                                    r[idx2++] = this.firstValues[PartitionHelper.syncObjectLength + m];
                                }
                            }
                        }
                        else if (this.rootNode == 4)
                        {
                            for (y = 0; y < this.idToken; y++)
                            {
                                p = this.nextLock[0];
                                int idx0 = ((j0 + y) * this.userDataToken) + i0;
                                q = this.nextLock[1];
                                int idx1 = ((j0 + y) * this.userDataToken) + i0;
                                r = this.nextLock[2];
                                int idx2 = ((j0 + y) * this.userDataToken) + i0;

                                for (x = 0; x < this.manager; x += 1)
                                {
                                    int rgb_y = p[idx0];
                                    int uuu = q[idx1] - 128;
                                    int vvv = r[idx2] - 128;

                                    n = ((rgb_y << 16) + PartitionHelper.managerInitialized * vvv + 32768) >> 16;
                                    p[idx0++] = PartitionHelper.syncObjectLength - 1 - this.firstValues[PartitionHelper.syncObjectLength + n];

                                    o0 = ((rgb_y << 16) + PartitionHelper.firstNode * uuu + PartitionHelper.urlList * vvv + 32768) >> 16;
                                    q[idx1++] = PartitionHelper.syncObjectLength - 1 - this.firstValues[PartitionHelper.syncObjectLength + o0];

                                    m = ((rgb_y << 16) + PartitionHelper.rootUrl * uuu + 32768) >> 16;
                                    r[idx2++] = PartitionHelper.syncObjectLength - 1 - this.firstValues[PartitionHelper.syncObjectLength + m];
                                }
                            }
                        }
                    }

                    i0 += this.manager;
                }

                j0 += this.idToken;
            }
        }

        /// <summary>
        /// Dequantizes a block and runs a fixed-point 8x8 inverse DCT, first over rows and then
        /// over columns, writing clamped samples into manager. The coefficients in nextLine are
        /// overwritten. A row or column whose entries after the first are all zero takes a shortcut
        /// that fills it with one scaled value.
        /// </summary>
        private void ReduceView(short[] activeCategory, int[] nextLine, int[] manager)
        {
            int x, xx, xy, z0, z1, z2, z3, z4, z5, z10, z11, z12, z13, tmp;

            int i;
            // Both arrays are in natural block order, so dequantization is element by element.
            for (i = 0; i < 64; i++) nextLine[i] *= activeCategory[i];

            for (i = 0; i < 64; i += 8)
            {
                if (nextLine[i + 1] == 0 && nextLine[i + 2] == 0 && nextLine[i + 3] == 0 && nextLine[i + 4] == 0 && nextLine[i + 5] == 0 && nextLine[i + 6] == 0 && nextLine[i + 7] == 0)
                {
                    tmp = (PartitionHelper.activeWindow * nextLine[i] + 512) >> 10;
                    nextLine[i] = tmp;
                    nextLine[i + 1] = tmp;
                    nextLine[i + 2] = tmp;
                    nextLine[i + 3] = tmp;
                    nextLine[i + 4] = tmp;
                    nextLine[i + 5] = tmp;
                    nextLine[i + 6] = tmp;
                    nextLine[i + 7] = tmp;
                    continue;
                }

                z2 = PartitionHelper.activeWindow * nextLine[i] + 128 >> 8;
                z3 = PartitionHelper.activeWindow * nextLine[i + 4] + 128 >> 8;
                z4 = nextLine[i + 2];
                z5 = nextLine[i + 6];
                z1 = PartitionHelper.windowCount * (nextLine[i + 1] - nextLine[i + 7]) + 128 >> 8;
                z11 = PartitionHelper.windowCount * (nextLine[i + 1] + nextLine[i + 7]) + 128 >> 8;
                z12 = nextLine[i + 3] << 4;
                z13 = nextLine[i + 5] << 4;

                tmp = (z2 - z3 + 1) >> 1;
                z2 = (z2 + z3 + 1) >> 1;
                z3 = tmp;
                tmp = (z4 * PartitionHelper.lastVersion + z5 * PartitionHelper.currentTimer + 128) >> 8;
                z4 = (z4 * PartitionHelper.currentTimer - z5 * PartitionHelper.lastVersion + 128) >> 8;
                z5 = tmp;
                tmp = (z1 - z13 + 1) >> 1;
                z1 = (z1 + z13 + 1) >> 1;
                z13 = tmp;
                tmp = (z11 + z12 + 1) >> 1;
                z12 = (z11 - z12 + 1) >> 1;
                z11 = tmp;
                tmp = (z2 - z5 + 1) >> 1;
                z2 = (z2 + z5 + 1) >> 1;
                z5 = tmp;
                tmp = (z3 - z4 + 1) >> 1;
                z3 = (z3 + z4 + 1) >> 1;
                z4 = tmp;
                tmp = (z1 * PartitionHelper.nextOutput + z11 * PartitionHelper.propStoreEnabled + 2048) >> 12;
                z1 = (z1 * PartitionHelper.propStoreEnabled - z11 * PartitionHelper.nextOutput + 2048) >> 12;
                z11 = tmp;
                tmp = (z12 * PartitionHelper.nameHeader + z13 * PartitionHelper.queryInstance + 2048) >> 12;
                z12 = (z12 * PartitionHelper.queryInstance - z13 * PartitionHelper.nameHeader + 2048) >> 12;
                z13 = tmp;

                nextLine[i] = z2 + z11;
                nextLine[i + 7] = z2 - z11;
                nextLine[i + 1] = z3 + z13;
                nextLine[i + 6] = z3 - z13;
                nextLine[i + 2] = z4 + z12;
                nextLine[i + 5] = z4 - z12;
                nextLine[i + 3] = z5 + z1;
                nextLine[i + 4] = z5 - z1;
            }

            for (i = 0; i < 8; i++)
            {
                if (nextLine[i + 8] == 0 && nextLine[i + 16] == 0 && nextLine[i + 24] == 0 && nextLine[i + 32] == 0 && nextLine[i + 40] == 0 && nextLine[i + 48] == 0 && nextLine[i + 56] == 0)
                {
                    tmp = (PartitionHelper.activeWindow * nextLine[i] + 8192) >> 14;
                    nextLine[i] = tmp;
                    nextLine[i + 8] = tmp;
                    nextLine[i + 16] = tmp;
                    nextLine[i + 24] = tmp;
                    nextLine[i + 32] = tmp;
                    nextLine[i + 40] = tmp;
                    nextLine[i + 48] = tmp;
                    nextLine[i + 56] = tmp;
                    continue;
                }

                z2 = (PartitionHelper.activeWindow * nextLine[i] + 2048) >> 12;
                z3 = (PartitionHelper.activeWindow * nextLine[i + 32] + 2048) >> 12;
                z4 = nextLine[i + 16];
                z5 = nextLine[i + 48];
                z1 = (PartitionHelper.windowCount * (nextLine[i + 8] - nextLine[i + 56]) + 2048) >> 12;
                z11 = (PartitionHelper.windowCount * (nextLine[i + 8] + nextLine[i + 56]) + 2048) >> 12;
                z12 = nextLine[i + 24];
                z13 = nextLine[i + 40];

                tmp = (z2 - z3 + 1) >> 1;
                z2 = (z2 + z3 + 1) >> 1;
                z3 = tmp;
                tmp = (z4 * PartitionHelper.lastVersion + z5 * PartitionHelper.currentTimer + 2048) >> 12;
                z4 = (z4 * PartitionHelper.currentTimer - z5 * PartitionHelper.lastVersion + 2048) >> 12;
                z5 = tmp;
                tmp = (z1 - z13 + 1) >> 1;
                z1 = (z1 + z13 + 1) >> 1;
                z13 = tmp;
                tmp = (z11 + z12 + 1) >> 1;
                z12 = (z11 - z12 + 1) >> 1;
                z11 = tmp;
                tmp = (z2 - z5 + 1) >> 1;
                z2 = (z2 + z5 + 1) >> 1;
                z5 = tmp;
                tmp = (z3 - z4 + 1) >> 1;
                z3 = (z3 + z4 + 1) >> 1;
                z4 = tmp;
                tmp = (z1 * PartitionHelper.nextOutput + z11 * PartitionHelper.propStoreEnabled + 2048) >> 12;
                z1 = (z1 * PartitionHelper.propStoreEnabled - z11 * PartitionHelper.nextOutput + 2048) >> 12;
                z11 = tmp;
                tmp = (z12 * PartitionHelper.nameHeader + z13 * PartitionHelper.queryInstance + 2048) >> 12;
                z12 = (z12 * PartitionHelper.queryInstance - z13 * PartitionHelper.nameHeader + 2048) >> 12;
                z13 = tmp;

                nextLine[i] = z2 + z11;
                nextLine[i + 56] = z2 - z11;
                nextLine[i + 8] = z3 + z13;
                nextLine[i + 48] = z3 - z13;
                nextLine[i + 16] = z4 + z12;
                nextLine[i + 40] = z4 - z12;
                nextLine[i + 24] = z5 + z1;
                nextLine[i + 32] = z5 - z1;
            }

            // Adds the 128 level shift and divides by 16 with rounding, then clamps through the
            // table. For example, 320 gives index 256 + 128 + 20 = 404 and sample 148.
            for (i = 0; i < 64; i++)
            {
                int idx = PartitionHelper.syncObjectLength + 128 + ((nextLine[i] + 8) >> 4);
                // An index outside the table leaves that output entry as it was.
                if (idx >= 0 && idx < this.firstValues.Length) manager[i] = this.firstValues[idx];
            }
        }

        /// <summary>
        /// Decodes one Huffman symbol, one bit at a time. After each bit the code so far, of length
        /// l, is valid if it falls within that length's count of codes, counted from the first code
        /// of that length; the symbol is then taken from the table's symbol list. Returns 9999 at
        /// end of data, on an index outside the list, or when nothing matches within 16 bits.
        /// </summary>
        private int LoadDomain(TemplateResolver activeCategory)
        {
            short code = 0;
            int t;
            int l = 0;
            do
            {
                if ((t = this.CheckView()) == -1) return 9999;

                code = (short)((code << 1) + t);
                l++;

                // For example, with one 2-bit code whose first code is 0, bits 00 give code 0 at l
                // = 2; since 0 - 0 < 1, the first symbol of length 2 is returned.
                if (code - activeCategory.nextLine[l] < activeCategory.manager[l])
                {
                    code -= activeCategory.nextLine[l];
                    int index = activeCategory.activeCategory[l] + code;
                    if (index < 0 || index >= activeCategory.idToken.Length) return 9999;
                    return (activeCategory.idToken[index]);
                }
            } while (l < 16);

            return 9999;
        }

        /// <summary>
        /// Reads activeCategory raw bits as an unsigned number and maps it to a signed value, so
        /// numbers below half the range become negative. For example, 3 bits 010 give 2, which is
        /// below 4, so the result is 2 - 8 + 1 = -5, while 110 gives 6. Returns 9999 if the data
        /// ends.
        /// </summary>
        private int ExitReference(int activeCategory)
        {
            int h = 0;
            {
                int z;
                int k = 0;
                for (; k < activeCategory; k++)
                {
                    if ((z = this.CheckView()) == -1) return 9999;
                    h = ((h << 1) + z);
                }
            }

            if (h < (1 << (activeCategory - 1))) h = h - (1 << activeCategory) + 1;

            return h;
        }

        /// <summary>
        /// Returns the next entropy-coded bit, most significant first, or -1. A 0xFF byte must be
        /// followed by 0x00, after any extra 0xFF fill bytes, and is then used as data. Any other
        /// following byte is a marker and ends decoding with -1.
        /// </summary>
        private int CheckView()
        {
            if (this.rootNames == 0)
            {
                int n;
                if ((n = this.UnregisterLine()) == -1) return -1;

                if (n == 0xFF)
                {
                    int m;
                    do
                    {
                        m = this.UnregisterLine();
                    } while (m == 0xFF);
                    if (m != 0) return -1;
                }

                this.logLength = n;
                this.rootNames = 8;
            }
            int bit = (this.logLength >> (this.rootNames - 1)) & 1;
            this.rootNames--;

            return bit;
        }

        /// <summary>
        /// Reads segments until a start-of-scan header is parsed, then returns true. Returns false
        /// at end of data, at EOI (217), when a handler fails, or on any marker below 0xE0 that it
        /// does not handle. SOF0/SOF1 (192, 193), SOF2 (194), Huffman (196), quantization (219),
        /// restart interval (221), JFIF (224), Exif (225) and Adobe (238) segments go to their
        /// handlers. SOI (0xD8) is skipped, and other APPn and comment segments are skipped by
        /// their length.
        /// </summary>
        internal bool BatchBuildNetwork()
        {
            bool reg = false;
            int marker = 0;
            while (!reg)
            {
                marker = this.AttachComponent();
                if (marker == 192 || marker == 193)
                {
                    if (!this.EnableRegistry())
                    {
                        return false;
                    }
                    continue;
                }
                else if (marker == 194)
                {
                    if (!this.ShowEmulator())
                    {
                        return false;
                    }
                    continue;
                }
                else if (marker == 196)
                {
                    if (!this.CloneActivator())
                    {
                        return false;
                    }
                    continue;
                }
                else if (marker == -1)
                {
                    return false;
                }
                else if (marker == 217)
                {
                    return false;
                }
                else if (marker == 218)
                {
                    if (!this.ReplaceDirectory())
                    {
                        return false;
                    }
                    reg = true;
                    continue;
                }
                else if (marker == 219)
                {
                    if (!this.SearchSelection())
                    {
                        return false;
                    }
                    continue;
                }
                else if (marker == 221)
                {
                    if (!this.CloseSymbol())
                    {
                        return false;
                    }
                    continue;
                }
                else if (marker == 224)
                {
                    if (!this.BatchBuildPackage())
                    {
                        return false;
                    }
                    continue;
                }
                else if (marker == 225)
                {
                    this.SearchDockingPane();
                    continue;
                }
                else if (marker == 238)
                {
                    if (!this.CloneAction())
                    {
                        return false;
                    }
                    continue;
                }
                else if (marker == 0xd8)
                {
                    continue;
                }

                if (marker >= 0xe0)
                {
                    // The segment length includes its own two bytes.
                    int length = this.TestTreeNode() - 2;

                    for (int removedCount = 0; removedCount < length; removedCount++)
                    {
                        int token = this.UnregisterLine();
                    }
                }
                else return false;
            }

            return true;
        }

        /// <summary>
        /// Parses a SOF0/SOF1 frame header: precision byte, height, width and component count, then
        /// each component's id, sampling factors and quantization table index. Only 8-bit precision
        /// and 1..4 components are accepted, and every component must pass IsValidComponent. The
        /// frame is marked as not progressive.
        /// </summary>
        private bool EnableRegistry()
        {
            // The segment length is read but not checked.
            this.TestTreeNode();
            int i, n;
            var tmpVar = this.UnregisterLine();
            this.nextAddress = this.TestTreeNode();
            this.wrapperHeader = this.TestTreeNode();
            this.rootNode = this.UnregisterLine();
            // An invalid count is reset to 0, so no loop over components runs on it.
            if (this.rootNode <= 0 || this.rootNode > 4)
            {
                this.rootNode = 0;
                return false;
            }
            if (tmpVar != 8)
            {
                return false;
            }
            for (i = 0; i < this.rootNode; i++)
            {
                this.captionMap[i] = new DomainAttribute();
                this.captionMap[i].activeCategory = this.UnregisterLine();
                n = this.UnregisterLine();
                this.captionMap[i].nextLine = (n >> 4) & 15;
                this.captionMap[i].manager = n & 15;
                this.captionMap[i].idToken = this.UnregisterLine();
                if (!this.IsValidComponent(this.captionMap[i])) return false;
            }

            this.activeCategory = false;
            return true;
        }

        /// <summary>
        /// Same parsing and checks as EnableRegistry, but for a progressive SOF2 frame.
        /// </summary>
        private bool ShowEmulator()
        {
            this.TestTreeNode();
            var tmpVar = this.UnregisterLine();

            this.nextAddress = this.TestTreeNode();
            this.wrapperHeader = this.TestTreeNode();
            this.rootNode = this.UnregisterLine();
            if (this.rootNode <= 0 || this.rootNode > 4)
            {
                this.rootNode = 0;
                return false;
            }
            if (tmpVar != 8)
            {
                return false;
            }
            for (int i = 0; i < this.rootNode; i++)
            {
                this.captionMap[i] = new DomainAttribute();
                this.captionMap[i].activeCategory = this.UnregisterLine();
                int n = this.UnregisterLine();
                this.captionMap[i].nextLine = (n >> 4) & 15;
                this.captionMap[i].manager = n & 15;
                this.captionMap[i].idToken = this.UnregisterLine();
                if (!this.IsValidComponent(this.captionMap[i])) return false;
            }

            this.activeCategory = true;
            return true;
        }

        /// <summary>
        /// Sampling factors must be 1..4, and the table index must name one of the four
        /// quantization tables.
        /// </summary>
        private bool IsValidComponent(DomainAttribute component)
        {
            return component.nextLine >= 1 && component.nextLine <= 4
                && component.manager >= 1 && component.manager <= 4
                && component.idToken >= 0 && component.idToken < this.captionLength.Length;
        }

        /// <summary>
        /// Parses a start-of-scan header into idAvailable. The component count must be 1..4 and no
        /// more than the frame has, and the length must match it exactly. For example, 3 components
        /// need a length of 12, since 12 - 2 - 1 = 9 = 2 * 3 + 3.
        /// </summary>
        private bool ReplaceDirectory()
        {
            int i, n, c;
            int length = this.TestTreeNode() - 2;
            this.idAvailable.nextLine = this.UnregisterLine();
            if (this.idAvailable.nextLine <= 0 || this.idAvailable.nextLine > 4 || this.idAvailable.nextLine > this.rootNode)
            {
                this.idAvailable.nextLine = 0;
                return false;
            }

            length--;
            if (length != 2 * this.idAvailable.nextLine + 3) return false;

            // A scan that contains every frame component is interleaved over full MCUs.
            this.nextLine = (this.idAvailable.nextLine == this.rootNode);
            for (i = 0; i < this.rootNode; i++) this.idAvailable.activeCategory[i] = false;
            int j;
            for (j = 0; j < this.idAvailable.nextLine; j++)
            {
                c = this.UnregisterLine();
                // The same frame position is tried first, then a search by id; an unknown id
                // rejects the scan.
                if (c == this.captionMap[j].activeCategory) i = j;
                else
                {
                    i = 0;
                    for (; i < this.rootNode; i++) if (c == this.captionMap[i].activeCategory) break;
                    if (i == this.rootNode) return false;
                }
                this.idAvailable.activeCategory[i] = true;
                n = this.UnregisterLine();
                // Table indices are stored at the frame component's position, not at the scan
                // position.
                this.idAvailable.manager[i] = (n >> 4) & 15;
                this.idAvailable.idToken[i] = n & 15;
                if (this.idAvailable.manager[i] >= this.childOutput.Length || this.idAvailable.idToken[i] >= this.pathID.Length) return false;
            }

            this.idAvailable.userDataToken = this.UnregisterLine();
            this.idAvailable.lastReason = this.UnregisterLine();
            // Band start and end must be valid positions in the scan-order table, which
            // ClearSelection indexes with them.
            if (this.idAvailable.userDataToken < 0 || this.idAvailable.userDataToken >= PartitionHelper.firstUrl.Length
                || this.idAvailable.lastReason < 0 || this.idAvailable.lastReason >= PartitionHelper.firstUrl.Length) return false;
            n = this.UnregisterLine();

            // High and low successive-approximation bit positions.
            this.idAvailable.captionMap = (n >> 4) & 15;
            this.idAvailable.idAvailable = n & 15;

            return true;
        }

        /// <summary>
        /// Reads one or more quantization tables from a DQT segment. Each starts with a byte
        /// holding the precision (0 for 8-bit, 1 for 16-bit entries) and the table id (0..3). Then
        /// 64 entries follow in scan order and are stored in natural order. Any other precision or
        /// id returns false.
        /// </summary>
        private bool SearchSelection()
        {
            int num = this.TestTreeNode() - 2;
            while (num > 0)
            {
                int j, i;

                int q = this.UnregisterLine();
                j = (q >> 4) & 15;
                q &= 15;
                if (j > 1 || q >= 4) return false;
                if (q == this.messageCount) this.messageCount = q + 1;

                for (i = 0; i < 64; i++)
                {
                    if (j != 0) this.captionLength[q][PartitionHelper.firstUrl[i]] = (short)this.TestTreeNode();
                    else this.captionLength[q][PartitionHelper.firstUrl[i]] = (short)this.UnregisterLine();
                }

                // One header byte plus 64 or 128 bytes of entries.
                if (j != 0) num -= 129;
                else num -= 65;
            }
            return true;
        }

        /// <summary>
        /// Reads one or more Huffman tables from a DHT segment. Bit 4 of the first byte selects an
        /// AC table (pathID) or a DC table (childOutput), and the low nibble gives the table id
        /// 0..3. Sixteen counts of codes of length 1..16 follow, then the symbol list.
        /// </summary>
        private bool CloneActivator()
        {
            TemplateResolver activeCategory;
            int length = this.TestTreeNode() - 2;
            while (length > 0)
            {
                int n = this.UnregisterLine();
                length--;
                if ((n & 15) >= 4) return false;

                if ((n & 16) != 0)
                {
                    n &= 15;
                    if (n >= this.lineCollection) this.lineCollection = n + 1;
                    activeCategory = this.pathID[n];
                }
                else
                {
                    n &= 15;
                    if (n >= this.childCaption) this.childCaption = n + 1;
                    activeCategory = this.childOutput[n];
                }

                // Builds canonical decode data: for each length, the index of its first symbol,
                // its first code and its count. For example, counts 0, 1, 5 give first codes 0, 0,
                // 2 for lengths 1, 2, 3, because each next first code is (first + count) << 1.
                int e = 0;
                short value = 0;
                for (int i = 1; i <= 16; i++)
                {
                    int v = this.UnregisterLine();
                    if (v < 0) return false;
                    activeCategory.activeCategory[i] = e;
                    activeCategory.nextLine[i] = value;
                    activeCategory.manager[i] = (short)v;

                    e += v;
                    value = (short)((value + v) << 1);
                }

                length -= 16;
                // The symbol list must fit the table's array.
                if (e > activeCategory.idToken.Length) return false;
                for (int i = 0; i < e; i++) activeCategory.idToken[i] = this.UnregisterLine();
                length -= e;
            }

            return true;
        }

        private bool CloseSymbol()
        {
            // Define Restart Interval
            if (this.TestTreeNode() != 4)
            {
                // The segment must be exactly 4 bytes long: the two length bytes and a two-byte
                // interval.
                return false;
            }

            this.userDataLength = this.TestTreeNode();
            return true;
        }

        /// <summary>
        /// Reads an APP0 segment. If it starts with "JFIF" and a zero byte, generatorHeader is set;
        /// the rest of the segment is skipped.
        /// </summary>
        private bool BatchBuildPackage()
        {
            int length, i;
            char[] adobe = new char[5];

            length = this.TestTreeNode();
            length -= 2;

            if (length >= 5)
            {
                for (i = 0; i < 5; i++)
                {
                    int a;
                    if ((a = this.UnregisterLine()) == -1) return false;
                    adobe[i] = (char)a;
                }

                length -= 5;

                if (adobe[0] == 'J' && adobe[1] == 'F' && adobe[2] == 'I' && adobe[3] == 'F' && adobe[4] == 0) this.generatorHeader = true;
            }

            while (length > 0)
            {
                if (this.UnregisterLine() == -1) return false;
                length--;
            }

            return true;
        }

        /// <summary>
        /// Reads an APP14 segment of at least 14 bytes, length included. If its 12 leading bytes
        /// contain "Adobe", the last of them sets managerHandle; otherwise managerHandle returns to
        /// -1 and EditBitmap picks a default. The rest is skipped.
        /// </summary>
        private bool CloneAction()
        {
            int length, i;
            char[] adobe = new char[12];

            length = this.TestTreeNode();

            if (length < 14) return false; // wrongly formatted APP14

            for (i = 0; i < 12; i++)
            {
                int x;
                if ((x = this.UnregisterLine()) == -1) return false;
                adobe[i] = (char)x;
            }

            string adobeString = new string(adobe);
            this.managerHandle = adobeString.IndexOf("Adobe") != -1 ? adobe[11] : -1;

            this.lockToken = true;

            // Starts at 14 because the two length bytes and 12 payload bytes are already read.
            for (i = 14; i < length; i++) if (this.UnregisterLine() == -1) return false;

            return true;
        }

        /// <summary>
        /// Reads an APP1 segment into memory. If it starts with "Exif" followed by two zero bytes,
        /// the rest is parsed as TIFF data by ActivatorOptions, and if the first directory holds
        /// the StreamSet.childCaption entry, its value becomes categoryHeader. Any exception from
        /// parsing is ignored, leaving categoryHeader as it was.
        /// </summary>
        private void SearchDockingPane()
        {
            byte[] buff = new byte[64];

            int si = Services.PdfNumberReader.ReadUShort(this.captionDisposed, buff) - 2;
            if (si < 0)
            {
                return;
            }
            byte[] sib = new byte[si];

            var l = this.captionDisposed.Read(sib, 0, sib.Length);

            MemoryStream soms = new MemoryStream(sib);

            var i2 = soms.Read(buff, 0, 4);
            if (!(buff[0] == (byte)'E' && buff[1] == (byte)'x' && buff[2] == (byte)'i' && buff[3] == (byte)'f'))
            {
                return;
            }

            if (Services.PdfNumberReader.ReadUShort(soms, buff) != 0)
            {
                return;
            }


            long offsetStart = soms.Position;


            try
            {
                ActivatorOptions tiffArchitect = new ActivatorOptions();
                tiffArchitect.IncreaseFunction(soms, offsetStart, false, false);

                var document = tiffArchitect.LoadDrive[0];
                StoreHelper navBox = null;
                if (document.SplitTemplate.TryGetValue(StreamSet.childCaption, out navBox))
                {
                    this.categoryHeader = (int)navBox.FreeQueue;
                }

            }
            catch
            {
            }
        }

        /// <summary>
        /// Reports whether the next marker is EOI.
        /// </summary>
        private bool IncreaseMenuItem()
        {
            if (this.AttachComponent() != 0xd9) return false;
            return true;
        }

        /// <summary>
        /// Skips bytes up to the next 0xFF, skips any fill 0xFF bytes and returns the marker code
        /// that follows; an 0xFF 0x00 pair is stuffed data and is skipped. Returns -1 at end of
        /// data.
        /// </summary>
        private int AttachComponent()
        {
            int retval;

            while (true)
            {
                retval = this.UnregisterLine();
                if (retval != 0xFF && retval != -1) continue;

                do
                {
                    retval = this.UnregisterLine();
                } while (retval == 0xFF);
                if (retval != 0) break;
            }

            return retval;
        }

        /// <summary>
        /// Reads a big-endian 16-bit value; for example, bytes 0x01 0x2C give 300. Returns -1 if
        /// either byte is missing.
        /// </summary>
        private int TestTreeNode()
        {
            int a, b;

            if ((a = this.UnregisterLine()) == -1) return -1;
            if ((b = this.UnregisterLine()) == -1) return -1;

            return (a << 8) + b;
        }

        /// <summary>
        /// One byte as 0..255, or -1 at end of stream.
        /// </summary>
        private int UnregisterLine()
        {
            return (this.captionDisposed.ReadByte());
        }
    }
}
