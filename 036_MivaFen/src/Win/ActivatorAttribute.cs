/*
 * Decodes baseline and progressive JPEG data from a stream into 8-bit samples that callers pull in
 * raster order, one component or one whole pixel at a time. ConnectImage walks the marker segments
 * through DisposePane up to the first scan header, derives the MCU size from the sampling factors
 * and settles the color transform. Progressive or non-interleaved images are then decoded eagerly:
 * every scan is accumulated into full-size coefficient planes and TransformImage converts them to
 * samples once. Interleaved baseline images are decoded lazily, one MCU row at a time, by
 * DecodeMcuRow whenever the pixel readers run past the buffered rows. All paths share one bit
 * reader, the restart state and the per-component DC predictors, so ConnectImage must succeed
 * before any pixel is read.
 */
using System;
using System.IO;
using MivaFen.Core;
using MivaFen.Graphics;
using MivaFen.Services;

namespace MivaFen.Win
{
    /// <summary>
    /// Decodes baseline and progressive DCT (JPEG) compressed image data.
    /// </summary>
    internal class ActivatorAttribute
    {
        /* fixed point constants of the inverse DCT (scaled by 4096) */
        private const int IdctCos1 = 4017;
        private const int IdctSin1 = 799;
        private const int IdctCos3 = 3406;
        private const int IdctSin3 = 2276;
        private const int IdctCos6 = 1567;
        private const int IdctSin6 = 3784;
        /// <summary>
        /// 5793/4096 is about 1.414 and 2896/4096 about 0.707; the IDCT uses them to scale the DC
        /// and the odd butterfly terms.
        /// </summary>
        private const int IdctSqrt2 = 5793;
        private const int IdctInvSqrt2 = 2896;

        /* fixed point constants of the YCbCr to RGB conversion (scaled by 65536) */
        private const int CrToR = 91881;
        /// <summary>
        /// Dividing by 65536 gives about 1.402 for CrToR, -0.344 for CbToG, -0.714 for CrToG and
        /// 1.772 for CbToB; luma itself needs no factor.
        /// </summary>
        private const int CbToG = -22553;
        private const int CrToG = -46802;
        private const int CbToB = 116130;

        /// <summary>
        /// clampTable is read at ClampOffset plus a value, so values from -256 to 511 become
        /// indices 0 to 767 and map onto 0..255 in a single lookup.
        /// </summary>
        private const int ClampOffset = 256;

        /// <summary>
        /// Each marker code is the byte that follows a 0xFF in the stream; ReadMarker returns it
        /// without the 0xFF.
        /// </summary>
        private const int MK_SOF_0 = 0xC0;
        private const int MK_SOF_1 = 0xC1;
        private const int MK_SOF_2 = 0xC2;
        private const int MK_DHT = 0xC4;
        private const int MK_RST_0 = 0xD0;
        private const int MK_SOI = 0xD8;
        private const int MK_EOI = 0xD9;
        private const int MK_SOS = 0xDA;
        private const int MK_DQT = 0xDB;
        private const int MK_DRI = 0xDD;
        private const int MK_APP_0 = 0xE0;
        private const int MK_APP_1 = 0xE1;
        private const int MK_APP_14 = 0xEE;

        /// <summary>
        /// Set by the frame readers; together with allComponentsInScan it selects the whole-image
        /// plane path or the row-at-a-time path in every pixel reader.
        /// </summary>
        private bool progressive;
        private bool allComponentsInScan;
        /// <summary>
        /// Holds the largest horizontal sampling factor until ConnectImage multiplies it by 8,
        /// after which it is the MCU width in pixels.
        /// </summary>
        private int mcuWidth;
        private int mcuHeight;
        /// <summary>
        /// Image width rounded up to a whole number of MCUs, used as the row stride of every plane.
        /// </summary>
        private int bufferWidth;
        private int bufferHeight;
        /// <summary>
        /// -1 means not yet decided, 0 leaves samples untouched, and any other value makes the
        /// decoders convert YCbCr to RGB for three and four component images.
        /// </summary>
        private int colorTransform;
        private bool isJfif;
        private bool hasAdobeMarker;
        /// <summary>
        /// Number of MCUs between restart markers, read from DRI; 0 turns the restart checks off.
        /// </summary>
        private int restartInterval;
        private int quantTableCount;
        private int dcTableCount;
        private int acTableCount;
        /// <summary>
        /// currentComponent, currentColumn and currentRow form the read cursor shared by
        /// CleanMenuItem and UnregisterSelection; mcuRow is the row within the buffered MCU band.
        /// </summary>
        private int currentComponent;
        private int currentColumn;
        private int currentRow;
        private int mcuRow;
        /// <summary>
        /// Counts down one per MCU and triggers a restart marker check when it reaches 0.
        /// </summary>
        private int restartCounter;
        /// <summary>
        /// Cycles through the eight restart marker codes starting at MK_RST_0.
        /// </summary>
        private int expectedRestartMarker;
        /// <summary>
        /// Number of further blocks of the current progressive AC band still covered by an
        /// end-of-band run.
        /// </summary>
        private int eobRun;
        /// <summary>
        /// bitBuffer holds the current entropy-coded byte and bitsLeft the bits of it not yet
        /// consumed, taken most significant first.
        /// </summary>
        private int bitBuffer;
        private int bitsLeft;
        private Stream stream;
        /// <summary>
        /// When set with three components, ReplaceWindow reserves four bytes per pixel and converts
        /// through the CMYK path.
        /// </summary>
        private bool cmykOutput;
        private int width;
        private int height;
        private int componentCount;
        /// <summary>
        /// Default 1; ReadExif may replace it from the Exif directory.
        /// </summary>
        private int orientation;

        /// <summary>
        /// Frame components, created by the frame readers; only the first componentCount entries
        /// are valid.
        /// </summary>
        private ActivityConverter[] components = new ActivityConverter[4];
        /// <summary>
        /// Header of the scan being decoded, rewritten by ReadScanHeader for every scan.
        /// </summary>
        private BuilderAttribute scan = new BuilderAttribute();
        /// <summary>
        /// Quantization tables kept in natural row-major order; ReadQuantTables applies ZigZag when
        /// storing.
        /// </summary>
        private short[][] quantTables = new short[4][];
        /// <summary>
        /// DC and AC Huffman tables indexed by the 0..3 destination in DHT and selected per
        /// component by the scan header.
        /// </summary>
        private AspectQueue[] dcTables = new AspectQueue[4];
        private AspectQueue[] acTables = new AspectQueue[4];
        /// <summary>
        /// Per component, up to 32 buffered sample rows, enough for the largest MCU height of 4
        /// blocks of 8 rows.
        /// </summary>
        private int[][][] mcuRows = new int[4][][];
        /// <summary>
        /// Whole-image buffers of bufferWidth by bufferHeight; they first hold coefficients and,
        /// after TransformImage, final samples.
        /// </summary>
        private int[][] planes = new int[4][];
        /// <summary>
        /// 768 entries so that any index from ClampOffset-256 to ClampOffset+511 is covered.
        /// </summary>
        private int[] clampTable = new int[768];

        internal ActivatorAttribute(Stream stream)
        {
            // The stream is only read forward, so every segment must be consumed in order.
            this.stream = stream;
            // Not reset by ConnectImage, so an APP14 value read during header parsing survives
            // into the color transform decision.
            this.colorTransform = -1;
            this.progressive = this.allComponentsInScan = false;
            this.width = this.height = 0;
            this.orientation = 1;
            this.mcuWidth = this.mcuHeight = 0;
            this.componentCount = 0;
            this.currentComponent = 0;
            this.currentColumn = this.currentRow = this.mcuRow = 0;

            // Tables get their storage here once; the row arrays inside mcuRows are created later
            // by ConnectImage because their width depends on the image.
            for (int i = 0; i < 4; i++)
            {
                // Only the outer 32 slots exist here; ConnectImage fills the first mcuHeight of
                // them.
                this.mcuRows[i] = new int[32][];
                this.quantTables[i] = new short[64];
                this.dcTables[i] = new AspectQueue();
                this.acTables[i] = new AspectQueue();
            }

            /* build the clamping table */
            for (int i = -ClampOffset; i < 0; i++)
            {
                this.clampTable[ClampOffset + i] = 0;
            }
            for (int i = 0; i < ClampOffset; i++)
            {
                this.clampTable[ClampOffset + i] = i;
            }
            for (int i = ClampOffset; i < 2 * ClampOffset; i++)
            {
                this.clampTable[ClampOffset + i] = 255;
            }
        }

        /* mapping array : zigzag coordinates to linear order */
        private static int[] ZigZag = new int[64] {0, 1, 8, 16, 9, 2, 3, 10,
                            17, 24, 32, 25, 18, 11, 4, 5,
                            12, 19, 26, 33, 40, 48, 41, 34,
                            27, 20, 13, 6, 7, 14, 21, 28,
                            35, 42, 49, 56, 57, 50, 43, 36,
                            29, 22, 15, 23, 30, 37, 44, 51,
                            58, 59, 52, 45, 38, 31, 39, 46,
                            53, 60, 61, 54, 47, 55, 62, 63};

