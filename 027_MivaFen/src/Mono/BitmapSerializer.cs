/*
 * Decodes baseline and progressive JPEG data from a stream into 8-bit samples for one to four
 * components, and hands them out pixel by pixel. FormatPlugin resets the header state and calls
 * CloseOptions, which parses marker segments up to the first scan header. Progressive or
 * non-interleaved images are then decoded whole: each scan's coefficients go into padded
 * per-component planes through DecodeScan, and ConvertPlanes then dequantises, inverse-transforms,
 * upsamples and colour-converts them. Interleaved baseline images are instead decoded one MCU row
 * at a time into rowBuffers, and only when CloneOptions, SelectDrive or PeekSample run out of
 * buffered rows. All readers move the shared outComponent/outX/outY cursor, and all entropy-coded
 * reads go through ReadBit's bitBuffer/bitCount, which ResetScan clears at every scan start and
 * restart marker.
 */
using System;
using System.IO;
using MivaFen.Services;

namespace MivaFen.Mono
{
    /// <summary>
    /// One instance decodes one stream. Every read method advances the same cursor fields, so one
    /// instance serves one consumer at a time, and FormatPlugin must return true before any samples
    /// are read.
    /// </summary>
    internal class BitmapSerializer
    {
        /// <summary>
        /// Set by the frame header that is read: ReadProgressiveFrame sets it true and
        /// ReadBaselineFrame sets it false. Together with interleaved it picks the decoding path:
        /// whole-image planes versus streaming MCU rows.
        /// </summary>
        bool progressive;
        /// <summary>
        /// True when the scan just read covers every frame component. Only a non-progressive image
        /// whose first scan is interleaved uses the streaming rowBuffers path.
        /// </summary>
        bool interleaved;
        /// <summary>
        /// MCU size in pixels: 8 times the largest sampling factor. For example, factors 2x2, 1x1
        /// and 1x1 give a 16x16 MCU.
        /// </summary>
        int mcuWidth;
        int mcuHeight;
        /// <summary>
        /// Width and height rounded up to whole MCUs, so every block write stays inside the
        /// buffers. For example, width 100 with mcuWidth 16 gives (100+15)/16*16 = 112.
        /// </summary>
        int paddedWidth;
        int paddedHeight;
        /// <summary>
        /// -1 means undecided. 0 leaves decoded samples as they are. Any other value applies the
        /// YCbCr-to-RGB formula, and with four components it also inverts the first three channels.
        /// An Adobe segment sets it, or FormatPlugin infers it.
        /// </summary>
        int colorTransform;
        bool hasJfif;
        bool hasAdobe;
        /// <summary>
        /// Number of MCUs between restart markers, taken from the DRI segment. 0 turns off restart
        /// handling.
        /// </summary>
        int restartInterval;
        /// <summary>
        /// One past the highest table index defined so far for quantisation, DC and AC tables.
        /// </summary>
        int quantTableCount;
        int dcTableCount;
        int acTableCount;
        /// <summary>
        /// Output cursor. outComponent is the next component of the current pixel, outX and outY
        /// the pixel position. Once outY reaches height, every reader returns at once.
        /// </summary>
        int outComponent;
        int outX;
        int outY;
        /// <summary>
        /// Row within the current MCU row of rowBuffers that the cursor reads. A value of mcuHeight
        /// or more means the buffered strip is used up and the next read must decode another one.
        /// </summary>
        int bufferRow;
        /// <summary>
        /// Counts down from restartInterval once per MCU. At zero a restart marker is expected
        /// before the next MCU.
        /// </summary>
        int mcusToRestart;
        /// <summary>
        /// Restart marker code expected next. It starts at 208 for each scan and cycles through
        /// 208..215.
        /// </summary>
        int nextRestartMarker;
        /// <summary>
        /// Blocks left in a progressive end-of-band run. These blocks read no Huffman symbols, only
        /// correction bits for coefficients that are already nonzero.
        /// </summary>
        int eobRun;
        /// <summary>
        /// Byte being consumed by ReadBit, and how many of its bits are still unread. It is read
        /// most significant bit first.
        /// </summary>
        int bitBuffer;
        int bitCount;
        System.IO.Stream input;
        /// <summary>
        /// Caller's request to treat samples as CMYK and convert them to RGB in DisposeSelection's
        /// image-stream mode.
        /// </summary>
        bool cmykToRgb;
        /// <summary>
        /// Fixed-point rotation coefficients for InverseDct's butterfly stages. Products with them
        /// are rounded and shifted right by 8 or 12 bits to stay in scale.
        /// </summary>
        const int IdctCos1 = 4017;
        const int IdctSin1 = 799;
        const int IdctCos3 = 3406;
        const int IdctSin3 = 2276;
        const int IdctSin2 = 1567;
        const int IdctCos2 = 3784;
        const int IdctSqrt2 = 5793;
        const int IdctHalfSqrt2 = 2896;
        /// <summary>
        /// YCbCr-to-RGB multipliers scaled by 65536, to match the shift right by 16 in the
        /// conversion. For example, CrToR is 91881/65536 ≈ 1.402.
        /// </summary>
        const int CrToR = 91881;
        const int CbToG = -22553;
        const int CrToG = -46802;
        const int CbToB = 116130;
        /// <summary>
        /// Bias that lets clampTable be indexed with negative values, down to -256.
        /// </summary>
        const int ClampOffset = 256;
        /// <summary>
        /// An instance field, so it is 0 in every new instance, and each decoder builds its own
        /// clampTable in the constructor.
        /// </summary>
        int tableInitialized;
        int width;
        int height;
        int componentCount;
        /// <summary>
        /// Orientation from an Exif segment. It stays at 1 when no Exif segment is found or its
        /// parsing throws.
        /// </summary>
        int orientation;
        /// <summary>
        /// Frame components in header order. generatorHandle and filterList hold the horizontal and
        /// vertical sampling factors, optionsToken the quantisation table index, activeUserData the
        /// component id, and uriMap the running DC predictor.
        /// </summary>
        ToolbarToken[] components = new ToolbarToken[4];
        /// <summary>
        /// Header of the current scan. generatorHandle is its component count; activeUserData flags
        /// the components it covers; filterList and optionsToken give each component's DC and AC
        /// table index; uriMap and rootVersion are the spectral start and end; syncObjectCount and
        /// lineCollection are the successive-approximation high and low bits.
        /// </summary>
        private BookmarkStream scan
            = new BookmarkStream();
        /// <summary>
        /// Quantisation tables in natural row-major order; ReadQuantTables undoes the zig-zag order
        /// as it stores them. This matches the coefficient layout InverseDct multiplies against.
        /// </summary>
        short[][] quantTables = new short[4][];
        /// <summary>
        /// Canonical Huffman tables built by ReadHuffmanTables. For each code length,
        /// generatorHandle holds the first code, filterList the number of codes, and activeUserData
        /// the index of the first symbol in optionsToken.
        /// </summary>
        StubEditor[] dcTables = new StubEditor[4];

        StubEditor[] acTables = new StubEditor[4];
        /// <summary>
        /// For each component, up to 32 rows of paddedWidth samples holding one MCU row on the
        /// streaming path. 32 rows cover the largest MCU height of 4*8.
        /// </summary>
        int[][][] rowBuffers = new int[4][][];

        /// <summary>
        /// For each component, the whole padded image on the whole-image path. It holds accumulated
        /// DCT coefficients until ConvertPlanes replaces them with final 0..255 samples.
        /// </summary>
        int[][] planes = new int[4][];

        /// <summary>
        /// Clamp lookup: clampTable[ClampOffset + v] saturates v to 0..255 for v from -256 to 511.
        /// </summary>
        int[] clampTable = new int[768];

        /// <summary>
        /// Keeps the stream for all later reads and sets defaults. The rows in rowBuffers and the
        /// planes stay null until FormatPlugin allocates the ones the chosen path needs.
        /// </summary>
        internal BitmapSerializer(System.IO.Stream stream)
        {
            input = stream;
            // FormatPlugin does not reset colorTransform. A value set here, by an Adobe segment,
            // or by an earlier inference on this instance is kept through later header reads.
            colorTransform = -1;
            progressive = interleaved = false;
            width = height = 0;
            orientation = 1;
            mcuWidth = mcuHeight = 0;
            componentCount = 0;
            outComponent = 0;
            outX = outY = bufferRow = 0;
            rowBuffers[0] = new int[32][];
            rowBuffers[1] = new int[32][];
            rowBuffers[2] = new int[32][];
            rowBuffers[3] = new int[32][];
            quantTables[0] = new short[64];
            quantTables[1] = new short[64];
            quantTables[2] = new short[64];
            quantTables[3] = new short[64];

            dcTables[0] = new StubEditor();
            dcTables[1] = new StubEditor();
            dcTables[2] = new StubEditor();
            dcTables[3] = new StubEditor();

            acTables[0] = new StubEditor();
            acTables[1] = new StubEditor();
            acTables[2] = new StubEditor();
            acTables[3] = new StubEditor();

            int i = 0;
            int j;
            for (; i < 4; i++)
            {
                for (j = 0; j < 32; j++)
                {
                    rowBuffers[i][j] = null;
                }
                planes[i] = null;
            }

            // Fills the table in three bands. For example, v = -5 maps to 0, v = 100 to 100, and v
            // = 300 to 255.
            if (this.tableInitialized == 0)
            {
                i = -256;

                for (; i < 0; i++)
                {
                    this.clampTable[ClampOffset + i] = 0;
                }

                i = 0;

                for (; i < ClampOffset; i++)
                {
                    this.clampTable[ClampOffset + i] = i;
                }

                i = ClampOffset;

                for (; i < 512; i++)
                {
                    this.clampTable[ClampOffset + i] = 255;
                }

                this.tableInitialized = 1;
            }
        }

