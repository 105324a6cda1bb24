/*
 * Decodes a JPEG stream made of baseline or progressive Huffman-coded frames into 8-bit component
 * samples, then hands those samples out one component, one pixel or one row at a time.
 * ProcessActivity parses marker segments through HideControl up to the first scan, sizes the MCU
 * from the sampling factors and chooses the color transform. It then takes one of two paths.
 * Progressive images, and images whose first scan is not interleaved, are decoded completely into
 * whole-image planes by ReadScanBlocks and TransformBlocks. Interleaved baseline images are
 * decoded lazily, one MCU row at a time, into rowBuffers by GenerateBlocks. PrintImage,
 * FormatStream and DeleteBuilder all advance one shared cursor (currentComponent, currentColumn,
 * currentRow) and read from the same stream and bit buffer, so ProcessActivity must run first and
 * reads must go in order.
 */
using System;
using System.IO;
using MivaFen.Graphics;
using MivaFen.Core;
using MivaFen.Services;

namespace MivaFen.Mono
{
    /// <summary>
    /// Holds all parsing and decoding state for the stream given to the constructor. Every method
    /// reads from or advances that same stream, so calls must follow the order that ProcessActivity
    /// sets up.
    /// </summary>
    class AspectToken
    {
        // Zig-zag scan pattern 
        static int[] zigZag = 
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

        // Scan blocks per component
        StoreList[] components = new StoreList[4];
        // Component selector for scan
        FunctionEditor scan = new FunctionEditor();

        // Quantization tables
        Int16[][] quantTables = new Int16[4][];
        // Huffman tables
        ConnectionList[] dcTables = new ConnectionList[4];
        /// <summary>
        /// AC tables are indexed by slot 0..3 like dcTables. ReadHuffmanTables rejects slot numbers
        /// of 4 or more and fills the existing table objects in place.
        /// </summary>
        ConnectionList[] acTables = new ConnectionList[4];

        // Image component data
        int[][][] rowBuffers = new int[4][][];
        /// <summary>
        /// Whole-image store for the buffered path: one paddedWidth × paddedHeight array per
        /// component. It first holds coefficients and, after TransformBlocks, samples. rowBuffers,
        /// by contrast, keeps one MCU row of at most 32 lines per component for the streaming path.
        /// </summary>
        int[][] planes = new int[4][];

        // Picture size
        int clampReady;
        /// <summary>
        /// Width and height are set by the frame-header readers from 16-bit fields. ReadWord
        /// returns -1 at end of stream, and both readers reject a negative value.
        /// </summary>
        int imageWidth;
        int imageHeight;

        // Component count and orientation
        int componentCount;
        /// <summary>
        /// Defaults to 1 and changes only when an Exif segment yields an orientation entry.
        /// </summary>
        int orientation;

        // Scan control area
        bool progressive;
        /// <summary>
        /// True when the most recent scan header names as many components as the frame.
        /// ProcessActivity acts on the value from the first scan, because HideControl returns right
        /// after parsing that scan's header.
        /// </summary>
        bool interleaved;
        /// <summary>
        /// Set by ReadAdobe for any accepted segment with marker 238, whether or not the identifier
        /// matched. It is exposed through SelectAssembly.
        /// </summary>
        bool adobeFound;
        /// <summary>
        /// The value -1 means undecided, and ProcessActivity resolves it. 0 leaves samples as
        /// decoded. A nonzero value converts YCbCr for three components and converts and inverts
        /// YCCK for four; one or two components are never converted.
        /// </summary>
        int colorTransform;
        /// <summary>
        /// Number of MCUs between restart markers. A value of 0 turns off the restart checks in
        /// GenerateBlocks and ReadScanBlocks.
        /// </summary>
        int restartInterval;        

        // Set when a JFIF header is found
        bool jfifFound;

        // File processing stream
        Stream input;
        /// <summary>
        /// Changes only how DeleteBuilder sizes and converts pixels; the decoding itself does not
        /// depend on it.
        /// </summary>
        bool convertCmyk;

        // Decoded data layout
        int paddedWidth;
        /// <summary>
        /// The image size rounded up to whole MCUs, so that every block's footprint lies inside the
        /// planes. paddedHeight is computed only on the whole-image path.
        /// </summary>
        int paddedHeight;
        /// <summary>
        /// MCU size in pixels: the largest horizontal or vertical sampling factor times 8. Because
        /// factors are limited to 1..4, the result is between 8 and 32.
        /// </summary>
        int mcuWidth;
        int mcuHeight;
        /// <summary>
        /// Read cursor shared by PrintImage, FormatStream and CurrentPixel. currentRow reaching
        /// imageHeight means no pixels are left.
        /// </summary>
        int currentComponent;
        int currentColumn;
        int currentRow;
        /// <summary>
        /// Current line inside rowBuffers on the streaming path. When it reaches mcuHeight, the
        /// next read decodes another MCU row.
        /// </summary>
        int bufferRow;

        // Variables for decoding process
        int eobRun;
        /// <summary>
        /// MCUs left before a restart marker is due. When restartInterval is 0 it keeps going below
        /// zero, and the restart checks ignore it.
        /// </summary>
        int restartsLeft;
        /// <summary>
        /// bitBuffer holds the current entropy-coded byte and bitsLeft counts how many of its bits
        /// ReadBit has not yet returned. Bits are taken most significant first.
        /// </summary>
        int bitBuffer;
        int bitsLeft;
        /// <summary>
        /// Counts of table slots defined so far; ProcessActivity resets them to zero.
        /// </summary>
        int quantTableCount;
        int dcTableCount;
        int acTableCount;        
        /// <summary>
        /// The restart marker code expected next. It starts at 208 for every scan and wraps from
        /// 215 back to 208.
        /// </summary>
        int nextRestartMarker;

        // Conversion tables
        int[] clampTable = new int[768];

        // Constructors

        internal AspectToken(Stream stream)
        {
            // Only the stream is stored here. Everything that depends on the headers is filled in
            // later by ProcessActivity.
            this.input = stream;
            colorTransform = -1;
            this.progressive = interleaved = false;
            imageWidth = imageHeight = 0;
            orientation = 1;
            componentCount = 0;
            mcuWidth = mcuHeight = 0;
            currentComponent = 0;
            currentColumn = currentRow = bufferRow = 0;

            // Each component gets 32 row slots, enough for the tallest possible MCU (sampling
            // factor 4 × 8 lines). ProcessActivity allocates the rows themselves on the streaming
            // path.
            rowBuffers[0] = new int[32][];
            rowBuffers[1] = new int[32][];
            rowBuffers[2] = new int[32][];
            rowBuffers[3] = new int[32][];

            // One 64-entry table per slot, filled in natural coefficient order by ReadQuantTables.
            quantTables[0] = new Int16[64];
            quantTables[1] = new Int16[64];
            quantTables[2] = new Int16[64];
            quantTables[3] = new Int16[64];

            // The Huffman tables are created once here and reused across images; ReadHuffmanTables
            // overwrites their contents in place.
            dcTables[0] = new ConnectionList();
            dcTables[1] = new ConnectionList();
            dcTables[2] = new ConnectionList();
            dcTables[3] = new ConnectionList();

            acTables[0] = new ConnectionList();
            acTables[1] = new ConnectionList();
            acTables[2] = new ConnectionList();
            acTables[3] = new ConnectionList();

            for (int i = 0; i < 4; i++)
            {
                for (int j = 0; j < 32; j++)
                {
                    rowBuffers[i][j] = null;
                }
                planes[i] = null;
            }

            // Fills clampTable so that index 256 + v gives v clipped to 0..255. For example, v =
            // -20 gives 0, v = 100 gives 100 and v = 300 gives 255. clampReady is a per-instance
            // field, so every constructor call builds the table.
            if (clampReady == 0)
            {
                for (int i = -256; i < 0; i++)
                    clampTable[256 + i] = 0;
                for (int i = 0; i < 256; i++)
                    clampTable[256 + i] = i;
                for (int i = 256; i < 512; i++)
                    clampTable[256 + i] = 255;

                clampReady = 1;
            }
        } // ctor

        // Public functions

        internal int NavigateOptions
        {
            // Image width in pixels from the frame header. It is 0 until ProcessActivity has
            // parsed a frame.
            get { return this.imageWidth; }
        }

        /// <summary>
        /// Image height, which may have been replaced by the heightOverride passed to
        /// ProcessActivity.
        /// </summary>
        internal int AllocateComponent
        {
            get { return this.imageHeight; }
        }

        /// <summary>
        /// Number of components from the frame header (1 to 4). It is 0 if no frame was parsed or
        /// the count was rejected.
        /// </summary>
        internal int DeleteTextFile
        {
            get { return this.componentCount; }
        }

        /// <summary>
        /// Orientation value taken from Exif; 1 if none was found.
        /// </summary>
        internal int AttachStream
        {
            get { return this.orientation; }
        }

        /// <summary>
        /// True once a segment with marker 238 has been accepted by ReadAdobe.
        /// </summary>
        internal bool SelectAssembly
        {
            get { return this.adobeFound; }
        }

