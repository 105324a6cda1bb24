/*
 * Decodes baseline and progressive JPEG data from a stream into 8-bit samples, handed out one
 * component at a time or one pixel at a time. BeginDecode parses segments through ReadToNextScan
 * up to the first scan header and sizes the MCU from the largest sampling factors. It then takes
 * one of two paths. When the first scan is sequential and carries every component, rows are
 * decoded lazily, one MCU row at a time, into rowBuffers as ReadSample or ReadPixel asks for them.
 * Otherwise every scan is decoded up front into whole-image planes of coefficients, which
 * TransformProgressiveImage then turns into color-converted samples. Both paths share one read
 * cursor and one bit reader, so BeginDecode must run before any read, and ReleaseBuffers drops the
 * buffers afterwards.
 */
using System;
using System.IO;
using MivaFen.Core;
using MivaFen.Graphics;
using MivaFen.Services;

namespace MivaFen.NetCore
{
    /// <summary>
    /// Keeps the tables, frame description, bit reader and read cursor in fields, so an instance
    /// decodes one image at a time and each call depends on the state left by the previous one.
    /// </summary>
    internal class JpegDecoder
    {
        /// <summary>
        /// Set by the frame readers. When true, blocks go through DecodeProgressiveBlock and the
        /// whole-image plane path is used.
        /// </summary>
        private bool progressive;
        /// <summary>
        /// True when the current scan carries every frame component; together with progressive
        /// being false, this selects the streaming row-buffer path in BeginDecode and the readers.
        /// </summary>
        private bool singleScan;
        /// <summary>
        /// MCU size in pixels: 8 times the largest sampling factor among the components. Factors
        /// are limited to 1..4, so each value stays within 8..32, which matches the 32 row slots in
        /// rowBuffers.
        /// </summary>
        private int mcuWidth;
        private int mcuHeight;
        /// <summary>
        /// Width and height rounded up to whole MCUs, so that block writes near the right and
        /// bottom edges stay inside the arrays; paddedWidth is also the row stride of every plane.
        /// Example: width 100 with mcuWidth 16 gives (100 + 15) / 16 * 16 = 112.
        /// </summary>
        private int paddedWidth;
        private int paddedHeight;
        /// <summary>
        /// -1 means not yet decided, 0 leaves samples as decoded, and any other value converts the
        /// first three components from YCbCr to RGB. Only the constructor sets -1; an Adobe segment
        /// may set it, and BeginDecode otherwise fills it in.
        /// </summary>
        private int colorTransform;
        private bool jfif;
        private bool adobe;
        /// <summary>
        /// Number of MCUs between restart markers, read from its own segment; 0 disables the
        /// restart checks in both decode loops.
        /// </summary>
        private int restartInterval;
        private int quantTableCount;
        private int dcTableCount;
        private int acTableCount;
        /// <summary>
        /// Read cursor shared by ReadSample and ReadPixel: the next component, the column and the
        /// image row to hand out.
        /// </summary>
        private int componentIndex;
        private int columnIndex;
        private int rowIndex;
        /// <summary>
        /// Row inside rowBuffers to read next on the streaming path; a value of mcuHeight or more
        /// means the buffered MCU row is used up and the next read must decode another.
        /// </summary>
        private int bufferedRow;
        /// <summary>
        /// MCUs left before the next restart marker is due; ResetRestart reloads it from
        /// restartInterval.
        /// </summary>
        private int restartsToGo;
        /// <summary>
        /// Marker code expected at the next restart. It cycles through the eight values 208 to 215
        /// and wraps back to 208.
        /// </summary>
        private int expectedRestartMarker;
        /// <summary>
        /// Count of further blocks in the current progressive AC band that carry no new
        /// coefficients, only correction bits.
        /// </summary>
        private int eobRun;
        /// <summary>
        /// Current entropy-coded byte and the number of its bits not yet consumed, read from the
        /// most significant bit down.
        /// </summary>
        private int bitBuffer;
        private int bitCount;
        private Stream stream;
        private bool convertCmyk;

        /// <summary>
        /// Fixed-point rotation factors for InverseDct; each product is rounded and shifted right
        /// by 8 or 12 to bring it back to integer scale.
        /// </summary>
        private const int DctCos1 = 4017;
        private const int DctSin1 = 799;
        private const int DctCos3 = 3406;
        private const int DctSin3 = 2276;
        private const int DctCos6 = 1567;
        private const int DctSin6 = 3784;
        private const int DctSqrt2 = 5793;
        private const int DctSqrt1d2 = 2896;
        /// <summary>
        /// YCbCr-to-RGB factors scaled by 65536; the conversion loops add 32768 and shift right by
        /// 16 to round back to integers.
        /// </summary>
        private const int CrToR = 91881;
        private const int CbToG = -22553;
        private const int CrToG = -46802;
        private const int CbToB = 116130;
        /// <summary>
        /// Added to an index into clampTable so that negative values land in the zero-filled first
        /// part of the table.
        /// </summary>
        private const int ClampOffset = 256;

        /// <summary>
        /// Zero in every new instance, so the constructor always fills clampTable.
        /// </summary>
        private int clampTableReady;
        private int width;
        private int height;
        private int componentCount;
        private int orientation;
        /// <summary>
        /// Up to four frame components, recreated by each frame header; the id, sampling factors
        /// and quantization table index come from the stream.
        /// </summary>
        private JpegComponent[] components = new JpegComponent[4];
        /// <summary>
        /// Parameters of the most recent scan header, overwritten by each ReadScanHeader call.
        /// </summary>
        private JpegScan scan = new JpegScan();
        /// <summary>
        /// Four quantization tables, stored in row-major block order so that InverseDct can
        /// multiply element by element.
        /// </summary>
        private short[][] quantTables = new short[4][];
        private HuffmanTable[] dcTables = new HuffmanTable[4];
        private HuffmanTable[] acTables = new HuffmanTable[4];
        /// <summary>
        /// Streaming path buffers indexed as [component][row within the MCU row][column]; each row
        /// is paddedWidth long and is allocated by BeginDecode.
        /// </summary>
        private int[][][] rowBuffers = new int[4][][];
        /// <summary>
        /// Whole-image buffers, one per component, of paddedWidth * paddedHeight entries. They
        /// first hold accumulated DCT coefficients and, after TransformProgressiveImage, final
        /// 0..255 samples.
        /// </summary>
        private int[][] planes = new int[4][];
        /// <summary>
        /// Clamp table of 768 entries: indices 0..255 give 0, 256..511 give the index minus 256,
        /// and 512..767 give 255. This lets the decoder clamp by lookup, with no branches.
        /// </summary>
        private int[] clampTable = new int[768];

        /// <summary>
        /// Prepares an empty decoder over the stream: all four quantization tables and Huffman
        /// tables exist but are empty, no pixel buffers are allocated, and the orientation defaults
        /// to 1.
        /// </summary>
        internal JpegDecoder(Stream stream)
        {
            this.stream = stream;
            colorTransform = -1;
            progressive = singleScan = false;
            width = height = 0;
            orientation = 1;
            mcuWidth = mcuHeight = 0;
            componentCount = 0;
            componentIndex = 0;
            columnIndex = rowIndex = bufferedRow = 0;
            // Only the 32 row slots per component are created here; BeginDecode allocates the rows
            // themselves once the padded width is known.
            rowBuffers[0] = new int[32][];
            rowBuffers[1] = new int[32][];
            rowBuffers[2] = new int[32][];
            rowBuffers[3] = new int[32][];
            quantTables[0] = new short[64];
            quantTables[1] = new short[64];
            quantTables[2] = new short[64];
            quantTables[3] = new short[64];
            dcTables[0] = new HuffmanTable();
            dcTables[1] = new HuffmanTable();
            dcTables[2] = new HuffmanTable();
            dcTables[3] = new HuffmanTable();
            acTables[0] = new HuffmanTable();
            acTables[1] = new HuffmanTable();
            acTables[2] = new HuffmanTable();
            acTables[3] = new HuffmanTable();
            for (int c = 0; c < 4; c++)
            {
                for (int d = 0; d < 32; d++)
                {
                    rowBuffers[c][d] = null;
                }
                planes[c] = null;
            }
            // After this fill, clampTable[ClampOffset + v] yields v clamped to 0..255: for example
            // v = -5 gives 0, v = 77 gives 77 and v = 300 (index 556) gives 255.
            if (clampTableReady == 0)
            {
                for (int k = -256; k < 0; k++)
                {
                    clampTable[ClampOffset + k] = 0;
                }
                for (int k = 0; k < ClampOffset; k++)
                {
                    clampTable[ClampOffset + k] = k;
                }
                for (int k = ClampOffset; k < 512; k++)
                {
                    clampTable[ClampOffset + k] = 255;
                }
                clampTableReady = 1;
            }
        }