        /// <summary>
        /// Maps a position in zig-zag scan order to its row-major index in an 8x8 block. For
        /// example, zigZag[2] = 8 is row 1, column 0, and zigZag[63] = 63 is the bottom-right
        /// corner.
        /// </summary>
        private static int[] zigZag = {
        0, 1, 8, 16, 9, 2, 3, 10,
        17, 24, 32, 25, 18, 11, 4, 5,
        12, 19, 26, 33, 40, 48, 41, 34,
        27, 20, 13, 6, 7, 14, 21, 28,
        35, 42, 49, 56, 57, 50, 43, 36,
        29, 22, 15, 23, 30, 37, 44, 51,
        58, 59, 52, 45, 38, 31, 39, 46,
        53, 60, 61, 54, 47, 55, 62, 63
    };

        /// <summary>
        /// Header values, valid after FormatPlugin has run: width, height, component count, Exif
        /// orientation and whether an Adobe segment was seen.
        /// </summary>
        internal int NavigateDomain { get { return width; } }
        internal int ExitAddin { get { return height; } }
        internal int OrderAssistant { get { return componentCount; } }
        internal int ChangeMethod { get { return orientation; } }
        internal bool OpenAspect { get { return hasAdobe; } }

        /// <summary>
        /// Reads the headers and prepares the chosen decoding path. It returns false on a bad
        /// header, bad sampling factors or a pixel count that overflows, and then sets outY to
        /// height so every reader reports the end at once. heightOverride, when 0 or more, replaces
        /// the frame height; transform is the fallback colour transform for three-component images.
        /// </summary>
        internal bool FormatPlugin(bool convertCmyk, int heightOverride, int transform)
        {
            this.cmykToRgb = convertCmyk;
            this.progressive = this.interleaved = false;
            width = height = 0;
            componentCount = 0;
            quantTableCount = 0;
            dcTableCount = 0;
            acTableCount = 0;
            hasJfif = false;
            hasAdobe = false;
            restartInterval = 0;

            // CloseOptions consumes every segment up to and including the first scan header. It
            // returns false on end of stream, EOI or an unsupported marker.
            if (!CloseOptions())
            {
                outY = height;
                return false;
            }

            if (heightOverride >= 0)
                height = heightOverride;

            // A single-component image is decoded as 1x1 whatever factors the header declared, so
            // its MCU is one 8x8 block.
            if (componentCount == 1)
            {
                components[0].generatorHandle = components[0].filterList = 1;
            }

            int i = 0;
            for (; i < componentCount; i++)
            {
                // Factors from 1 to 4 keep the divisions by them nonzero and keep mcuHeight within
                // rowBuffers' 32 rows. The quantisation index must select one of the four tables.
                if (components[i].generatorHandle < 1 || components[i].generatorHandle > 4
                    || components[i].filterList < 1 || components[i].filterList > 4
                    || components[i].optionsToken < 0 || components[i].optionsToken >= 4)
                {
                    outY = height;
                    return false;
                }
            }

            // The MCU size comes from the largest factor of any component, not from the first
            // alone.
            this.mcuWidth = components[0].generatorHandle;
            mcuHeight = components[0].filterList;

            i = 1;
            for (; i < componentCount; i++)
            {
                if (components[i].generatorHandle > this.mcuWidth)
                    this.mcuWidth = components[i].generatorHandle;
                if (components[i].filterList > mcuHeight)
                    mcuHeight = components[i].filterList;
            }

            this.mcuWidth *= 8;
            mcuHeight *= 8;

            // When no Adobe segment decided it: three components use the transform if a JFIF
            // segment was seen; otherwise they use the caller's transform when it is not -1;
            // otherwise they skip the transform only when the component ids equal three fixed
            // values. Any other component count gets 0.
            if (colorTransform == -1)
            {
                if (this.componentCount == 3)
                {
                    if (this.hasJfif)
                        this.colorTransform = 1;
                    else
                    {
                        if (transform != -1)
                            this.colorTransform = transform;
                        else
                        {
                            if (components[0].activeUserData == 82
                                && components[1].activeUserData == 71
                                && components[2].activeUserData == 66)
                            {
                                this.colorTransform = 0;
                            }
                            else
                                this.colorTransform = 1;
                        }
                    }
                }
                else
                    this.colorTransform = 0;
            }

            int j;
            // Progressive data, or a first scan that covers only some components, needs every
            // scan's coefficients in place before any pixel can be produced. So the whole image is
            // decoded up front.
            if (progressive || !interleaved)
            {
                this.paddedWidth = ((this.width + this.mcuWidth - 1) / this.mcuWidth) * this.mcuWidth;
                this.paddedHeight = ((this.height + this.mcuHeight - 1) / this.mcuHeight) * this.mcuHeight;

                // Rejects images whose padded sample count does not fit in one array. For example,
                // 50000x50000 padded gives 2.5e9, which is above int.MaxValue.
                if ((long)this.paddedWidth * this.paddedHeight > int.MaxValue)
                {
                    outY = height;
                    return false;
                }

                i = 0;
                for (; i < componentCount; i++)
                {
                    this.planes[i] = new int[this.paddedWidth * this.paddedHeight];
                }

                bool more;
                // Decodes a scan, then reads headers up to the next scan header. CloseOptions
                // returns false at EOI, which ends the loop, and it updates the Huffman and
                // quantisation tables between scans. The restart marker sequence starts again at
                // 208 for each scan.
                do
                {
                    this.nextRestartMarker = 208;
                    ResetScan();
                    DecodeScan();
                    more = this.CloseOptions();
                }
                while (more);

                // Runs only after the last scan, because progressive coefficients are complete
                // only once every refinement pass has been applied.
                ConvertPlanes();

                this.outComponent = 0;
                this.outX = 0;
                this.outY = 0;
            }
            else
            {
                this.paddedWidth = ((this.width + this.mcuWidth - 1) / this.mcuWidth) * this.mcuWidth;

                i = 0;
                for (; i < componentCount; i++)
                {
                    j = 0;
                    for (; j < this.mcuHeight; j++)
                    {
                        this.rowBuffers[i][j] = new int[this.paddedWidth];
                    }
                }

                this.outComponent = 0;
                this.outX = 0;
                this.outY = 0;

                // Setting bufferRow to mcuHeight marks the buffer as used up, so the first read
                // calls DecodeMcuRow. The bit buffer is still cleared and the restart countdown
                // set here.
                this.bufferRow = this.mcuHeight;
                this.nextRestartMarker = 208;
                ResetScan();
            }
            return true;
        }

        /// <summary>
        /// Writes the whole image to output. In image-stream mode it writes 3 bytes per pixel into
        /// the first strip of a PdfImageStream; otherwise it writes raw rows of bytesPerPixel *
        /// width bytes. bytesPerPixel equals the component count, except that it is 4 when there
        /// are three components and CMYK conversion was requested.
        /// </summary>
        internal void DisposeSelection(System.IO.Stream output, bool toImageStream)
        {
            int bytesPerPixel = this.componentCount == 3 && this.cmykToRgb ? 4 : this.componentCount;

            byte[] pixel;
            double red;
            double green;
            double blue;
            double[] cmyk;
            byte redByte;
            byte greenByte;
            byte blueByte;
            int pixelIndex;

            if (toImageStream)
            {
                pixel = new byte[bytesPerPixel];
                // In this mode output must be a PdfImageStream: the as-cast yields null for any
                // other stream, and reading Strips then throws. The strip must hold at least width
                // * height * 3 bytes.
                byte[] strip
                = ((object)output as MivaFen.Core.PdfImageStream).Strips[0];

                // CMYK mode. Each pixel's four bytes are scaled to 0..1, converted by
                // PdfColorUtility and rounded back to bytes. For example, a red result of 0.5
                // becomes (byte)(127.5 + 0.5) = 128.
                if (this.cmykToRgb)
                {
                    red = 0;
                    green = 0;
                    blue = 0;
                    cmyk = new double[4];

                    redByte = 0;
                    greenByte = 0;
                    blueByte = 0;

                    for (pixelIndex = 0; pixelIndex < this.width
                    * this.height; pixelIndex++)
                    {

                        SelectDrive(pixel, 0);

                        cmyk[0] = pixel[0] / 255.0;
                        cmyk[1] = pixel[1] / 255.0;
                        cmyk[2] = pixel[2] / 255.0;
                        cmyk[3] = pixel[3] / 255.0;

                        MivaFen.Graphics.PdfColorUtility.ConvertCmykToRgb(cmyk, 0,
                            ref red, ref green, ref blue);

                        redByte = (byte)(red * 255.0 + 0.5);
                        greenByte = (byte)(green * 255.0 + 0.5);
                        blueByte = (byte)(blue * 255.0 + 0.5);

                        strip[pixelIndex * 3] = redByte;
                        strip[pixelIndex * 3 + 1] = greenByte;
                        strip[pixelIndex * 3 + 2] = blueByte;
                    }
                    return;
                }

                // Copies the first three bytes of each pixel as RGB. SelectDrive fills
                // componentCount bytes into pixel, which is sized by bytesPerPixel.
                for (pixelIndex = 0; pixelIndex < this.width
                * this.height; pixelIndex++)
                {

                    SelectDrive(pixel, 0);

                    strip[pixelIndex * 3] = pixel[0];
                    strip[pixelIndex * 3 + 1] = pixel[1];
                    strip[pixelIndex * 3 + 2] = pixel[2];
                }
                return;
            }

            // Raw mode. SelectDrive fills one pixel at a time into the line, and each finished
            // line is written in one call.
            byte[] line = new byte[bytesPerPixel * this.width];

            for (int y = 0; y < this.height; y++)
            {
                int offset = 0;
                for (int x = 0; x < this.width; x++)
                {
                    SelectDrive(line, offset);

                    offset += bytesPerPixel;
                }

                output.Write(line, 0, line.Length);
            }
        }