        /// <summary>
        /// Parses headers up to the first scan and prepares decoding. Returns false if parsing
        /// fails or the padded plane size does not fit in an int. heightOverride ≥ 0 replaces the
        /// frame height. transformOverride is used only for three-component images that have no
        /// JFIF segment and no transform already set by an earlier segment.
        /// </summary>
        internal bool ProcessActivity(bool cmyk, int heightOverride, int transformOverride)
        {
            this.convertCmyk = cmyk;
            this.progressive = this.interleaved = false;
            imageWidth = imageHeight = 0;
            componentCount = 0;
            quantTableCount = 0;          
            dcTableCount = 0;
            acTableCount = 0;
            jfifFound = false;
            adobeFound = false;
            restartInterval = 0;

            // On failure the cursor is moved to the end, so every later pixel read returns
            // nothing.
            if (!HideControl())
            {
                currentRow = imageHeight;
                return false;
            }

            if (heightOverride >= 0)
            {
                imageHeight = heightOverride;
            }

            // A single component is forced to sampling 1×1, which gives an 8×8 MCU whatever the
            // header declared.
            if (componentCount == 1)
            {
                components[0].userDataSet = 1;
                components[0].activeKeywords = 1;
            }

            // The MCU spans the largest sampling factor over all components, times 8. For factors
            // 2×2, 1×1 and 1×1 this gives a 16×16 MCU.
            this.mcuWidth = components[0].userDataSet;
            mcuHeight = components[0].activeKeywords;

            for (int i = 1; i < componentCount; i++)
            {
                if (components[i].userDataSet > this.mcuWidth)
                {
                    this.mcuWidth = components[i].userDataSet;
                }
                if (components[i].activeKeywords > mcuHeight)
                {
                    mcuHeight = components[i].activeKeywords;
                }
            }

            this.mcuWidth *= 8;
            mcuHeight *= 8;

            // For three components the order is: a JFIF segment forces conversion, then the
            // caller's override applies, then component ids 82, 71, 66 keep the samples as
            // decoded, and otherwise conversion is used. Other component counts get 0.
            if (this.colorTransform == -1)
            {
                if (this.componentCount == 3)
                {
                    if (this.jfifFound)
                    {
                        this.colorTransform = 1;
                    }
                    else if (transformOverride != -1)
                    {
                        this.colorTransform = transformOverride;
                    }
                    else if (components[0].generatorToken == 82 && // RGB component ids
                        components[1].generatorToken == 71 &&
                        components[2].generatorToken == 66)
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
                    colorTransform = 0;
                }
            }

            // preparing memory.

            if (progressive || !interleaved)
            {
                // Rounds up to whole MCUs: imageWidth 100 with mcuWidth 16 gives (115 / 16) × 16 =
                // 112.
                paddedWidth = ((imageWidth + this.mcuWidth - 1) / (this.mcuWidth) * this.mcuWidth);
                paddedHeight = (imageHeight + mcuHeight - 1) / (mcuHeight) * mcuHeight;

                // The product is checked as a long so that oversized images are rejected before
                // the int-indexed plane arrays are allocated.
                if (imageHeight < 0 || (long)paddedWidth * paddedHeight > int.MaxValue)
                {
                    currentRow = imageHeight;
                    return false;
                }

                for (int i = 0; i < componentCount; i++)
                {
                    planes[i] = new int[paddedWidth * paddedHeight];
                }

                // Each pass decodes one scan into the planes, with restart markers and DC
                // predictors starting afresh. HideControl then reads segments up to the next scan
                // header. The loop ends when HideControl returns false, normally at the
                // end-of-image marker.
                do
                {
                    nextRestartMarker = 208;

                    ResetDecoding();
                    ReadScanBlocks();

                } while (HideControl());

                // Coefficients are complete only after the last scan, so dequantization, IDCT,
                // upsampling and color conversion run once over the whole image.
                TransformBlocks();

                // Reading starts at the first pixel of the finished planes.
                currentComponent = currentColumn = currentRow = 0;
            }
            else
            {
                // Streaming path for interleaved baseline scans. Only mcuHeight lines per
                // component are kept, each paddedWidth wide so the last MCU's blocks fit.
                paddedWidth = ((imageWidth + this.mcuWidth - 1) / (this.mcuWidth) * this.mcuWidth);

                for (int i = 0; i < componentCount; i++)
                {
                    for (int j = 0; j < mcuHeight; j++)
                    {
                        rowBuffers[i][j] = new int[paddedWidth];
                    }
                }

                currentComponent = currentColumn = currentRow = 0;
                // bufferRow starts at mcuHeight, so the first pixel read finds the buffer used up
                // and calls GenerateBlocks for the first MCU row.
                this.bufferRow = mcuHeight;
                nextRestartMarker = 208;

                ResetDecoding();
            }

            return true;
        } // Process

        /// <summary>
        /// Pulls every remaining pixel through FormatStream and writes it out. With fillStrips the
        /// output must be a PdfImageStream, and three bytes per pixel go into its first strip.
        /// Otherwise one row of pixelSize × imageWidth bytes is written to the stream for each
        /// image row.
        /// </summary>
        internal void DeleteBuilder(Stream output, bool fillStrips)
        {
            // Four bytes per pixel when a three-component image is requested as CMYK; otherwise
            // one byte per component.
            int pixelSize = componentCount == 3 && convertCmyk ? 4 : componentCount;

            if (fillStrips)
            {
                byte[] rgb = new byte[pixelSize];
                byte[] data = (output as PdfImageStream).Strips[0];

                // Each pixel's four bytes are scaled to 0..1, converted by PdfColorUtility and
                // rounded back to bytes. A channel of 0.5 becomes (byte)(0.5 × 255 + 0.5) = 128.
                if (convertCmyk) // cymk 
                {
                    double redValue = 0;
                    double greenValue = 0;
                    double blueValue = 0;
                    double[] c = new double[4];
                    byte red = 0, green = 0, blue = 0;

                    for (int i = 0; i < imageWidth * imageHeight; i++)
                    {
                        FormatStream(rgb, 0);
                        c[0] = (double)rgb[0] / (double)255;
                        c[1] = (double)rgb[1] / (double)255;
                        c[2] = (double)rgb[2] / (double)255;
                        c[3] = (double)rgb[3] / (double)255;
                        PdfColorUtility.ConvertCmykToRgb(c, 0, ref redValue, ref greenValue, ref blueValue);

                        red = (byte)(redValue * 255 + .5);
                        green = (byte)(greenValue * 255 + .5);
                        blue = (byte)(blueValue * 255 + .5);

                        data[3 * i] = red;
                        data[3 * i + 1] = green;
                        data[3 * i + 2] = blue;
                    }
                    return;
                }

                // Copies the first three bytes of each pixel into the strip at three bytes per
                // pixel.
                for (int i = 0; i < imageWidth * imageHeight; i++)
                {
                    FormatStream(rgb, 0);
                    data[3 * i] = rgb[0];
                    data[3 * i + 1] = rgb[1];
                    data[3 * i + 2] = rgb[2];
                }
                return;
            }

            // The chunk buffer is reused for every row. FormatStream writes componentCount bytes
            // at each pixelSize step.
            byte[] chunk = new byte[pixelSize * imageWidth];
            for (int i = 0; i < imageHeight; i++)
            {
                int index = 0;
                for (int j = 0; j < imageWidth; j++)
                {
                    this.FormatStream(chunk, index);

                    index += pixelSize;
                }

                output.Write(chunk, 0, chunk.Length);
            }
        } // FillStream

        /// <summary>
        /// Drops the references to all row buffers and planes. ProcessActivity allocates them
        /// again; reading pixels before that would reach null arrays.
        /// </summary>
        internal void AttachBookmark()
        {
            for (int i = 0; i < 4; i++)
            {
                for (int j = 0; j < 32; j++)
                {
                    rowBuffers[i][j] = null;
                }
                planes[i] = null;
            }
        } // Free

        /// <summary>
        /// Returns the next single component value and advances the cursor by one component, so a
        /// three-component pixel takes three calls. Returns -1 once all rows have been read or when
        /// streaming decode fails.
        /// </summary>
        internal int PrintImage()
        {
            if (currentRow >= imageHeight)
            {
                return -1;
            }

            int pixel;

            if (progressive || !interleaved)
            {
                // Plane rows are paddedWidth long, so a row starts at currentRow × paddedWidth.
                // The padding columns are never returned, because the column wraps at imageWidth.
                pixel = planes[currentComponent][currentRow * paddedWidth + currentColumn];
                if (++currentComponent == componentCount)
                {
                    currentComponent = 0;
                    if (++currentColumn == imageWidth)
                    {
                        currentColumn = 0;
                        currentRow++;
                    }
                }
            }
            else
            {
                // The row buffer is used up, so the next MCU row is decoded before reading.
                if (bufferRow >= mcuHeight)
                {
                    if (!this.GenerateBlocks())
                    {
                        // A decode failure ends the image: the cursor jumps to the end, so every
                        // later call returns -1.
                        currentRow = imageHeight;
                        return -1;
                    }

                    // A fresh MCU row restarts the buffer line and the column, while currentRow
                    // keeps counting image rows.
                    this.currentComponent = currentColumn = bufferRow = 0;
                }

                pixel = rowBuffers[currentComponent][bufferRow][currentColumn];

                if (++currentComponent == componentCount)
                {
                    currentComponent = 0;
                    if (++currentColumn == imageWidth)
                    {
                        currentColumn = 0;

                        currentRow++;
                        this.bufferRow++;

                        // After the final row the next marker is read, consuming the marker that
                        // follows the entropy data.
                        if (currentRow == imageHeight)
                        {
                            bool verify = ReadEndOfImage();
                        }
                    }
                }
            }

            return pixel;
        } // GetPixel