        /// <summary>
        /// Maps the k-th coefficient in stream order to its row-major index in the 8x8 block. Both
        /// block decoders and ReadQuantizationTables write through it.
        /// </summary>
        private static int[] ZigZag = new int[] { 0, 1, 8, 16, 9, 2, 3, 10, 17, 24, 32, 25, 18, 11, 4, 5, 12, 19, 26, 33, 40, 48, 41, 34, 27, 20, 13, 6, 7, 14, 21, 28, 35, 42, 49, 56, 57, 50, 43, 36, 29, 22, 15, 23, 30, 37, 44, 51, 58, 59, 52, 45, 38, 31, 39, 46, 53, 60, 61, 54, 47, 55, 62, 63 };

        internal int Width
        {
            get { return width; }
        }

        internal int Height
        {
            get { return height; }
        }

        internal int ComponentCount
        {
            get { return componentCount; }
        }

        internal int Orientation
        {
            get { return orientation; }
        }

        internal bool HasAdobeMarker
        {
            get { return adobe; }
        }

        /// <summary>
        /// Reads headers up to the first scan and prepares for reading. A non-negative rowCount
        /// replaces the height from the frame header. convertCmyk is kept for WritePixels. Returns
        /// false when no scan header can be reached; in that case the cursor is set to the end so
        /// that later reads return nothing.
        /// </summary>
        internal bool BeginDecode(bool convertCmyk, int rowCount)
        {
            this.convertCmyk = convertCmyk;
            progressive = singleScan = false;
            width = height = 0;
            componentCount = 0;
            quantTableCount = 0;
            dcTableCount = 0;
            acTableCount = 0;
            jfif = false;
            adobe = false;
            restartInterval = 0;
            if (!ReadToNextScan())
            {
                // Putting the cursor at the last row makes ReadSample return -1 and ReadPixel
                // return at once.
                rowIndex = height;
                return false;
            }
            // The override is applied after the frame header, so it also limits how many rows the
            // progressive loops and the readers visit.
            if (rowCount >= 0)
            {
                height = rowCount;
            }
            // With a single component the declared factors are replaced by 1x1, so the MCU becomes
            // one 8x8 block.
            if (componentCount == 1)
            {
                components[0].horizontalSampling = components[0].verticalSampling = 1;
            }
            // Example: Y sampled 2x2 and Cb, Cr sampled 1x1 give largest factors 2 and 2, so each
            // MCU covers 16x16 pixels.
            mcuWidth = components[0].horizontalSampling;
            mcuHeight = components[0].verticalSampling;
            for (int c = 1; c < componentCount; c++)
            {
                if (components[c].horizontalSampling > mcuWidth)
                {
                    mcuWidth = components[c].horizontalSampling;
                }
                if (components[c].verticalSampling > mcuHeight)
                {
                    mcuHeight = components[c].verticalSampling;
                }
            }
            mcuWidth *= 8;
            mcuHeight *= 8;
            // Without an Adobe segment, three components are converted from YCbCr when a JFIF
            // segment was seen, or when the component ids are not 82, 71, 66 in that order. Any
            // other component count is left unconverted.
            if (colorTransform == -1)
            {
                if (componentCount == 3)
                {
                    if (jfif)
                    {
                        colorTransform = 1;
                    }
                    else if (components[0].id == 82 && components[1].id == 71 && components[2].id == 66)
                    {
                        colorTransform = 0;
                    }
                    else
                    {
                        colorTransform = 1;
                    }
                }
                else
                {
                    colorTransform = 0;
                }
            }
            // Progressive images, and sequential images whose first scan lacks some components,
            // need every scan before any pixel is final, so they are decoded in full into planes.
            // A single interleaved sequential scan can be streamed row by row.
            if (progressive || !singleScan)
            {
                paddedWidth = (width + mcuWidth - 1) / mcuWidth * mcuWidth;
                paddedHeight = (height + mcuHeight - 1) / mcuHeight * mcuHeight;
                for (int c = 0; c < componentCount; c++)
                {
                    // New arrays start at zero, which the progressive scans rely on because they
                    // add bits into existing coefficients.
                    planes[c] = new int[paddedWidth * paddedHeight];
                }
                // Each scan starts with fresh DC predictions, a fresh restart count and marker
                // 208. The loop ends when ReadToNextScan returns false, which happens at the end
                // marker, at the end of the stream or on a segment it cannot parse.
                do
                {
                    expectedRestartMarker = 208;
                    ResetRestart();
                    DecodeProgressiveScan();
                } while (ReadToNextScan());
                // Turns the accumulated coefficients into samples in place and resets the cursor
                // for the readers.
                TransformProgressiveImage();
                componentIndex = 0;
                columnIndex = 0;
                rowIndex = 0;
            }
            else
            {
                // Only the width is padded here; one MCU row of mcuHeight lines per component is
                // all that is kept.
                paddedWidth = (width + mcuWidth - 1) / mcuWidth * mcuWidth;
                for (int c = 0; c < componentCount; c++)
                {
                    for (int d = 0; d < mcuHeight; d++)
                    {
                        rowBuffers[c][d] = new int[paddedWidth];
                    }
                }
                componentIndex = 0;
                columnIndex = 0;
                rowIndex = 0;
                // Starting bufferedRow at mcuHeight makes the first read decode the first MCU row.
                bufferedRow = mcuHeight;
                expectedRestartMarker = 208;
                ResetRestart();
            }
            return true;
        }

        /// <summary>
        /// Copies every pixel to output. With toImageStream the output must be a PdfImageStream,
        /// and 3 bytes per pixel go into its first strip; otherwise each image row is written as
        /// componentCount bytes per pixel. The read cursor advances, so this runs once after
        /// BeginDecode.
        /// </summary>
        internal void WritePixels(Stream output, bool toImageStream)
        {
            int bytesPerPixel = componentCount;
            if (toImageStream)
            {
                byte[] pixel = new byte[bytesPerPixel];
                byte[] data = ((object)output as PdfImageStream).Strips[0];
                // Four-component data is converted to RGB only when BeginDecode was asked to; each
                // byte is scaled to 0..1 for PdfColorUtility.ConvertCmykToRgb.
                if (convertCmyk && componentCount == 4)
                {
                    double red = 0d;
                    double green = 0d;
                    double blue = 0d;
                    double[] cmyk = new double[4];
                    for (int p = 0; p < width * height; p++)
                    {
                        ReadPixel(pixel, 0);
                        cmyk[0] = pixel[0] / 255d;
                        cmyk[1] = pixel[1] / 255d;
                        cmyk[2] = pixel[2] / 255d;
                        cmyk[3] = pixel[3] / 255d;
                        PdfColorUtility.ConvertCmykToRgb(cmyk, 0, ref red, ref green, ref blue);
                        // Rounds each 0..1 channel back to a byte, e.g. 0.5 becomes 127.5 + 0.5 =
                        // 128.
                        data[3 * p] = (byte)(red * 255d + 0.5);
                        data[3 * p + 1] = (byte)(green * 255d + 0.5);
                        data[3 * p + 2] = (byte)(blue * 255d + 0.5);
                    }
                    return;
                }
                // Without conversion, the first three bytes of each pixel are copied as they are.
                for (int p = 0; p < width * height; p++)
                {
                    ReadPixel(pixel, 0);
                    data[3 * p] = pixel[0];
                    data[3 * p + 1] = pixel[1];
                    data[3 * p + 2] = pixel[2];
                }
                return;
            }
            // One reusable row buffer; ReadPixel fills it at increasing offsets before each Write.
            byte[] row = new byte[bytesPerPixel * width];
            for (int y = 0; y < height; y++)
            {
                int offset = 0;
                for (int x = 0; x < width; x++)
                {
                    ReadPixel(row, offset);
                    offset += bytesPerPixel;
                }
                output.Write(row, 0, row.Length);
            }
        }