        /// <summary>
        /// Drops every row buffer and plane so the memory can be reclaimed once decoding is
        /// finished.
        /// </summary>
        internal void ExitQueue()
        {
            for (int i = 0; i < 4; i++)
            {
                for (int j = 0; j < 32; j++)
                {
                    rowBuffers[i][j] = null;
                }
                planes[i] = null;
            }
        }

        /// <summary>
        /// Returns the next sample and advances the cursor. Components of a pixel come out in
        /// order, then the next pixel: c0, c1, c2 of (0,0), then of (1,0), and so on. It returns -1
        /// once all rows are read, or when the next MCU row fails to decode.
        /// </summary>
        internal int CloneOptions()
        {
            if (this.outY >= this.height)
                return -1;

            int sample;

            if (this.progressive || !this.interleaved)
            {
                sample = planes[this.outComponent]
                [this.outY * this.paddedWidth + this.outX];

                this.outComponent++;
                if (this.outComponent == this.componentCount)
                {
                    this.outComponent = 0;
                    this.outX++;
                    if (this.outX == this.width)
                    {
                        this.outX = 0;
                        this.outY++;
                    }
                }
            }
            else
            {
                // On the streaming path the next strip is decoded when the buffered rows are used
                // up. A decode failure ends the image by moving outY to height.
                if (this.bufferRow >= this.mcuHeight)
                {
                    if (!this.DecodeMcuRow())
                    {
                        this.outY = this.height;
                        return -1;
                    }

                    this.outComponent = 0;
                    this.outX = 0;
                    this.bufferRow = 0;
                }

                sample = rowBuffers[this.outComponent][this.bufferRow][this.outX];

                this.outComponent++;
                if (this.outComponent == this.componentCount)
                {
                    this.outComponent = 0;
                    this.outX++;
                    if (this.outX == this.width)
                    {
                        this.outX = 0;
                        this.outY++;
                        // bufferRow moves only at the end of a pixel row. After mcuHeight rows the
                        // next read refills the buffer.
                        this.bufferRow++;
                        if (this.outY == this.height)
                        {
                            // After the last row the EOI marker is consumed. Its result is not
                            // checked.
                            this.ReadEndOfImage();
                        }
                    }
                }
            }
            return sample;
        }

        /// <summary>
        /// Writes all components of the current pixel into buffer, starting at offset, and moves to
        /// the next pixel. buffer needs componentCount bytes from offset. It does nothing once
        /// every row has been read.
        /// </summary>
        internal void SelectDrive(byte[] buffer, int offset)
        {
            if (this.outY >= this.height)
                return;

            int i;

            if (this.progressive || !this.interleaved)
            {
                for (i = 0; i < this.componentCount; i++)
                {
                    // The byte cast keeps the low 8 bits. Samples are already 0..255 here because
                    // ConvertPlanes masks them with 255.
                    buffer[offset + i] = (byte)planes[i]
                    [this.outY * this.paddedWidth + this.outX];
                }

                this.outComponent = 0;
                this.outX++;
                if (this.outX == this.width)
                {
                    this.outX = 0;
                    this.outY++;
                }
            }
            else
            {
                if (this.bufferRow >= this.mcuHeight)
                {
                    if (!this.DecodeMcuRow())
                    {
                        this.outY = this.height;
                        return;
                    }

                    this.outComponent = 0;
                    this.outX = 0;
                    this.bufferRow = 0;
                }

                for (i = 0; i < this.componentCount; i++)
                {
                    // Streaming samples come from InverseDct's clamp table and the colour
                    // conversion, so they are already within 0..255.
                    buffer[i + offset] =
                        (byte)rowBuffers[i][this.bufferRow][this.outX];
                }

                this.outComponent = 0;
                this.outX++;
                if (this.outX == this.width)
                {
                    this.outX = 0;
                    this.outY++;
                    this.bufferRow++;
                    if (this.outY == this.height)
                    {
                        this.ReadEndOfImage();
                    }
                }
            }
        }

        /// <summary>
        /// Returns the sample CloneOptions would return, without moving the cursor. On the
        /// streaming path it may still decode a new MCU row and reset the cursor to the start of
        /// that strip.
        /// </summary>
        private int PeekSample()
        {
            if (this.outY >= this.height)
                return -1;

            if (this.progressive || !this.interleaved)
                return planes[this.outComponent][this.outY * this.paddedWidth + this.outX];

            if (this.bufferRow >= this.mcuHeight)
            {
                if (!this.DecodeMcuRow())
                {
                    this.outY = this.height;
                    return -1;
                }

                this.outComponent = 0;
                this.outX = 0;
                this.bufferRow = 0;
            }

            return rowBuffers[this.outComponent][this.bufferRow][this.outX];
        }

        /// <summary>
        /// Starts a scan or a restart interval. It drops leftover bits so decoding resumes at a
        /// byte boundary, reloads the restart countdown, and zeroes every DC predictor and any
        /// end-of-band run.
        /// </summary>
        private void ResetScan()
        {
            this.bitCount = 0;
            this.mcusToRestart = this.restartInterval;
            for (int i = 0; i < this.componentCount; i++)
            {
                components[i].uriMap = 0;
            }
            this.eobRun = 0;
        }