        /// <summary>
        /// Image width from the frame header, valid once ConnectImage has read it.
        /// </summary>
        internal int SearchCommand { get { return this.width; } } // WIDTH

        internal int BatchBuildQueue { get { return this.height; } } // HEIGHT

        /// <summary>
        /// Number of frame components, 1 to 4 after a successful ConnectImage.
        /// </summary>
        internal int CheckPackage { get { return this.componentCount; } } // NUM_COMP

        /// <summary>
        /// Exif orientation value, 1 unless an APP1 segment supplied one.
        /// </summary>
        internal int AllocateTreeNode { get { return this.orientation; } }

        /// <summary>
        /// True once an APP14 segment has been read.
        /// </summary>
        internal bool ShowDevice { get { return this.hasAdobeMarker; } }

        /// <summary>
        /// Prepares the decoder for pixel reads and returns false on any unreadable or unsupported
        /// header; heightOverride replaces the frame height when it is 0 or more, and
        /// colorTransformOverride is only used for non-JFIF three-component images.
        /// </summary>
        internal bool ConnectImage(bool cmykOutput, int heightOverride, int colorTransformOverride)
        {
            this.cmykOutput = cmykOutput;

            // Header state is cleared so that a second call starts from whatever marker the stream
            // is positioned at.
            this.progressive = this.allComponentsInScan = false;

            this.width = this.height = 0;
            this.componentCount = 0;
            this.quantTableCount = 0;
            this.dcTableCount = 0;
            this.acTableCount = 0;
            this.isJfif = false;
            this.hasAdobeMarker = false;
            this.restartInterval = 0;

            // Reads segments until the first SOS; the frame, tables and first scan header must all
            // be in place after this.
            if (!this.DisposePane())
            {
                // Setting the cursor to the last row makes later pixel reads return at once
                // instead of touching buffers that were never allocated.
                this.currentRow = this.height;
                return false;
            }

            // The override is applied after the frame has set height, so it wins over the stored
            // value.
            if (heightOverride >= 0)
            {
                this.height = heightOverride;
            }

            // A lone component is treated as 1x1 whatever its header says, so its MCU is a single
            // 8x8 block.
            if (this.componentCount == 1)
            {
                this.components[0].wrapperInitialized = this.components[0].fontCollection = 1;
            }

            /* set up the subsampling factors for output */
            this.mcuWidth = this.components[0].wrapperInitialized;
            this.mcuHeight = this.components[0].fontCollection;
            // The MCU spans the largest horizontal and vertical sampling factors of all
            // components.
            for (int i = 1; i < this.componentCount; ++i)
            {
                if (this.components[i].wrapperInitialized > this.mcuWidth)
                {
                    this.mcuWidth = this.components[i].wrapperInitialized;
                }
                if (this.components[i].fontCollection > this.mcuHeight)
                {
                    this.mcuHeight = this.components[i].fontCollection;
                }
            }
            // Every factor must divide the maximum so each component fills the MCU with whole
            // blocks; factors 2 and 1 pass against a maximum of 2, factors 3 and 2 fail.
            for (int i = 0; i < this.componentCount; ++i)
            {
                if (this.mcuWidth % this.components[i].wrapperInitialized != 0 ||
                    this.mcuHeight % this.components[i].fontCollection != 0)
                {
                    this.currentRow = this.height;
                    return false;
                }
            }
            /* number of vertical and horizontal pixels per unit */
            this.mcuWidth *= 8;
            // Factors become pixels here: a 2x2 luma with 1x1 chroma gives a 16x16 MCU in which
            // each chroma block covers 16x16 pixels.
            this.mcuHeight *= 8;

            // Only decided when APP14 did not set it; JFIF wins, then the caller override, then
            // the three component identifiers, with conversion as the fallback.
            if (this.colorTransform == -1)
            {
                if (this.componentCount == 3) // NUM_COMP
                {
                    if (this.isJfif)
                    {
                        this.colorTransform = 1;
                    }
                    else if (colorTransformOverride != -1)
                    {
                        this.colorTransform = colorTransformOverride;
                    }
                    else if (this.components[0].previousMessage == 82 &&
                        this.components[1].previousMessage == 71 &&
                        this.components[2].previousMessage == 66)
                    {
                        this.colorTransform = 0;
                    }
                    else
                    {
                        this.colorTransform = 1;
                    }
                }
                else
                {
                    // One and four component images without an APP14 decision are not converted.
                    this.colorTransform = 0;
                }
            }

            // Progressive images and scans that carry only some components need the whole image in
            // memory, because later scans add to coefficients written by earlier ones.
            if (this.progressive || !this.allComponentsInScan)
            {
                // Width 100 with a 16-pixel MCU gives (100+15)/16 = 7 MCUs, so bufferWidth is 112;
                // the height is rounded the same way.
                this.bufferWidth = (this.width + this.mcuWidth - 1) / this.mcuWidth * this.mcuWidth;
                this.bufferHeight = (this.height + this.mcuHeight - 1) / this.mcuHeight * this.mcuHeight;

                for (int i = 0; i < this.componentCount; ++i)
                {
                    this.planes[i] = new int[this.bufferWidth * this.bufferHeight];
                }

                /* decode all scans into the coefficient planes */
                bool moreScans;
                // Each pass resets the bit reader and restart sequence, decodes one scan into the
                // planes and then reads up to the next SOS; DisposePane returns false at EOI,
                // which ends the loop.
                do
                {
                    this.expectedRestartMarker = MK_RST_0;
                    this.ResetDecoder();
                    this.DecodeProgressiveScan();
                    moreScans = this.DisposePane();
                }
                while (moreScans);

                // Dequantizes and inverse transforms every block once all scans have been merged.
                this.TransformImage();

                this.currentComponent = 0;
                this.currentColumn = 0;
                this.currentRow = 0;
            }
            else
            {
                // Interleaved baseline data needs only one MCU band per component at a time, so no
                // full planes are allocated.
                this.bufferWidth = (this.width + this.mcuWidth - 1) / this.mcuWidth * this.mcuWidth;

                for (int i = 0; i < this.componentCount; ++i)
                {
                    for (int j = 0; j < this.mcuHeight; ++j)
                    {
                        this.mcuRows[i][j] = new int[this.bufferWidth];
                    }
                }

                this.currentComponent = 0;
                this.currentColumn = 0;
                this.currentRow = 0;
                // Starting mcuRow at mcuHeight makes the first pixel read decode the first MCU
                // band.
                this.mcuRow = this.mcuHeight;

                this.expectedRestartMarker = MK_RST_0;
                this.ResetDecoder();
            }

            return true;
        }

        /// <summary>
        /// Drains every remaining pixel; toImageStream writes three bytes per pixel into the first
        /// strip of a PdfImageStream, otherwise the samples go row by row into the stream as
        /// written by UnregisterSelection.
        /// </summary>
        internal void ReplaceWindow(Stream output, bool toImageStream)
        {
            // Three components with cmykOutput reserve four bytes; otherwise a pixel is one byte
            // per component.
            int bytesPerPixel = (this.componentCount == 3 && this.cmykOutput ? 4 : this.componentCount);
            if (toImageStream)
            {
                byte[] pixel = new byte[bytesPerPixel];

                byte[] imageData = ((object)output as PdfImageStream).Strips[0];

                if (this.cmykOutput)
                {
                    // Each byte is scaled to 0..1, converted with PdfColorUtility.ConvertCmykToRgb
                    // and scaled back with rounding, so 0.5 becomes (byte)128.0 = 128.
                    double red = 0, green = 0, blue = 0;
                    double[] cmyk = new double[4];

                    for (int i = 0; i < this.width * this.height; ++i)
                    {
                        this.UnregisterSelection(pixel, 0);

                        cmyk[0] = pixel[0] / 255.0;
                        cmyk[1] = pixel[1] / 255.0;
                        cmyk[2] = pixel[2] / 255.0;
                        cmyk[3] = pixel[3] / 255.0;

                        PdfColorUtility.ConvertCmykToRgb(cmyk, 0, ref red, ref green, ref blue);

                        imageData[3 * i] = (byte)(red * 255 + 0.5);
                        imageData[3 * i + 1] = (byte)(green * 255 + 0.5);
                        imageData[3 * i + 2] = (byte)(blue * 255 + 0.5);
                    }
                }
                else
                {
                    for (int i = 0; i < this.width * this.height; ++i)
                    {
                        this.UnregisterSelection(pixel, 0);

                        imageData[3 * i] = pixel[0];
                        imageData[3 * i + 1] = pixel[1];
                        imageData[3 * i + 2] = pixel[2];
                    }
                }
            }
            else
            {
                // One row buffer is reused for every row and written whole after width pixels have
                // been filled.
                var buffer = new byte[bytesPerPixel * this.width];
                for (int i = 0; i < this.height; ++i)
                {
                    int offset = 0;

                    for (int j = 0; j < this.width; ++j)
                    {
                        this.UnregisterSelection(buffer, offset);
                        offset += bytesPerPixel;
                    }

                    output.Write(buffer, 0, buffer.Length);
                }
            }
        }