        /// <summary>
        /// Copies all components of the next pixel into buffer starting at offset, then advances
        /// one pixel. After the last row it leaves the buffer untouched. Stored values are already
        /// in 0..255, so the byte cast keeps them intact.
        /// </summary>
        internal void FormatStream(byte[] buffer, int offset)
        {
            if (currentRow >= imageHeight)
            {
                return;
            }

            if (this.progressive || !this.interleaved)
            {
                for (int i = 0; i < componentCount; i++)
                {
                    buffer[i + offset] = (byte)planes[i][currentRow * paddedWidth + currentColumn];
                }

                this.currentComponent = 0;

                if (++currentColumn == imageWidth)
                {
                    currentColumn = 0;
                    this.currentRow++;
                }
            }
            else
            {
                // Same refill rule as PrintImage: running past the buffered lines decodes the next
                // MCU row, and a failure ends the image.
                if (this.bufferRow >= this.mcuHeight)
                {
                    if (!this.GenerateBlocks())
                    {
                        currentRow = imageHeight;
                        return;
                    }

                    this.currentComponent = this.currentColumn = this.bufferRow = 0;
                }

                for (int i = 0; i < componentCount; i++)
                {
                    buffer[i + offset] = (byte)rowBuffers[i][bufferRow][currentColumn];
                }

                this.currentComponent = 0;

                if (++currentColumn == imageWidth)
                {
                    currentColumn = 0;

                    currentRow++;
                    this.bufferRow++;

                    if (currentRow == imageHeight)
                    {
                        bool verify = ReadEndOfImage();
                    }
                }
            }
        } // GetRow

        // Private functions

        private int CurrentPixel()
        {
            // Returns the value under the cursor without advancing it. On the streaming path it
            // may still decode the next MCU row when the buffer is used up.
            if (currentRow >= imageHeight)
            {
                return -1;
            }

            if (progressive || !interleaved)
            {
                return planes[currentComponent][currentRow * paddedWidth + currentColumn];
            }

            if (bufferRow >= mcuHeight)
            {
                if (!GenerateBlocks())
                {
                    currentRow = imageHeight;
                    return -1;
                }

                currentComponent = currentColumn = bufferRow = 0;
            }

            return rowBuffers[currentComponent][bufferRow][currentColumn];

        } // currentPixel

        /// <summary>
        /// Runs at the start of every scan and after every restart marker. It drops any partly read
        /// byte, restarts the MCU countdown, zeroes each component's DC predictor (kept in
        /// categoryPosition) and clears the end-of-band run.
        /// </summary>
        private void ResetDecoding()
        {
            this.bitsLeft = 0;
            this.restartsLeft = this.restartInterval;

            for (int i = 0; i < componentCount; i++)
            {
                components[i].categoryPosition = 0;
            }

            eobRun = 0;
        } // ResetDecoding