        /// <summary>
        /// Decodes one strip of MCUs across the image into rowBuffers. Each component's blocks are
        /// transformed and upsampled, then colour-converted per MCU. It returns false when a block
        /// fails to decode or an expected restart marker is missing.
        /// </summary>
        private bool DecodeMcuRow()
        {
            int[] block = new int[64];
            int[] samples = new int[64];
            int[] row;
            int[] nextRow;
            int cb;
            int cr;
            int red;
            int green;
            int blue;

            int mcuX = 0;
            // Steps one MCU at a time. The last MCU may reach into padding, up to paddedWidth,
            // which the row buffers are sized for.
            while (mcuX < this.width)
            {
                // When the countdown reaches zero, the next marker must be the expected restart
                // marker. Afterwards the expected marker moves on, wrapping from 215 back to 208,
                // and the predictors are reset.
                if (this.restartInterval > 0 && this.mcusToRestart == 0)
                {
                    if (this.ReadMarker() != this.nextRestartMarker)
                        return false;

                    this.nextRestartMarker++;
                    if (this.nextRestartMarker == 216)
                        this.nextRestartMarker = 208;

                    this.ResetScan();
                }

                for (int c = 0; c < this.componentCount; c++)
                {
                    // Pixels covered by one block of this component. For example, with mcuWidth
                    // 16, factor 1 gives 16 (the block is widened twofold) and factor 2 gives 8
                    // (two blocks side by side).
                    int stepX = this.mcuWidth / components[c].generatorHandle;
                    int stepY = this.mcuHeight / components[c].filterList;
                    int scaleX = stepX / 8;
                    int scaleY = stepY / 8;

                    int blockY = 0;
                    while (blockY < this.mcuHeight)
                    {
                        int blockX = 0;
                        while (blockX < this.mcuWidth)
                        {
                            // The DC predictor is passed by reference so that each block's DC
                            // difference builds on the previous block of the same component.
                            if (!DecodeBlock(this.dcTables[this.scan.filterList[c]],
                                this.acTables[this.scan.optionsToken[c]],
                                ref components[c].uriMap,
                                block))
                                return false;

                            // Turns the block into 64 clamped samples in row-major order. The
                            // quantisation table comes from the frame component, not from the
                            // scan.
                            InverseDct(this.quantTables[components[c].optionsToken], block, samples);

                            int baseX = mcuX + blockX;
                            int t;
                            int z;

                            // Full-resolution component: the eight sample rows are copied straight
                            // into eight buffer rows.
                            if (scaleX == 1 && scaleY == 1)
                            {
                                t = 0;
                                z = 0;
                                while (t < 8)
                                {
                                    row = this.rowBuffers[c][blockY + t];
                                    row[baseX] = samples[z];
                                    row[baseX + 1] = samples[z + 1];
                                    row[baseX + 2] = samples[z + 2];
                                    row[baseX + 3] = samples[z + 3];
                                    row[baseX + 4] = samples[z + 4];
                                    row[baseX + 5] = samples[z + 5];
                                    row[baseX + 6] = samples[z + 6];
                                    row[baseX + 7] = samples[z + 7];
                                    t++;
                                    z += 8;
                                }
                            }
                            else if (scaleX == 2 && scaleY == 2)
                            {
                                t = 0;
                                z = 0;
                                while (t < 16)
                                {
                                    row = this.rowBuffers[c][blockY + t];
                                    nextRow = this.rowBuffers[c][blockY + t + 1];

                                    row[baseX] = row[baseX + 1] = nextRow[baseX] = nextRow[baseX + 1] = samples[z];
                                    row[baseX + 2] = row[baseX + 3] = nextRow[baseX + 2] = nextRow[baseX + 3] = samples[z + 1];
                                    row[baseX + 4] = row[baseX + 5] = nextRow[baseX + 4] = nextRow[baseX + 5] = samples[z + 2];
                                    row[baseX + 6] = row[baseX + 7] = nextRow[baseX + 6] = nextRow[baseX + 7] = samples[z + 3];
                                    row[baseX + 8] = row[baseX + 9] = nextRow[baseX + 8] = nextRow[baseX + 9] = samples[z + 4];
                                    row[baseX + 10] = row[baseX + 11] = nextRow[baseX + 10] = nextRow[baseX + 11] = samples[z + 5];
                                    row[baseX + 12] = row[baseX + 13] = nextRow[baseX + 12] = nextRow[baseX + 13] = samples[z + 6];
                                    row[baseX + 14] = row[baseX + 15] = nextRow[baseX + 14] = nextRow[baseX + 15] = samples[z + 7];

                                    t += 2;
                                    z += 8;
                                }
                            }
                            else
                            {
                                z = 0;
                                int offsetY = 0;
                                for (t = 0; t < 8; t++)
                                {
                                    int offsetX = 0;
                                    for (int s = 0; s < 8; s++)
                                    {
                                        for (int yy = 0; yy < scaleY; yy++)
                                        {
                                            for (int xx = 0; xx < scaleX; xx++)
                                            {
                                                this.rowBuffers[c][blockY + offsetY + yy][baseX + offsetX + xx] =
                                                    samples[z];
                                            }
                                        }

                                        z++;
                                        offsetX += scaleX;
                                    }

                                    offsetY += scaleY;
                                }
                            }

                            blockX += stepX;
                        }

                        blockY += stepY;
                    }
                }

                // The countdown goes down once per MCU. It is only compared with zero when
                // restartInterval is positive.
                --this.mcusToRestart;
                // Converts the whole MCU once every component has been placed. Adding 32768 before
                // the shift right by 16 rounds to nearest. For example, Y = 128 with Cb = Cr = 128
                // gives cb = cr = 0, so red = green = blue = 128.
                if (this.colorTransform != 0)
                {
                    if (this.componentCount == 3)
                    {
                        for (int yy = 0; yy < mcuHeight; yy++)
                        {
                            for (int xx = 0; xx < mcuWidth; xx++)
                            {
                                int luma = rowBuffers[0][yy][mcuX + xx];
                                cb = rowBuffers[1][yy][mcuX + xx] - 128;
                                cr = rowBuffers[2][yy][mcuX + xx] - 128;

                                red = ((luma << 16) + CrToR * cr + 32768) >> 16;
                                rowBuffers[0][yy][mcuX + xx] = this.clampTable[ClampOffset + red];

                                green = ((luma << 16) + CbToG * cb + CrToG * cr + 32768) >> 16;
                                rowBuffers[1][yy][mcuX + xx] = this.clampTable[ClampOffset + green];

                                blue = ((luma << 16) + CbToB * cb + 32768) >> 16;
                                rowBuffers[2][yy][mcuX + xx] = this.clampTable[ClampOffset + blue];
                            }
                        }
                    }
                    else if (this.componentCount == 4)
                    {
                        for (int yy = 0; yy < mcuHeight; yy++)
                        {
                            for (int xx = 0; xx < mcuWidth; xx++)
                            {
                                int luma = rowBuffers[0][yy][mcuX + xx];
                                cb = rowBuffers[1][yy][mcuX + xx] - 128;
                                cr = rowBuffers[2][yy][mcuX + xx] - 128;

                                red = ((luma << 16) + CrToR * cr + 32768) >> 16;
                                rowBuffers[0][yy][mcuX + xx] = 255 - this.clampTable[ClampOffset + red];

                                green = ((luma << 16) + CbToG * cb + CrToG * cr + 32768) >> 16;
                                rowBuffers[1][yy][mcuX + xx] = 255 - this.clampTable[ClampOffset + green];

                                blue = ((luma << 16) + CbToB * cb + 32768) >> 16;
                                rowBuffers[2][yy][mcuX + xx] = 255 - this.clampTable[ClampOffset + blue];
                            }
                        }
                    }
                }

                mcuX += this.mcuWidth;
            }

            return true;
        }

        /// <summary>
        /// Decodes one scan's coefficients into planes without transforming them. Each block is
        /// loaded from its plane, updated, and stored back, so progressive passes build on one
        /// another. It stops quietly on a decode error or a wrong restart marker, and leaves the
        /// remaining blocks as they were.
        /// </summary>
        private void DecodeScan()
        {
            int[] block = new int[64];
            int unitWidth;
            int unitHeight;
            int c;

            // A scan with one component walks that component block by block. Its unit is one
            // block's pixel footprint; for example, with mcuWidth 16 and factor 1 the unit is 16
            // pixels wide. Multi-component scans walk whole MCUs.
            if (this.scan.generatorHandle == 1)
            {
                c = 0;

                for (; c < this.componentCount; c++)
                {
                    if (this.scan.activeUserData[c])
                        break;
                }

                unitWidth = this.mcuWidth
                / this.components[c].generatorHandle;

                unitHeight = this.mcuHeight
                / this.components[c].filterList;
            }
            else
            {
                unitWidth = this.mcuWidth;
                unitHeight = this.mcuHeight;
            }

            int y = 0;

            // The walk stops at the real height and width, not the padded size. Units that start
            // inside the image may still reach into padding.
            while (y < height)
            {
                int x = 0;
                while (x < width)
                {
                    if (this.restartInterval > 0 && this.mcusToRestart == 0)
                    {
                        if (this.ReadMarker() != this.nextRestartMarker)
                            return;

                        this.nextRestartMarker++;
                        if (this.nextRestartMarker == 216)
                            this.nextRestartMarker = 208;

                        this.ResetScan();
                    }

                    for (c = 0; c < this.componentCount; c++)
                    {
                        if (this.scan.activeUserData[c])
                        {
                            int stepX = this.mcuWidth / this.components[c].generatorHandle;
                            int stepY = this.mcuHeight / this.components[c].filterList;
                            // Coefficients are stored in the plane where the block's pixels start:
                            // 8 adjacent columns per row, one row every scaleY plane rows.
                            // ConvertPlanes reads them back with the same stride.
                            int scaleY = stepY / 8;

                            int blockY = 0;
                            while (blockY < unitHeight)
                            {
                                int blockX = 0;
                                while (blockX < unitWidth)
                                {
                                    int[] plane = this.planes[c];

                                    int index = ((y + blockY) * this.paddedWidth)
                                    + (x + blockX);
                                    int row = 0;
                                    int k = 0;

                                    while (row < 8)
                                    {
                                        block[k] = plane[index];
                                        block[k + 1] = plane[index + 1];
                                        block[k + 2] = plane[index + 2];
                                        block[k + 3] = plane[index + 3];
                                        block[k + 4] = plane[index + 4];
                                        block[k + 5] = plane[index + 5];
                                        block[k + 6] = plane[index + 6];
                                        block[k + 7] = plane[index + 7];

                                        index += this.paddedWidth * scaleY;
                                        row++;
                                        k += 8;
                                    }

                                    // The frame type decides the block decoder. Both take the
                                    // block's earlier contents and add to it.
                                    if (this.progressive)
                                    {
                                        if (!this.DecodeProgressiveBlock(
                                        this.dcTables[this.scan.filterList[c]],
                                        this.acTables[this.scan.optionsToken[c]],
                                        ref this.components[c].uriMap,
                                        block))
                                        {
                                            return;
                                        }
                                    }
                                    else
                                    {
                                        if (!this.DecodeBlock(
                                        this.dcTables[this.scan.filterList[c]],
                                        this.acTables[this.scan.optionsToken[c]],
                                        ref this.components[c].uriMap,
                                        block))
                                        {
                                            return;
                                        }
                                    }

                                    plane = this.planes[c];

                                    index = ((y + blockY) * this.paddedWidth)
                                    + (x + blockX);
                                    row = 0;
                                    k = 0;

                                    while (row < 8)
                                    {
                                        plane[index] = block[k];
                                        plane[index + 1] = block[k + 1];
                                        plane[index + 2] = block[k + 2];
                                        plane[index + 3] = block[k + 3];
                                        plane[index + 4] = block[k + 4];
                                        plane[index + 5] = block[k + 5];
                                        plane[index + 6] = block[k + 6];
                                        plane[index + 7] = block[k + 7];

                                        index += this.paddedWidth * scaleY;
                                        row++;
                                        k += 8;
                                    }

                                    blockX += stepX;
                                }

                                blockY += stepY;
                            }
                        }
                    }

                    // One decrement per unit, matching how a single-component scan counts restart
                    // intervals in blocks.
                    --this.mcusToRestart;

                    x += unitWidth;
                }

                y += unitHeight;
            }
        }