        /// <summary>
        /// Drops the row buffers and planes so they can be collected. Reading after this call fails
        /// until BeginDecode allocates them again.
        /// </summary>
        internal void ReleaseBuffers()
        {
            for (int c = 0; c < 4; c++)
            {
                for (int d = 0; d < 32; d++)
                {
                    rowBuffers[c][d] = null;
                }
                planes[c] = null;
            }
        }

        /// <summary>
        /// Returns the next component sample (0..255) in pixel order, interleaving components, or
        /// -1 once all rows have been read or a row fails to decode. Example with three components:
        /// calls return R, G, B of pixel (0,0), then R, G, B of pixel (1,0), and so on.
        /// </summary>
        internal int ReadSample()
        {
            if (rowIndex >= height)
            {
                return -1;
            }
            int value;
            if (progressive || !singleScan)
            {
                // Planes use paddedWidth as stride, so row y, column x sits at y * paddedWidth +
                // x.
                value = planes[componentIndex][rowIndex * paddedWidth + columnIndex];
                componentIndex++;
                if (componentIndex == componentCount)
                {
                    componentIndex = 0;
                    columnIndex++;
                    if (columnIndex == width)
                    {
                        columnIndex = 0;
                        rowIndex++;
                    }
                }
            }
            else
            {
                // The buffered MCU row is used up, so the next one is decoded; a decode failure
                // ends reading by moving the cursor past the last row.
                if (bufferedRow >= mcuHeight)
                {
                    if (!DecodeBaselineRows())
                    {
                        rowIndex = height;
                        return -1;
                    }
                    componentIndex = 0;
                    columnIndex = 0;
                    bufferedRow = 0;
                }
                value = rowBuffers[componentIndex][bufferedRow][columnIndex];
                componentIndex++;
                if (componentIndex == componentCount)
                {
                    componentIndex = 0;
                    columnIndex++;
                    if (columnIndex == width)
                    {
                        columnIndex = 0;
                        rowIndex++;
                        bufferedRow++;
                        // After the last row, the end marker is consumed from the stream.
                        if (rowIndex == height)
                        {
                            ReadEndOfImage();
                        }
                    }
                }
            }
            return value;
        }

        /// <summary>
        /// Copies all components of the next pixel into pixel starting at offset and advances the
        /// cursor by one pixel. It does nothing once every row has been read or a row fails to
        /// decode.
        /// </summary>
        internal void ReadPixel(byte[] pixel, int offset)
        {
            if (rowIndex >= height)
            {
                return;
            }
            if (progressive || !singleScan)
            {
                for (int c = 0; c < componentCount; c++)
                {
                    pixel[c + offset] = (byte)planes[c][rowIndex * paddedWidth + columnIndex];
                }
                // componentIndex is reset so that a later ReadSample call starts at the first
                // component of the next pixel.
                componentIndex = 0;
                columnIndex++;
                if (columnIndex == width)
                {
                    columnIndex = 0;
                    rowIndex++;
                }
            }
            else
            {
                if (bufferedRow >= mcuHeight)
                {
                    if (!DecodeBaselineRows())
                    {
                        rowIndex = height;
                        return;
                    }
                    componentIndex = 0;
                    columnIndex = 0;
                    bufferedRow = 0;
                }
                for (int c = 0; c < componentCount; c++)
                {
                    pixel[c + offset] = (byte)rowBuffers[c][bufferedRow][columnIndex];
                }
                componentIndex = 0;
                columnIndex++;
                if (columnIndex == width)
                {
                    columnIndex = 0;
                    rowIndex++;
                    bufferedRow++;
                    if (rowIndex == height)
                    {
                        ReadEndOfImage();
                    }
                }
            }
        }

        /// <summary>
        /// Prepares for a new scan or restart interval. Clearing bitCount drops any leftover bits,
        /// so decoding resumes at a byte boundary after a marker. DC predictions restart at zero
        /// and any pending EOB run is cleared.
        /// </summary>
        private void ResetRestart()
        {
            bitCount = 0;
            restartsToGo = restartInterval;
            for (int c = 0; c < componentCount; c++)
            {
                components[c].dcPrediction = 0;
            }
            eobRun = 0;
        }

        /// <summary>
        /// Decodes one MCU row across the full width into rowBuffers, upsamples subsampled
        /// components by repeating samples, and applies color conversion one MCU at a time. Returns
        /// false when a restart marker does not match or a block fails to decode, in which case the
        /// buffered rows are partly filled.
        /// </summary>
        private bool DecodeBaselineRows()
        {
            int[] coefficients = new int[64];
            int[] samples = new int[64];
            int x = 0;
            while (x < width)
            {
                // When the interval count runs out, the next marker must be the expected restart
                // marker. The bit reader and predictions are then reset.
                if (restartInterval > 0 && restartsToGo == 0)
                {
                    if (ReadMarker() != expectedRestartMarker)
                    {
                        return false;
                    }
                    expectedRestartMarker++;
                    if (expectedRestartMarker == 216)
                    {
                        expectedRestartMarker = 208;
                    }
                    ResetRestart();
                }
                for (int comp = 0; comp < componentCount; comp++)
                {
                    // Example: with a 16x16 MCU, a 2x2-sampled Y component gets 8x8 areas at scale
                    // 1 and four blocks per MCU. A 1x1-sampled Cb component gets one 16x16 area at
                    // scale 2, and its single block is spread over it.
                    int blockWidth = mcuWidth / components[comp].horizontalSampling;
                    int blockHeight = mcuHeight / components[comp].verticalSampling;
                    int scaleX = blockWidth / 8;
                    int scaleY = blockHeight / 8;
                    for (int row = 0; row < mcuHeight; row += blockHeight)
                    {
                        for (int col = 0; col < mcuWidth; col += blockWidth)
                        {
                            // Table indices are stored per frame component by ReadScanHeader, so
                            // they are looked up by comp, not by position in the scan.
                            if (!DecodeBaselineBlock(dcTables[scan.dcTableIndex[comp]], acTables[scan.acTableIndex[comp]], ref components[comp].dcPrediction, coefficients))
                            {
                                return false;
                            }
                            InverseDct(quantTables[components[comp].quantTableIndex], coefficients, samples);
                            int[][] rows = rowBuffers[comp];
                            // The 1:1 and 2:2 cases are handled directly; every other scale pair
                            // goes through the general loop that repeats each sample scaleX by
                            // scaleY times.
                            if (scaleX == 1 && scaleY == 1)
                            {
                                for (int k = 0; k < 8; k++)
                                {
                                    int[] line = rows[row + k];
                                    for (int j = 0; j < 8; j++)
                                    {
                                        line[x + col + j] = samples[k * 8 + j];
                                    }
                                }
                            }
                            else if (scaleX == 2 && scaleY == 2)
                            {
                                for (int k = 0; k < 16; k += 2)
                                {
                                    int[] upper = rows[row + k];
                                    int[] lower = rows[row + k + 1];
                                    int source = k / 2 * 8;
                                    for (int j = 0; j < 8; j++)
                                    {
                                        int value = samples[source + j];
                                        int target = x + col + 2 * j;
                                        upper[target] = value;
                                        upper[target + 1] = value;
                                        lower[target] = value;
                                        lower[target + 1] = value;
                                    }
                                }
                            }
                            else
                            {
                                // Writes sample index at a block of scaleY rows by scaleX columns,
                                // moving right by scaleX per sample and down by scaleY per block
                                // row.
                                int index = 0;
                                int rowOffset = 0;
                                for (int by = 0; by < 8; by++)
                                {
                                    int colOffset = 0;
                                    for (int bx = 0; bx < 8; bx++)
                                    {
                                        for (int dy = 0; dy < scaleY; dy++)
                                        {
                                            for (int dx = 0; dx < scaleX; dx++)
                                            {
                                                rows[row + rowOffset + dy][x + col + colOffset + dx] = samples[index];
                                            }
                                        }
                                        index++;
                                        colOffset += scaleX;
                                    }
                                    rowOffset += scaleY;
                                }
                            }
                        }
                    }
                }
                // Counts one MCU toward the restart interval.
                restartsToGo--;
                // Conversion runs after all components of this MCU are in place, because each
                // output channel needs Y, Cb and Cr from the same position.
                if (colorTransform != 0)
                {
                    if (componentCount == 3)
                    {
                        for (int row = 0; row < mcuHeight; row++)
                        {
                            for (int col = 0; col < mcuWidth; col++)
                            {
                                int luma = rowBuffers[0][row][x + col];
                                int cb = rowBuffers[1][row][x + col] - 128;
                                int cr = rowBuffers[2][row][x + col] - 128;
                                // Example: Y 100, Cb 128, Cr 138 give cb 0 and cr 10, so red =
                                // (6553600 + 918810 + 32768) >> 16 = 114, green = (6553600 -
                                // 468020 + 32768) >> 16 = 93 and blue = 100.
                                int red = (luma << 16) + CrToR * cr + 32768 >> 16;
                                rowBuffers[0][row][x + col] = clampTable[ClampOffset + red];
                                int green = (luma << 16) + CbToG * cb + CrToG * cr + 32768 >> 16;
                                rowBuffers[1][row][x + col] = clampTable[ClampOffset + green];
                                int blue = (luma << 16) + CbToB * cb + 32768 >> 16;
                                rowBuffers[2][row][x + col] = clampTable[ClampOffset + blue];
                            }
                        }
                    }
                    else if (componentCount == 4)
                    {
                        for (int row = 0; row < mcuHeight; row++)
                        {
                            for (int col = 0; col < mcuWidth; col++)
                            {
                                int luma = rowBuffers[0][row][x + col];
                                int cb = rowBuffers[1][row][x + col] - 128;
                                int cr = rowBuffers[2][row][x + col] - 128;
                                int red = (luma << 16) + CrToR * cr + 32768 >> 16;
                                // For four components, the three converted channels are inverted
                                // (255 minus the value) and the fourth component is left as
                                // decoded.
                                rowBuffers[0][row][x + col] = 255 - clampTable[ClampOffset + red];
                                int green = (luma << 16) + CbToG * cb + CrToG * cr + 32768 >> 16;
                                rowBuffers[1][row][x + col] = 255 - clampTable[ClampOffset + green];
                                int blue = (luma << 16) + CbToB * cb + 32768 >> 16;
                                rowBuffers[2][row][x + col] = 255 - clampTable[ClampOffset + blue];
                            }
                        }
                    }
                }
                x += mcuWidth;
            }
            return true;
        }