        /// <summary>
        /// Decodes one full MCU row of an interleaved baseline scan into rowBuffers. For each MCU
        /// across the image it reads every block of every component, applies InverseDct, upsamples
        /// into the row buffers and applies color conversion. Returns false on a wrong restart
        /// marker or an entropy decode error.
        /// </summary>
        private bool GenerateBlocks()
        {
            int[] block = new int[64];
            int[] samples = new int[64];

            int[] data;

            // g steps across MCU columns in pixels. Looping while g < imageWidth includes a partly
            // visible last MCU, which fits because each row is paddedWidth long.
            for (int g = 0; g < imageWidth; g += mcuWidth)
            {
                // Apply restart interval loading
                if (this.restartInterval > 0 && this.restartsLeft == 0)
                {
                    if (NextMarker() != nextRestartMarker)
                    {
                        return false;
                    }

                    // cycle restart marker
                    if (++nextRestartMarker == 216)
                    {
                        this.nextRestartMarker = 208;
                    }

                    ResetDecoding();
                }

                // Subsampling correction coefficients
                // Denormalization and 2d IDCT

                int p, q, j, k, l, m, n, o;

                // j and k are the component's sampling factors, l and m the pixel width and height
                // one of its blocks covers in the MCU, and n and o the upsampling factors. In a
                // 16×16 MCU, a 2×2 component gives l = m = 8 and n = o = 1, and a 1×1 component
                // gives l = m = 16 and n = o = 2.
                for (int i = 0; i < this.componentCount; i++)
                {
                    j = components[i].userDataSet;
                    k = components[i].activeKeywords;
                    l = this.mcuWidth / j;
                    m = this.mcuHeight / k;
                    n = l / 8;
                    o = m / 8;

                    // Blocks are read left to right, then top to bottom within each component, in
                    // the order the interleaved scan stores them.
                    for (int h = 0; h < mcuHeight; h += m)
                    {
                        for (int f = 0; f < mcuWidth; f += l)
                        {
                            if (!ReadBaselineBlock(dcTables[scan.activeKeywords[i]], acTables[scan.reasonList[i]], ref components[i].categoryPosition, block))
                            {
                                return false;
                            }

                            // Dequantizes with the component's quantization slot and turns the
                            // coefficients into 64 samples.
                            this.InverseDct(quantTables[components[i].reasonList], block, samples);

                            // No upsampling: the 8×8 samples go straight into eight buffer lines
                            // at the block's column.
                            if (n == 1 && o == 1)
                            {
                                for (int hj = 0, k8 = 0; hj < 8; hj++, k8 += 8)
                                {
                                    data = rowBuffers[i][h + hj];

                                    data[g + f] = samples[k8];
                                    data[g + f + 1] = samples[k8 + 1];
                                    data[g + f + 2] = samples[k8 + 2];
                                    data[g + f + 3] = samples[k8 + 3];
                                    data[g + f + 4] = samples[k8 + 4];
                                    data[g + f + 5] = samples[k8 + 5];
                                    data[g + f + 6] = samples[k8 + 6];
                                    data[g + f + 7] = samples[k8 + 7];
                                }
                            }
                            else if (n == 2 && o == 2)
                            {
                                // Doubling in both directions: each sample fills a 2×2 square, so
                                // one sample row covers 16 columns of two buffer lines.
                                for (int hj = 0, k8 = 0; hj < 16; hj += 2, k8 += 8)
                                {
                                    data = rowBuffers[i][h + hj];
                                    int[] data2 = rowBuffers[i][h + hj + 1];

                                    data[g + f] = data[g + f + 1] = data2[g + f] = data2[g + f + 1] = samples[k8];
                                    data[g + f + 2] = data[g + f + 3] = data2[g + f + 2] = data2[g + f + 3] = samples[k8 + 1];
                                    data[g + f + 4] = data[g + f + 5] = data2[g + f + 4] = data2[g + f + 5] = samples[k8 + 2];
                                    data[g + f + 6] = data[g + f + 7] = data2[g + f + 6] = data2[g + f + 7] = samples[k8 + 3];
                                    data[g + f + 8] = data[g + f + 9] = data2[g + f + 8] = data2[g + f + 9] = samples[k8 + 4];
                                    data[g + f + 10] = data[g + f + 11] = data2[g + f + 10] = data2[g + f + 11] = samples[k8 + 5];
                                    data[g + f + 12] = data[g + f + 13] = data2[g + f + 12] = data2[g + f + 13] = samples[k8 + 6];
                                    data[g + f + 14] = data[g + f + 15] = data2[g + f + 14] = data2[g + f + 15] = samples[k8 + 7];
                                }
                            }
                            else
                            {
                                // Any other factor pair: sample (hj, k8) is copied into an n-wide,
                                // o-tall patch starting at column k16 = k8 × n and line h16 = hj ×
                                // o. For n = 2 and o = 1, sample 3 of a row fills columns 6 and 7
                                // of one line.
                                for (int i8 = 0, hj = 0, h16 = 0; hj < 8; i8 += 8, hj++, h16 += o)
                                {
                                    for (int k8 = 0, k16 = 0; k8 < 8; k16 += n, k8++)
                                    {
                                        for (int ni = 0; ni < o; ni++)
                                        {
                                            for (int mi = 0; mi < n; mi++)
                                            {
                                                rowBuffers[i][h + h16 + ni][g + f + k16 + mi] = samples[i8 + k8];
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                // One MCU is done. The countdown drives the restart check at the top of the next
                // iteration.
                --restartsLeft;

                // Color conversion
                if (colorTransform != 0)
                {
                    // Fixed-point conversion with 16 fractional bits. Adding 32768 before the
                    // shift rounds the result, and because + binds tighter than >>, the shift
                    // applies to the whole sum. With luma 100 and both chroma values 128 (p = q =
                    // 0), each channel is ((100 << 16) + 32768) >> 16 = 100, then clipped through
                    // clampTable.
                    if (componentCount == 3) // YCbCr
                    {
                        for (int h = 0; h < mcuHeight; h++)
                        {
                            for (int f = 0; f < mcuWidth; f++)
                            {
                                int luma = rowBuffers[0][h][g + f];
                                p = rowBuffers[1][h][g + f] - 128;
                                q = rowBuffers[2][h][g + f] - 128;

                                int red = (luma << 16) + 91881 * q + 32768 >> 16;
                                rowBuffers[0][h][g + f] = clampTable[256 + red];

                                int green = (luma << 16) + -22553 * p - // Cb
                                    46802 * q + 32768 >> 16;        // Cr
                                rowBuffers[1][h][g + f] = clampTable[256 + green];

                                int blue = (luma << 16) + 116130 * p + 32768 >> 16;
                                rowBuffers[2][h][g + f] = clampTable[256 + blue];
                            }
                        }
                    }
                    else if (componentCount == 4) // YCCK
                    {
                        // Same conversion, then each of the first three channels is inverted as
                        // 255 − value. The fourth component is left as decoded.
                        for (int h = 0; h < mcuHeight; h++)
                        {
                            for (int f = 0; f < mcuWidth; f++)
                            {
                                int luma = rowBuffers[0][h][g + f];
                                p = rowBuffers[1][h][g + f] - 128;
                                q = rowBuffers[2][h][g + f] - 128;

                                int red = (luma << 16) + 91881 * q + 32768 >> 16;
                                rowBuffers[0][h][g + f] = 255 - clampTable[256 + red];

                                int green = (luma << 16) + -22553 * p - // Cb
                                    46802 * q + 32768 >> 16;        // Cr
                                rowBuffers[1][h][g + f] = 255 - clampTable[256 + green];

                                int blue = (luma << 16) + 116130 * p + 32768 >> 16;
                                rowBuffers[2][h][g + f] = 255 - clampTable[256 + blue];
                            }
                        }
                    }
                }
            }

            return true;
        } // GenerateBlocks

        /// <summary>
        /// Decodes one scan into the whole-image planes as coefficients, not samples. Each block is
        /// loaded from its plane position, then refined or overwritten by the entropy decoder, then
        /// stored back, so successive progressive scans build up the same slots. It simply returns
        /// on a wrong marker or a decode error, and the caller then reads on to the next marker.
        /// </summary>
        private void ReadScanBlocks()
        {
            int[] block = new int[64];

            int workingGroups;
            int tileHeight;

            // A single-component scan codes one block per unit, so a unit spans only that
            // component's block footprint: 16×16 pixels for a 1×1 component in a 16×16 MCU, and
            // 8×8 for a 2×2 component. Otherwise a unit is a whole MCU.
            if (this.scan.userDataSet == 1)
            {
                int c;
                // Finds the one component the scan covers; scan.generatorToken flags the
                // components present in the scan.
                for (c = 0; c < componentCount; c++)
                {
                    if (this.scan.generatorToken[c])
                    {
                        break;
                    }
                }

                workingGroups = this.mcuWidth / this.components[c].userDataSet;
                tileHeight = this.mcuHeight / this.components[c].activeKeywords;
            }
            else
            {
                workingGroups = mcuWidth;
                tileHeight = mcuHeight;
            }

            // Units start at every multiple of the unit size below the image size, so a partly
            // visible last unit is still read.
            for (int j = 0; j < this.imageHeight; j += tileHeight)
            {
                for (int h = 0; h < this.imageWidth; h += workingGroups)
                {
                    // Apply restart interval reset
                    if (this.restartInterval > 0 && this.restartsLeft == 0)
                    {
                        if (NextMarker() != nextRestartMarker)
                        {
                            return;
                        }

                        // change restart marker
                        if (++nextRestartMarker == 216)
                        {
                            nextRestartMarker = 208;
                        }

                        ResetDecoding();
                    }

                    for (int i = 0; i < componentCount; i++)
                    {
                        if (scan.generatorToken[i])
                        {
                            int width = components[i].userDataSet;
                            int height = components[i].activeKeywords;
                            int segmentWidth = mcuWidth / width;
                            int segmentHeight = mcuHeight / height;
                            // A block's 64 coefficients are stored as eight consecutive values on
                            // plane rows hShift apart inside the block's footprint, and
                            // TransformBlocks reads them back with the same stride. For a block
                            // upsampled 2× vertically, hShift is 2, so rows 0, 2, 4 and so on of
                            // the footprint are used.
                            int hShift = segmentHeight / 8;

                            for (int yMax = 0; yMax < tileHeight; yMax += segmentHeight)
                            {
                                for (int xMax = 0; xMax < workingGroups; xMax += segmentWidth)
                                {
                                    // Loading the stored coefficients first lets a progressive
                                    // pass add bits to what earlier scans decoded. A baseline
                                    // block clears them anyway.
                                    var data = planes[i];

                                    int dataIndex = (j + yMax) * paddedWidth + (h + xMax);

                                    for (int yMin = 0, index = 0; yMin < 8; yMin++, index += 8)
                                    {
                                        block[index] = data[dataIndex];
                                        block[index + 1] = data[dataIndex + 1];
                                        block[index + 2] = data[dataIndex + 2];
                                        block[index + 3] = data[dataIndex + 3];
                                        block[index + 4] = data[dataIndex + 4];
                                        block[index + 5] = data[dataIndex + 5];
                                        block[index + 6] = data[dataIndex + 6];
                                        block[index + 7] = data[dataIndex + 7];

                                        dataIndex += paddedWidth * hShift;
                                    }

                                    if (progressive)
                                    {
                                        if (!ReadRefinementBlock(dcTables[scan.activeKeywords[i]], acTables[scan.reasonList[i]], ref components[i].categoryPosition, block))
                                        {
                                            return;
                                        }
                                    }
                                    else
                                    {
                                        if (!ReadBaselineBlock(dcTables[scan.activeKeywords[i]], acTables[scan.reasonList[i]], ref components[i].categoryPosition, block))
                                        {
                                            return;
                                        }
                                    }

                                    data = this.planes[i];

                                    dataIndex = (j + yMax) * paddedWidth + (h + xMax);

                                    for (int yMin = 0, index = 0; yMin < 8; yMin++, index += 8)
                                    {
                                        data[dataIndex] = block[index];
                                        data[dataIndex + 1] = block[index + 1];
                                        data[dataIndex + 2] = block[index + 2];
                                        data[dataIndex + 3] = block[index + 3];
                                        data[dataIndex + 4] = block[index + 4];
                                        data[dataIndex + 5] = block[index + 5];
                                        data[dataIndex + 6] = block[index + 6];
                                        data[dataIndex + 7] = block[index + 7];

                                        dataIndex += paddedWidth * hShift;
                                    }
                                }
                            }
                        }
                    }

                    // One unit done; the countdown drives the restart check for the next unit.
                    --restartsLeft;
                }
            }
        } // ReadScanBlocks

        /// <summary>
        /// Huffman-decodes one baseline block. The DC difference is added to the component's
        /// running predictor and the rest of the block is cleared. AC run/size symbols then place
        /// values at natural positions through zigZag. Returns false whenever a decoder step
        /// reports 9999.
        /// </summary>
        private bool ReadBaselineBlock(ConnectionList dcTable, ConnectionList acTable, ref int previousDC, int[] block)
        {
            int m;

            // DC
            int t = DecodeHuffman(dcTable);
            if (t == 9999)
            {
                return false;
            }

            int diff;
            // A DC size of 0 means no extra bits follow and the difference is 0.
            if (t > 0)
            {
                diff = ReceiveExtend(t);
                if (diff == 9999)
                {
                    return false;
                }
            }
            else
            {
                diff = 0;
            }

            block[0] = previousDC = previousDC + diff;

            for (int k = 1; k < 64; k++)
            {
                block[k] = 0;
            }

            // AC
            for (int k = 1; k < 64; )
            {
                // m collects zeros to skip. Symbol 0xF0 stands for sixteen zeros and is taken up
                // to three times here (m reaches 0x30); after that the next symbol is treated as a
                // normal run/size pair.
                m = 0;

                int ac = DecodeHuffman(acTable);
                while (ac == 0xf0 && m < 0x30)
                {
                    m += 0x10;
                    ac = DecodeHuffman(acTable);
                }

                if (ac == 9999)
                {
                    return false;
                }

                // Symbol 0 ends the block early, and the remaining coefficients stay zero.
                if (ac == 0)
                {
                    break;
                }

                // The upper nibble is the zero run and the lower nibble the bit size: symbol 0x23
                // skips two zeros and reads a 3-bit value.
                m += ac >> 4 & 15;
                t = ac & 15;

                diff = ReceiveExtend(t);
                if (diff == 9999)
                {
                    return false;
                }

                k += m;
                // A run that goes past the last coefficient is dropped, so no index outside zigZag
                // is used.
                if (k < 64)
                {
                    int s_sz = zigZag[k++];
                    block[s_sz] = diff;
                }
            }
            return true;
        } // ReadBaselineBlock

        /// <summary>
        /// Decodes one block's share of a progressive scan into coefficients that already hold
        /// earlier scans. The band runs from scan.categoryPosition to scan.reasonCache in zig-zag
        /// order. A nonzero scan.uriHeader marks DC refinement, and values are shifted left by
        /// scan.idID. Nonzero coefficients passed along the way each receive one correction bit,
        /// and eobRun carries a run of band-empty blocks across calls.
        /// </summary>
        private bool ReadRefinementBlock(ConnectionList dcTable, ConnectionList acTable, ref int previousDC, int[] block)
        {
            int k;
            int value;
            int bit;

            int position = this.scan.categoryPosition;

            // The band includes DC only when it starts at index 0; afterwards position moves past
            // it.
            if (position == 0)
            {
                if (this.scan.uriHeader == 0)
                {
                    int t = DecodeHuffman(dcTable);
                    if (t == 9999)
                    {
                        return false;
                    }

                    int diff;
                    if (t > 0)
                    {
                        diff = ReceiveExtend(t);
                        if (diff == 9999)
                        {
                            return false;
                        }
                    }
                    else
                    {
                        diff = 0;
                    }

                    // The predictor keeps the unshifted value, and only the stored coefficient is
                    // shifted. With predictor 10, difference 3 and scan.idID 1, the predictor
                    // becomes 13 and 26 is added to the coefficient.
                    block[0] += (previousDC = previousDC + diff) << this.scan.idID;
                }
                else
                {
                    // DC refinement reads a single bit and adds it at bit position scan.idID.
                    bit = ReadBit();
                    if (bit == 9999)
                    {
                        return false;
                    }

                    block[0] += bit << this.scan.idID;
                }

                ++position;
            }

            // A band ending at index 0 holds only DC, so nothing more is read for this block.
            if (this.scan.reasonCache == 0)
            {
                return true;
            }

            // refinement scan
            if (this.eobRun > 0)
            {
                while (position <= this.scan.reasonCache)
                {
                    int zc = zigZag[position++];
                    if (block[zc] != 0) // Zero History
                    {
                        bit = ReadBit();
                        if (bit == -1)
                        {
                            return false;
                        }

                        if (bit != 0) // one bit adding
                        {
                            block[zc] += 1 << this.scan.idID;
                        }
                    }
                }

                this.eobRun--;
                return true;
            }

            // Subsequent scan
            while (position <= this.scan.reasonCache)
            {
                k = DecodeHuffman(acTable);
                if (k == 9999)
                {
                    return false;
                }

                int zc;

                // Skips sixteen zero coefficients, reading a correction bit for each nonzero one
                // passed on the way. The modulo keeps the index inside zigZag if the skip runs
                // past the end.
                if (k == 0xf0)
                {
                    for (int x = 0; x < 16; position++)
                    {
                        zc = zigZag[position % zigZag.Length];

                        if (block[zc] == 0) // Untouched zero history
                        {
                            x++;
                            continue;
                        }

                        // Unroll
                        bit = ReadBit();
                        if (bit == -1)
                        {
                            return false;
                        }

                        if (bit != 0)
                        {
                            block[zc] += 1 << this.scan.idID;
                        }
                    }
                    continue;
                }

                // A zero size with run r starts an end-of-band run of (1 << r) plus r extra bits
                // blocks, this one included. Symbol 0x20 followed by bits 1 and 0 gives 2 + 4 = 6;
                // after this block is refined eobRun is 5, and the next five blocks take the run
                // path above.
                if ((k & 0x0f) == 0)
                {
                    int bitsToShift = k >> 4;
                    eobRun = 0;

                    for (int i = 0; i < bitsToShift; i++)
                    {
                        bit = ReadBit();
                        if (bit == -1)
                        {
                            return false;
                        }

                        this.eobRun = (this.eobRun << 1) | bit;
                    }

                    eobRun += 1 << bitsToShift;

                    while (position <= this.scan.reasonCache)
                    {
                        zc = zigZag[position++];

                        if (block[zc] != 0) // Zero History
                        {
                            bit = ReadBit();
                            if (bit == -1)
                            {
                                return false;
                            }

                            if (bit != 0)
                            {
                                block[zc] += 1 << this.scan.idID;
                            }
                        }
                    }

                    this.eobRun--;

                    break;
                }
                else
                {
                    // A new coefficient: s is its bit size and r the number of zero positions to
                    // skip first. Nonzero coefficients met during the skip get correction bits and
                    // are not counted as skipped.
                    int r = k >> 4 & 15;
                    int s = k & 15;

                    value = ReceiveExtend(s);
                    if (value == 9999)
                    {
                        return false;
                    }

                    int skipped = 0;
                    // The loop counts r + 1 zero positions, so zc ends on the zero slot that
                    // receives the value. With r = 1 and two zeros at the start of the band, the
                    // first is skipped and the second receives the value.
                    do
                    {
                        zc = zigZag[position++ % zigZag.Length];

                        while (block[zc] != 0) // Zero History
                        {
                            bit = ReadBit();
                            if (bit == -1)
                            {
                                return false;
                            }

                            if (bit != 0)
                            {
                                block[zc] += 1 << this.scan.idID;
                            }

                            zc = zigZag[position++ % zigZag.Length];
                        }

                        skipped++;

                    } while (skipped <= r);

                    // Assigned rather than added, because the slot was zero; the value is placed
                    // at bit position scan.idID.
                    block[zc] = value << this.scan.idID;
                }
            }

            return true;
        } // ReadRefinementBlock

        /// <summary>
        /// Turns the coefficient planes into samples one MCU at a time over the padded image. Each
        /// block is read back with the stride ReadScanBlocks used, dequantized and transformed by
        /// InverseDct, then written over its whole footprint with upsampling. Color conversion runs
        /// per MCU once every component of that MCU holds samples.
        /// </summary>
        private void TransformBlocks()
        {
            int[] block = new int[64];
            int[] samples = new int[64];

            for (int i = 0; i < paddedHeight; i += mcuHeight)
            {
                for (int g = 0; g < paddedWidth; g += mcuWidth)
                {
                    int[] data;
                    short[] c;

                    for (int i2 = 0; i2 < this.componentCount; i2++)
                    {
                        // The quantization slot comes from the component's entry in the frame
                        // header.
                        c = quantTables[this.components[i2].reasonList];

                        int width = components[i2].userDataSet;
                        int height = components[i2].activeKeywords;
                        int segmentWidth = mcuWidth / width;
                        int segmentHeight = mcuHeight / height;
                        // Upsampling factors: both are 2 for a 1×1 component in a 16×16 MCU, and 1
                        // for the component with the largest factors.
                        int xScale = segmentWidth / 8;
                        int yScale = segmentHeight / 8;

                        for (int j = 0; j < this.mcuHeight; j += this.mcuHeight / this.components[i2].activeKeywords)
                        {
                            for (int h = 0; h < mcuWidth; h += mcuWidth / width)
                            {
                                data = planes[i2];

                                // Top-left corner of the block's footprint. Reading with stride
                                // paddedWidth × yScale matches where ReadScanBlocks stored the
                                // eight coefficient rows.
                                int dataIndex = (i + j) * paddedWidth + (g + h);

                                for (int yMin = 0, index = 0; yMin < 8; yMin++, index += 8)
                                {
                                    block[index] = data[dataIndex];
                                    block[index + 1] = data[dataIndex + 1];
                                    block[index + 2] = data[dataIndex + 2];
                                    block[index + 3] = data[dataIndex + 3];
                                    block[index + 4] = data[dataIndex + 4];
                                    block[index + 5] = data[dataIndex + 5];
                                    block[index + 6] = data[dataIndex + 6];
                                    block[index + 7] = data[dataIndex + 7];

                                    dataIndex += paddedWidth * yScale;
                                }

                                // The coefficients have been copied out into block, so the
                                // footprint can now be overwritten with samples.
                                InverseDct(c, block, samples);

                                data = this.planes[i2];

                                dataIndex = (i + j) * paddedWidth + (g + h);

                                // No upsampling: eight sample rows go into eight consecutive plane
                                // rows.
                                if (xScale == 1 && yScale == 1)
                                {
                                    for (int yMin = 0, index = 0; yMin < 8; yMin++, index += 8)
                                    {
                                        data[dataIndex] = samples[index] & 255;
                                        data[dataIndex + 1] = samples[index + 1] & 255;
                                        data[dataIndex + 2] = samples[index + 2] & 255;
                                        data[dataIndex + 3] = samples[index + 3] & 255;
                                        data[dataIndex + 4] = samples[index + 4] & 255;
                                        data[dataIndex + 5] = samples[index + 5] & 255;
                                        data[dataIndex + 6] = samples[index + 6] & 255;
                                        data[dataIndex + 7] = samples[index + 7] & 255;

                                        dataIndex += paddedWidth;
                                    }
                                }
                                else if (xScale == 2 && yScale == 2)
                                {
                                    // tmp follows the second plane row of each 2×2 pair; both
                                    // indices advance two plane rows per sample row.
                                    int tmp = dataIndex + paddedWidth;

                                    for (int yMin = 0, index = 0; yMin < 16; yMin += 2, index += 8)
                                    {
                                        data[dataIndex] = data[dataIndex + 1] = data[tmp] = data[tmp + 1] = samples[index] & 255;
                                        data[dataIndex + 2] = data[dataIndex + 3] = data[tmp + 2] = data[tmp + 3] = samples[index + 1] & 255;
                                        data[dataIndex + 4] = data[dataIndex + 5] = data[tmp + 4] = data[tmp + 5] = samples[index + 2] & 255;
                                        data[dataIndex + 6] = data[dataIndex + 7] = data[tmp + 6] = data[tmp + 7] = samples[index + 3] & 255;
                                        data[dataIndex + 8] = data[dataIndex + 9] = data[tmp + 8] = data[tmp + 9] = samples[index + 4] & 255;
                                        data[dataIndex + 10] = data[dataIndex + 11] = data[tmp + 10] = data[tmp + 11] = samples[index + 5] & 255;
                                        data[dataIndex + 12] = data[dataIndex + 13] = data[tmp + 12] = data[tmp + 13] = samples[index + 6] & 255;
                                        data[dataIndex + 14] = data[dataIndex + 15] = data[tmp + 14] = data[tmp + 15] = samples[index + 7] & 255;

                                        dataIndex += paddedWidth * 2;
                                        tmp += paddedWidth * 2;
                                    }
                                }
                                else
                                {
                                    // Any other factor pair: each sample fills an xScale-wide,
                                    // yScale-tall patch, and x8 steps down one plane row per patch
                                    // line.
                                    for (int yMin = 0, index = 0; yMin < 8; index += 8, yMin++)
                                    {
                                        int y8 = dataIndex;

                                        for (int xMin = 0, wx = 0; xMin < 8; wx += xScale, xMin++)
                                        {
                                            int x8 = y8 + wx;

                                            for (int yl = 0; yl < yScale; yl++)
                                            {
                                                for (int xl = 0; xl < xScale; xl++)
                                                {
                                                    data[x8 + xl] = samples[index + xMin] & 255;
                                                }
                                                x8 += paddedWidth;
                                            }
                                        }

                                        dataIndex += paddedWidth * yScale;
                                    }
                                }
                            }
                        }
                    }

                    // Color conversion
                    if (colorTransform != 0)
                    {
                        if (componentCount == 3) // YCbCr
                        {
                            for (int h = 0; h < mcuHeight; h++)
                            {
                                data = planes[0];
                                int offset0 = (i + h) * paddedWidth + g;
                                var data1 = planes[1];
                                int offset1 = (i + h) * paddedWidth + g;
                                var data2 = planes[2];
                                int offset2 = (i + h) * paddedWidth + g;

                                for (int f = 0; f < mcuWidth; f++)
                                {
                                    int luma = data[offset0];

                                    int p = data1[offset1] - 128;   // Cb
                                    int q = data2[offset2] - 128;   // Cr

                                    // Same 16-bit fixed-point formula as GenerateBlocks, with
                                    // clampTable clipping each result to 0..255.
                                    int red = (luma << 0x10) + 91881 * q + 0x8000 >> 0x10;
                                    data[offset0++] = clampTable[256 + red];

                                    int green = ((luma << 0x10) + (-22553 * p) - (46802 * q)) + 0x8000 >> 0x10;
                                    data1[offset1++] = clampTable[256 + green];

                                    int blue = ((luma << 0x10) + 116130 * p) + 0x8000 >> 0x10;
                                    data2[offset2++] = clampTable[256 + blue];
                                }
                            }
                        }
                        else if (componentCount == 4) // YCCK
                        {
                            // YCCK: same conversion with each of the first three channels
                            // inverted; the fourth plane is left unchanged.
                            for (int h = 0; h < mcuHeight; h++)
                            {
                                data = planes[0];
                                int offset0 = (i + h) * paddedWidth + g;
                                var data1 = planes[1];
                                int offset1 = (i + h) * paddedWidth + g;
                                var data2 = planes[2];
                                int offset2 = (i + h) * paddedWidth + g;

                                for (int f = 0; f < mcuWidth; f++)
                                {
                                    int luma = data[offset0];

                                    int p = data1[offset1] - 128;
                                    int q = data2[offset2] - 128;

                                    int red = (luma << 0x10) + 91881 * q + 0x8000 >> 0x10;
                                    data[offset0++] = 255 - clampTable[256 + red];

                                    int green = ((luma << 0x10) + (-22553 * p) - (46802 * q)) + 0x8000 >> 0x10;
                                    data1[offset1++] = 255 - clampTable[256 + green];

                                    int blue = ((luma << 0x10) + 116130 * p) + 0x8000 >> 0x10;
                                    data2[offset2++] = 255 - clampTable[256 + blue];
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Dequantizes coef in place (both arrays in natural order), then runs an integer 8×8
        /// inverse DCT as a row pass followed by a column pass, and writes samples in 0..255 to
        /// output. coef is overwritten, so the caller reloads it for every block.
        /// </summary>
        private void InverseDct(short[] quant, int[] coef, int[] output)
        {
            int t0, t1, t2, t3, t4, t5, t6, t7;
            int result;

            // quant is in natural order because ReadQuantTables stored each entry through zigZag,
            // so index hj lines up directly.
            for (int hj = 0; hj < 64; hj++)
            {
                coef[hj] = (int)coef[hj] * quant[hj];
            }

            for (int hj = 0; hj < 64; hj += 8)
            {
                // A row with only a DC term skips the butterflies, and all eight outputs equal the
                // scaled DC. For coef[hj] = 16, (5793 × 16 + 512) >> 10 = 93200 >> 10 = 91.
                if (coef[hj + 1] == 0 && coef[hj + 2] == 0 && coef[hj + 3] == 0 && coef[hj + 4] == 0 && coef[hj + 5] == 0 && coef[hj + 6] == 0 && coef[hj + 7] == 0)
                {
                    result = (5793 * coef[hj] + 512) >> 10;
                    coef[hj] = result;
                    coef[hj + 1] = result;
                    coef[hj + 2] = result;
                    coef[hj + 3] = result;
                    coef[hj + 4] = result;
                    coef[hj + 5] = result;
                    coef[hj + 6] = result;
                    coef[hj + 7] = result;
                }
                else
                {
                    // Butterfly stages pair values with rounded halving steps written as a + b + 1
                    // >> 1. Because + binds tighter than >>, each such line halves the whole sum.
                    t0 = (5793 * coef[hj] + 128) >> 8;
                    t1 = (5793 * coef[hj + 4] + 128) >> 8;
                    t2 = coef[hj + 2];
                    t3 = coef[hj + 6];
                    t4 = (2896 * (coef[hj + 1] - coef[hj + 7]) + 128) >> 8;
                    t7 = (2896 * (coef[hj + 1] + coef[hj + 7]) + 128) >> 8;
                    t5 = coef[hj + 3] << 4;
                    t6 = coef[hj + 5] << 4;

                    result = t0 - t1 + 1 >> 1;
                    t0 = t0 + t1 + 1 >> 1;
                    t1 = result;
                    result = (t2 * 3784 + t3 * 1567 + 128) >> 8;
                    t2 = (t2 * 1567 - t3 * 3784 + 128) >> 8;
                    t3 = result;
                    result = t4 - t6 + 1 >> 1;
                    t4 = t4 + t6 + 1 >> 1;
                    t6 = result;
                    result = t7 + t5 + 1 >> 1;
                    t5 = t7 - t5 + 1 >> 1;
                    t7 = result;
                    result = t0 - t3 + 1 >> 1;
                    t0 = t0 + t3 + 1 >> 1;
                    t3 = result;
                    result = t1 - t2 + 1 >> 1;
                    t1 = t1 + t2 + 1 >> 1;
                    t2 = result;
                    result = (t4 * 2276 + t7 * 3406 + 2048) >> 12;
                    t4 = (t4 * 3406 - t7 * 2276 + 2048) >> 12;
                    t7 = result;
                    result = (t5 * 799 + t6 * 4017 + 2048) >> 12;
                    t5 = (t5 * 4017 - t6 * 799 + 2048) >> 12;
                    t6 = result;

                    coef[hj] = t0 + t7;
                    coef[hj + 7] = t0 - t7;
                    coef[hj + 1] = t1 + t6;
                    coef[hj + 6] = t1 - t6;
                    coef[hj + 2] = t2 + t5;
                    coef[hj + 5] = t2 - t5;
                    coef[hj + 3] = t3 + t4;
                    coef[hj + 4] = t3 - t4;
                }
            }

            // Columns are processed in place on the row-pass results, again skipping the
            // butterflies when only the top entry is nonzero.
            for (int hj = 0; hj < 8; hj++)
            {
                if (coef[hj + 8 * 1] == 0 && coef[hj + 8 * 2] == 0 && coef[hj + 8 * 3] == 0 && coef[hj + 8 * 4] == 0 && coef[hj + 8 * 5] == 0 && coef[hj + 8 * 6] == 0 && coef[hj + 8 * 7] == 0)
                {
                    // Continuing the DC-only case, 91 becomes (5793 × 91 + 8192) >> 14 = 535355 >>
                    // 14 = 32.
                    result = (5793 * coef[hj] + 8192) >> 14;

                    coef[hj] = result;
                    coef[hj + 8 * 1] = result;
                    coef[hj + 8 * 2] = result;
                    coef[hj + 8 * 3] = result;
                    coef[hj + 8 * 4] = result;
                    coef[hj + 8 * 5] = result;
                    coef[hj + 8 * 6] = result;
                    coef[hj + 8 * 7] = result;
                }
                else
                {
                    t0 = (5793 * coef[hj] + 2048) >> 12;
                    t1 = (5793 * coef[hj + 8 * 4] + 2048) >> 12;
                    t2 = coef[hj + 8 * 2];
                    t3 = coef[hj + 8 * 6];
                    t4 = (2896 * (coef[hj + 8 * 1] - coef[hj + 8 * 7]) + 2048) >> 12;
                    t7 = (2896 * (coef[hj + 8 * 1] + coef[hj + 8 * 7]) + 2048) >> 12;
                    t5 = coef[hj + 8 * 3];
                    t6 = coef[hj + 8 * 5];

                    result = t0 - t1 + 1 >> 1;
                    t0 = t0 + t1 + 1 >> 1;
                    t1 = result;
                    result = (t2 * 3784 + t3 * 1567 + 2048) >> 12;
                    t2 = (t2 * 1567 - t3 * 3784 + 2048) >> 12;
                    t3 = result;
                    result = t4 - t6 + 1 >> 1;
                    t4 = t4 + t6 + 1 >> 1;
                    t6 = result;
                    result = t7 + t5 + 1 >> 1;
                    t5 = t7 - t5 + 1 >> 1;
                    t7 = result;
                    result = t0 - t3 + 1 >> 1;
                    t0 = t0 + t3 + 1 >> 1;
                    t3 = result;
                    result = t1 - t2 + 1 >> 1;
                    t1 = t1 + t2 + 1 >> 1;
                    t2 = result;
                    result = (t4 * 2276 + t7 * 3406 + 2048) >> 12;
                    t4 = (t4 * 3406 - t7 * 2276 + 2048) >> 12;
                    t7 = result;
                    result = (t5 * 799 + t6 * 4017 + 2048) >> 12;
                    t5 = (t5 * 4017 - t6 * 799 + 2048) >> 12;
                    t6 = result;

                    coef[hj] = t0 + t7;
                    coef[hj + 8 * 7] = t0 - t7;
                    coef[hj + 8 * 1] = t1 + t6;
                    coef[hj + 8 * 6] = t1 - t6;
                    coef[hj + 8 * 2] = t2 + t5;
                    coef[hj + 8 * 5] = t2 - t5;
                    coef[hj + 8 * 3] = t3 + t4;
                    coef[hj + 8 * 4] = t3 - t4;
                }
            }

            // Descales by 16 with rounding and adds 384 = 256 + 128, so the clampTable lookup both
            // shifts the level by 128 and clips. The traced value 32 gives (40 >> 4) + 384 = 386,
            // which becomes sample 130, and 0 becomes 128. Indices outside the table leave
            // output's previous value in place.
            for (int hj = 0; hj < 64; hj++)
            {
                int a = (coef[hj] + 8 >> 4) + 384;
                if (a >= 0 && a < clampTable.Length)
                    output[hj] = (int)clampTable[a];
            }
        }

        // Huffman

        private int DecodeHuffman(ConnectionList table)
        {
            // Reads one bit at a time, up to 16 bits, and checks the code against the canonical
            // table built by ReadHuffmanTables. For code length r + 1, userDataSet holds the first
            // code, activeKeywords the number of codes and generatorToken the index of the first
            // symbol in reasonList. Returns 9999 at end of data, at a marker, or when nothing
            // matches within 16 bits.
            short code = 0;

            for (int r = 0; ; ++r)
            {
                int bit = ReadBit();
                if (bit == -1) // EOF
                {
                    return 9999;
                }
                code = (short)((code << 1) + bit);

                // code − first < count means the code is one of this length's codes, and its
                // offset from the first code picks the symbol.
                if ((code - table.userDataSet[r + 1]) < table.activeKeywords[r + 1])
                {
                    code = (short)(code - table.userDataSet[r + 1]);

                    return table.reasonList[table.generatorToken[r + 1] + code];
                }

                if (r == 15)
                {
                    break;
                }
            }

            return 9999;
        }

        /// <summary>
        /// Reads length bits as an unsigned number and maps the lower half to negatives. For length
        /// 3, bits 010 (2) are below 4 and become 2 − 7 = −5, while 110 (6) stays 6. Returns 9999
        /// if a bit cannot be read.
        /// </summary>
        private int ReceiveExtend(int length)
        {
            int r = 0;
            for (int i = 0; i < length; i++)
            {
                int bit = ReadBit();
                if (bit == -1)
                {
                    return 9999;
                }
                r = (r << 1) + bit;
            }

            // For length 0 no bits are read. C# masks the shift count, so 1 << -1 is 1 << 31,
            // which is negative, and r stays 0.
            if (r < (1 << (length - 1)))
            {
                r -= (1 << length) - 1;
            }

            return r;
        }

        /// <summary>
        /// Returns the next entropy-coded bit, most significant first, or -1 at end of stream or
        /// when a marker interrupts the data. A 255 byte counts as data only when it is followed by
        /// a zero stuffing byte, which is consumed along with any repeated 255 fill bytes before
        /// it.
        /// </summary>
        private int ReadBit()
        {
            if (this.bitsLeft == 0)
            {
                int f;
                if ((f = ReadByte()) == -1)
                {
                    return -1;
                }

                if (f == 255)
                {
                    int w;
                    do
                    {
                        w = ReadByte();

                    } while (w == 255);

                    // Any other byte after 255 is a marker code, so the bit read fails.
                    if (w != 0)
                    {
                        return -1;
                    }
                }

                bitBuffer = f;
                this.bitsLeft = 8;
            }

            int bit = (bitBuffer >> (this.bitsLeft - 1)) & 1;
            this.bitsLeft--;
            return bit;
        }

        // JPEG decoder main

        internal bool HideControl()
        {
            // Reads marker segments until a scan header has been parsed, and then returns true. It
            // returns false at the end-of-image marker, at end of stream, when a segment reader
            // fails, or at an unhandled marker below 224. ProcessActivity calls it once for the
            // first scan and again after each decoded scan, so the tables and restart interval can
            // change between scans.
            bool remove;

            int c;
            for (remove = false; !remove; )
            {
                c = NextMarker();

                // Codes matched by neither switch fall through to the length-skip test below.
                if (c <= 196)
                {
                    if (c == -1)
                    {
                        return false;
                    }

                    switch (c)
                    {
                        case 192:
                        case 193:
                            if (!ReadBaselineFrame())
                            {
                                return false;
                            }
                            continue;

                        case 194:
                            if (!ReadProgressiveFrame())
                            {
                                return false;
                            }
                            continue;

                        case 196:
                            if (!ReadHuffmanTables())
                            {
                                return false;
                            }
                            continue;
                    }
                }
                else
                {
                    switch (c)
                    {
                        // End of image, where ProcessActivity's scan loop stops.
                        case 217:
                            return false;

                        case 218:
                            if (!ReadScanHeader())
                            {
                                return false;
                            }
                            remove = true;
                            continue;

                        case 219:
                            if (!this.ReadQuantTables())
                            {
                                return false;
                            }
                            continue;

                        case 221:
                            if (!ReadRestartInterval())
                            {
                                return false;
                            }
                            continue;

                        case 224:
                            if (!this.ReadJfif())
                            {
                                return false;
                            }
                            continue;

                        case 225:
                            ReadExif();
                            continue;

                        case 238:
                            if (!this.ReadAdobe())
                            {
                                return false;
                            }
                            continue;

                        // This marker has no length field, so it is simply passed over.
                        case 216:
                            continue;
                    }
                }

                // Unrecognized segments from 224 up are skipped by their length, which counts its
                // own two bytes.
                if (c >= 224)
                {
                    int length = ReadWord() - 2;
                    for (int hj = 0; hj < length; hj++)
                    {
                        ReadByte();
                    }
                    continue;
                }

                return false;
            }

            return true;
        }

        /// <summary>
        /// Parses a frame header for the baseline path: precision byte, height, width, component
        /// count, then for each component an id, a byte with two sampling factors and a
        /// quantization slot. Fails on a count outside 1..4, a precision other than 8, a negative
        /// size (end of stream) or sampling factors outside 1..4.
        /// </summary>
        private bool ReadBaselineFrame()
        {
            int length = ReadWord();

            int t = ReadByte();
            imageHeight = ReadWord();
            imageWidth = ReadWord();
            componentCount = ReadByte();

            if (componentCount <= 0 || componentCount > 4)
            {
                // componentCount is zeroed so that later loops over the components do nothing.
                componentCount = 0;
                return false;
            }

            if (t != 8 || imageHeight < 0 || imageWidth < 0)
            {
                return false;
            }

            for (int i = 0; i < componentCount; i++)
            {
                components[i] = new StoreList();
                components[i].generatorToken = ReadByte();

                int cs = ReadByte();
                // The high nibble is the horizontal factor and the low nibble the vertical one:
                // byte 0x21 gives 2 and 1.
                components[i].userDataSet = (cs >> 4) & 15;
                components[i].activeKeywords = cs & 15;

                if (!IsValidSampling(components[i]))
                {
                    return false;
                }

                components[i].reasonList = ReadByte();
            }

            progressive = false;
            return true;
        }

        /// <summary>
        /// Same layout and checks as ReadBaselineFrame; only the progressive flag set at the end
        /// differs.
        /// </summary>
        private bool ReadProgressiveFrame()
        {
            int length = ReadWord();

            int t = ReadByte();
            imageHeight = ReadWord();
            imageWidth = ReadWord();
            componentCount = ReadByte();

            if (componentCount <= 0 || componentCount > 4)
            {
                componentCount = 0;
                return false;
            }

            if (t != 8 || imageHeight < 0 || imageWidth < 0)
            {
                return false;
            }

            for (int i = 0; i < componentCount; i++)
            {
                components[i] = new StoreList();
                components[i].generatorToken = ReadByte();

                int cs = ReadByte();
                components[i].userDataSet = (cs >> 4) & 15;
                components[i].activeKeywords = cs & 15;

                if (!IsValidSampling(components[i]))
                {
                    return false;
                }

                components[i].reasonList = ReadByte();
            }

            progressive = true;
            return true;
        }

        /// <summary>
        /// Keeping factors in 1..4 limits the MCU to 32×32, matching the 32 row slots per
        /// component, and keeps the divisions by the factors away from zero.
        /// </summary>
        private static bool IsValidSampling(StoreList component)
        {
            return component.userDataSet >= 1 && component.userDataSet <= 4 &&
                component.activeKeywords >= 1 && component.activeKeywords <= 4;
        }

        /// <summary>
        /// Parses a scan header: the component count, then for each component an id and a byte of
        /// table selectors, then the band limits and a shift byte. Fails on a count outside 1..4,
        /// on a length that does not fit the count, or on an id missing from the frame.
        /// </summary>
        private bool ReadScanHeader()
        {
            int length = ReadWord() - 2;

            scan.userDataSet = ReadByte();
            if (scan.userDataSet <= 0 || scan.userDataSet > 4)
            {
                scan.userDataSet = 0;
                return false;
            }
            length -= 1;

            // The remaining length must be two bytes per component plus three trailing bytes. A
            // three-component scan has length 12, and 12 − 2 − 1 = 9 = 2 × 3 + 3.
            if (length != 2 * scan.userDataSet + 3)
            {
                return false;
            }

            // For a one-component image a single-component scan also counts as interleaved, so
            // baseline grayscale takes the streaming path.
            interleaved = (scan.userDataSet == componentCount);

            int i, j = 0;
            for (i = 0; i < componentCount; i++)
            {
                scan.generatorToken[i] = false;
            }

            for (i = 0; i < scan.userDataSet; i++)
            {
                int t1 = ReadByte();

                // Fast path for ids listed in frame order; otherwise every frame component is
                // searched.
                if (t1 == components[i].generatorToken)
                {
                    j = i;
                }
                else
                {
                    j = 0;
                    for (; j < componentCount; j++)
                    {
                        if (t1 == components[j].generatorToken)
                        {
                            break;
                        }
                    }

                    if (j == componentCount)
                    {
                        return false;
                    }
                }

                scan.generatorToken[j] = true;

                int t2 = ReadByte();
                // The high nibble selects the DC table and the low nibble the AC table. Both are
                // stored at the component's frame index, not its position in the scan.
                scan.activeKeywords[j] = (t2 >> 4) & 15;
                scan.reasonList[j] = t2 & 15;
            }

            // First and last coefficient of the band, then a byte whose high nibble, when nonzero,
            // makes a DC pass a refinement and whose low nibble is the left shift applied to
            // decoded values.
            scan.categoryPosition = ReadByte();
            scan.reasonCache = ReadByte();
            int t3 = ReadByte();
            scan.uriHeader = (t3 >> 4) & 15;
            scan.idID = t3 & 15;

            return true;
        }

        /// <summary>
        /// Reads one or more tables from a single segment. Each starts with a byte holding the
        /// precision in its high nibble and the slot in its low nibble, followed by 64 values in
        /// zig-zag order that are stored at their natural positions through zigZag. Precision 1
        /// reads 16-bit values, so such a table takes 129 bytes with its header byte, while
        /// precision 0 takes 65.
        /// </summary>
        private bool ReadQuantTables()
        {
            int length = ReadWord() - 2;

            while (length > 0)
            {
                int t = ReadByte();
                int precision = t >> 4 & 15;
                t &= 15;

                if (precision > 1 || t >= 4)
                {
                    return false;
                }

                // The count grows only when slots are defined in order starting from 0.
                if (t == quantTableCount)
                {
                    quantTableCount = t + 1;
                }

                for (int i = 0; i < 64; i++)
                {
                    if (precision != 0)
                    {
                        quantTables[t][zigZag[i]] = (short)ReadWord();
                    }
                    else
                    {
                        quantTables[t][zigZag[i]] = (short)ReadByte();
                    }
                }

                if (precision != 0)
                {
                    length -= 129;
                }
                else
                {
                    length -= 65;
                }
            }

            return true;
        }

        /// <summary>
        /// Reads one or more tables from a single segment. Each starts with a byte whose bit 16
        /// selects AC over DC and whose low nibble is the slot, followed by sixteen code counts for
        /// lengths 1..16 and then the symbols.
        /// </summary>
        private bool ReadHuffmanTables()
        {
            ConnectionList table;

            int length = ReadWord() - 2;

            while (length > 0)
            {
                int t = ReadByte();

                length -= 1;

                if ((t & 15) >= 4)
                {
                    return false;
                }

                if ((t & 16) != 0)
                {
                    t &= 15;
                    if (t >= acTableCount)
                    {
                        acTableCount = t + 1;
                    }
                    table = acTables[t];
                }
                else
                {
                    t &= 15;
                    if (t >= dcTableCount)
                    {
                        dcTableCount = t + 1;
                    }
                    table = dcTables[t];
                }

                short c;
                int j = 0;
                c = 0;
                // Builds the canonical first code for each length. With no codes of length 1, one
                // of length 2 and five of length 3, the first codes are 0 for length 2 and 2 for
                // length 3, since c becomes (0 + 1) << 1 = 2 and then (2 + 5) << 1 = 14. j ends as
                // the total symbol count.
                for (int i = 1; i <= 16; i++)
                {
                    int tmp = ReadByte();
                    table.generatorToken[i] = j;
                    table.userDataSet[i] = c;
                    table.activeKeywords[i] = (short)tmp;
                    j += tmp;
                    c = (short)((c + tmp) << 1);
                }

                length -= 16;

                for (int i = 0; i < j; i++)
                {
                    table.reasonList[i] = ReadByte();
                }

                length -= j;
            }

            return true;
        }

        /// <summary>
        /// The length must be exactly 4: the two length bytes plus the 16-bit interval.
        /// </summary>
        private bool ReadRestartInterval()
        {
            int length = ReadWord();

            if (length != 4)
            {
                return false;
            }

            restartInterval = ReadWord();

            return true;
        }

        /// <summary>
        /// Sets jfifFound when the segment payload starts with the five bytes 'J', 'F', 'I', 'F',
        /// 0; shorter payloads are skipped without the check. The rest of the segment is consumed
        /// either way, and the method returns false only at end of stream.
        /// </summary>
        private bool ReadJfif()
        {
            int length;

            char[] buffer = new char[5];

            length = ReadWord();
            length -= 2;

            if (length >= 5)
            {
                for (int i = 0; i < 5; i++)
                {
                    int data;
                    if ((data = ReadByte()) == -1)
                    {
                        return false;
                    }
                    buffer[i] = (char)data;
                }
                length -= 5;
                if (buffer[0] == 'J' && buffer[1] == 'F' && buffer[2] == 'I' && buffer[3] == 'F' && buffer[4] == '\0')
                {
                    this.jfifFound = true;
                }
            }

            while (length > 0)
            {
                if (ReadByte() == -1)
                {
                    return false;
                }

                length--;
            }

            return true;
        }

        /// <summary>
        /// Requires a length of at least 14: the length word plus the 12 bytes read here. If those
        /// bytes contain the string from SolutionList.UncheckAction(67857), their last byte becomes
        /// colorTransform; otherwise colorTransform goes back to -1. adobeFound is set in both
        /// cases, then the remaining length − 14 bytes are skipped.
        /// </summary>
        private bool ReadAdobe()
        {
            int length;

            char[] buffer = new char[12];

            length = ReadWord();
            if (length < 14)
            {
                return false;
            }

            for (int i = 0; i < 12; i++)
            {
                int data;
                if ((data = ReadByte()) == -1)
                {
                    return false;
                }
                buffer[i] = (char)data;
            }

            string aid = new string(buffer);

            colorTransform = aid.IndexOf(SolutionList.UncheckAction(67857)) == -1 ? -1 : buffer[11];

            adobeFound = true;

            for (int i = 14; i < length; i++)
            {
                if (ReadByte() == -1)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Reads the whole segment into memory and requires the payload to start with 'Exif'
        /// followed by a 16-bit zero. It hands the rest to MenuFactory.HidePackage with the
        /// position after those six bytes as the base offset. If the first entry set holds
        /// MenuItemProvider.lockID, its value becomes orientation. Any exception during parsing is
        /// caught, so a malformed segment leaves orientation unchanged and decoding continues.
        /// </summary>
        private void ReadExif()
        {
            byte[] buffer = new byte[64];

            int len = PdfNumberReader.ReadUShort(input, buffer) - 2;

            byte[] buf = new byte[len];

            int bytesRead = input.Read(buf, 0, len);

            Stream memoryStream = new MemoryStream(buf);

            int result = memoryStream.Read(buffer, 0, 4);

            // check 'Exif' string
            if (buffer[0] != 'E' || buffer[1] != 'x' || buffer[2] != 'i' || buffer[3] != 'f')
            {
                return;
            }
            else if (PdfNumberReader.ReadUShort(memoryStream, buffer) != 0)
            {
                return;
            }

            long baseOffset = memoryStream.Position;

            try
            {
                MenuFactory exifReader = new MenuFactory();
                exifReader.HidePackage(memoryStream, baseOffset, false, false);

                CommandDictionary entry;

                if (exifReader.UncheckAction[0].ReplaceSelection.TryGetValue(MenuItemProvider.lockID, out entry))
                {
                    this.orientation = (int)entry.GenerateGroup;
                }
            }
            catch { }
        }

        /// <summary>
        /// True only when the next marker found is 217.
        /// </summary>
        private bool ReadEndOfImage()
        {
            if (NextMarker() != 217) // EOI
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Skips bytes up to the next 255, skips repeated 255 fill bytes, and returns the byte that
        /// follows as the marker code. A 255 followed by 0 is stuffed data rather than a marker, so
        /// the search goes on. Returns -1 at end of stream.
        /// </summary>
        private int NextMarker()
        { // sync with marker

            int b1, b2;

            do
            {
                do
                {
                    b1 = ReadByte();
                } while (b1 != 255 && b1 != -1);

                if (b1 == -1)
                {
                    return -1;
                }

                do
                {
                    b2 = ReadByte();
                } while (b2 == 255);

                if (b2 == -1)
                {
                    return -1;
                }

                if (b2 != 0) // can't be zero byte
                {
                    break;
                }

            } while (true);

            return b2;
        }

        /// <summary>
        /// Big-endian 16-bit read: bytes 0x01 0x2C give 300. Returns -1 if either byte is missing,
        /// which callers then see as a length or size of -1.
        /// </summary>
        private int ReadWord()
        {
            int b1, b2;

            if ((b1 = ReadByte()) == -1)
            {
                return -1;
            }

            if ((b2 = ReadByte()) == -1)
            {
                return -1;
            }

            return ((b1 << 8) + b2);
        }

        /// <summary>
        /// Every read goes to the stream one byte at a time, and -1 marks end of stream as
        /// Stream.ReadByte defines it.
        /// </summary>
        private int ReadByte()
        {
            return this.input.ReadByte();
        }
    }
}