        /// <summary>
        /// Sequential Huffman decoding of one 8x8 block. The DC difference is added to the
        /// predictor and the AC coefficients are placed in natural order through zigZag. It returns
        /// false when the bits run out or a code or extra-bit read fails (the 9999 sentinel).
        /// </summary>
        private bool DecodeBlock(StubEditor dcTable, StubEditor acTable, ref int dcPredictor, int[] block)
        {
            int run;
            int symbol = this.DecodeHuffman(dcTable);
            if (symbol == 9999)
                return false;

            int value;
            if (symbol > 0)
            {
                value = this.ReceiveExtend(symbol);
                if (value == 9999)
                    return false;
            }
            else
            {
                value = 0;
            }

            // The DC coefficient becomes the updated predictor, which is written back through the
            // reference for the next block.
            block[0] = dcPredictor = dcPredictor + value;

            int k = 1;
            for (; k < 64; k++)
            {
                block[k] = 0;
            }

            k = 1;
            while (k < 64)
            {
                // Symbol 240 stands for a run of sixteen zeros. Up to three of them in a row add
                // to run before the real symbol is read.
                run = 0;
                symbol = this.DecodeHuffman(acTable);
                while (symbol == 240 && run < 48)
                {
                    run += 16;
                    symbol = this.DecodeHuffman(acTable);
                }

                if (symbol == 9999)
                    return false;

                // Symbol 0 ends the block, and the remaining coefficients stay zero from the
                // clearing above.
                if (symbol == 0)
                    break;

                // High nibble is the zero run, low nibble the number of extra bits. For example,
                // symbol 50 means run 3 and a 2-bit value: k skips three positions and stores at
                // zigZag[k].
                run += (symbol >> 4) & 15;
                value = this.ReceiveExtend(symbol & 15);
                if (value == 9999)
                    return false;

                // When the run goes past position 63 the value is dropped and the loop ends.
                k += run;
                if (k < 64)
                {
                    block[zigZag[k++]] = value;
                }
            }

            return true;
        }

        /// <summary>
        /// Decodes one band of a progressive scan into a block that already holds earlier passes.
        /// The band runs from scan.uriMap to scan.rootVersion, and values are shifted left by the
        /// scan's low bit position. The AC part serves first and refinement passes alike: nonzero
        /// coefficients passed over read one correction bit each, and zero positions count toward
        /// runs.
        /// </summary>
        private bool DecodeProgressiveBlock(StubEditor dcTable, StubEditor acTable, ref int dcPredictor, int[] block)
        {
            int run;
            int size;
            int value;
            int bit;
            int symbol;
            // Decoding starts at the spectral start. Position 0 is the DC coefficient.
            int k = this.scan.uriMap;

            if (k == 0)
            {
                if (this.scan.syncObjectCount == 0)
                {
                    size = this.DecodeHuffman(dcTable);
                    if (size == 9999)
                        return false;

                    if (size > 0)
                    {
                        value = this.ReceiveExtend(size);
                        if (value == 9999)
                            return false;
                    }
                    else
                    {
                        value = 0;
                    }

                    // First DC pass: the decoded difference is added to the predictor, and the
                    // shifted result is added into block[0].
                    block[0] += (dcPredictor = dcPredictor + value) << this.scan.lineCollection;
                }
                else
                {
                    // DC refinement: one raw bit adds the next lower bit of precision.
                    bit = this.ReadBit();
                    if (bit == -1)
                        return false;

                    block[0] += bit << this.scan.lineCollection;
                }

                k++;
            }

            // A spectral end of 0 means a DC-only scan, so no AC work is done.
            if (this.scan.rootVersion == 0)
                return true;

            int position;
            int count;

            // Inside an end-of-band run the block reads no symbols. It only refines its nonzero
            // coefficients in the band and then uses up one block of the run.
            if (this.eobRun > 0)
            {
                while (k <= this.scan.rootVersion)
                {
                    position = zigZag[k++];
                    if (block[position] != 0)
                    {
                        bit = this.ReadBit();
                        if (bit == -1)
                            return false;
                        if (bit != 0)
                            block[position] += block[position] > 0 ? 1 << this.scan.lineCollection : -(1 << this.scan.lineCollection);
                    }
                }

                this.eobRun--;
                return true;
            }

            while (k <= this.scan.rootVersion)
            {
                symbol = this.DecodeHuffman(acTable);
                if (symbol == 9999)
                    return false;

                // Symbol 240 skips sixteen zero positions, refining any nonzero coefficients it
                // passes. The modulo keeps the zigZag index within 0..63.
                if (symbol == 240)
                {
                    count = 0;
                    while (count < 16)
                    {
                        position = zigZag[k++ % zigZag.Length];
                        if (block[position] == 0)
                        {
                            count++;
                        }
                        else
                        {
                            bit = this.ReadBit();
                            if (bit == -1)
                                return false;
                            if (bit != 0)
                                block[position] += block[position] > 0 ? 1 << this.scan.lineCollection : -(1 << this.scan.lineCollection);
                        }
                    }
                }
                else if ((symbol & 15) == 0)
                {
                    run = symbol >> 4;
                    this.eobRun = 0;
                    for (count = 0; count < run; count++)
                    {
                        bit = this.ReadBit();
                        if (bit == -1)
                            return false;
                        this.eobRun = (this.eobRun << 1) | bit;
                    }

                    this.eobRun += 1 << run;

                    while (k <= this.scan.rootVersion)
                    {
                        position = zigZag[k++];
                        if (block[position] != 0)
                        {
                            bit = this.ReadBit();
                            if (bit == -1)
                                return false;
                            if (bit != 0)
                                block[position] += block[position] > 0 ? 1 << this.scan.lineCollection : -(1 << this.scan.lineCollection);
                        }
                    }

                    this.eobRun--;
                    return true;
                }
                else
                {
                    run = (symbol >> 4) & 15;
                    size = symbol & 15;
                    value = this.ReceiveExtend(size);
                    if (value == 9999)
                        return false;

                    count = 0;
                    do
                    {
                        position = zigZag[k++ % zigZag.Length];
                        while (block[position] != 0)
                        {
                            bit = this.ReadBit();
                            if (bit == -1)
                                return false;
                            if (bit != 0)
                                block[position] += block[position] > 0 ? 1 << this.scan.lineCollection : -(1 << this.scan.lineCollection);

                            position = zigZag[k++ % zigZag.Length];
                        }

                        count++;
                    }
                    while (count <= run);

                    // position is the zero slot found after the last counted run step.
                    block[position] = value << this.scan.lineCollection;
                }
            }

            return true;
        }