        /// <summary>
        /// Decodes one scan of any kind into the coefficient planes: blocks are read from the
        /// plane, decoded with the progressive or baseline decoder, and written back. On a restart
        /// marker mismatch or a block failure it returns early, leaving the rest of the scan
        /// unchanged.
        /// </summary>
        private void DecodeProgressiveScan()
        {
            int[] coefficients = new int[64];
            int stepX;
            int stepY;
            // A scan with one component steps over that component's own block area, not whole
            // MCUs. Example: a 2x2 Y in a 16x16 MCU steps 8 pixels; a 1x1 Cb steps 16.
            if (scan.componentCount == 1)
            {
                int first = 0;
                for (; first < componentCount; first++)
                {
                    if (scan.componentInScan[first])
                    {
                        break;
                    }
                }
                stepX = mcuWidth / components[first].horizontalSampling;
                stepY = mcuHeight / components[first].verticalSampling;
            }
            else
            {
                stepX = mcuWidth;
                stepY = mcuHeight;
            }
            // The loops cover only the image area, not the padding, so a single-component scan
            // visits just the blocks that touch the image.
            for (int top = 0; top < height; top += stepY)
            {
                for (int left = 0; left < width; left += stepX)
                {
                    if (restartInterval > 0 && restartsToGo == 0)
                    {
                        if (ReadMarker() != expectedRestartMarker)
                        {
                            return;
                        }
                        expectedRestartMarker++;
                        if (expectedRestartMarker == 216)
                        {
                            expectedRestartMarker = 208;
                        }
                        ResetRestart();
                    }
                    for (int comp = 0; comp < componentCount; comp++)
                    {
                        if (!scan.componentInScan[comp])
                        {
                            continue;
                        }
                        int blockWidth = mcuWidth / components[comp].horizontalSampling;
                        int blockHeight = mcuHeight / components[comp].verticalSampling;
                        int scaleY = blockHeight / 8;
                        for (int row = 0; row < stepY; row += blockHeight)
                        {
                            for (int col = 0; col < stepX; col += blockWidth)
                            {
                                int[] plane = planes[comp];
                                // Coefficients are kept in the block's own area of the plane. Row
                                // k/8 of the block lies scaleY image rows below the previous one,
                                // so at scale 2 the coefficients sit on every second row of a
                                // 16x16 area.
                                int offset = (top + row) * paddedWidth + (left + col);
                                for (int k = 0; k < 64; k += 8)
                                {
                                    for (int j = 0; j < 8; j++)
                                    {
                                        coefficients[k + j] = plane[offset + j];
                                    }
                                    offset += paddedWidth * scaleY;
                                }
                                // Progressive scans refine coefficients already in the block.
                                // Sequential scans on this path decode each block whole,
                                // overwriting it.
                                if (progressive)
                                {
                                    if (!DecodeProgressiveBlock(dcTables[scan.dcTableIndex[comp]], acTables[scan.acTableIndex[comp]], ref components[comp].dcPrediction, coefficients))
                                    {
                                        return;
                                    }
                                }
                                else if (!DecodeBaselineBlock(dcTables[scan.dcTableIndex[comp]], acTables[scan.acTableIndex[comp]], ref components[comp].dcPrediction, coefficients))
                                {
                                    return;
                                }
                                // Writes the block back with the same layout so that later scans
                                // and TransformProgressiveImage find it there.
                                plane = planes[comp];
                                offset = (top + row) * paddedWidth + (left + col);
                                for (int k = 0; k < 64; k += 8)
                                {
                                    for (int j = 0; j < 8; j++)
                                    {
                                        plane[offset + j] = coefficients[k + j];
                                    }
                                    offset += paddedWidth * scaleY;
                                }
                            }
                        }
                    }
                    // Counts one MCU, or one block for single-component scans, toward the restart
                    // interval.
                    restartsToGo--;
                }
            }
        }

        /// <summary>
        /// Decodes one sequential block into block in row-major order, updating the running DC
        /// prediction. Returns false when the bit reader or a Huffman lookup fails, signalled by
        /// the value 9999.
        /// </summary>
        private bool DecodeBaselineBlock(HuffmanTable dcTable, HuffmanTable acTable, ref int prediction, int[] block)
        {
            int size = DecodeHuffman(dcTable);
            if (size == 9999)
            {
                return false;
            }
            int diff;
            if (size > 0)
            {
                diff = ReceiveExtend(size);
                if (diff == 9999)
                {
                    return false;
                }
            }
            else
            {
                diff = 0;
            }
            // DC values are coded as differences, so prediction carries the running DC of this
            // component across blocks until ResetRestart.
            block[0] = prediction = prediction + diff;
            for (int k = 1; k < 64; k++)
            {
                block[k] = 0;
            }
            int index = 1;
            while (index < 64)
            {
                int run = 0;
                int symbol = DecodeHuffman(acTable);
                // Symbol 240 stands for 16 zeros. Up to three are collected into run before the
                // next symbol is used.
                while (symbol == 240 && run < 48)
                {
                    run += 16;
                    symbol = DecodeHuffman(acTable);
                }
                if (symbol == 9999)
                {
                    return false;
                }
                // Symbol 0 ends the block early; the remaining coefficients stay zero from the
                // clearing loop.
                if (symbol == 0)
                {
                    break;
                }
                // The high nibble is the count of zeros to skip and the low nibble is the bit size
                // of the value. Example: symbol 0x23 skips 2 positions and reads a 3-bit value.
                run += symbol >> 4 & 15;
                size = symbol & 15;
                diff = ReceiveExtend(size);
                if (diff == 9999)
                {
                    return false;
                }
                // Positions past 63 are not written, so a run that overflows the block is dropped.
                index += run;
                if (index < 64)
                {
                    block[ZigZag[index++]] = diff;
                }
            }
            return true;
        }