        /// <summary>
        /// Release the decoded pixel block cache. It will need to be recreated.
        /// </summary>
        internal void RebuildToolbox()
        {
            // Drops every MCU row and plane; pixel reads after this need a new ConnectImage to
            // allocate them again.
            for (int i = 0; i < 4; i++)
            {
                for (int j = 0; j < 32; j++)
                {
                    this.mcuRows[i][j] = null;
                }
                this.planes[i] = null;
            }
        }

        /// <summary>
        /// Returns the next single sample, stepping through components first, then columns, then
        /// rows, or -1 once all rows are read or a band fails to decode; with 3 components and
        /// width 2 the order is (x0,c0), (x0,c1), (x0,c2), (x1,c0) and so on.
        /// </summary>
        internal int CleanMenuItem()
        {
            /* read next pixel position */
            if (this.currentRow >= this.height)
            {
                return -1;
            }

            int result;
            if (this.progressive || !this.allComponentsInScan)
            {
                // Planes are indexed with bufferWidth as stride, so padding columns beyond width
                // are skipped.
                result = this.planes[this.currentComponent][this.currentRow * this.bufferWidth + this.currentColumn];

                /* next pixel */
                if (++this.currentComponent == this.componentCount)
                {
                    // The column only advances after every component of the pixel has been
                    // returned.
                    this.currentComponent = 0;
                    if (++this.currentColumn == this.width)
                    {
                        this.currentColumn = 0;
                        this.currentRow++;
                    }
                }
            }
            else
            {
                // The buffered band is used up, so the next MCU row is decoded before reading; a
                // decode failure ends the image.
                if (this.mcuRow >= this.mcuHeight)
                {
                    if (!this.DecodeMcuRow())
                    {
                        this.currentRow = this.height;
                        return -1;
                    }
                    this.currentComponent = 0;
                    this.currentColumn = 0;
                    this.mcuRow = 0;
                }

                result = this.mcuRows[this.currentComponent][this.mcuRow][this.currentColumn];

                /* next pixel */
                if (++this.currentComponent == this.componentCount)
                {
                    this.currentComponent = 0;
                    if (++this.currentColumn == this.width)
                    {
                        this.currentColumn = 0;
                        this.currentRow++;
                        this.mcuRow++;
                        if (this.currentRow == this.height)
                        {
                            // After the last row the EOI marker is consumed so the stream is left
                            // past the image.
                            this.ReadEndOfImage();
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Writes one byte per component of the next pixel into pixel starting at offset and
        /// advances the cursor by one pixel; it does nothing once all rows are read.
        /// </summary>
        internal void UnregisterSelection(byte[] pixel, int offset)
        {
            /* read next pixel position */
            if (this.currentRow >= this.height)
            {
                return;
            }

            if (this.progressive || !this.allComponentsInScan)
            {
                // Samples are already 0..255 after TransformImage, so the byte cast keeps their
                // value.
                for (int j = 0; j < this.componentCount; ++j)
                {
                    pixel[j + offset]
                        = (byte)this.planes[j][this.currentRow * this.bufferWidth + this.currentColumn];
                }

                /* next pixel */
                this.currentComponent = 0;
                // currentComponent stays 0 because a whole pixel is consumed at once, which keeps
                // CleanMenuItem consistent if calls are mixed.
                if (++this.currentColumn == this.width)
                {
                    this.currentColumn = 0;
                    this.currentRow++;
                }
            }
            else
            {
                if (this.mcuRow >= this.mcuHeight)
                {
                    if (!this.DecodeMcuRow())
                    {
                        this.currentRow = this.height;
                        return;
                    }
                    this.currentComponent = 0;
                    this.currentColumn = 0;
                    this.mcuRow = 0;
                }

                for (int j = 0; j < this.componentCount; ++j)
                {
                    pixel[j + offset]
                        = (byte)this.mcuRows[j][this.mcuRow][this.currentColumn];
                }

                /* next pixel */
                this.currentComponent = 0;
                if (++this.currentColumn == this.width)
                {
                    this.currentColumn = 0;
                    this.currentRow++;
                    this.mcuRow++;
                    if (this.currentRow == this.height)
                    {
                        this.ReadEndOfImage();
                    }
                }
            }
        }

        /// <summary>
        /// Run at each scan start and after each restart marker: it drops any leftover bits so
        /// decoding resumes on a byte boundary, reloads the restart count, zeroes the DC predictors
        /// and ends any end-of-band run.
        /// </summary>
        private void ResetDecoder()
        {
            this.bitsLeft = 0;
            this.restartCounter = this.restartInterval;
            for (int i = 0; i < this.componentCount; ++i)
            {
                this.components[i].windowCollection = 0;
            }
            this.eobRun = 0;
        }

        /// <summary>
        /// Decodes one band of MCUs, mcuHeight rows tall and covering the full width, into mcuRows,
        /// upsampling subsampled components and applying the color transform; false means the
        /// entropy data or a restart marker was wrong.
        /// </summary>
        private bool DecodeMcuRow()
        {
            int[] coefficients = new int[64];
            int[] samples = new int[64];

            for (int x = 0; x < this.width; x += this.mcuWidth)
            {
                // A restart marker is due after every restartInterval MCUs and must be the next
                // one in the D0..D7 sequence.
                if (this.restartInterval > 0 && this.restartCounter == 0)
                {
                    if (this.ReadMarker() != this.expectedRestartMarker)
                    {
                        return false;
                    }

                    // After the marker for D7 the expected code wraps back to MK_RST_0.
                    this.expectedRestartMarker++;
                    if (this.expectedRestartMarker == MK_RST_0 + 8)
                    {
                        this.expectedRestartMarker = MK_RST_0;
                    }

                    this.ResetDecoder();
                }

                for (int comp = 0; comp < this.componentCount; ++comp)
                {
                    // blockWidth is the pixel span of one 8x8 block: a 16-pixel MCU with factor 1
                    // gives 16 and scaleX 2, with factor 2 it gives 8 and two blocks across.
                    int blockWidth = this.mcuWidth / this.components[comp].wrapperInitialized;
                    int blockHeight = this.mcuHeight / this.components[comp].fontCollection;
                    int scaleX = blockWidth / 8;
                    int scaleY = blockHeight / 8;

                    for (int row = 0; row < this.mcuHeight; row += blockHeight)
                    {
                        for (int col = 0; col < this.mcuWidth; col += blockWidth)
                        {
                            // Blocks within a component come out in row-major order inside the
                            // MCU, which is the order interleaved scans store them.
                            if (!this.DecodeBaselineBlock(
                                this.dcTables[this.scan.fontCollection[comp]],
                                this.acTables[this.scan.handlerDisposed[comp]],
                                ref this.components[comp].windowCollection,
                                coefficients))
                            {
                                return false;
                            }

                            // InverseDct dequantizes in place, so coefficients is overwritten and
                            // refilled by the next DecodeBaselineBlock call.
                            this.InverseDct(this.quantTables[this.components[comp].handlerDisposed], coefficients, samples);

                            // Full-resolution blocks are copied straight into eight buffered rows.
                            if (scaleX == 1 && scaleY == 1)
                            {
                                for (int j = 0; j < 8; ++j)
                                {
                                    int[] line = this.mcuRows[comp][row + j];
                                    for (int k = 0; k < 8; ++k)
                                    {
                                        line[x + col + k] = samples[j * 8 + k];
                                    }
                                }
                            }
                            else if (scaleX == 2 && scaleY == 2)
                            {
                                // Each sample fills a 2x2 square across two adjacent rows,
                                // doubling both directions in one pass.
                                for (int j = 0, source = 0; j < 16; j += 2, source += 8)
                                {
                                    int[] upper = this.mcuRows[comp][row + j];
                                    int[] lower = this.mcuRows[comp][row + j + 1];
                                    for (int k = 0; k < 8; ++k)
                                    {
                                        int target = x + col + 2 * k;
                                        upper[target] = upper[target + 1] = lower[target] = lower[target + 1] = samples[source + k];
                                    }
                                }
                            }
                            else
                            {
                                // Any other ratio replicates each sample into a scaleX by scaleY
                                // rectangle, for example 4x2 for a component with a quarter of the
                                // horizontal and half of the vertical resolution.
                                int source = 0;
                                int rowOffset = 0;
                                for (int j = 0; j < 8; ++j)
                                {
                                    int columnOffset = 0;
                                    for (int k = 0; k < 8; ++k)
                                    {
                                        for (int dy = 0; dy < scaleY; ++dy)
                                        {
                                            for (int dx = 0; dx < scaleX; ++dx)
                                            {
                                                this.mcuRows[comp][row + rowOffset + dy][x + col + columnOffset + dx] = samples[source];
                                            }
                                        }
                                        source++;
                                        columnOffset += scaleX;
                                    }
                                    rowOffset += scaleY;
                                }
                            }
                        }
                    }
                }

                // One count is used per MCU, matching the restart check at the top of the loop.
                this.restartCounter--;

                // Conversion runs per MCU on the first three components; a fourth component is
                // left untouched.
                if (this.colorTransform != 0 && (this.componentCount == 3 || this.componentCount == 4))
                {
                    for (int row = 0; row < this.mcuHeight; row++)
                    {
                        for (int col = 0; col < this.mcuWidth; col++)
                        {
                            int column = x + col;
                            int luma = this.mcuRows[0][row][column];
                            int cb = this.mcuRows[1][row][column] - 128;
                            int cr = this.mcuRows[2][row][column] - 128;

                            // Adding 32768 before the shift rounds to nearest; luma 100 with cb 0
                            // and cr 20 gives red 128, green 86 and blue 100.
                            int red = this.clampTable[ClampOffset + (((luma << 16) + CrToR * cr + 32768) >> 16)];
                            int green = this.clampTable[ClampOffset + (((luma << 16) + CbToG * cb + CrToG * cr + 32768) >> 16)];
                            int blue = this.clampTable[ClampOffset + (((luma << 16) + CbToB * cb + 32768) >> 16)];

                            // With four components the converted values are inverted, so 255
                            // becomes 0.
                            if (this.componentCount == 4)
                            {
                                red = 255 - red;
                                green = 255 - green;
                                blue = 255 - blue;
                            }

                            this.mcuRows[0][row][column] = red;
                            this.mcuRows[1][row][column] = green;
                            this.mcuRows[2][row][column] = blue;
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Decodes one scan into the planes, adding to or replacing coefficients for the components
        /// the scan covers; it returns early without error if the data or a restart marker is
        /// wrong.
        /// </summary>
        private void DecodeProgressiveScan()
        {
            int[] coefficients = new int[64];
            int stepX, stepY;

            // A scan with a single component walks that component's blocks one by one, so its step
            // is the block span instead of the whole MCU.
            if (this.scan.wrapperInitialized == 1)
            {
                int index = 0;
                for (; index < this.componentCount; index++)
                {
                    if (this.scan.previousMessage[index])
                    {
                        break;
                    }
                }
                // A component with factor 2 in a 16-pixel MCU steps 8 pixels, one with factor 1
                // steps 16.
                stepX = this.mcuWidth / this.components[index].wrapperInitialized;
                stepY = this.mcuHeight / this.components[index].fontCollection;
            }
            else
            {
                stepX = this.mcuWidth;
                stepY = this.mcuHeight;
            }

            // Loops stop at the image size, not the buffer size, so blocks lying wholly in the
            // padding are not visited.
            for (int y = 0; y < this.height; y += stepY)
            {
                for (int x = 0; x < this.width; x += stepX)
                {
                    if (this.restartInterval > 0 && this.restartCounter == 0)
                    {
                        if (this.ReadMarker() != this.expectedRestartMarker)
                        {
                            return;
                        }

                        this.expectedRestartMarker++;
                        if (this.expectedRestartMarker == MK_RST_0 + 8)
                        {
                            this.expectedRestartMarker = MK_RST_0;
                        }

                        this.ResetDecoder();
                    }

                    for (int comp = 0; comp < this.componentCount; comp++)
                    {
                        if (!this.scan.previousMessage[comp])
                        {
                            continue;
                        }

                        // scaleY spaces the stored coefficient rows so that each block keeps its
                        // 64 coefficients inside the area it will later cover as samples.
                        int blockWidth = this.mcuWidth / this.components[comp].wrapperInitialized;
                        int blockHeight = this.mcuHeight / this.components[comp].fontCollection;
                        int scaleY = blockHeight / 8;
                        int[] plane = this.planes[comp];

                        for (int row = 0; row < stepY; row += blockHeight)
                        {
                            for (int col = 0; col < stepX; col += blockWidth)
                            {
                                // Coefficients occupy the first 8 columns of every scaleY-th row
                                // of the block's area; TransformImage reads the same layout.
                                int start = (y + row) * this.bufferWidth + (x + col);

                                int offset = start;
                                // The stored coefficients are loaded first because progressive
                                // scans refine what earlier scans left.
                                for (int j = 0; j < 64; j += 8)
                                {
                                    for (int k = 0; k < 8; k++)
                                    {
                                        coefficients[j + k] = plane[offset + k];
                                    }
                                    offset += this.bufferWidth * scaleY;
                                }

                                // Non-interleaved baseline scans also come through here and use
                                // the baseline block decoder, which overwrites the whole block.
                                bool decoded = this.progressive
                                    ? this.DecodeProgressiveBlock(this.dcTables[this.scan.fontCollection[comp]], this.acTables[this.scan.handlerDisposed[comp]], ref this.components[comp].windowCollection, coefficients)
                                    : this.DecodeBaselineBlock(this.dcTables[this.scan.fontCollection[comp]], this.acTables[this.scan.handlerDisposed[comp]], ref this.components[comp].windowCollection, coefficients);
                                if (!decoded)
                                {
                                    return;
                                }

                                // The updated coefficients go back to the same positions they were
                                // loaded from.
                                offset = start;
                                for (int j = 0; j < 64; j += 8)
                                {
                                    for (int k = 0; k < 8; k++)
                                    {
                                        plane[offset + k] = coefficients[j + k];
                                    }
                                    offset += this.bufferWidth * scaleY;
                                }
                            }
                        }
                    }

                    // Here the count falls once per MCU, or once per block in a single-component
                    // scan.
                    this.restartCounter--;
                }
            }
        }

        /// <summary>
        /// Decodes one baseline block into block in zigzag-mapped natural order: a DC size category
        /// plus extra bits added to the running predictor, then AC run/size symbols; returns false
        /// when the Huffman decoder or bit reader reports 9999.
        /// </summary>
        private bool DecodeBaselineBlock(AspectQueue dcTable, AspectQueue acTable, ref int predictor, int[] block)
        {
            int size = this.DecodeHuffman(dcTable);
            if (size == 9999)
            {
                return false;
            }

            int value;
            if (size > 0)
            {
                value = this.ReceiveExtend(size);
                if (value == 9999)
                {
                    return false;
                }
            }
            else
            {
                value = 0;
            }

            // DC values are coded as differences, so the predictor carries the running sum from
            // block to block and is reset only by ResetDecoder.
            block[0] = predictor = predictor + value;

            for (int i = 1; i < 64; i++)
            {
                block[i] = 0;
            }

            // index counts coefficient positions in zigzag order, 1 to 63 for AC.
            int index = 1;
            while (index < 64)
            {
                int run = 0;
                int symbol = this.DecodeHuffman(acTable);
                // Symbol 0xF0 stands for 16 zeros; at most three such runs are folded before the
                // next symbol is taken as the coded one.
                while (symbol == 0xF0 && run < 48)
                {
                    run += 16;
                    symbol = this.DecodeHuffman(acTable);
                }

                // The 9999 failure value also ends the ZRL loop, since it is not 0xF0.
                if (symbol == 9999)
                {
                    return false;
                }

                /* end of block */
                if (symbol == 0)
                {
                    // Symbol 0 ends the block; the remaining coefficients stay at the zeros set
                    // above.
                    break;
                }

                // Symbol 0x23 means skip 2 zero positions and read a 3-bit value for the third.
                run += (symbol >> 4) & 15;
                value = this.ReceiveExtend(symbol & 15);
                if (value == 9999)
                {
                    return false;
                }

                // A run that moves past position 63 drops the value instead of writing outside the
                // block.
                index += run;
                if (index < 64)
                {
                    block[ZigZag[index++]] = value;
                }
            }

            return true;
        }

        private bool DecodeProgressiveBlock(AspectQueue dcTable, AspectQueue acTable, ref int predictor, int[] block)
        {
            // Ss and Se from the scan header bound the coefficient band, Ah selects first pass or
            // refinement and Al is the bit shift.
            int index = this.scan.windowCollection;
            int bit;
            int position;

            if (index == 0)
            {
                // First DC pass: the difference is added to the predictor and the sum is stored
                // shifted left by Al.
                if (this.scan.captionEnabled == 0)
                {
                    int size = this.DecodeHuffman(dcTable);
                    if (size == 9999)
                    {
                        return false;
                    }

                    int difference;
                    if (size > 0)
                    {
                        difference = this.ReceiveExtend(size);
                        if (difference == 9999)
                        {
                            return false;
                        }
                    }
                    else
                    {
                        difference = 0;
                    }

                    // block[0] is added to, not assigned, so bits from other scans in the same
                    // coefficient are kept.
                    predictor = predictor + difference;
                    block[0] += predictor << this.scan.dataInitialized;
                }
                else
                {
                    // DC refinement sends one raw bit, which becomes bit Al of the DC value.
                    bit = this.ReadBit();
                    if (bit == -1)
                    {
                        return false;
                    }
                    block[0] += bit << this.scan.dataInitialized;
                }
                index++;
            }

            // Se of 0 marks a DC-only scan, so no AC data follows for this block.
            if (this.scan.uriLength == 0)
            {
                return true;
            }

            // Inside an end-of-band run the block carries no new coefficients, only correction
            // bits for coefficients that are already nonzero.
            if (this.eobRun > 0)
            {
                while (index <= this.scan.uriLength)
                {
                    position = ZigZag[index++];
                    if (block[position] != 0)
                    {
                        bit = this.ReadBit();
                        if (bit == -1)
                        {
                            return false;
                        }
                        if (bit != 0)
                        {
                            block[position] += 1 << this.scan.dataInitialized;
                        }
                    }
                }
                this.eobRun--;
                return true;
            }

            // In a first AC pass every block position is still zero, so the correction branches
            // below never fire and this is plain run-length placement.
            while (index <= this.scan.uriLength)
            {
                int symbol = this.DecodeHuffman(acTable);
                if (symbol == 9999)
                {
                    return false;
                }

                // ZRL in a band skips 16 positions that are still zero, reading a correction bit
                // for every nonzero position passed on the way.
                if (symbol == 0xF0)
                {
                    int zeros = 0;
                    // Nonzero positions do not count toward the 16 zeros being skipped.
                    while (zeros < 16)
                    {
                        position = ZigZag[index++ % ZigZag.Length];
                        if (block[position] == 0)
                        {
                            zeros++;
                        }
                        else
                        {
                            bit = this.ReadBit();
                            if (bit == -1)
                            {
                                return false;
                            }
                            if (bit != 0)
                            {
                                block[position] += 1 << this.scan.dataInitialized;
                            }
                        }
                    }
                }
                else if ((symbol & 15) == 0)
                {
                    /* end of band run */
                    int runBits = symbol >> 4;
                    // The high nibble gives how many extra bits extend the run length: nibble 2
                    // with bits 01 gives 1 + 4 = 5 blocks, this one included.
                    this.eobRun = 0;
                    for (int i = 0; i < runBits; i++)
                    {
                        bit = this.ReadBit();
                        if (bit == -1)
                        {
                            return false;
                        }
                        this.eobRun = (this.eobRun << 1) | bit;
                    }
                    // The leading 1 bit is implied, so 2 to the power of runBits is added to the
                    // bits read.
                    this.eobRun += 1 << runBits;

                    while (index <= this.scan.uriLength)
                    {
                        position = ZigZag[index++];
                        if (block[position] != 0)
                        {
                            bit = this.ReadBit();
                            if (bit == -1)
                            {
                                return false;
                            }
                            if (bit != 0)
                            {
                                block[position] += 1 << this.scan.dataInitialized;
                            }
                        }
                    }
                    // The current block takes one block off the run; the rest go through the
                    // eobRun branch above.
                    this.eobRun--;
                    return true;
                }
                else
                {
                    // The value lands on the (run+1)-th still-zero position; nonzero positions met
                    // before it get correction bits and are not counted.
                    int run = (symbol >> 4) & 15;
                    int value = this.ReceiveExtend(symbol & 15);
                    if (value == 9999)
                    {
                        return false;
                    }

                    // The do-while counts run+1 zero positions; with run 0 the first zero position
                    // is taken.
                    int skipped = 0;
                    do
                    {
                        position = ZigZag[index++ % ZigZag.Length];
                        while (block[position] != 0)
                        {
                            bit = this.ReadBit();
                            if (bit == -1)
                            {
                                return false;
                            }
                            if (bit != 0)
                            {
                                block[position] += 1 << this.scan.dataInitialized;
                            }
                            position = ZigZag[index++ % ZigZag.Length];
                        }
                        skipped++;
                    }
                    while (skipped <= run);

                    // The new coefficient is stored already shifted by Al, ready for later
                    // refinement scans.
                    block[position] = value << this.scan.dataInitialized;
                }
            }

            return true;
        }

        private void TransformImage()
        {
            int[] coefficients = new int[64];
            int[] samples = new int[64];

            // Walks the whole padded buffer MCU by MCU, turning each block's coefficients into
            // samples in place.
            for (int y = 0; y < this.bufferHeight; y += this.mcuHeight)
            {
                for (int x = 0; x < this.bufferWidth; x += this.mcuWidth)
                {
                    /* for each data component */
                    for (int comp = 0; comp < this.componentCount; comp++)
                    {
                        // Each component uses the quantization table its frame header named.
                        short[] quantTable = this.quantTables[this.components[comp].handlerDisposed];
                        int blockWidth = this.mcuWidth / this.components[comp].wrapperInitialized;
                        int blockHeight = this.mcuHeight / this.components[comp].fontCollection;
                        int scaleX = blockWidth / 8;
                        int scaleY = blockHeight / 8;
                        int[] plane = this.planes[comp];

                        for (int row = 0; row < this.mcuHeight; row += blockHeight)
                        {
                            for (int col = 0; col < this.mcuWidth; col += blockWidth)
                            {
                                // The same layout DecodeProgressiveScan used: 8 values per stored
                                // row, rows scaleY apart.
                                int offset = (y + row) * this.bufferWidth + (x + col);
                                for (int j = 0; j < 64; j += 8)
                                {
                                    for (int k = 0; k < 8; k++)
                                    {
                                        coefficients[j + k] = plane[offset + k];
                                    }
                                    offset += this.bufferWidth * scaleY;
                                }

                                // Samples overwrite the coefficient layout only after the full
                                // block has been loaded, so reading and writing the same area is
                                // safe.
                                this.InverseDct(quantTable, coefficients, samples);

                                offset = (y + row) * this.bufferWidth + (x + col);
                                if (scaleX == 1 && scaleY == 1)
                                {
                                    for (int j = 0; j < 8; ++j)
                                    {
                                        for (int k = 0; k < 8; ++k)
                                        {
                                            // Masking keeps each stored sample within a byte.
                                            plane[offset + k] = samples[j * 8 + k] & 0xFF;
                                        }
                                        offset += this.bufferWidth;
                                    }
                                }
                                else if (scaleX == 2 && scaleY == 2)
                                {
                                    // next points at the second row of each 2x2 pair; both
                                    // pointers move down two rows per source row.
                                    int next = offset + this.bufferWidth;
                                    for (int j = 0, source = 0; j < 16; j += 2, source += 8)
                                    {
                                        for (int k = 0; k < 8; ++k)
                                        {
                                            int target = 2 * k;
                                            plane[offset + target] = plane[offset + target + 1] = plane[next + target] = plane[next + target + 1] = samples[source + k] & 0xFF;
                                        }
                                        offset += this.bufferWidth * 2;
                                        next += this.bufferWidth * 2;
                                    }
                                }
                                else
                                {
                                    // General upsampling writes each sample into a scaleX by
                                    // scaleY rectangle, moving down a row per dy.
                                    int source = 0;
                                    for (int j = 0; j < 8; ++j)
                                    {
                                        int columnOffset = 0;
                                        for (int k = 0; k < 8; ++k)
                                        {
                                            int target = offset + columnOffset;
                                            for (int dy = 0; dy < scaleY; ++dy)
                                            {
                                                for (int dx = 0; dx < scaleX; ++dx)
                                                {
                                                    plane[target + dx] = samples[source] & 0xFF;
                                                }
                                                target += this.bufferWidth;
                                            }
                                            source++;
                                            columnOffset += scaleX;
                                        }
                                        offset += this.bufferWidth * scaleY;
                                    }
                                }
                            }
                        }
                    }

                    // Conversion runs per MCU after all of its components are in place, using the
                    // same arithmetic as DecodeMcuRow.
                    if (this.colorTransform != 0 && (this.componentCount == 3 || this.componentCount == 4))
                    {
                        int[] plane0 = this.planes[0];
                        int[] plane1 = this.planes[1];
                        int[] plane2 = this.planes[2];

                        for (int row = 0; row < this.mcuHeight; row++)
                        {
                            int index = (y + row) * this.bufferWidth + x;
                            for (int col = 0; col < this.mcuWidth; col++, index++)
                            {
                                int luma = plane0[index];
                                int cb = plane1[index] - 128;
                                int cr = plane2[index] - 128;

                                int red = this.clampTable[ClampOffset + (((luma << 16) + CrToR * cr + 32768) >> 16)];
                                int green = this.clampTable[ClampOffset + (((luma << 16) + CbToG * cb + CrToG * cr + 32768) >> 16)];
                                int blue = this.clampTable[ClampOffset + (((luma << 16) + CbToB * cb + 32768) >> 16)];

                                if (this.componentCount == 4)
                                {
                                    red = 255 - red;
                                    green = 255 - green;
                                    blue = 255 - blue;
                                }

                                plane0[index] = red;
                                plane1[index] = green;
                                plane2[index] = blue;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Dequantizes coefficients in place, runs a fixed-point 8x8 inverse DCT as a row pass and
        /// then a column pass, and writes level-shifted, clamped samples to samples; the caller's
        /// coefficients array is left holding intermediate values.
        /// </summary>
        private void InverseDct(short[] quantTable, int[] coefficients, int[] samples)
        {
            int index;

            // Tables are stored in natural order, matching the block layout produced by ZigZag.
            for (index = 0; index < 64; index++)
            {
                coefficients[index] *= quantTable[index];
            }

            /* rows */
            for (index = 0; index < 64; index += 8)
            {
                int t0, t1, t2, t3, t4, t5, t6, t7, tmp;

                // A row with only a DC term transforms to a constant, so the butterflies are
                // skipped.
                if (coefficients[index + 1] == 0 &&
                    coefficients[index + 2] == 0 &&
                    coefficients[index + 3] == 0 &&
                    coefficients[index + 4] == 0 &&
                    coefficients[index + 5] == 0 &&
                    coefficients[index + 6] == 0 &&
                    coefficients[index + 7] == 0)
                {
                    // DC 64 gives (5793*64 + 512) >> 10 = 362 for all eight entries of the row.
                    t0 = (IdctSqrt2 * coefficients[index] + 512) >> 10;
                    for (int k = 0; k < 8; k++)
                    {
                        coefficients[index + k] = t0;
                    }
                    continue;
                }

                // The row pass keeps extra fraction bits: products are shifted by 8 and the 3 and
                // 5 terms are shifted left by 4 to match.
                t0 = (IdctSqrt2 * coefficients[index] + 128) >> 8;
                t1 = (IdctSqrt2 * coefficients[index + 4] + 128) >> 8;
                t2 = coefficients[index + 2];
                t3 = coefficients[index + 6];
                t4 = (IdctInvSqrt2 * (coefficients[index + 1] - coefficients[index + 7]) + 128) >> 8;
                t5 = (IdctInvSqrt2 * (coefficients[index + 1] + coefficients[index + 7]) + 128) >> 8;
                t6 = coefficients[index + 3] << 4;
                t7 = coefficients[index + 5] << 4;

                // Each (a+b+1)>>1 butterfly halves the sum with rounding, which keeps intermediate
                // values from growing.
                tmp = (t0 - t1 + 1) >> 1;
                t0 = (t0 + t1 + 1) >> 1;
                t1 = tmp;
                tmp = (t2 * IdctSin6 + t3 * IdctCos6 + 128) >> 8;
                t2 = (t2 * IdctCos6 - t3 * IdctSin6 + 128) >> 8;
                t3 = tmp;
                tmp = (t4 - t7 + 1) >> 1;
                t4 = (t4 + t7 + 1) >> 1;
                t7 = tmp;
                tmp = (t5 + t6 + 1) >> 1;
                t6 = (t5 - t6 + 1) >> 1;
                t5 = tmp;

                tmp = (t0 - t3 + 1) >> 1;
                t0 = (t0 + t3 + 1) >> 1;
                t3 = tmp;
                tmp = (t1 - t2 + 1) >> 1;
                t1 = (t1 + t2 + 1) >> 1;
                t2 = tmp;
                tmp = (t4 * IdctSin3 + t5 * IdctCos3 + 2048) >> 12;
                t4 = (t4 * IdctCos3 - t5 * IdctSin3 + 2048) >> 12;
                t5 = tmp;
                tmp = (t6 * IdctSin1 + t7 * IdctCos1 + 2048) >> 12;
                t6 = (t6 * IdctCos1 - t7 * IdctSin1 + 2048) >> 12;
                t7 = tmp;

                // Outputs pair the even and odd halves symmetrically, so entry k and entry 7-k
                // share the same two terms.
                coefficients[index] = t0 + t5;
                coefficients[index + 7] = t0 - t5;
                coefficients[index + 1] = t1 + t7;
                coefficients[index + 6] = t1 - t7;
                coefficients[index + 2] = t2 + t6;
                coefficients[index + 5] = t2 - t6;
                coefficients[index + 3] = t3 + t4;
                coefficients[index + 4] = t3 - t4;
            }

            /* columns */
            for (index = 0; index < 8; ++index)
            {
                // The column pass repeats the structure on entries 8 apart, using shifts of 12 to
                // drop the scaling the row pass added.
                int t0, t1, t2, t3, t4, t5, t6, t7, tmp;

                if (coefficients[index + 8] == 0 &&
                    coefficients[index + 16] == 0 &&
                    coefficients[index + 24] == 0 &&
                    coefficients[index + 32] == 0 &&
                    coefficients[index + 40] == 0 &&
                    coefficients[index + 48] == 0 &&
                    coefficients[index + 56] == 0)
                {
                    // A column with only a top entry transforms to a constant, so all eight rows
                    // take that value.
                    t0 = (IdctSqrt2 * coefficients[index] + 8192) >> 14;
                    for (int k = 0; k < 64; k += 8)
                    {
                        coefficients[index + k] = t0;
                    }
                    continue;
                }

                t0 = (IdctSqrt2 * coefficients[index] + 2048) >> 12;
                t1 = (IdctSqrt2 * coefficients[index + 32] + 2048) >> 12;
                t2 = coefficients[index + 16];
                t3 = coefficients[index + 48];
                t4 = (IdctInvSqrt2 * (coefficients[index + 8] - coefficients[index + 56]) + 2048) >> 12;
                t5 = (IdctInvSqrt2 * (coefficients[index + 8] + coefficients[index + 56]) + 2048) >> 12;
                t6 = coefficients[index + 24];
                t7 = coefficients[index + 40];

                tmp = (t0 - t1 + 1) >> 1;
                t0 = (t0 + t1 + 1) >> 1;
                t1 = tmp;
                tmp = (t2 * IdctSin6 + t3 * IdctCos6 + 2048) >> 12;
                t2 = (t2 * IdctCos6 - t3 * IdctSin6 + 2048) >> 12;
                t3 = tmp;
                tmp = (t4 - t7 + 1) >> 1;
                t4 = (t4 + t7 + 1) >> 1;
                t7 = tmp;
                tmp = (t5 + t6 + 1) >> 1;
                t6 = (t5 - t6 + 1) >> 1;
                t5 = tmp;

                tmp = (t0 - t3 + 1) >> 1;
                t0 = (t0 + t3 + 1) >> 1;
                t3 = tmp;
                tmp = (t1 - t2 + 1) >> 1;
                t1 = (t1 + t2 + 1) >> 1;
                t2 = tmp;
                tmp = (t4 * IdctSin3 + t5 * IdctCos3 + 2048) >> 12;
                t4 = (t4 * IdctCos3 - t5 * IdctSin3 + 2048) >> 12;
                t5 = tmp;
                tmp = (t6 * IdctSin1 + t7 * IdctCos1 + 2048) >> 12;
                t6 = (t6 * IdctCos1 - t7 * IdctSin1 + 2048) >> 12;
                t7 = tmp;

                // Results stay in coefficients until the final loop converts them.
                coefficients[index] = t0 + t5;
                coefficients[index + 56] = t0 - t5;
                coefficients[index + 8] = t1 + t7;
                coefficients[index + 48] = t1 - t7;
                coefficients[index + 16] = t2 + t6;
                coefficients[index + 40] = t2 - t6;
                coefficients[index + 24] = t3 + t4;
                coefficients[index + 32] = t3 - t4;
            }

            /* level shift and clamp */
            for (index = 0; index < 64; index++)
            {
                // 384 is ClampOffset plus the 128 level shift, and (v+8)>>4 divides by 16 with
                // rounding; v = 0 reads index 384, which holds 128, and v = 160 gives 394, which
                // holds 138.
                int clampIndex = 384 + ((coefficients[index] + 8) >> 4);
                if (clampIndex >= 0 && clampIndex < this.clampTable.Length)
                {
                    samples[index] = this.clampTable[clampIndex];
                }
            }
        }

        /// <summary>
        /// Decodes one symbol of a canonical Huffman code one bit at a time: at each length the
        /// code is checked against the first code and code count of that length, and a hit indexes
        /// the value list; no match within 16 bits returns 9999.
        /// </summary>
        private int DecodeHuffman(AspectQueue table)
        {
            short code = 0;
            int length = 0;

            do
            {
                int bit;
                if ((bit = this.ReadBit()) == -1)
                {
                    return 9999;
                }

                code = (short)((code << 1) + bit);
                length++;
                // With no codes of length 1 and two of length 2, the first length-2 code is 0;
                // bits 01 give code 1, which is below the count of 2 and selects the second value
                // of that length.
                if ((code - table.wrapperInitialized[length]) < table.fontCollection[length])
                {
                    code = (short)(code - table.wrapperInitialized[length]);
                    return table.handlerDisposed[table.previousMessage[length] + code];
                }
            }
            while (length < 16);

            // Also reached when the bit reader runs out, since 9999 is the single failure value.
            return 9999;
        }

        /// <summary>
        /// Reads size raw bits and turns them into a signed value as JPEG codes them: a leading 0
        /// bit means negative; returns 9999 if the bits run out.
        /// </summary>
        private int ReceiveExtend(int size)
        {
            int value = 0;
            for (int j = 0; j < size; j++)
            {
                int bit;
                if ((bit = this.ReadBit()) == -1)
                {
                    return 9999;
                }
                value = (value << 1) + bit;
            }

            /* MSB is 0 ? */
            if (value < (1 << (size - 1)))
            {
                // Size 3 with bits 010 gives 2, below 4, so 2 - 7 = -5; bits 110 give 6 unchanged.
                value = value - ((1 << size) - 1);
            }

            return value;
        }

        private int ReadBit()
        {
            // A new byte is loaded only when the previous one is used up.
            if (this.bitsLeft == 0)
            {
                int value;
                if ((value = this.ReadNextByte()) == -1)
                {
                    return -1;
                }

                // A 0xFF data byte must be followed by a stuffed 0x00; extra 0xFF fill bytes are
                // skipped first.
                if (value == 255)
                {
                    int next;
                    do
                    {
                        next = this.ReadNextByte();
                    }
                    while (next == 255);

                    // Anything other than 0x00 after 0xFF is a marker inside entropy data,
                    // reported as end of data with -1.
                    if (next != 0)
                    {
                        return -1;
                    }
                }

                this.bitBuffer = value;
                this.bitsLeft = 8;
            }

            // Bits are taken from the most significant end: with 8 left, bit 7 comes first.
            int result = (this.bitBuffer >> (this.bitsLeft - 1)) & 1;
            this.bitsLeft--;
            return result;
        }

        /// <summary>
        /// Reads marker segments until an SOS header has been parsed and returns true; it returns
        /// false on end of stream, EOI, an unsupported marker or a segment that fails to parse.
        /// </summary>
        internal bool DisposePane()
        {
            bool scanFound = false;
            while (!scanFound)
            {
                int marker = this.ReadMarker();

                switch (marker)
                {
                    // ReadMarker reports -1 when the stream ends.
                    case -1:
                        return false;
                    case MK_SOF_0:
                    case MK_SOF_1:
                        if (!this.ReadBaselineFrame())
                        {
                            return false;
                        }
                        break;
                    case MK_SOF_2:
                        if (!this.ReadProgressiveFrame())
                        {
                            return false;
                        }
                        break;
                    case MK_DHT:
                        if (!this.ReadHuffmanTables())
                        {
                            return false;
                        }
                        break;
                    case MK_EOI:
                        return false;
                    case MK_SOS:
                        if (!this.ReadScanHeader())
                        {
                            return false;
                        }
                        scanFound = true;
                        break;
                    case MK_DQT:
                        if (!this.ReadQuantTables())
                        {
                            return false;
                        }
                        break;
                    case MK_DRI:
                        if (!this.ReadRestartInterval())
                        {
                            return false;
                        }
                        break;
                    case MK_APP_0:
                        if (!this.ReadApp0())
                        {
                            return false;
                        }
                        break;
                    case MK_APP_1:
                        this.ReadExif();
                        break;
                    case MK_APP_14:
                        if (!this.ReadAdobeMarker())
                        {
                            return false;
                        }
                        break;
                    // SOI carries no payload, so there is nothing to read.
                    case MK_SOI:
                        break;
                    default:
                        /* unknown application segments are skipped, anything else is unsupported */
                        if (marker < MK_APP_0)
                        {
                            // Marker codes below APP0 with no case here, such as other frame
                            // types, are not supported.
                            return false;
                        }

                        // Other segments are skipped by their length, which counts its own two
                        // bytes; a length of 10 skips 8 bytes.
                        int count = this.ReadUInt16() - 2;
                        for (int i = 0; i < count; i++)
                        {
                            this.ReadNextByte();
                        }
                        break;
                }
            }

            return true;
        }

        /// <summary>
        /// Reads an SOF0 or SOF1 frame header: sample precision, height, width and per-component
        /// identifier, sampling factors and quantization table; fails unless there are 1 to 4
        /// components at 8-bit precision.
        /// </summary>
        private bool ReadBaselineFrame()
        {
            /* Lsof */
            this.ReadUInt16();

            /* P=8bits */
            int precision = this.ReadNextByte();

            /* HEIGHT = IMAGE HEIGHT */
            this.height = this.ReadUInt16();

            /* WIDTH= IMAGE WIDTH */
            this.width = this.ReadUInt16();

            /* Nf = 3 (YCbCr) or 4 (CMYK) */
            this.componentCount = this.ReadNextByte();
            // The count is checked before it is used to fill the four-entry component array.
            if (this.componentCount <= 0 || this.componentCount > 4)
            {
                this.componentCount = 0;
                return false;
            }

            if (precision != 8)
            {
                return false;
            }

            for (int compIndex = 0; compIndex < this.componentCount; compIndex++)
            {
                // Components are recreated, so settings from an earlier frame do not carry over.
                this.components[compIndex] = new ActivityConverter();

                /* Ci: Component identifier */
                this.components[compIndex].previousMessage = this.ReadNextByte();

                // The high nibble is the horizontal factor and the low nibble the vertical one;
                // 0x21 means 2 across and 1 down.
                int sampling = this.ReadNextByte();

                /* H */
                this.components[compIndex].wrapperInitialized = (sampling >> 4) & 0xF;

                /* V */
                this.components[compIndex].fontCollection = sampling & 0xF;

                /* Tq: quantization table destination */
                this.components[compIndex].handlerDisposed = this.ReadNextByte();

                // Factors outside 1..4 or a table index outside 0..3 would overrun mcuRows or
                // quantTables later.
                if (!this.HasValidComponentParameters(this.components[compIndex]))
                {
                    return false;
                }
            }

            this.progressive = false;
            return true;
        }

        private bool ReadProgressiveFrame()
        {
            // Same layout as the baseline frame; only the progressive flag differs.
            this.ReadUInt16();
            int precision = this.ReadNextByte();
            /* HEIGHT = IMAGE HEIGHT */
            this.height = this.ReadUInt16();

            /* WIDTH= IMAGE WIDTH */
            this.width = this.ReadUInt16();

            /* Nf = 3 (YCbCr) or 4 (CMYK) */
            this.componentCount = this.ReadNextByte();
            if (this.componentCount <= 0 || this.componentCount > 4)
            {
                this.componentCount = 0;
                return false;
            }

            /* P = 8 bits */
            if (precision != 8)
            {
                return false;
            }

            /* information for each component */
            for (int compIndex = 0; compIndex < this.componentCount; compIndex++)
            {
                this.components[compIndex] = new ActivityConverter();

                /* Ci: Component identifier */
                this.components[compIndex].previousMessage = this.ReadNextByte();

                int sampling = this.ReadNextByte();

                /* H */
                this.components[compIndex].wrapperInitialized = (sampling >> 4) & 0xF;

                /* V */
                this.components[compIndex].fontCollection = sampling & 0xF;

                /* Tq: quantization table destination */
                this.components[compIndex].handlerDisposed = this.ReadNextByte();

                if (!this.HasValidComponentParameters(this.components[compIndex]))
                {
                    return false;
                }
            }

            this.progressive = true;
            return true;
        }

        private bool HasValidComponentParameters(ActivityConverter component)
        {
            // Factors of at most 4 keep the MCU within the 32 buffered rows, and the table index
            // stays inside quantTables.
            return component.wrapperInitialized >= 1 && component.wrapperInitialized <= 4 &&
                component.fontCollection >= 1 && component.fontCollection <= 4 &&
                component.handlerDisposed >= 0 && component.handlerDisposed < 4;
        }

        private bool ReadScanHeader()
        {
            // Parses an SOS header: the component list with table selectors, then Ss, Se and the
            // Ah/Al byte, returning false on any inconsistent value.
            int length = this.ReadUInt16() - 2;

            /* Ns: number of components in scan */
            this.scan.wrapperInitialized = this.ReadNextByte();
            // Scans may name 1 to 4 components.
            if (this.scan.wrapperInitialized <= 0 ||
                this.scan.wrapperInitialized > 4)
            {
                this.scan.wrapperInitialized = 0;
                return false;
            }

            length -= 1;
            // After Ns, the header holds two bytes per component plus three; Ns 1 needs a segment
            // length of 8 and Ns 3 a length of 12.
            if (length != 2 * this.scan.wrapperInitialized + 3)
            {
                return false;
            }

            // Only a scan naming every frame component can use the row-at-a-time path.
            this.allComponentsInScan = this.scan.wrapperInitialized == this.componentCount;

            int compIndex = 0;
            for (; compIndex < this.componentCount; compIndex++)
            {
                // Flags are cleared first because a scan marks only the components it carries.
                this.scan.previousMessage[compIndex] = false;
            }

            for (int compno = 0; compno < this.scan.wrapperInitialized; compno++)
            {
                /* Csi: Component identifier */
                int compid = this.ReadNextByte();
                // Scan components usually come in frame order, so the same position is tried
                // before searching by identifier.
                if (compid == this.components[compno].previousMessage)
                {
                    compIndex = compno;
                }
                else
                {
                    compIndex = 0;
                    for (; compIndex < this.componentCount; compIndex++)
                    {
                        if (compid == this.components[compIndex].previousMessage)
                        {
                            break;
                        }
                    }

                    if (compIndex == this.componentCount)
                    {
                        return false;
                    }
                }

                // The flag is set by frame position, so later loops can test components in frame
                // order.
                this.scan.previousMessage[compIndex] = true;

                /* Td | Ta : DC and AC entropy coding table selectors */
                int tables = this.ReadNextByte();
                // The high nibble selects the DC table and the low nibble the AC table; values
                // above 3 are rejected.
                this.scan.fontCollection[compIndex] = (tables >> 4) & 0x0F;
                this.scan.handlerDisposed[compIndex] = tables & 0x0F;
                if (this.scan.fontCollection[compIndex] >= 4 || this.scan.handlerDisposed[compIndex] >= 4)
                {
                    return false;
                }
            }

            this.scan.windowCollection = this.ReadNextByte(); // Ss
            this.scan.uriLength = this.ReadNextByte(); // Se
            // Se above 63 would index past the 64 coefficients of a block.
            if (this.scan.uriLength > 63)
            {
                return false;
            }

            int approximation = this.ReadNextByte();
            // Ah and Al come from the high and low nibbles of the same byte.
            this.scan.captionEnabled = (approximation >> 4) & 0x0F; // Ah
            this.scan.dataInitialized = approximation & 0x0F; // Al

            return true;
        }

        ///<summary>
        /// Read DQT MARKER
        ///</summary>
        private bool ReadQuantTables()
        {
            // A DQT segment may hold several tables back to back; each is a precision/destination
            // byte plus 64 one-byte or two-byte values.
            int length = this.ReadUInt16() - 2;

            while (length > 0)
            {
                int qno = this.ReadNextByte();
                int precision = (qno >> 4) & 0x0F;
                qno &= 0x0F;

                // Only precision 0 (8-bit) and 1 (16-bit) and destinations 0..3 are accepted.
                if (precision > 1 || qno >= 4)
                {
                    return false;
                }

                // The count only grows when tables are defined in order: 0 and then 1 give 2,
                // while table 1 alone leaves it at 0.
                if (qno == this.quantTableCount)
                {
                    this.quantTableCount = qno + 1;
                }

                /* coefficients are stored in zigzag order */
                for (int j = 0; j < 64; j++)
                {
                    if (precision != 0)
                    {
                        // Values arrive in zigzag order and are stored at their natural position,
                        // so the j-th value goes to ZigZag[j].
                        this.quantTables[qno][ZigZag[j]] = (short)this.ReadUInt16();
                    }
                    else
                    {
                        this.quantTables[qno][ZigZag[j]] = (short)this.ReadNextByte();
                    }
                }

                // An 8-bit table uses 65 bytes, so a segment length of 67 holds one and 132 holds
                // two.
                if (precision != 0)
                {
                    length -= (1 + 128);
                }
                else
                {
                    length -= (1 + 64);
                }
            }

            return true;
        }

        ///<summary>
        /// Read DHT MARKER and set the huffman coding Table
        ///</summary>
        private bool ReadHuffmanTables()
        {
            // A DHT segment may hold several tables; each is a class/destination byte, 16
            // code-length counts and the listed values.
            int length = this.ReadUInt16() - 2;
            while (length > 0)
            {
                int tableInfo = this.ReadNextByte();
                length -= 1;

                // Destinations above 3 would index past the four table slots.
                if ((tableInfo & 0x0F) >= 4)
                {
                    return false;
                }

                AspectQueue table;

                /* AC or DC table */
                if ((tableInfo & 0x10) != 0)
                {
                    // Bit 4 set marks an AC table; the low nibble selects the slot, and a
                    // redefinition replaces the slot's contents.
                    tableInfo &= 0x0F;
                    if (tableInfo >= this.acTableCount)
                    {
                        this.acTableCount = tableInfo + 1;
                    }
                    table = this.acTables[tableInfo];
                }
                else
                {
                    tableInfo &= 0x0F;
                    if (tableInfo >= this.dcTableCount)
                    {
                        this.dcTableCount = tableInfo + 1;
                    }

                    table = this.dcTables[tableInfo];
                }

                // stride counts values so far and code is the next canonical code; both are saved
                // per length before the count of that length is added.
                int stride = 0;
                short code = 0;
                int ii;
                /* BITS */
                for (ii = 1; ii <= 16; ii++)
                {
                    // For each length the first value index, first code and code count are
                    // recorded for DecodeHuffman.
                    int count = this.ReadNextByte();
                    table.previousMessage[ii] = stride;
                    table.wrapperInitialized[ii] = code;
                    table.fontCollection[ii] = (short)count;
                    stride += count;
                    // Codes of the next length start at twice the code after the last one of this
                    // length.
                    code = (short)((code + count) << 1);
                }
                length -= 16;

                // The value list is checked against the table's capacity before any value is read
                // into it.
                if (stride > table.handlerDisposed.Length)
                {
                    return false;
                }

                /* HUFFVAL */
                for (ii = 0; ii < stride; ii++)
                {
                    // Values are stored in code order, matching the indices computed above.
                    table.handlerDisposed[ii] = this.ReadNextByte();
                }
                length -= stride;
            }

            return true;
        }

        ///<summary>
        /// Read DRI MARKER
        ///</summary>
        private bool ReadRestartInterval()
        {
            // The DRI segment length must be exactly 4: two length bytes and a two-byte interval.
            if (this.ReadUInt16() != 4)
            {
                return false;
            }

            this.restartInterval = this.ReadUInt16();
            return true;
        }

        ///<summary>
        /// Read APP0 MARKER and detect the "JFIF\0" identifier.
        ///</summary>
        private bool ReadApp0()
        {
            // Reads APP0 and sets isJfif when the first five payload bytes are the JFIF
            // identifier; the rest of the segment is skipped either way.
            char[] jfif = new char[5];

            int length = this.ReadUInt16();
            length -= 2;
            if (length >= 5)
            {
                for (int i = 0; i < 5; i++)
                {
                    int readByte;
                    if ((readByte = this.ReadNextByte()) == -1)
                    {
                        return false;
                    }

                    jfif[i] = (char)readByte;
                }
                length -= 5;

                // All five bytes must match, including the terminating zero.
                if (jfif[0] == 'J' &&
                    jfif[1] == 'F' &&
                    jfif[2] == 'I' &&
                    jfif[3] == 'F' &&
                    jfif[4] == 0)
                {
                    this.isJfif = true;
                }
            }

            /* skip the rest of the APP0 segment */
            while (length > 0)
            {
                if (this.ReadNextByte() == -1)
                {
                    return false;
                }

                length--;
            }

            return true;
        }

        /// <summary>
        /// Read APP14 MARKER as Adobe marker
        /// </summary>
        private bool ReadAdobeMarker()
        {
            char[] adobe = new char[12];

            /* Length of APP14 block (including this field) */
            int length = this.ReadUInt16();

            // Twelve payload bytes are read, so a length below 14 cannot hold them.
            if (length < 14)
            {
                return false;
            }

            for (int i = 0; i < 12; i++)
            {
                int readByte;
                if ((readByte = this.ReadNextByte()) == -1)
                {
                    return false;
                }
                adobe[i] = (char)readByte;
            }
            string str = new string(adobe);
            // When the identifier is found in the twelve bytes, the last of them becomes the color
            // transform flag; otherwise the flag reverts to -1.
            this.colorTransform = str.IndexOf(TreeNodeStream.RebuildEmulator(71052)) != -1 ? adobe[11] : -1;

            this.hasAdobeMarker = true;

            // The loop starts at 14 because the length field and the twelve bytes already read are
            // counted in length.
            for (int i = 14; i < length; ++i)
            {
                if (this.ReadNextByte() == -1)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Read APP1 MARKER with Exif data
        /// </summary>
        private void ReadExif()
        {
            // Reads the whole APP1 payload into memory and, for an Exif segment, takes the
            // orientation tag from its first directory; any failure in parsing leaves orientation
            // unchanged.
            byte[] buffer = new byte[64];
            // The segment length counts its own two bytes, so the payload is two shorter.
            byte[] exifData = new byte[PdfNumberReader.ReadUShort(this.stream, buffer) - 2];

            this.stream.Read(exifData, 0, exifData.Length);
            MemoryStream exifStream = new MemoryStream(exifData);

            exifStream.Read(buffer, 0, 4);
            // The payload must start with four fixed identifier bytes, followed by a 16-bit zero
            // checked next.
            if (buffer[0] != 0x45 || buffer[1] != 0x78 || buffer[2] != 0x69 || buffer[3] != 0x66)
            {
                return;
            }

            if (PdfNumberReader.ReadUShort(exifStream, buffer) != 0)
            {
                return;
            }

            long position = exifStream.Position;

            try
            {
                // Directory offsets are taken relative to the position just after the identifier.
                ContextSettings directory = new ContextSettings();
                directory.ReplaceReference(exifStream, position, false, false);

                BookmarkFactory entry = null;
                // Only the first directory is searched for the orientation entry.
                if (directory.RebuildEmulator[0].InsertDisk.TryGetValue(PaneDesigner.timerDisposed, out entry))
                {
                    this.orientation = (int)entry.RemoveContext;
                }
            }
            catch { }
        }

        ///<summary>
        /// Read EOI MARKER
        ///</summary>
        private bool ReadEndOfImage()
        {
            // Consumes the next marker and reports whether it is EOI.
            if (this.ReadMarker() != MK_EOI)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Read Marker code
        /// </summary>
        /// <returns></returns>
        private int ReadMarker()
        {
            // Scans forward to the next marker and returns its code, or -1 at end of stream; bytes
            // before the 0xFF are discarded.
            int marker;
            for (; ; )
            {
                marker = this.ReadNextByte();
                if (marker != 255 && marker != -1)
                {
                    continue;
                }

                /* skip fill bytes */
                do { marker = this.ReadNextByte(); }
                while (marker == 255);
                // 0xFF followed by 0x00 is a stuffed data byte, not a marker, so the search
                // continues.
                if (marker != 0)
                {
                    break;
                }
            }

            return marker;
        }

        private int ReadUInt16()
        {
            int mostSignificantByte;
            if ((mostSignificantByte = this.ReadNextByte()) == -1)
            {
                return -1;
            }

            int leastSignificantByte;
            if ((leastSignificantByte = this.ReadNextByte()) == -1)
            {
                return -1;
            }

            // Values are big-endian: bytes 0x01 0x02 give 258; end of stream gives -1.
            return (mostSignificantByte << 8) + leastSignificantByte;
        }

        private int ReadNextByte()
        {
            // Returns -1 at end of stream, which every caller above uses as its failure signal.
            return this.stream.ReadByte();
        }
    }
}