        /// <summary>
        /// Turns the accumulated coefficients into samples, MCU by MCU over the padded image. Each
        /// block is read with the same strided layout DecodeScan used, transformed, and written
        /// back upsampled; the colour transform then runs over the MCU. Each block's coefficients
        /// lie inside the area its own samples cover, so writing samples back never overwrites a
        /// block that has not been transformed yet.
        /// </summary>
        private void ConvertPlanes()
        {
            int[] block = new int[64];
            int[] samples = new int[64];
            short[] quantTable;
            int cb;
            int cr;
            int red;
            int green;
            int blue;

            int y = 0;
            while (y < this.paddedHeight)
            {
                int x = 0;
                while (x < this.paddedWidth)
                {
                    int[] plane;
                    int[] cbPlane;
                    int[] crPlane;

                    for (int c = 0; c < this.componentCount; c++)
                    {
                        quantTable = this.quantTables[this.components[c].optionsToken];
                        int stepX = this.mcuWidth / this.components[c].generatorHandle;
                        int stepY = this.mcuHeight / this.components[c].filterList;
                        int scaleX = stepX / 8;
                        int scaleY = stepY / 8;

                        int blockY = 0;
                        while (blockY < this.mcuHeight)
                        {
                            int blockX = 0;
                            while (blockX < this.mcuWidth)
                            {
                                plane = this.planes[c];
                                int index = ((y + blockY) * this.paddedWidth) + (x + blockX);
                                int n = 0;
                                int t = 0;

                                while (n < 8)
                                {
                                    block[t] = plane[index];
                                    block[t + 1] = plane[index + 1];
                                    block[t + 2] = plane[index + 2];
                                    block[t + 3] = plane[index + 3];
                                    block[t + 4] = plane[index + 4];
                                    block[t + 5] = plane[index + 5];
                                    block[t + 6] = plane[index + 6];
                                    block[t + 7] = plane[index + 7];

                                    index += this.paddedWidth * scaleY;
                                    n++;
                                    t += 8;
                                }

                                InverseDct(quantTable, block, samples);

                                plane = this.planes[c];
                                index = ((y + blockY) * this.paddedWidth) + (x + blockX);

                                if (scaleX == 1 && scaleY == 1)
                                {
                                    n = 0;
                                    t = 0;
                                    while (n < 8)
                                    {
                                        // Masking with 255 keeps each stored sample within 0..255
                                        // for SelectDrive's byte cast.
                                        plane[index] = samples[t] & 255;
                                        plane[index + 1] = samples[t + 1] & 255;
                                        plane[index + 2] = samples[t + 2] & 255;
                                        plane[index + 3] = samples[t + 3] & 255;
                                        plane[index + 4] = samples[t + 4] & 255;
                                        plane[index + 5] = samples[t + 5] & 255;
                                        plane[index + 6] = samples[t + 6] & 255;
                                        plane[index + 7] = samples[t + 7] & 255;

                                        index += this.paddedWidth;
                                        n++;
                                        t += 8;
                                    }
                                }
                                else if (scaleX == 2 && scaleY == 2)
                                {
                                    // below points one plane row lower, so each sample fills a 2x2
                                    // square. Both pointers advance two rows per sample row.
                                    int below = index + this.paddedWidth;
                                    n = 0;
                                    t = 0;
                                    while (n < 16)
                                    {
                                        plane[index] = plane[index + 1] = plane[below] = plane[below + 1] = samples[t] & 255;
                                        plane[index + 2] = plane[index + 3] = plane[below + 2] = plane[below + 3] = samples[t + 1] & 255;
                                        plane[index + 4] = plane[index + 5] = plane[below + 4] = plane[below + 5] = samples[t + 2] & 255;
                                        plane[index + 6] = plane[index + 7] = plane[below + 6] = plane[below + 7] = samples[t + 3] & 255;
                                        plane[index + 8] = plane[index + 9] = plane[below + 8] = plane[below + 9] = samples[t + 4] & 255;
                                        plane[index + 10] = plane[index + 11] = plane[below + 10] = plane[below + 11] = samples[t + 5] & 255;
                                        plane[index + 12] = plane[index + 13] = plane[below + 12] = plane[below + 13] = samples[t + 6] & 255;
                                        plane[index + 14] = plane[index + 15] = plane[below + 14] = plane[below + 15] = samples[t + 7] & 255;

                                        index += this.paddedWidth * 2;
                                        below += this.paddedWidth * 2;
                                        n += 2;
                                        t += 8;
                                    }
                                }
                                else
                                {
                                    // General ratio: each sample fills a scaleY by scaleX
                                    // rectangle, starting offsetX columns into the block's area.
                                    t = 0;
                                    n = 0;
                                    while (n < 8)
                                    {
                                        int m = 0;
                                        int offsetX = 0;
                                        while (m < 8)
                                        {
                                            int target = index + offsetX;
                                            for (int r = 0; r < scaleY; r++)
                                            {
                                                for (int q = 0; q < scaleX; q++)
                                                {
                                                    plane[target + q] = samples[t] & 255;
                                                }
                                                target += this.paddedWidth;
                                            }

                                            t++;
                                            m++;
                                            offsetX += scaleX;
                                        }

                                        index += this.paddedWidth * scaleY;
                                        n++;
                                    }
                                }

                                blockX += stepX;
                            }

                            blockY += stepY;
                        }
                    }

                    // Converts the mcuHeight by mcuWidth region at (x, y) in all planes, with the
                    // same fixed-point formulas and the same four-component inversion as
                    // DecodeMcuRow.
                    if (this.colorTransform != 0)
                    {
                        if (this.componentCount == 3)
                        {
                            for (int l = 0; l < this.mcuHeight; l++)
                            {
                                plane = this.planes[0];
                                cbPlane = this.planes[1];
                                crPlane = this.planes[2];
                                int index = ((y + l) * this.paddedWidth) + x;

                                for (int k = 0; k < this.mcuWidth; k++)
                                {
                                    int luma = plane[index];
                                    cb = cbPlane[index] - 128;
                                    cr = crPlane[index] - 128;

                                    red = ((luma << 16) + CrToR * cr + 32768) >> 16;
                                    plane[index] = this.clampTable[ClampOffset + red];

                                    green = ((luma << 16) + CbToG * cb + CrToG * cr + 32768) >> 16;
                                    cbPlane[index] = this.clampTable[ClampOffset + green];

                                    blue = ((luma << 16) + CbToB * cb + 32768) >> 16;
                                    crPlane[index] = this.clampTable[ClampOffset + blue];

                                    index++;
                                }
                            }
                        }
                        else if (this.componentCount == 4)
                        {
                            for (int l = 0; l < this.mcuHeight; l++)
                            {
                                plane = this.planes[0];
                                cbPlane = this.planes[1];
                                crPlane = this.planes[2];
                                int index = ((y + l) * this.paddedWidth) + x;

                                for (int k = 0; k < this.mcuWidth; k++)
                                {
                                    int luma = plane[index];
                                    cb = cbPlane[index] - 128;
                                    cr = crPlane[index] - 128;

                                    red = ((luma << 16) + CrToR * cr + 32768) >> 16;
                                    plane[index] = 255 - this.clampTable[ClampOffset + red];

                                    green = ((luma << 16) + CbToG * cb + CrToG * cr + 32768) >> 16;
                                    cbPlane[index] = 255 - this.clampTable[ClampOffset + green];

                                    blue = ((luma << 16) + CbToB * cb + 32768) >> 16;
                                    crPlane[index] = 255 - this.clampTable[ClampOffset + blue];

                                    index++;
                                }
                            }
                        }
                    }

                    x += this.mcuWidth;
                }

                y += this.mcuHeight;
            }
        }


        /// <summary>
        /// Dequantises the block in place, runs a fixed-point 1-D transform over each row and then
        /// each column, and writes level-shifted, clamped samples. Both the block and quantTable
        /// are in natural order, and the block is overwritten during the work.
        /// </summary>
        private void InverseDct(short[] quantTable, int[] block, int[] samples)
        {
            int x1, x2, x3, x4, x5, x6, x7, x8, x0;
            int i;

            for (i = 0; i < 64; i++)
                block[i] *= quantTable[i];

            i = 0;
            while (i < 64)
            {
                // When a row has only a DC value, every entry becomes that DC scaled by IdctSqrt2.
                // The shortcut skips the butterflies.
                if (block[i + 1] == 0 && block[i + 2] == 0 && block[i + 3] == 0
                && block[i + 4] == 0 && block[i + 5] == 0 && block[i + 6] == 0
                && block[i + 7] == 0)
                {
                    x0 = ((IdctSqrt2 * block[i] + 512) >> 10);
                    block[i] = x0;
                    block[i + 1] = x0;
                    block[i + 2] = x0;
                    block[i + 3] = x0;
                    block[i + 4] = x0;
                    block[i + 5] = x0;
                    block[i + 6] = x0;
                    block[i + 7] = x0;
                }
                else
                {
                    // Row pass: inputs are scaled up by 16 (the shift left by 4 for the odd terms,
                    // and IdctSqrt2 with a shift right by 8). The column pass then removes that
                    // extra precision.
                    x0 = ((IdctSqrt2 * block[i]) + 128) >> 8;
                    x1 = ((IdctSqrt2 * block[i + 4]) + 128) >> 8;
                    x2 = block[i + 2];
                    x3 = block[i + 6];
                    x4 = ((IdctHalfSqrt2 * (block[i + 1] - block[i + 7])) + 128) >> 8;
                    x7 = ((IdctHalfSqrt2 * (block[i + 1] + block[i + 7])) + 128) >> 8;
                    x5 = block[i + 3] << 4;
                    x6 = block[i + 5] << 4;


                    x8 = (x0 - x1 + 1) >> 1;
                    x0 = (x0 + x1 + 1) >> 1;
                    x1 = x8;
                    x8 = (x2 * IdctCos2 + x3 * IdctSin2 + 128) >> 8;
                    x2 = (x2 * IdctSin2 - x3 * IdctCos2 + 128) >> 8;
                    x3 = x8;
                    x8 = (x4 - x6 + 1) >> 1;
                    x4 = (x4 + x6 + 1) >> 1;
                    x6 = x8;
                    x8 = (x7 + x5 + 1) >> 1;
                    x5 = (x7 - x5 + 1) >> 1;
                    x7 = x8;
                    x8 = (x0 - x3 + 1) >> 1;
                    x0 = (x0 + x3 + 1) >> 1;
                    x3 = x8;
                    x8 = (x1 - x2 + 1) >> 1;
                    x1 = (x1 + x2 + 1) >> 1;
                    x2 = x8;
                    x8 = (x4 * IdctSin3 + x7 * IdctCos3 + 2048) >> 12;
                    x4 = (x4 * IdctCos3 - x7 * IdctSin3 + 2048) >> 12;
                    x7 = x8;
                    x8 = (x5 * IdctSin1 + x6 * IdctCos1 + 2048) >> 12;
                    x5 = (x5 * IdctCos1 - x6 * IdctSin1 + 2048) >> 12;
                    x6 = x8;

                    block[i] = x0 + x7;
                    block[i + 7] = x0 - x7;
                    block[i + 1] = x1 + x6;
                    block[i + 6] = x1 - x6;
                    block[i + 2] = x2 + x5;
                    block[i + 5] = x2 - x5;
                    block[i + 3] = x3 + x4;
                    block[i + 4] = x3 - x4;
                }

                i += 8;
            }

            i = 0;
            while (i < 8)
            {
                // Column pass, with the same shortcut when every coefficient except the top one is
                // zero.
                if (block[i + 8] == 0 && block[i + 16] == 0 && block[i + 24] == 0
                && block[i + 32] == 0 && block[i + 40] == 0 && block[i + 48] == 0
                && block[i + 56] == 0)
                {
                    x0 = ((IdctSqrt2 * block[i] + 8192) >> 14);
                    block[i] = x0;
                    block[i + 8] = x0;
                    block[i + 16] = x0;
                    block[i + 24] = x0;
                    block[i + 32] = x0;
                    block[i + 40] = x0;
                    block[i + 48] = x0;
                    block[i + 56] = x0;

                }
                else
                {
                    x0 = ((IdctSqrt2 * block[i]) + 2048) >> 12;
                    x1 = ((IdctSqrt2 * block[i + 32]) + 2048) >> 12;
                    x2 = block[i + 16];
                    x3 = block[i + 48];
                    x4 = ((IdctHalfSqrt2 * (block[i + 8] - block[i + 56])) + 2048) >> 12;
                    x7 = ((IdctHalfSqrt2 * (block[i + 8] + block[i + 56])) + 2048) >> 12;
                    x5 = block[i + 24];
                    x6 = block[i + 40];


                    x8 = (x0 - x1 + 1) >> 1;
                    x0 = (x0 + x1 + 1) >> 1;
                    x1 = x8;
                    x8 = (x2 * IdctCos2 + x3 * IdctSin2 + 2048) >> 12;
                    x2 = (x2 * IdctSin2 - x3 * IdctCos2 + 2048) >> 12;
                    x3 = x8;
                    x8 = (x4 - x6 + 1) >> 1;
                    x4 = (x4 + x6 + 1) >> 1;
                    x6 = x8;
                    x8 = (x7 + x5 + 1) >> 1;
                    x5 = (x7 - x5 + 1) >> 1;
                    x7 = x8;
                    x8 = (x0 - x3 + 1) >> 1;
                    x0 = (x0 + x3 + 1) >> 1;
                    x3 = x8;
                    x8 = (x1 - x2 + 1) >> 1;
                    x1 = (x1 + x2 + 1) >> 1;
                    x2 = x8;
                    x8 = (x4 * IdctSin3 + x7 * IdctCos3 + 2048) >> 12;
                    x4 = (x4 * IdctCos3 - x7 * IdctSin3 + 2048) >> 12;
                    x7 = x8;
                    x8 = (x5 * IdctSin1 + x6 * IdctCos1 + 2048) >> 12;
                    x5 = (x5 * IdctCos1 - x6 * IdctSin1 + 2048) >> 12;
                    x6 = x8;


                    block[i] = x0 + x7;
                    block[i + 56] = x0 - x7;
                    block[i + 8] = x1 + x6;
                    block[i + 48] = x1 - x6;
                    block[i + 16] = x2 + x5;
                    block[i + 40] = x2 - x5;
                    block[i + 24] = x3 + x4;
                    block[i + 32] = x3 - x4;
                }

                i++;
            }

            i = 0;
            while (i < 64)
            {
                // Divides by 16 with rounding and adds ClampOffset plus the 128 level shift. For
                // example, a final value of 0 gives index 384, and clampTable[384] = 128.
                x0 = 384 + ((block[i] + 8) >> 4);
                // Indexes outside the table are skipped, and samples[i] keeps whatever it held
                // before.
                if (x0 >= 0 && x0 < this.clampTable.Length)
                {
                    samples[i] = this.clampTable[x0];
                }

                i++;
            }
        }