        /// <summary>
        /// Adds one progressive scan's contribution to block, which holds earlier scans'
        /// coefficients. It handles DC first and refinement scans, and AC band scans over
        /// spectralStart..spectralEnd, including EOB runs and correction bits. Values are scaled by
        /// successiveApproximationLow. Returns false on a bit reader or Huffman failure.
        /// </summary>
        private bool DecodeProgressiveBlock(HuffmanTable dcTable, HuffmanTable acTable, ref int prediction, int[] block)
        {
            int index = scan.spectralStart;
            int bit;
            int position;
            if (index == 0)
            {
                // First DC scan: the decoded DC value is shifted up by the low approximation bit
                // position and added.
                if (scan.successiveApproximationHigh == 0)
                {
                    int size = DecodeHuffman(dcTable);
                    if (size == 9999)
                    {
                        return false;
                    }
                    int diff;
                    if (size > 0)
                    {
                        diff = ReceiveExtend(size);
                        if (diff == 9999)
                        {
                            return false;
                        }
                    }
                    else
                    {
                        diff = 0;
                    }
                    block[0] += (prediction = prediction + diff) << scan.successiveApproximationLow;
                }
                else
                {
                    // DC refinement: one raw bit adds the next lower bit of the DC value.
                    bit = ReadBit();
                    if (bit == -1)
                    {
                        return false;
                    }
                    block[0] += bit << scan.successiveApproximationLow;
                }
                index++;
            }
            // A DC-only scan has nothing more to do for this block.
            if (scan.spectralEnd == 0)
            {
                return true;
            }
            // The block falls inside an EOB run, so no new values are read. Only nonzero
            // coefficients in the band receive a correction bit, and the run shrinks by one.
            if (eobRun > 0)
            {
                while (index <= scan.spectralEnd)
                {
                    position = ZigZag[index++];
                    if (block[position] != 0)
                    {
                        bit = ReadBit();
                        if (bit == -1)
                        {
                            return false;
                        }
                        if (bit != 0)
                        {
                            // A correction bit moves the magnitude away from zero by one step at
                            // this approximation level, keeping the sign: 6 becomes 8 at level 1,
                            // and -6 becomes -8.
                            block[position] += block[position] > 0 ? 1 << scan.successiveApproximationLow : -(1 << scan.successiveApproximationLow);
                        }
                    }
                }
                eobRun--;
                return true;
            }
            while (index <= scan.spectralEnd)
            {
                int symbol = DecodeHuffman(acTable);
                if (symbol == 9999)
                {
                    return false;
                }
                if (symbol == 240)
                {
                    // Symbol 240 skips 16 zero coefficients. Nonzero ones passed on the way take a
                    // correction bit and are not counted.
                    int zeros = 0;
                    while (zeros < 16)
                    {
                        position = ZigZag[index++ % ZigZag.Length];
                        if (block[position] == 0)
                        {
                            zeros++;
                        }
                        else
                        {
                            bit = ReadBit();
                            if (bit == -1)
                            {
                                return false;
                            }
                            if (bit != 0)
                            {
                                block[position] += block[position] > 0 ? 1 << scan.successiveApproximationLow : -(1 << scan.successiveApproximationLow);
                            }
                        }
                    }
                }
                else if ((symbol & 15) == 0)
                {
                    // An end-of-band symbol with run nibble r starts an EOB run of 2^r plus r
                    // extra bits. Example: nibble 2 with bits 11 gives 3 + 4 = 7 blocks. This
                    // block uses one of them after refining the rest of its band, so 6 remain.
                    int bits = symbol >> 4;
                    eobRun = 0;
                    for (int k = 0; k < bits; k++)
                    {
                        bit = ReadBit();
                        if (bit == -1)
                        {
                            return false;
                        }
                        eobRun = eobRun << 1 | bit;
                    }
                    eobRun += 1 << bits;
                    while (index <= scan.spectralEnd)
                    {
                        position = ZigZag[index++];
                        if (block[position] != 0)
                        {
                            bit = ReadBit();
                            if (bit == -1)
                            {
                                return false;
                            }
                            if (bit != 0)
                            {
                                block[position] += block[position] > 0 ? 1 << scan.successiveApproximationLow : -(1 << scan.successiveApproximationLow);
                            }
                        }
                    }
                    eobRun--;
                    return true;
                }
                else
                {
                    // A run/size symbol places a new value after skipping run zero positions.
                    // Nonzero coefficients passed on the way take a correction bit.
                    int run = symbol >> 4 & 15;
                    int size = symbol & 15;
                    int value = ReceiveExtend(size);
                    if (value == 9999)
                    {
                        return false;
                    }
                    int skipped = 0;
                    // Stops at the (run + 1)-th zero position, which receives the value. Example:
                    // run 2 passes two zero positions and fills the third.
                    do
                    {
                        position = ZigZag[index++ % ZigZag.Length];
                        while (block[position] != 0)
                        {
                            bit = ReadBit();
                            if (bit == -1)
                            {
                                return false;
                            }
                            if (bit != 0)
                            {
                                block[position] += block[position] > 0 ? 1 << scan.successiveApproximationLow : -(1 << scan.successiveApproximationLow);
                            }
                            position = ZigZag[index++ % ZigZag.Length];
                        }
                        skipped++;
                    } while (skipped <= run);
                    // The new coefficient is stored at its approximation level; in refinement
                    // scans this is plus or minus one step.
                    block[position] = value << scan.successiveApproximationLow;
                }
            }
            return true;
        }