        /// <summary>
        /// Canonical Huffman decoding: the code grows one bit at a time, and at length L it matches
        /// if code minus the first code of that length is less than the count for that length.
        /// Example with two codes of length 2 and one of length 3: bits 1,0,0 fail at lengths 1 and
        /// 2, then at length 3 code 4 minus first code 4 is 0 &lt; 1, giving symbol index 2. It
        /// returns 9999 on end of data, a bad index, or no match within 16 bits.
        /// </summary>
        private int DecodeHuffman(StubEditor table)
        {
            short code = 0;
            int bit;
            int length = 0;

            do
            {
                if ((bit = this.ReadBit()) == -1)
                    return 9999;

                code = ((short)((code << 1) + bit));
                length++;

                if (code - table.generatorHandle[length] < table.filterList[length])
                {
                    int index = table.activeUserData[length] + code - table.generatorHandle[length];
                    if (index < 0 || index >= table.optionsToken.Length)
                        return 9999;
                    return table.optionsToken[index];
                }
            }
            while (length < 16);

            return 9999;
        }

        /// <summary>
        /// Reads size raw bits and sign-extends them. A value below 2^(size-1) is negative. For
        /// example, size 3 with bits 010 gives 2 - 7 = -5, and bits 110 give 6.
        /// </summary>
        private int ReceiveExtend(int size)
        {
            int value = 0;
            int bit;
            int i = 0;
            for (; i < size; i++)
            {
                if ((bit = this.ReadBit()) == -1)
                    return 9999;

                value = (value << 1) + bit;
            }
            if (value < (1 << (size - 1)))
                value -= (1 << size) - 1;
            return value;
        }

        /// <summary>
        /// Returns the next entropy-coded bit, most significant first, or -1. A 255 byte counts as
        /// data only when the fill 255 bytes after it end in a zero stuffing byte; any other byte
        /// after it is a marker, and -1 is returned.
        /// </summary>
        private int ReadBit()
        {
            if (bitCount == 0)
            {
                int value;
                if ((value = ReadByte()) == -1)
                    return -1;

                if (value == 255)
                {
                    int next;
                    do
                    {
                        next = ReadByte();
                    }
                    while (next == 255);

                    if (next != 0)
                        return -1;
                }

                bitBuffer = value;
                bitCount = 8;
            }

            int bit = ((bitBuffer >> (bitCount - 1)) & 1);
            this.bitCount--;
            return bit;
        }

        /// <summary>
        /// Reads marker segments until a scan header, then returns true. It returns false at end of
        /// stream, at EOI, when a segment fails to parse, or for an unhandled code below 224. Codes
        /// follow JPEG: 192/193/194 frame headers, 196 Huffman tables, 216 SOI, 218 SOS, 219
        /// quantisation tables, 221 restart interval, and 224, 225 and 238 the APP0, APP1 and APP14
        /// segments. Other codes from 224 up are skipped by their length.
        /// </summary>
        internal bool CloseOptions()
        {
            bool found;
            int length;
            int marker = 0;

            found = false;

            while (!found)
            {
                marker = this.ReadMarker();

                switch (marker)
                {
                    case -1:
                        return false;
                    case 192:
                    case 193:
                        if (!this.ReadBaselineFrame())
                            return false;
                        break;
                    case 194:
                        if (!this.ReadProgressiveFrame())
                            return false;
                        break;
                    case 196:
                        if (!this.ReadHuffmanTables())
                            return false;
                        break;
                    case 216:
                        break;
                    case 217:
                        return false;
                    case 218:
                        if (!this.ReadScanHeader())
                            return false;
                        found = true;
                        break;
                    case 219:
                        if (!this.ReadQuantTables())
                            return false;
                        break;
                    case 221:
                        if (!this.ReadRestartInterval())
                            return false;
                        break;
                    case 224:
                        if (!this.ReadJfif())
                            return false;
                        break;
                    case 225:
                        this.ReadExif();
                        break;
                    case 238:
                        if (!this.ReadAdobe())
                            return false;
                        break;
                    default:
                        if (marker >= 224)
                        {
                            length = this.ReadUShort() - 2;

                            for (int i = 0; i < length; i++)
                            {
                                this.ReadByte();
                            }
                        }
                        else
                        {
                            return false;
                        }
                        break;
                }
            }
            return true;
        }

        /// <summary>
        /// Reads a sequential frame header: the length (ignored), the precision, which must be 8,
        /// the height, the width and 1 to 4 components. Each component gives an id, two sampling
        /// nibbles and a quantisation table index.
        /// </summary>
        private bool ReadBaselineFrame()
        {
            this.ReadUShort();
            int i;
            int sampling;
            int precision = this.ReadByte();

            height = this.ReadUShort();
            width = this.ReadUShort();
            componentCount = this.ReadByte();

            if (componentCount <= 0 || componentCount > 4)
            {
                componentCount = 0;
                return false;
            }

            if (precision != 8)
                return false;

            for (i = 0; i < componentCount; i++)
            {
                components[i] = new ToolbarToken();
                components[i].activeUserData = this.ReadByte();
                sampling = this.ReadByte();
                components[i].generatorHandle = (sampling >> 4) & 15;
                components[i].filterList = sampling & 15;
                components[i].optionsToken = this.ReadByte();
            }

            progressive = false;
            return true;
        }

        /// <summary>
        /// Same layout as the baseline frame header, but marks the image progressive, so
        /// FormatPlugin takes the whole-image path.
        /// </summary>
        private bool ReadProgressiveFrame()
        {
            this.ReadUShort();
            int precision = this.ReadByte();

            height = this.ReadUShort();
            width = this.ReadUShort();
            componentCount = this.ReadByte();

            if (componentCount <= 0 || componentCount > 4)
            {
                componentCount = 0;
                return false;
            }

            if (precision != 8)
                return false;

            for (int i = 0; i < componentCount; i++)
            {
                components[i] = new ToolbarToken();
                components[i].activeUserData = this.ReadByte();
                int sampling = this.ReadByte();
                components[i].generatorHandle = (sampling >> 4) & 15;
                components[i].filterList = sampling & 15;
                components[i].optionsToken = this.ReadByte();
            }

            progressive = true;
            return true;
        }

        /// <summary>
        /// Reads a scan header and checks it. The length must equal 2n + 4 for n components; for
        /// example, n = 3 needs a segment length of 12. Each scan component is matched to a frame
        /// component, by position first and otherwise by searching the ids. Table indexes must be
        /// below 4 and the spectral bounds within 0..63.
        /// </summary>
        private bool ReadScanHeader()
        {
            int length = this.ReadUShort() - 2;
            int tables;

            scan.generatorHandle = this.ReadByte();

            if (scan.generatorHandle <= 0 || scan.generatorHandle > 4)
            {
                scan.generatorHandle = 0;
                return false;
            }

            length--;
            if (length != (scan.generatorHandle << 1) + 3)
                return false;

            // interleaved is reset by every scan header. FormatPlugin looks only at the value from
            // the first scan.
            this.interleaved = scan.generatorHandle == this.componentCount;
            int c = 0;
            for (; c < componentCount; c++)
            {
                // Flags from an earlier scan are cleared so that only this scan's components are
                // decoded.
                scan.activeUserData[c] = false;
            }
            for (int i = 0; i < scan.generatorHandle; i++)
            {
                int id;
                id = ReadByte();
                if (id == this.components[i].activeUserData)
                    c = i;
                else
                {
                    c = 0;
                    for (; c < componentCount; c++)
                    {
                        if (id == this.components[c].activeUserData)
                            break;
                    }

                    if (c == componentCount)
                        return false;
                }

                scan.activeUserData[c] = true;
                tables = ReadByte();
                if (((tables >> 4) & 15) >= 4 || (tables & 15) >= 4)
                    return false;
                scan.filterList[c] = (tables >> 4) & 15;
                scan.optionsToken[c] = tables & 15;
            }

            this.scan.uriMap = this.ReadByte();
            this.scan.rootVersion = this.ReadByte();

            if (this.scan.uriMap < 0 || this.scan.uriMap > 63
                || this.scan.rootVersion < 0 || this.scan.rootVersion > 63)
                return false;

            tables = ReadByte();
            this.scan.syncObjectCount = (tables >> 4) & 15;
            this.scan.lineCollection = tables & 15;

            return true;
        }

        /// <summary>
        /// Reads one or more tables while segment bytes remain. A precision nibble of 0 means 8-bit
        /// entries and 1 means 16-bit entries; a table costs 65 or 129 bytes of the length. Entries
        /// are stored in natural order through zigZag.
        /// </summary>
        private bool ReadQuantTables()
        {
            int length = this.ReadUShort() - 2;

            while (length > 0)
            {
                int precision;
                int i;
                int table;
                table = ReadByte();
                precision = (table >> 4) & 15;
                table &= 15;

                if (precision > 1 || table >= 4)
                    return false;

                // The count grows only when tables are defined in order starting from 0.
                if (table == this.quantTableCount)
                    this.quantTableCount = (table + 1);
                for (i = 0; i < 64; i++)
                {
                    if (precision != 0)
                        this.quantTables[table][zigZag[i]]
                        = ((short)this.ReadUShort());
                    else
                        this.quantTables[table][zigZag[i]]
                        = ((short)this.ReadByte());
                }

                if (precision != 0) length -= 129;
                else
                    length -= 65;
            }
            return true;
        }

        /// <summary>
        /// Reads one or more Huffman tables. Bit 16 of the index byte picks AC over DC, and the low
        /// nibble the slot 0..3. From the 16 code-length counts it builds the canonical first-code,
        /// count and offset arrays DecodeHuffman uses.
        /// </summary>
        private bool ReadHuffmanTables()
        {
            StubEditor table;
            int length = this.ReadUShort() - 2;

            while (length > 0)
            {
                int index = this.ReadByte();

                length--;

                if ((index & 15) >= 4)
                    return false;
                if ((index & 16) != 0)
                {
                    index &= 15;

                    if (index >= this.acTableCount)
                        this.acTableCount = (index + 1);

                    table = acTables[index];
                }
                else
                {
                    index &= 15;

                    if (index >= this.dcTableCount)
                        this.dcTableCount = (index + 1);

                    table = dcTables[index];
                }

                short code;
                int total = 0;
                code = 0;
                for (int i = 1; i <= 16; i++)
                {
                    int count = this.ReadByte();
                    table.activeUserData[i] = total;
                    table.generatorHandle[i] = code;
                    table.filterList[i] = ((short)count);
                    total += count;
                    // Canonical codes: the next length's first code is (first code + count) << 1.
                    // For example, counts 0 and 2 for lengths 1 and 2 make length 3 start at 4.
                    code = (short)((code + count) << 1);
                }

                length -= 16;

                // Rejects a table whose symbol total exceeds the symbol array, before any symbols
                // are read.
                if (total > table.optionsToken.Length)
                    return false;

                for (int i = 0; i < total; i++)
                {
                    table.optionsToken[i] = this.ReadByte();
                }

                length -= total;
            }
            return true;
        }

        /// <summary>
        /// The segment length must be exactly 4, which leaves a 2-byte interval. An interval of 0
        /// turns off restart checks.
        /// </summary>
        private bool ReadRestartInterval()
        {
            if (this.ReadUShort() != 4)
                return false;
            this.restartInterval = this.ReadUShort();
            return true;
        }

        /// <summary>
        /// Reads an APP0 segment. It records whether the first five bytes are the JFIF identifier
        /// with a terminating zero, then skips the rest of the declared length. It returns false if
        /// the stream ends inside the segment.
        /// </summary>
        private bool ReadJfif()
        {
            int length, i;
            char[] data = new char[5];
            length = this.ReadUShort();

            length -= 2;
            if (length >= 5)
            {
                for (i = 0; i < 5; i++)
                {
                    int ch;
                    if ((ch = this.ReadByte()) == -1)
                        return false;
                    data[i] = ((char)ch);
                }
                length -= 5;
                if (data[0] == 'J' && data[1] == 'F' && data[2] == 'I'
                    && data[3] == 'F' && data[4] == 0)
                {
                    hasJfif = true;
                }
            }
            while (length > 0)
            {
                if (this.ReadByte() == -1)
                    return false;
                length--;
            }
            return true;
        }

        /// <summary>
        /// Reads an APP14 segment of at least 14 bytes, length included. If the first 12 data bytes
        /// contain the text from EmulatorEventArgs.EditComponent, the 12th byte becomes
        /// colorTransform; otherwise colorTransform becomes -1. Either way hasAdobe is set.
        /// </summary>
        private bool ReadAdobe()
        {
            int length, i;
            char[] chars = new char[12];
            length = this.ReadUShort();

            if (length < 14)
                return false;

            for (i = 0; i < 12; i++)
            {
                int ch;
                if ((ch = ReadByte()) == -1)
                    return false;
                chars[i] = ((char)ch);
            }
            string text = new string(chars);
            this.colorTransform = text.IndexOf(
                EmulatorEventArgs.EditComponent(67857))
                != -1 ? chars[11] : -1;

            this.hasAdobe = true;
            // Counting starts at 14 because the length includes its own 2 bytes plus the 12
            // already read.
            for (i = 14; i < length; i++)
            {
                if (this.ReadByte() == -1)
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Reads an APP1 segment into memory. Unless it starts with four fixed signature bytes
        /// followed by a zero 16-bit value, it is ignored. The rest is parsed by XmlFileCollection
        /// from the current position, and orientation is taken from the entry under
        /// TeltanexQueue.dataInitialized. Any exception leaves orientation unchanged.
        /// </summary>
        private void ReadExif()
        {
            byte[] header = new byte[64];

            byte[] data = new byte[PdfNumberReader.ReadUShort(input, header) - 2];

            input.Read(data, 0, data.Length);

            MemoryStream ms = new MemoryStream(data);

            ms.Read(header, 0, 4);

            if (header[0] != 69 || header[1] != 120 || header[2] != 105 || header[3] != 102)
                return;

            if (PdfNumberReader.ReadUShort(ms, header) != 0)
                return;

            long offset = ms.Position;

            try
            {
                XmlFileCollection exifFile
                    = new XmlFileCollection();

                exifFile.ClearPlugin(ms, offset, false, false);

                ViewScope entry = null;

                if (exifFile.EditComponent[0].ExtractTemplate.
                TryGetValue(TeltanexQueue.dataInitialized, out entry))
                {
                    this.orientation = (int)entry.FindContext;
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Reads the next marker and reports whether it is EOI (217).
        /// </summary>
        private bool ReadEndOfImage()
        {
            if (this.ReadMarker() != 217)
                return false;
            return true;
        }

        /// <summary>
        /// Skips bytes until a 255, then skips fill 255 bytes. A following 0 is stuffing and the
        /// search goes on; any other value is returned as the marker code. At end of stream it
        /// returns -1.
        /// </summary>
        private int ReadMarker()
        {
            int value;
            while (true)
            {
                if ((value = ReadByte()) != 255 && value != -1)
                    continue;

                do
                    value = ReadByte();
                while (value == 255);

                if (value != 0)
                    break;
            }
            return value;
        }

        /// <summary>
        /// Big-endian 16-bit read. It returns -1 if either byte is missing.
        /// </summary>
        private int ReadUShort()
        {
            int high;
            int low;

            if ((high = ReadByte()) == -1)
                return -1;

            if ((low = ReadByte()) == -1)
                return -1;

            return (high << 8) + low;
        }

        /// <summary>
        /// One byte from the stream as 0..255, or -1 at end of stream, as Stream.ReadByte defines.
        /// </summary>
        private int ReadByte()
        {
            return input.ReadByte();
        }
    }
}