        /// <summary>
        /// Replaces the coefficients in every block of every plane with dequantized,
        /// inverse-transformed samples, upsampling subsampled components. It then converts each
        /// MCU's color, following the same rules as the streaming path. Covers the padded area, so
        /// padding blocks are transformed too.
        /// </summary>
        private void TransformProgressiveImage()
        {
            int[] coefficients = new int[64];
            int[] samples = new int[64];
            for (int top = 0; top < paddedHeight; top += mcuHeight)
            {
                for (int left = 0; left < paddedWidth; left += mcuWidth)
                {
                    for (int comp = 0; comp < componentCount; comp++)
                    {
                        short[] table = quantTables[components[comp].quantTableIndex];
                        int blockWidth = mcuWidth / components[comp].horizontalSampling;
                        int blockHeight = mcuHeight / components[comp].verticalSampling;
                        int scaleX = blockWidth / 8;
                        int scaleY = blockHeight / 8;
                        for (int row = 0; row < mcuHeight; row += blockHeight)
                        {
                            for (int col = 0; col < mcuWidth; col += blockWidth)
                            {
                                int[] plane = planes[comp];
                                int offset = (top + row) * paddedWidth + (left + col);
                                for (int k = 0; k < 64; k += 8)
                                {
                                    for (int j = 0; j < 8; j++)
                                    {
                                        coefficients[k + j] = plane[offset + j];
                                    }
                                    offset += paddedWidth * scaleY;
                                }
                                // The coefficients were copied out before this point, so the
                                // block's area in the plane can be overwritten with samples.
                                InverseDct(table, coefficients, samples);
                                plane = planes[comp];
                                offset = (top + row) * paddedWidth + (left + col);
                                if (scaleX == 1 && scaleY == 1)
                                {
                                    for (int k = 0; k < 64; k += 8)
                                    {
                                        for (int j = 0; j < 8; j++)
                                        {
                                            // The mask keeps each sample within one byte, which
                                            // ReadPixel later casts to byte.
                                            plane[offset + j] = samples[k + j] & 255;
                                        }
                                        offset += paddedWidth;
                                    }
                                }
                                else if (scaleX == 2 && scaleY == 2)
                                {
                                    // For 2x2 scaling, each sample fills two columns on two
                                    // adjacent rows; both row pointers move down two rows per
                                    // block row.
                                    int below = offset + paddedWidth;
                                    for (int k = 0; k < 64; k += 8)
                                    {
                                        for (int j = 0; j < 8; j++)
                                        {
                                            plane[offset + 2 * j] = plane[offset + 2 * j + 1] = plane[below + 2 * j] = plane[below + 2 * j + 1] = samples[k + j] & 255;
                                        }
                                        offset += paddedWidth * 2;
                                        below += paddedWidth * 2;
                                    }
                                }
                                else
                                {
                                    // General scaling writes each sample to a scaleY by scaleX
                                    // area, then moves down scaleY rows per block row.
                                    int index = 0;
                                    for (int by = 0; by < 8; by++)
                                    {
                                        for (int bx = 0; bx < 8; bx++)
                                        {
                                            int target = offset + bx * scaleX;
                                            for (int dy = 0; dy < scaleY; dy++)
                                            {
                                                for (int dx = 0; dx < scaleX; dx++)
                                                {
                                                    plane[target + dx] = samples[index] & 255;
                                                }
                                                target += paddedWidth;
                                            }
                                            index++;
                                        }
                                        offset += paddedWidth * scaleY;
                                    }
                                }
                            }
                        }
                    }
                    // Runs per MCU, after all components of that MCU hold samples, because each
                    // conversion reads all three planes at the same position.
                    if (colorTransform != 0)
                    {
                        if (componentCount == 3)
                        {
                            for (int row = 0; row < mcuHeight; row++)
                            {
                                int[] first = planes[0];
                                int[] second = planes[1];
                                int[] third = planes[2];
                                int index = (top + row) * paddedWidth + left;
                                for (int col = 0; col < mcuWidth; col++, index++)
                                {
                                    int luma = first[index];
                                    int cb = second[index] - 128;
                                    int cr = third[index] - 128;
                                    int red = (luma << 16) + CrToR * cr + 32768 >> 16;
                                    first[index] = clampTable[ClampOffset + red];
                                    int green = (luma << 16) + CbToG * cb + CrToG * cr + 32768 >> 16;
                                    second[index] = clampTable[ClampOffset + green];
                                    int blue = (luma << 16) + CbToB * cb + 32768 >> 16;
                                    third[index] = clampTable[ClampOffset + blue];
                                }
                            }
                        }
                        else if (componentCount == 4)
                        {
                            for (int row = 0; row < mcuHeight; row++)
                            {
                                int[] first = planes[0];
                                int[] second = planes[1];
                                int[] third = planes[2];
                                int index = (top + row) * paddedWidth + left;
                                for (int col = 0; col < mcuWidth; col++, index++)
                                {
                                    int luma = first[index];
                                    int cb = second[index] - 128;
                                    int cr = third[index] - 128;
                                    int red = (luma << 16) + CrToR * cr + 32768 >> 16;
                                    first[index] = 255 - clampTable[ClampOffset + red];
                                    int green = (luma << 16) + CbToG * cb + CrToG * cr + 32768 >> 16;
                                    second[index] = 255 - clampTable[ClampOffset + green];
                                    int blue = (luma << 16) + CbToB * cb + 32768 >> 16;
                                    third[index] = 255 - clampTable[ClampOffset + blue];
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Dequantizes block in place, then runs a fixed-point 8-point inverse DCT over rows and
        /// then columns. It writes samples to output with a level shift of 128 and clamping to
        /// 0..255. block is changed, so callers pass a working copy.
        /// </summary>
        private void InverseDct(short[] table, int[] block, int[] output)
        {
            int t, p0, p1, p2, p3, p4, p5, p6, p7;
            // Both arrays are in row-major order, so dequantization is an element-wise product.
            for (int a = 0; a < 64; a++)
            {
                block[a] *= table[a];
            }
            for (int a = 0; a < 64; a += 8)
            {
                // A row whose AC terms are all zero has a constant result, so only the DC term is
                // scaled and copied across the row.
                if (block[a + 1] == 0 && block[a + 2] == 0 && block[a + 3] == 0 && block[a + 4] == 0 && block[a + 5] == 0 && block[a + 6] == 0 && block[a + 7] == 0)
                {
                    t = DctSqrt2 * block[a] + 512 >> 10;
                    block[a] = t;
                    block[a + 1] = t;
                    block[a + 2] = t;
                    block[a + 3] = t;
                    block[a + 4] = t;
                    block[a + 5] = t;
                    block[a + 6] = t;
                    block[a + 7] = t;
                }
                else
                {
                    // Rows keep extra precision: the even inputs are scaled and shifted right by
                    // 8, and the odd ones are shifted left by 4. The column pass removes most of
                    // this scale with its shifts right by 12.
                    p0 = DctSqrt2 * block[a] + 128 >> 8;
                    p1 = DctSqrt2 * block[a + 4] + 128 >> 8;
                    p2 = block[a + 2];
                    p3 = block[a + 6];
                    p4 = DctSqrt1d2 * (block[a + 1] - block[a + 7]) + 128 >> 8;
                    p5 = DctSqrt1d2 * (block[a + 1] + block[a + 7]) + 128 >> 8;
                    p6 = block[a + 3] << 4;
                    p7 = block[a + 5] << 4;
                    t = p0 - p1 + 1 >> 1;
                    p0 = p0 + p1 + 1 >> 1;
                    p1 = t;
                    t = p2 * DctSin6 + p3 * DctCos6 + 128 >> 8;
                    p2 = p2 * DctCos6 - p3 * DctSin6 + 128 >> 8;
                    p3 = t;
                    t = p4 - p7 + 1 >> 1;
                    p4 = p4 + p7 + 1 >> 1;
                    p7 = t;
                    t = p5 + p6 + 1 >> 1;
                    p6 = p5 - p6 + 1 >> 1;
                    p5 = t;
                    t = p0 - p3 + 1 >> 1;
                    p0 = p0 + p3 + 1 >> 1;
                    p3 = t;
                    t = p1 - p2 + 1 >> 1;
                    p1 = p1 + p2 + 1 >> 1;
                    p2 = t;
                    t = p4 * DctSin3 + p5 * DctCos3 + 2048 >> 12;
                    p4 = p4 * DctCos3 - p5 * DctSin3 + 2048 >> 12;
                    p5 = t;
                    t = p6 * DctSin1 + p7 * DctCos1 + 2048 >> 12;
                    p6 = p6 * DctCos1 - p7 * DctSin1 + 2048 >> 12;
                    p7 = t;
                    block[a] = p0 + p5;
                    block[a + 7] = p0 - p5;
                    block[a + 1] = p1 + p7;
                    block[a + 6] = p1 - p7;
                    block[a + 2] = p2 + p6;
                    block[a + 5] = p2 - p6;
                    block[a + 3] = p3 + p4;
                    block[a + 4] = p3 - p4;
                }
            }
            for (int a = 0; a < 8; a++)
            {
                // The same shortcut applies to columns: a column with only a top value becomes
                // constant.
                if (block[a + 8] == 0 && block[a + 16] == 0 && block[a + 24] == 0 && block[a + 32] == 0 && block[a + 40] == 0 && block[a + 48] == 0 && block[a + 56] == 0)
                {
                    t = DctSqrt2 * block[a] + 8192 >> 14;
                    block[a] = t;
                    block[a + 8] = t;
                    block[a + 16] = t;
                    block[a + 24] = t;
                    block[a + 32] = t;
                    block[a + 40] = t;
                    block[a + 48] = t;
                    block[a + 56] = t;
                }
                else
                {
                    p0 = DctSqrt2 * block[a] + 2048 >> 12;
                    p1 = DctSqrt2 * block[a + 32] + 2048 >> 12;
                    p2 = block[a + 16];
                    p3 = block[a + 48];
                    p4 = DctSqrt1d2 * (block[a + 8] - block[a + 56]) + 2048 >> 12;
                    p5 = DctSqrt1d2 * (block[a + 8] + block[a + 56]) + 2048 >> 12;
                    p6 = block[a + 24];
                    p7 = block[a + 40];
                    t = p0 - p1 + 1 >> 1;
                    p0 = p0 + p1 + 1 >> 1;
                    p1 = t;
                    t = p2 * DctSin6 + p3 * DctCos6 + 2048 >> 12;
                    p2 = p2 * DctCos6 - p3 * DctSin6 + 2048 >> 12;
                    p3 = t;
                    t = p4 - p7 + 1 >> 1;
                    p4 = p4 + p7 + 1 >> 1;
                    p7 = t;
                    t = p5 + p6 + 1 >> 1;
                    p6 = p5 - p6 + 1 >> 1;
                    p5 = t;
                    t = p0 - p3 + 1 >> 1;
                    p0 = p0 + p3 + 1 >> 1;
                    p3 = t;
                    t = p1 - p2 + 1 >> 1;
                    p1 = p1 + p2 + 1 >> 1;
                    p2 = t;
                    t = p4 * DctSin3 + p5 * DctCos3 + 2048 >> 12;
                    p4 = p4 * DctCos3 - p5 * DctSin3 + 2048 >> 12;
                    p5 = t;
                    t = p6 * DctSin1 + p7 * DctCos1 + 2048 >> 12;
                    p6 = p6 * DctCos1 - p7 * DctSin1 + 2048 >> 12;
                    p7 = t;
                    block[a] = p0 + p5;
                    block[a + 56] = p0 - p5;
                    block[a + 8] = p1 + p7;
                    block[a + 48] = p1 - p7;
                    block[a + 16] = p2 + p6;
                    block[a + 40] = p2 - p6;
                    block[a + 24] = p3 + p4;
                    block[a + 32] = p3 - p4;
                }
            }
            // The last shift right by 4 with rounding completes the scaling, and the offset of 384
            // (ClampOffset + 128) adds the level shift. Example: dequantized DC 80 with no AC
            // gives 453 after the row pass and 160 after the column pass. Index 384 + 10 then
            // yields 138 for all 64 samples.
            for (int a = 0; a < 64; a++)
            {
                int index = 384 + (block[a] + 8 >> 4);
                // Indices outside the table leave that output entry unchanged.
                if (index >= 0 && index < clampTable.Length)
                {
                    output[a] = clampTable[index];
                }
            }
        }

        /// <summary>
        /// Decodes one symbol bit by bit against the canonical code ranges built by
        /// ReadHuffmanTables, for code lengths 1 to 16. Returns 9999 when the bit reader fails or
        /// no length matches.
        /// </summary>
        private int DecodeHuffman(HuffmanTable table)
        {
            short code = 0;
            int length = 0;
            do
            {
                int bit;
                if ((bit = ReadBit()) == -1)
                {
                    return 9999;
                }
                code = (short)((code << 1) + bit);
                length++;
                // A code of this length is valid when it lies within codeCount codes from
                // firstCode; its offset then indexes the values of that length. Example: with
                // three 2-bit codes starting at 0, bits 1, 0 give code 2 and the third 2-bit
                // value.
                if (code - table.firstCode[length] < table.codeCount[length])
                {
                    code = (short)(code - table.firstCode[length]);
                    return table.values[table.valueOffset[length] + code];
                }
            } while (length < 16);
            return 9999;
        }

        /// <summary>
        /// Reads length raw bits and maps them to a signed value, where small bit patterns stand
        /// for negative numbers. Returns 0 for length 0 and 9999 when the bit reader fails.
        /// </summary>
        private int ReceiveExtend(int length)
        {
            int value = 0;
            for (int k = 0; k < length; k++)
            {
                int bit;
                if ((bit = ReadBit()) == -1)
                {
                    return 9999;
                }
                value = (value << 1) + bit;
            }
            // Values whose top bit is clear are negative. Example: length 3, bits 010 give 2,
            // which is below 4, so 2 - 7 = -5; bits 110 give 6 unchanged.
            if (value < 1 << length - 1)
            {
                value -= (1 << length) - 1;
            }
            return value;
        }

        /// <summary>
        /// Returns the next entropy-coded bit, most significant first, or -1 at the end of the
        /// stream or at a marker.
        /// </summary>
        private int ReadBit()
        {
            if (bitCount == 0)
            {
                int value;
                if ((value = ReadByte()) == -1)
                {
                    return -1;
                }
                // A data byte of 255 must be followed, after any further 255 fill bytes, by a 0
                // stuffing byte. Any other byte is a marker and stops bit reading.
                if (value == 255)
                {
                    int next;
                    do
                    {
                        next = ReadByte();
                    } while (next == 255);
                    if (next != 0)
                    {
                        return -1;
                    }
                }
                bitBuffer = value;
                bitCount = 8;
            }
            int bit = bitBuffer >> bitCount - 1 & 1;
            bitCount--;
            return bit;
        }

        /// <summary>
        /// Reads segments until a scan header has been parsed and returns true, leaving the stream
        /// at the start of that scan's entropy data. Returns false at the end of the stream, at the
        /// end marker, on a failed segment, or on a marker below 224 that is not handled here.
        /// </summary>
        internal bool ReadToNextScan()
        {
            bool scanFound = false;
            while (!scanFound)
            {
                int marker = ReadMarker();
                switch (marker)
                {
                    case -1:
                        return false;
                    // Markers 192 and 193 are read as the same sequential frame header, and 194 as
                    // the progressive one.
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
                    // The start marker has no length or payload, so it is skipped.
                    case 216:
                        continue;
                    // The end marker ends the scan search, which is how BeginDecode's scan loop
                    // stops.
                    case 217:
                        return false;
                    case 218:
                        if (!ReadScanHeader())
                        {
                            return false;
                        }
                        scanFound = true;
                        continue;
                    case 219:
                        if (!ReadQuantizationTables())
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
                        if (!ReadJfifHeader())
                        {
                            return false;
                        }
                        continue;
                    // Exif data only sets the orientation; its result does not stop the header
                    // loop.
                    case 225:
                        ReadExifHeader();
                        continue;
                    case 238:
                        if (!ReadAdobeHeader())
                        {
                            return false;
                        }
                        continue;
                    default:
                        // Any other marker of 224 or above is skipped using its length field,
                        // which counts its own two bytes.
                        if (marker >= 224)
                        {
                            for (int length = ReadUInt16() - 2, k = 0; k < length; k++)
                            {
                                ReadByte();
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
        /// Reads a sequential frame header: image size, component count (1..4) and each component's
        /// id, sampling factors and quantization table index. It rejects precision other than 8
        /// bits and sampling factors outside 1..4.
        /// </summary>
        private bool ReadBaselineFrame()
        {
            ReadUInt16();
            int precision = ReadByte();
            height = ReadUInt16();
            width = ReadUInt16();
            componentCount = ReadByte();
            if (componentCount <= 0 || componentCount > 4)
            {
                componentCount = 0;
                return false;
            }
            if (precision != 8)
            {
                return false;
            }
            for (int c = 0; c < componentCount; c++)
            {
                components[c] = new JpegComponent();
                components[c].id = ReadByte();
                int sampling = ReadByte();
                components[c].horizontalSampling = sampling >> 4 & 15;
                components[c].verticalSampling = sampling & 15;
                components[c].quantTableIndex = ReadByte();
                // Limiting factors to 1..4 keeps the MCU at 32 pixels or fewer, which the 32 row
                // slots per component depend on.
                if (components[c].horizontalSampling < 1 || components[c].horizontalSampling > 4 || components[c].verticalSampling < 1 || components[c].verticalSampling > 4)
                {
                    return false;
                }
            }
            progressive = false;
            return true;
        }

        /// <summary>
        /// Reads a progressive frame header with the same layout and checks as ReadBaselineFrame,
        /// then marks the image as progressive.
        /// </summary>
        private bool ReadProgressiveFrame()
        {
            ReadUInt16();
            int precision = ReadByte();
            height = ReadUInt16();
            width = ReadUInt16();
            componentCount = ReadByte();
            if (componentCount <= 0 || componentCount > 4)
            {
                componentCount = 0;
                return false;
            }
            if (precision != 8)
            {
                return false;
            }
            for (int c = 0; c < componentCount; c++)
            {
                components[c] = new JpegComponent();
                components[c].id = ReadByte();
                int sampling = ReadByte();
                components[c].horizontalSampling = sampling >> 4 & 15;
                components[c].verticalSampling = sampling & 15;
                components[c].quantTableIndex = ReadByte();
                if (components[c].horizontalSampling < 1 || components[c].horizontalSampling > 4 || components[c].verticalSampling < 1 || components[c].verticalSampling > 4)
                {
                    return false;
                }
            }
            progressive = true;
            return true;
        }

        /// <summary>
        /// Reads a scan header: which frame components take part, their DC and AC table indices,
        /// the spectral band and the approximation bits. Returns false when the component count is
        /// outside 1..4, the length does not match, or an id is not in the frame.
        /// </summary>
        private bool ReadScanHeader()
        {
            int length = ReadUInt16() - 2;
            scan.componentCount = ReadByte();
            if (scan.componentCount <= 0 || scan.componentCount > 4)
            {
                scan.componentCount = 0;
                return false;
            }
            length--;
            // After the length field and the count byte, the rest must be two bytes per component
            // plus three. Example: three components need a length field of 12, leaving 12 - 2 - 1
            // = 9 = 2 * 3 + 3.
            if (length != 2 * scan.componentCount + 3)
            {
                return false;
            }
            // Compared with the frame's component count; this decides between the streaming and
            // plane paths in BeginDecode.
            singleScan = scan.componentCount == componentCount;
            int index = 0;
            for (; index < componentCount; index++)
            {
                scan.componentInScan[index] = false;
            }
            int tables;
            for (int k = 0; k < scan.componentCount; k++)
            {
                int id = ReadByte();
                // Components usually appear in frame order, so position k is checked first before
                // searching all frame components by id.
                if (id == components[k].id)
                {
                    index = k;
                }
                else
                {
                    index = 0;
                    for (; index < componentCount; index++)
                    {
                        if (id == components[index].id)
                        {
                            break;
                        }
                    }
                    if (index == componentCount)
                    {
                        return false;
                    }
                }
                // Flags and table indices are stored at the frame component's index, which is how
                // the decode loops look them up.
                scan.componentInScan[index] = true;
                tables = ReadByte();
                scan.dcTableIndex[index] = tables >> 4 & 15;
                scan.acTableIndex[index] = tables & 15;
            }
            // Spectral start and end select the coefficient band; the high and low nibbles of the
            // next byte are the previous and current approximation bit positions.
            scan.spectralStart = ReadByte();
            scan.spectralEnd = ReadByte();
            tables = ReadByte();
            scan.successiveApproximationHigh = tables >> 4 & 15;
            scan.successiveApproximationLow = tables & 15;
            return true;
        }

        /// <summary>
        /// Reads one or more quantization tables from a segment. Each entry is a byte when
        /// precision is 0, or 16 bits when it is 1. Entries arrive in zigzag order and are stored
        /// in row-major order. Returns false on a precision above 1 or a table index above 3.
        /// </summary>
        private bool ReadQuantizationTables()
        {
            int length = ReadUInt16() - 2;
            while (length > 0)
            {
                int index = ReadByte();
                int precision = index >> 4 & 15;
                index &= 15;
                if (precision > 1 || index >= 4)
                {
                    return false;
                }
                if (index == quantTableCount)
                {
                    quantTableCount = index + 1;
                }
                for (int k = 0; k < 64; k++)
                {
                    if (precision != 0)
                    {
                        quantTables[index][ZigZag[k]] = (short)ReadUInt16();
                    }
                    else
                    {
                        quantTables[index][ZigZag[k]] = (short)ReadByte();
                    }
                }
                // Each table uses one selector byte plus 64 or 128 bytes of values, which is 65 or
                // 129 bytes of the segment length.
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
        /// Reads one or more Huffman tables. Bit 16 of the selector picks an AC table, otherwise a
        /// DC table, and the low nibble picks one of four slots. It builds canonical code ranges
        /// from the 16 length counts and then reads the symbol values. Returns false on a slot
        /// above 3 or more than 256 values.
        /// </summary>
        private bool ReadHuffmanTables()
        {
            int length = ReadUInt16() - 2;
            while (length > 0)
            {
                int index = ReadByte();
                length--;
                if ((index & 15) >= 4)
                {
                    return false;
                }
                HuffmanTable table;
                if ((index & 16) != 0)
                {
                    index &= 15;
                    if (index >= acTableCount)
                    {
                        acTableCount = index + 1;
                    }
                    table = acTables[index];
                }
                else
                {
                    index &= 15;
                    if (index >= dcTableCount)
                    {
                        dcTableCount = index + 1;
                    }
                    table = dcTables[index];
                }
                int total = 0;
                short code = 0;
                // Codes of one length are consecutive, and the next length starts at (first code +
                // count) * 2. Example: no 1-bit codes and three 2-bit codes give 2-bit codes 0..2,
                // and 3-bit codes start at 6.
                for (int k = 1; k <= 16; k++)
                {
                    int count = ReadByte();
                    table.valueOffset[k] = total;
                    table.firstCode[k] = code;
                    table.codeCount[k] = (short)count;
                    total += count;
                    code = (short)(code + count << 1);
                }
                length -= 16;
                if (total > 256)
                {
                    return false;
                }
                for (int k = 0; k < total; k++)
                {
                    table.values[k] = ReadByte();
                }
                length -= total;
            }
            return true;
        }

        /// <summary>
        /// Reads the restart interval; the segment length must be exactly 4, so the interval itself
        /// is one 16-bit value.
        /// </summary>
        private bool ReadRestartInterval()
        {
            if (ReadUInt16() != 4)
            {
                return false;
            }
            restartInterval = ReadUInt16();
            return true;
        }

        /// <summary>
        /// Reads an application segment, notes whether it starts with the identifier "JFIF"
        /// followed by a zero byte, and skips the rest. Returns false only when the stream ends
        /// inside the segment.
        /// </summary>
        private bool ReadJfifHeader()
        {
            char[] identifier = new char[5];
            int length = ReadUInt16();
            length -= 2;
            if (length >= 5)
            {
                for (int k = 0; k < 5; k++)
                {
                    int value;
                    if ((value = ReadByte()) == -1)
                    {
                        return false;
                    }
                    identifier[k] = (char)value;
                }
                length -= 5;
                if (identifier[0] == 'J' && identifier[1] == 'F' && identifier[2] == 'I' && identifier[3] == 'F' && identifier[4] == 0)
                {
                    jfif = true;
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
        /// Reads an Adobe application segment of at least 14 bytes whose first 12 payload bytes
        /// contain "Adobe". The twelfth byte becomes colorTransform, which BeginDecode then keeps
        /// instead of choosing its own value.
        /// </summary>
        private bool ReadAdobeHeader()
        {
            char[] header = new char[12];
            int length = ReadUInt16();
            if (length < 14)
            {
                return false;
            }
            for (int k = 0; k < 12; k++)
            {
                int value;
                if ((value = ReadByte()) == -1)
                {
                    return false;
                }
                header[k] = (char)value;
            }
            string text = new string(header);
            if (text.IndexOf("Adobe") == -1)
            {
                return false;
            }
            colorTransform = header[11];
            adobe = true;
            // The length includes its own 2 bytes and the 12 bytes already read, so the loop skips
            // the remaining length - 14 bytes.
            for (int k = 14; k < length; k++)
            {
                if (ReadByte() == -1)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Loads the Exif segment into memory and, if it starts with the expected four bytes and a
        /// zero 16-bit value, parses the TIFF directory that follows. Takes the orientation from it
        /// when the first directory has an Orientation tag. Any mismatch returns quietly, leaving
        /// the orientation at its default.
        /// </summary>
        private void ReadExifHeader()
        {
            byte[] buffer = new byte[64];
            // The length field counts its own two bytes, so the payload is two bytes shorter.
            byte[] data = new byte[PdfNumberReader.ReadUShort(stream, buffer) - 2];
            stream.Read(data, 0, data.Length);
            MemoryStream exif = new MemoryStream(data);
            exif.Read(buffer, 0, 4);
            if (buffer[0] != 69 || buffer[1] != 120 || buffer[2] != 105 || buffer[3] != 102)
            {
                return;
            }
            if (PdfNumberReader.ReadUShort(exif, buffer) != 0)
            {
                return;
            }
            // The TIFF data is read from the current position in the in-memory copy, just past the
            // header checks.
            long offset = exif.Position;
            TiffDirectoryReader reader = new TiffDirectoryReader();
            reader.Read(exif, offset, false, false);
            TiffDirectoryEntry entry = null;
            if (reader.Frames[0].Tags.TryGetValue(TiffTag.Orientation, out entry))
            {
                orientation = (int)entry.Value;
            }
        }

        /// <summary>
        /// Reads the next marker and reports whether it is the end marker 217.
        /// </summary>
        private bool ReadEndOfImage()
        {
            if (ReadMarker() != 217)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Skips bytes until a 255 is found, then skips any further 255 fill bytes and returns the
        /// next byte as the marker code. A following 0 is stuffed data, so scanning continues.
        /// Returns -1 at the end of the stream.
        /// </summary>
        private int ReadMarker()
        {
            int value;
            while (true)
            {
                value = ReadByte();
                if (value != 255 && value != -1)
                {
                    continue;
                }
                do
                {
                    value = ReadByte();
                } while (value == 255);
                if (value != 0)
                {
                    break;
                }
            }
            return value;
        }

        /// <summary>
        /// Reads a big-endian 16-bit value, or -1 if the stream ends before both bytes are read.
        /// </summary>
        private int ReadUInt16()
        {
            int high;
            if ((high = ReadByte()) == -1)
            {
                return -1;
            }
            int low;
            if ((low = ReadByte()) == -1)
            {
                return -1;
            }
            return (high << 8) + low;
        }

        /// <summary>
        /// Every parser and bit reader call goes through here, returning a byte 0..255 or -1 at the
        /// end of the stream.
        /// </summary>
        private int ReadByte()
        {
            return stream.ReadByte();
        }
    }
}
