/*
 * Decodes a JPEG stream (baseline, extended sequential or progressive, all Huffman coded) that is
 * read one byte at a time from a Stream, and returns the pixels as 8-bit samples. QuotePage reads
 * the markers through CloneQueue up to the first scan header and then picks one of two paths. For
 * progressive or non-interleaved images, DecodeScan collects the coefficients of every scan into
 * whole-image planes, and TransformPlanes then turns them into samples. For interleaved sequential
 * images, DecodeMcuRow decodes one MCU row at a time into row buffers, only when the reader needs
 * it. SortMemory (one sample per call) and SearchEmulator (one pixel per call) share the
 * _row/_column/_component_index cursor, and ShowPath drives SearchEmulator. QuotePage must run
 * before any read, and UnregisterDatabase drops the buffers afterwards.
 */
using System;
using System.IO;
using MivaFen.Graphics;
using MivaFen.Core;
using MivaFen.Services;
namespace MivaFen.Xamarin.Mac
{
    /// <summary>
    /// One instance decodes one input stream. The fields carry the parsed headers, the Huffman bit
    /// state and the read cursor from one call to the next, so the methods depend on being called
    /// in the order QuotePage, then reads, then UnregisterDatabase.
    /// </summary>
    class MenuItemInfo
    {
        /// <summary>
        /// Fixed-point multipliers used only by InverseDct. The row pass combines the square-root
        /// and second-angle constants with a +128 &gt;&gt; 8 rounding step, and the rotations in
        /// both passes use +2048 &gt;&gt; 12. Changing one constant changes the scale of every
        /// output sample.
        /// </summary>
        private const int FIX_COS_1_16 = 4017;
        private const int FIX_SIN_1_16 = 799;
        private const int FIX_COS_3_16 = 3406;
        private const int FIX_SIN_3_16 = 2276;
        private const int FIX_SIN_2_16 = 1567;
        private const int FIX_COS_2_16 = 3784;
        private const int FIX_SQRT_2 = 5793;
        private const int FIX_HALF_SQRT_2 = 2896;
        /// <summary>
        /// 16.16 fixed-point colour factors. Each one is multiplied by a chroma difference (sample
        /// minus 128), added to luma &lt;&lt; 16 and 32768, then shifted right by 16, so the result
        /// rounds to the nearest integer. With cb = cr = 0, a luma of 100 stays 100.
        /// </summary>
        private const int CR_TO_RED = 91881;
        private const int CB_TO_GREEN = -22553;
        private const int CR_TO_GREEN = -46802;
        private const int CB_TO_BLUE = 116130;
        /// <summary>
        /// Offset into _clamp_table. A value v between -256 and 511 is found at index v + 256, so a
        /// negative or too-large intermediate result can be clamped with one array lookup.
        /// </summary>
        private const int CLAMP_OFFSET = 256;
        /// <summary>
        /// Sentinel that DecodeHuffman and ReceiveExtend return when a bit cannot be read or no
        /// code matches. Every caller compares against it before using the value.
        /// </summary>
        private const int HUFFMAN_ERROR = 9999;

        /// <summary>
        /// Marker codes, meaning the byte that follows 0xFF. CloneQueue dispatches on them, and
        /// ReadMarker returns them.
        /// </summary>
        private const int MARKER_SOF0 = 0xc0;
        private const int MARKER_SOF1 = 0xc1;
        private const int MARKER_SOF2 = 0xc2;
        private const int MARKER_DHT = 0xc4;
        /// <summary>
        /// First restart marker. Restart markers are expected in sequence from this code upward,
        /// and DecodeScan and DecodeMcuRow wrap the sequence back here.
        /// </summary>
        private const int MARKER_RST0 = 0xd0;
        private const int MARKER_SOI = 0xd8;
        private const int MARKER_EOI = 0xd9;
        private const int MARKER_SOS = 0xda;
        private const int MARKER_DQT = 0xdb;
        private const int MARKER_DRI = 0xdd;
        private const int MARKER_APP0 = 0xe0;
        private const int MARKER_APP1 = 0xe1;
        private const int MARKER_APP14 = 0xee;

        /// <summary>
        /// Set by the frame reader. Together with _interleaved, it chooses between the whole-plane
        /// path and the MCU-row path in QuotePage, SortMemory and SearchEmulator.
        /// </summary>
        private bool _progressive;
        /// <summary>
        /// True when the current scan names every frame component (set in ReadScanHeader).
        /// </summary>
        private bool _interleaved;
        /// <summary>
        /// MCU size in pixels: the largest sampling factor of any component times 8. For example,
        /// luma 2x2 with 1x1 chroma gives 16x16.
        /// </summary>
        private int _mcu_width;
        private int _mcu_height;
        /// <summary>
        /// Image size rounded up to whole MCUs. For example, a width of 100 with a 16-pixel MCU
        /// gives 112. Every plane index is computed as row * _buffer_width + column.
        /// </summary>
        private int _buffer_width;
        private int _buffer_height;
        /// <summary>
        /// -1 while undecided, 0 to keep the samples as decoded, and any other value to apply the
        /// YCbCr or YCCK conversion. An Adobe segment may set it before QuotePage chooses.
        /// </summary>
        private int _color_transform;
        private bool _is_jfif;
        private bool _has_adobe_marker;
        /// <summary>
        /// Number of MCUs between restart markers, read from a DRI segment. A value of 0 turns
        /// restart checking off.
        /// </summary>
        private int _restart_interval;
        private int _quant_table_count;
        private int _dc_table_count;
        private int _ac_table_count;
        /// <summary>
        /// Read cursor shared by SortMemory and SearchEmulator. It advances component first, then
        /// column, then row.
        /// </summary>
        private int _component_index;
        private int _column;
        private int _row;
        /// <summary>
        /// Line within the current MCU row of the row buffers. When it reaches _mcu_height, the
        /// next MCU row must be decoded.
        /// </summary>
        private int _mcu_row_line;
        /// <summary>
        /// MCUs left before the next restart marker is due. It is reloaded from _restart_interval
        /// by ResetDecoder.
        /// </summary>
        private int _restarts_to_go;
        private int _next_restart_marker;
        /// <summary>
        /// Number of further blocks in the current progressive scan that belong to an end-of-band
        /// run and carry only refinement bits.
        /// </summary>
        private int _end_of_band_run;
        /// <summary>
        /// One input byte of entropy-coded data. _bits_left counts its unread bits, which are
        /// handed out most significant first.
        /// </summary>
        private int _bit_buffer;
        private int _bits_left;
        private Stream _input;
        private bool _convert_cmyk;
        /// <summary>
        /// Set to 1 once the constructor has filled _clamp_table.
        /// </summary>
        private int _clamp_table_built;
        private int _width;
        private int _height;
        private int _component_count;
        private int _orientation;
        /// <summary>
        /// Frame components, at most four. Each one holds an id, two sampling factors, a
        /// quantization table index and a DC predictor.
        /// </summary>
        private PluginManager[] _components = new PluginManager[4];
        /// <summary>
        /// Header of the scan being decoded: component flags, table choices, band limits and the
        /// shift amount.
        /// </summary>
        private DialogAttribute _scan = new DialogAttribute();
        /// <summary>
        /// Four 64-entry quantization tables in row-major order. A component selects one through
        /// its pathMap.
        /// </summary>
        private short[][] _quant_tables = new short[4][];
        /// <summary>
        /// DC and AC Huffman tables, four of each. Each scan component selects one of each in
        /// ReadScanHeader.
        /// </summary>
        private ClientLoader[] _dc_tables = new ClientLoader[4];
        private ClientLoader[] _ac_tables = new ClientLoader[4];
        /// <summary>
        /// Per component, up to 32 lines (sampling factor 4 times 8) of decoded samples for the
        /// interleaved sequential path. The lines are allocated in QuotePage.
        /// </summary>
        private int[][][] _row_buffers = new int[4][][];
        /// <summary>
        /// Whole-image buffers for the plane path. They hold coefficients during the scans and
        /// 0..255 samples after TransformPlanes.
        /// </summary>
        private int[][] _planes = new int[4][];
        /// <summary>
        /// 768 entries for values from -256 to 511. Values below 0 map to 0, values above 255 map
        /// to 255, and everything in between maps to itself.
        /// </summary>
        private int[] _clamp_table = new int[768];

        /// <summary>
        /// Maps a position k in coefficient coding order to its index in the row-major 8x8 block.
        /// Both the block decoders and ReadQuantizationTables index through it.
        /// </summary>
        private static int[] _zig_zag = { 0, 1, 8, 16, 9, 2, 3, 10, 17, 24, 32, 25, 18, 11, 4, 5, 12, 19, 26, 33, 40, 48, 41, 34, 27, 20, 13, 6, 7, 14, 21, 28, 35, 42, 49, 56, 57, 50, 43, 36, 29, 22, 15, 23, 30, 37, 44, 51, 58, 59, 52, 45, 38, 31, 39, 46, 53, 60, 61, 54, 47, 55, 62, 63 };

        internal MenuItemInfo(Stream input)
        {
            // The stream is only read, never closed here, and every byte access goes through
            // UncheckFile.
            _input = input;
            // -1 leaves the choice to QuotePage unless ReadAdobeSegment sets a value first.
            _color_transform = -1;
            _progressive = _interleaved = false;
            _width = _height = 0;
            // 1 is the value reported when no EXIF orientation is found.
            _orientation = 1;
            _mcu_width = _mcu_height = 0;
            _component_count = 0;
            _component_index = 0;
            _column = _row = _mcu_row_line = 0;

            // Only the outer arrays are made here. The lines inside are sized by QuotePage once
            // the width is known.
            _row_buffers[0] = new int[32][];
            _row_buffers[1] = new int[32][];
            _row_buffers[2] = new int[32][];
            _row_buffers[3] = new int[32][];
            _quant_tables[0] = new short[64];
            _quant_tables[1] = new short[64];
            _quant_tables[2] = new short[64];
            _quant_tables[3] = new short[64];
            _dc_tables[0] = new ClientLoader();
            _dc_tables[1] = new ClientLoader();
            _dc_tables[2] = new ClientLoader();
            _dc_tables[3] = new ClientLoader();
            _ac_tables[0] = new ClientLoader();
            _ac_tables[1] = new ClientLoader();
            _ac_tables[2] = new ClientLoader();
            _ac_tables[3] = new ClientLoader();

            int acolor, scolor;

            // Clears every row buffer line and plane reference, so nothing is allocated until
            // QuotePage knows the image size.
            for (acolor = 0; acolor < 4; acolor++)
            {
                for (scolor = 0; scolor < 32; scolor++)
                {
                    _row_buffers[acolor][scolor] = null;
                }

                _planes[acolor] = null;
            }

            if (_clamp_table_built == 0)
            {
                /*
                 * Clamping table covering -256 to 511, so that out of range
                 * sample values can be looked up without bounds checking.
                 */
                for (acolor = -CLAMP_OFFSET; acolor < 0; acolor++)
                {
                    _clamp_table[CLAMP_OFFSET + acolor] = 0;
                }

                for (acolor = 0; acolor < CLAMP_OFFSET; acolor++)
                {
                    _clamp_table[CLAMP_OFFSET + acolor] = acolor;
                }

                for (acolor = CLAMP_OFFSET; acolor < CLAMP_OFFSET * 2; acolor++)
                {
                    _clamp_table[CLAMP_OFFSET + acolor] = 255;
                }

                // For example, index 256 - 5 holds 0, index 256 + 200 holds 200 and index 256 +
                // 300 holds 255.
                _clamp_table_built = 1;
            }
        }

        internal int BatchBuildBitmap
        {
            get
            {
                // Width from the frame header, or 0 before a header has been read.
                return _width;
            }
        }

        internal int FormatTemplate
        {
            get
            {
                // Frame height, unless QuotePage replaced it with a non-negative height argument.
                return _height;
            }
        }

        internal int ShowNetwork
        {
            get
            {
                // Number of frame components (1 to 4), which is also the number of samples
                // SearchEmulator writes per pixel.
                return _component_count;
            }
        }

        internal int AttachNetwork
        {
            get
            {
                // EXIF orientation found by ReadExifSegment, or 1 if none was found.
                return _orientation;
            }
        }

        internal bool DetachProject
        {
            get
            {
                // True once an APP14 segment has been read.
                return _has_adobe_marker;
            }
        }

        /* Reads the image headers and prepares decoding. */
        internal bool QuotePage(bool convertCmyk, int height, int colorTransform)
        {
            // Clears the header state so each call starts parsing fresh. _color_transform and
            // _orientation are not reset here, so their earlier values carry over.
            _convert_cmyk = convertCmyk;
            _progressive = _interleaved = false;
            _width = _height = 0;
            _component_count = 0;
            _quant_table_count = 0;
            _dc_table_count = 0;
            _ac_table_count = 0;
            _is_jfif = false;
            _has_adobe_marker = false;
            _restart_interval = 0;

            // Reads markers up to and including the first scan header. On failure the cursor is
            // moved to the end, so every later read returns immediately.
            if (!CloneQueue())
            {
                _row = _height;
                return false;
            }

            // A non-negative argument overrides the frame height. A negative one keeps the value
            // from the header.
            if (height >= 0)
            {
                _height = height;
            }

            // A single component is forced to 1x1 sampling, so its MCU is exactly one 8x8 block
            // whatever the header says.
            if (_component_count == 1)
            {
                _components[0].colorEnabled = _components[0].firstMessage = 1;
            }

            // Takes the largest horizontal and vertical factors over all components, then
            // multiplies by 8 to get pixels. For example, factors (2,2), (1,1), (1,1) give a 16x16
            // MCU.
            _mcu_width = _components[0].colorEnabled;
            _mcu_height = _components[0].firstMessage;
            for (int i = 1; i < _component_count; i++)
            {
                if (_components[i].colorEnabled > _mcu_width)
                {
                    _mcu_width = _components[i].colorEnabled;
                }
                if (_components[i].firstMessage > _mcu_height)
                {
                    _mcu_height = _components[i].firstMessage;
                }
            }
            _mcu_width *= 8;
            _mcu_height *= 8;

            // Decides the colour transform if no Adobe segment set it. For three components, JFIF
            // forces conversion, otherwise the caller's value is used, otherwise component ids
            // 'R','G','B' mean no conversion, and anything else converts. Any other component
            // count gets 0.
            if (_color_transform == -1)
            {
                if (_component_count == 3)
                {
                    if (_is_jfif)
                    {
                        _color_transform = 1;
                    }
                    else if (colorTransform != -1)
                    {
                        _color_transform = colorTransform;
                    }
                    else if (_components[0].versionEnabled == 'R' && _components[1].versionEnabled == 'G' && _components[2].versionEnabled == 'B')
                    {
                        _color_transform = 0;
                    }
                    else
                    {
                        _color_transform = 1;
                    }
                }
                else
                {
                    _color_transform = 0;
                }
            }

            // Progressive scans must be accumulated before any block can be transformed, and
            // non-interleaved scans deliver one component at a time, so both decode the whole
            // image into planes first.
            if (_progressive || !_interleaved)
            {
                // Rounds up to whole MCUs so that edge blocks can be written without bounds
                // checks. For example, (100 + 15) / 16 * 16 = 112.
                _buffer_width = (_width + _mcu_width - 1) / _mcu_width * _mcu_width;
                _buffer_height = (_height + _mcu_height - 1) / _mcu_height * _mcu_height;
                for (int i = 0; i < _component_count; i++)
                {
                    _planes[i] = new int[_buffer_width * _buffer_height];
                }

                bool more_scans;
                // Each pass restarts the marker sequence and the decoder state, decodes the scan
                // whose header was just read, then reads headers up to the next SOS. The loop ends
                // when CloneQueue returns false, which happens at EOI, on an error or at the end
                // of data.
                do
                {
                    _next_restart_marker = MARKER_RST0;
                    ResetDecoder();
                    DecodeScan();
                    more_scans = CloneQueue();
                } while (more_scans);

                // Runs only once all scans are in, because it overwrites the stored coefficients
                // with samples. The cursor reset then starts reading at the top-left pixel.
                TransformPlanes();
                _component_index = 0;
                _column = 0;
                _row = 0;
            }
            else
            {
                // The interleaved sequential path keeps only one MCU row of lines per component.
                // No _buffer_height is needed.
                _buffer_width = (_width + _mcu_width - 1) / _mcu_width * _mcu_width;
                for (int i = 0; i < _component_count; i++)
                {
                    for (int line = 0; line < _mcu_height; line++)
                    {
                        _row_buffers[i][line] = new int[_buffer_width];
                    }
                }
                _component_index = 0;
                _column = 0;
                _row = 0;
                // Starting at _mcu_height makes the first read call DecodeMcuRow.
                _mcu_row_line = _mcu_height;
                _next_restart_marker = MARKER_RST0;
                // Sets the DC predictors, bit buffer and restart count before the first MCU row is
                // decoded on demand.
                ResetDecoder();
            }

            return true;
        }

        /* Writes the decoded pixels either as rows to a stream or as RGB into an image strip. */
        internal void ShowPath(Stream output, bool toImageStrip)
        {
            // Output width per pixel: 4 when there are three components and _convert_cmyk is set,
            // otherwise the component count.
            int samples_per_pixel = _component_count == 3 && _convert_cmyk ? 4 : _component_count;

            if (toImageStrip)
            {
                byte[] pixel = new byte[samples_per_pixel];
                // Output must be a PdfImageStream. Its first strip receives three bytes (R, G, B)
                // per pixel, in row-major order.
                byte[] strip = (output as PdfImageStream).Strips[0];
                if (_convert_cmyk)
                {
                    // Each of the four samples is scaled to the 0..1 range and converted with
                    // PdfColorUtility.ConvertCmykToRgb. The results are scaled back with +0.5
                    // rounding, so a red of 0.5 becomes 128.
                    double red = 0d;
                    double green = 0d;
                    double blue = 0d;
                    double[] cmyk = new double[4];
                    for (int i = 0; i < _width * _height; i++)
                    {
                        SearchEmulator(pixel, 0);
                        cmyk[0] = pixel[0] / 255d;
                        cmyk[1] = pixel[1] / 255d;
                        cmyk[2] = pixel[2] / 255d;
                        cmyk[3] = pixel[3] / 255d;
                        PdfColorUtility.ConvertCmykToRgb(cmyk, 0, ref red, ref green, ref blue);
                        strip[3 * i] = (byte)(red * 255d + 0.5);
                        strip[3 * i + 1] = (byte)(green * 255d + 0.5);
                        strip[3 * i + 2] = (byte)(blue * 255d + 0.5);
                    }
                    return;
                }

                // Copies the first three samples of each pixel straight into the strip.
                for (int i = 0; i < _width * _height; i++)
                {
                    SearchEmulator(pixel, 0);
                    strip[3 * i] = pixel[0];
                    strip[3 * i + 1] = pixel[1];
                    strip[3 * i + 2] = pixel[2];
                }
                return;
            }

            // One line buffer is reused for every row. A row is written only after all _width
            // pixels have been filled in.
            byte[] line = new byte[samples_per_pixel * _width];
            for (int row = 0; row < _height; row++)
            {
                int offset = 0;
                for (int col = 0; col < _width; col++)
                {
                    SearchEmulator(line, offset);
                    offset += samples_per_pixel;
                }
                output.Write(line, 0, line.Length);
            }
        }

        /* Releases the decoding buffers. */
        internal void UnregisterDatabase()
        {
            // Drops every buffer reference. Reading again requires a new QuotePage call, because
            // only QuotePage allocates them.
            for (int i = 0; i < 4; i++)
            {
                for (int line = 0; line < 32; line++)
                {
                    _row_buffers[i][line] = null;
                }
                _planes[i] = null;
            }
        }

        /**
         * Returns the next sample value, or -1 when the image is finished.
         */
        internal int SortMemory()
        {
            // Once the last row has been passed, every call returns -1.
            if (_row >= _height)
            {
                return -1;
            }

            int value;
            if (_progressive || !_interleaved)
            {
                // Successive calls return the components of one pixel in order, then move to the
                // next column. For example, with three components, calls one to three give pixel
                // (0,0) and call four starts pixel (1,0).
                value = _planes[_component_index][_row * _buffer_width + _column];
                if (++_component_index == _component_count)
                {
                    _component_index = 0;
                    if (++_column == _width)
                    {
                        _column = 0;
                        _row++;
                    }
                }
            }
            else
            {
                // All lines of the current MCU row have been used, so the next row is decoded. A
                // failure ends the image, and -1 is returned from then on.
                if (_mcu_row_line >= _mcu_height)
                {
                    if (!DecodeMcuRow())
                    {
                        _row = _height;
                        return -1;
                    }

                    _component_index = 0;
                    _column = 0;
                    _mcu_row_line = 0;
                }

                // Row buffers are indexed by the line within the MCU row, not by the image row.
                value = _row_buffers[_component_index][_mcu_row_line][_column];

                if (++_component_index == _component_count)
                {
                    _component_index = 0;
                    if (++_column == _width)
                    {
                        _column = 0;
                        _row++;
                        _mcu_row_line++;

                        // After the last pixel, the EOI marker is consumed. Its result is not
                        // checked.
                        if (_row == _height)
                        {
                            ReadEndOfImage();
                        }
                    }
                }
            }

            return value;
        }

        /**
         * Reads all samples of the next pixel.
         * @param pix Receives one byte per component.
         * @param off The start position in pix.
         */
        internal void SearchEmulator(byte[] pix, int off)
        {
            // Shares the cursor with SortMemory but returns all components at once. pix must have
            // room for off + _component_count bytes.
            if (_row >= _height)
            {
                return;
            }

            if (_progressive || !_interleaved)
            {
                for (int i = 0; i < _component_count; i++)
                {
                    // Plane values are already clamped to 0..255 by TransformPlanes, so the cast
                    // to byte keeps them unchanged.
                    pix[i + off] = (byte)_planes[i][_row * _buffer_width + _column];
                }

                // Resetting the component index realigns the cursor to whole pixels, even if
                // SortMemory stopped partway through a pixel.
                _component_index = 0;

                if (++_column == _width)
                {
                    _column = 0;
                    _row++;
                }
            }
            else
            {
                if (_mcu_row_line >= _mcu_height)
                {
                    if (!DecodeMcuRow())
                    {
                        _row = _height;
                        return;
                    }

                    _component_index = 0;
                    _column = 0;
                    _mcu_row_line = 0;
                }

                for (int i = 0; i < _component_count; i++)
                {
                    // Takes the same column and line from each component's row buffer. They all
                    // hold full-resolution samples because subsampled blocks were replicated when
                    // decoded.
                    pix[i + off] = (byte)_row_buffers[i][_mcu_row_line][_column];
                }

                _component_index = 0;

                if (++_column == _width)
                {
                    _column = 0;
                    _row++;
                    _mcu_row_line++;
                    if (_row == _height)
                    {
                        ReadEndOfImage();
                    }
                }
            }
        }

        /* Resets the decoder state at the start of a scan and after each restart marker. */
        private void ResetDecoder()
        {
            // Throws away any buffered bits so the next bit comes from a fresh byte, as required
            // after a restart marker. DC predictors and the end-of-band run go back to zero. It
            // must run at the start of each scan and after each restart marker.
            _bits_left = 0;
            _restarts_to_go = _restart_interval;
            for (int i = 0; i < _component_count; i++)
            {
                _components[i].rootValues = 0;
            }
            _end_of_band_run = 0;
        }

        /* Decodes one row of MCUs of a sequential interleaved image into the row buffers. */
        private bool DecodeMcuRow()
        {
            // Scratch arrays for one block. DecodeBlock rewrites all 64 coefficients each time, so
            // reusing them between blocks carries nothing over.
            int[] coefficients = new int[64];
            int[] samples = new int[64];

            // One iteration per MCU across the image. Columns from _width up to _buffer_width are
            // padding.
            for (int x = 0; x < _width; x += _mcu_width)
            {
                // When the interval is used up, the next marker must be the expected restart
                // marker. Anything else makes this MCU row fail.
                if (_restart_interval > 0 && _restarts_to_go == 0)
                {
                    if (ReadMarker() != _next_restart_marker)
                    {
                        return false;
                    }

                    // Restart codes run from RST0 to 0xd7. Incrementing past the last one gives
                    // 0xd8, which wraps back to RST0.
                    if (++_next_restart_marker == 0xd8)
                    {
                        _next_restart_marker = MARKER_RST0;
                    }

                    ResetDecoder();
                }

                for (int comp = 0; comp < _component_count; comp++)
                {
                    // step_x and step_y are the pixel area one block of this component covers, and
                    // scale is how many pixels each sample fills. With a 16-pixel MCU, a factor of
                    // 2 gives step 8 and scale 1, while a factor of 1 gives step 16 and scale 2.
                    int step_x = _mcu_width / _components[comp].colorEnabled;
                    int step_y = _mcu_height / _components[comp].firstMessage;
                    int scale_x = step_x / 8;
                    int scale_y = step_y / 8;

                    for (int block_y = 0; block_y < _mcu_height; block_y += step_y)
                    {
                        for (int block_x = 0; block_x < _mcu_width; block_x += step_x)
                        {
                            // DC and AC tables come from the scan header. The DC predictor is kept
                            // per component, so each component's differences chain only with its
                            // own earlier blocks.
                            if (!DecodeBlock(_dc_tables[_scan.firstMessage[comp]], _ac_tables[_scan.pathMap[comp]], ref _components[comp].rootValues, coefficients))
                            {
                                return false;
                            }

                            // Dequantizes with the component's own table, then writes 8x8 samples
                            // in 0..255.
                            InverseDct(_quant_tables[_components[comp].pathMap], coefficients, samples);

                            int start = x + block_x;
                            // Full-resolution block: the samples are copied one to one into eight
                            // lines.
                            if (scale_x == 1 && scale_y == 1)
                            {
                                for (int line = 0, k = 0; line < 8; line++, k += 8)
                                {
                                    int[] target = _row_buffers[comp][block_y + line];
                                    for (int i = 0; i < 8; i++)
                                    {
                                        target[start + i] = samples[k + i];
                                    }
                                }
                            }
                            else if (scale_x == 2 && scale_y == 2)
                            {
                                // 2x2 subsampled block: each sample fills two columns on two
                                // adjacent lines, so one block covers a 16x16 area.
                                for (int line = 0, k = 0; line < 16; line += 2, k += 8)
                                {
                                    int[] upper = _row_buffers[comp][block_y + line];
                                    int[] lower = _row_buffers[comp][block_y + line + 1];
                                    for (int i = 0; i < 8; i++)
                                    {
                                        int pos = start + 2 * i;
                                        upper[pos] = upper[pos + 1] = lower[pos] = lower[pos + 1] = samples[k + i];
                                    }
                                }
                            }
                            else
                            {
                                // Any other ratio: each sample is repeated scale_x times across
                                // and scale_y times down.
                                int k = 0;
                                for (int line = 0; line < 8; line++)
                                {
                                    for (int col = 0; col < 8; col++)
                                    {
                                        for (int dy = 0; dy < scale_y; dy++)
                                        {
                                            for (int dx = 0; dx < scale_x; dx++)
                                            {
                                                _row_buffers[comp][block_y + line * scale_y + dy][start + col * scale_x + dx] = samples[k];
                                            }
                                        }
                                        k++;
                                    }
                                }
                            }
                        }
                    }
                }
                // One MCU counts toward the restart interval.
                _restarts_to_go--;

                // Colour conversion runs on the MCU just decoded, over all its lines, once every
                // component has been written.
                if (_color_transform != 0)
                {
                    if (_component_count == 3)
                    {
                        /* YCbCr->RGB conversion */
                        for (int line = 0; line < _mcu_height; line++)
                        {
                            for (int col = x; col < x + _mcu_width; col++)
                            {
                                int luma = _row_buffers[0][line][col];
                                int cb = _row_buffers[1][line][col] - 128;
                                int cr = _row_buffers[2][line][col] - 128;
                                // Worked values: luma 128, raw cb 128 and raw cr 228 give cr =
                                // 100. Red is then (128 << 16 + 91881 * 100 + 32768) >> 16 = 268,
                                // and the clamp table maps 268 to 255.
                                _row_buffers[0][line][col] = _clamp_table[CLAMP_OFFSET + ((luma << 16) + CR_TO_RED * cr + 32768 >> 16)];
                                _row_buffers[1][line][col] = _clamp_table[CLAMP_OFFSET + ((luma << 16) + CB_TO_GREEN * cb + CR_TO_GREEN * cr + 32768 >> 16)];
                                _row_buffers[2][line][col] = _clamp_table[CLAMP_OFFSET + ((luma << 16) + CB_TO_BLUE * cb + 32768 >> 16)];
                            }
                        }
                    }
                    else if (_component_count == 4)
                    {
                        /* YCCK->CMYK conversion */
                        for (int line = 0; line < _mcu_height; line++)
                        {
                            for (int col = x; col < x + _mcu_width; col++)
                            {
                                int luma = _row_buffers[0][line][col];
                                int cb = _row_buffers[1][line][col] - 128;
                                int cr = _row_buffers[2][line][col] - 128;
                                // Same arithmetic as the RGB case, but each result is inverted
                                // with 255 minus the value. The fourth component is left as
                                // decoded.
                                _row_buffers[0][line][col] = 255 - _clamp_table[CLAMP_OFFSET + ((luma << 16) + CR_TO_RED * cr + 32768 >> 16)];
                                _row_buffers[1][line][col] = 255 - _clamp_table[CLAMP_OFFSET + ((luma << 16) + CB_TO_GREEN * cb + CR_TO_GREEN * cr + 32768 >> 16)];
                                _row_buffers[2][line][col] = 255 - _clamp_table[CLAMP_OFFSET + ((luma << 16) + CB_TO_BLUE * cb + 32768 >> 16)];
                            }
                        }
                    }
                }
            }
            return true;
        }

        /* Decodes the coefficients of one scan into the component planes. */
        private void DecodeScan()
        {
            // The same block array is loaded from the plane and stored back. Progressive
            // refinement needs this, because each scan adds to the coefficients the earlier scans
            // left.
            int[] block = new int[64];

            int scan_step_x, scan_step_y;
            // A single-component scan codes one block per MCU, so the scan steps by that
            // component's block area instead of the full MCU.
            if (_scan.colorEnabled == 1)
            {
                /* Single component scan - the MCU is one block of that component. */
                int comp;
                for (comp = 0; comp < _component_count; comp++)
                {
                    if (_scan.versionEnabled[comp])
                    {
                        break;
                    }
                }
                scan_step_x = _mcu_width / _components[comp].colorEnabled;
                scan_step_y = _mcu_height / _components[comp].firstMessage;
            }
            else
            {
                scan_step_x = _mcu_width;
                scan_step_y = _mcu_height;
            }

            // Walks MCUs across the image size, not the buffer size. Each inner iteration is one
            // MCU for the restart count.
            for (int y = 0; y < _height; y += scan_step_y)
            {
                for (int x = 0; x < _width; x += scan_step_x)
                {
                    if (_restart_interval > 0 && _restarts_to_go == 0)
                    {
                        if (ReadMarker() != _next_restart_marker)
                        {
                            return;
                        }

                        if (++_next_restart_marker == 0xd8)
                        {
                            _next_restart_marker = MARKER_RST0;
                        }

                        ResetDecoder();
                    }

                    for (int comp = 0; comp < _component_count; comp++)
                    {
                        if (!_scan.versionEnabled[comp])
                        {
                            continue;
                        }

                        int step_x = _mcu_width / _components[comp].colorEnabled;
                        int step_y = _mcu_height / _components[comp].firstMessage;
                        // Only scale_y is needed here: the 64 coefficients are kept inside the
                        // block's own area, in 8 consecutive columns on every scale_y-th line, and
                        // TransformPlanes reads them back from exactly there.
                        int scale_y = step_y / 8;

                        for (int block_y = 0; block_y < scan_step_y; block_y += step_y)
                        {
                            for (int block_x = 0; block_x < scan_step_x; block_x += step_x)
                            {
                                int[] plane = _planes[comp];
                                int position = (y + block_y) * _buffer_width + (x + block_x);
                                for (int line = 0, k = 0; line < 8; line++, k += 8)
                                {
                                    for (int i = 0; i < 8; i++)
                                    {
                                        block[k + i] = plane[position + i];
                                    }
                                    position += _buffer_width * scale_y;
                                }

                                // Progressive blocks add to the coefficients already stored, while
                                // sequential blocks replace them. A decode failure ends the scan
                                // and leaves the remaining blocks as they were.
                                if (_progressive)
                                {
                                    if (!DecodeProgressiveBlock(_dc_tables[_scan.firstMessage[comp]], _ac_tables[_scan.pathMap[comp]], ref _components[comp].rootValues, block))
                                    {
                                        return;
                                    }
                                }
                                else if (!DecodeBlock(_dc_tables[_scan.firstMessage[comp]], _ac_tables[_scan.pathMap[comp]], ref _components[comp].rootValues, block))
                                {
                                    return;
                                }

                                // Stores the updated coefficients back using the same sparse
                                // layout they were read from.
                                plane = _planes[comp];
                                position = (y + block_y) * _buffer_width + (x + block_x);
                                for (int line = 0, k = 0; line < 8; line++, k += 8)
                                {
                                    for (int i = 0; i < 8; i++)
                                    {
                                        plane[position + i] = block[k + i];
                                    }
                                    position += _buffer_width * scale_y;
                                }
                            }
                        }
                    }
                    _restarts_to_go--;
                }
            }
        }

        /* Decodes the Huffman coded coefficients of one sequential block. */
        private bool DecodeBlock(ClientLoader dcTable, ClientLoader acTable, ref int dcPredictor, int[] block)
        {
            // The DC category says how many extra bits follow. Those bits give the difference from
            // the predictor. For example, predictor 50, category 3 and bits 010 give -5, so the DC
            // becomes 45.
            int category = DecodeHuffman(dcTable);
            if (category == HUFFMAN_ERROR)
            {
                return false;
            }

            int diff;
            if (category > 0)
            {
                diff = ReceiveExtend(category);
                if (diff == HUFFMAN_ERROR)
                {
                    return false;
                }
            }
            else
            {
                diff = 0;
            }

            block[0] = dcPredictor = dcPredictor + diff;

            int k;
            // AC coefficients start at zero, so any position not coded in the data stays zero.
            for (k = 1; k < 64; k++)
            {
                block[k] = 0;
            }

            k = 1;
            while (k < 64)
            {
                int run = 0;
                int symbol = DecodeHuffman(acTable);
                // Symbol 240 means a run of 16 zeros. Up to three such runs are added before the
                // next symbol is treated as a normal one.
                while (symbol == 240 && run < 48)
                {
                    run += 16;
                    symbol = DecodeHuffman(acTable);
                }

                if (symbol == HUFFMAN_ERROR)
                {
                    return false;
                }

                // Symbol 0 ends the block early, and the rest of the coefficients stay zero.
                if (symbol == 0)
                {
                    break;
                }

                // The high nibble is a count of zeros to skip, and the low nibble is the bit
                // length of the value. For example, 0x23 skips two zeros and then reads a 3-bit
                // value.
                run += (symbol >> 4) & 15;
                int value = ReceiveExtend(symbol & 15);
                if (value == HUFFMAN_ERROR)
                {
                    return false;
                }

                // The value lands in the next coefficient position in zig-zag order. A run that
                // goes past position 63 places nothing.
                k += run;
                if (k < 64)
                {
                    block[_zig_zag[k++]] = value;
                }
            }

            return true;
        }

        /* Decodes one block of a progressive scan into the accumulated coefficients. */
        private bool DecodeProgressiveBlock(ClientLoader dcTable, ClientLoader acTable, ref int dcPredictor, int[] block)
        {
            int bit;
            int position;
            // The three trailing scan header bytes control this block. rootValues is the first
            // coefficient index of the band, propStoreCache is its inclusive last index,
            // previousContainer selects a first or a refining DC pass, and nextReason is the left
            // shift applied to new bits.
            int k = _scan.rootValues;
            if (k == 0)
            {
                // First DC pass: the decoded difference is added to the predictor, and the shifted
                // result is added to the block. For example, predictor 10 with shift 1 adds 20.
                if (_scan.previousContainer == 0)
                {
                    int category = DecodeHuffman(dcTable);
                    if (category == HUFFMAN_ERROR)
                    {
                        return false;
                    }

                    int diff;
                    if (category > 0)
                    {
                        diff = ReceiveExtend(category);
                        if (diff == HUFFMAN_ERROR)
                        {
                            return false;
                        }
                    }
                    else
                    {
                        diff = 0;
                    }

                    block[0] += (dcPredictor = dcPredictor + diff) << _scan.nextReason;
                }
                else
                {
                    // DC refinement: one raw bit is added at the current shift.
                    bit = ReadBit();
                    if (bit == -1)
                    {
                        return false;
                    }
                    block[0] += bit << _scan.nextReason;
                }

                k++;
            }

            // A band that ends at index 0 is DC only, so there are no AC symbols to read.
            if (_scan.propStoreCache == 0)
            {
                return true;
            }

            // This block is part of a pending end-of-band run. It gets no new coefficients, only
            // one refinement bit for each non-zero coefficient in the band, and it uses up one
            // block of the run.
            if (_end_of_band_run > 0)
            {
                /* Inside an end of band run: only refine the coefficients already set. */
                while (k <= _scan.propStoreCache)
                {
                    position = _zig_zag[k++];
                    if (block[position] != 0)
                    {
                        bit = ReadBit();
                        if (bit == -1)
                        {
                            return false;
                        }

                        if (bit != 0)
                        {
                            block[position] += 1 << _scan.nextReason;
                        }
                    }
                }

                _end_of_band_run--;
                return true;
            }

            while (k <= _scan.propStoreCache)
            {
                int symbol = DecodeHuffman(acTable);
                if (symbol == HUFFMAN_ERROR)
                {
                    return false;
                }

                if (symbol == 240)
                {
                    /* Skip 16 zero coefficients, refining the non-zero ones on the way. */
                    int zeros = 0;
                    while (zeros < 16)
                    {
                        // Only zero-valued coefficients count toward the 16. The modulo keeps the
                        // index inside the 64-entry table.
                        position = _zig_zag[k++ % _zig_zag.Length];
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
                                block[position] += 1 << _scan.nextReason;
                            }
                        }
                    }
                }
                else if ((symbol & 15) == 0)
                {
                    /* End of band run */
                    int run_bits = symbol >> 4;
                    _end_of_band_run = 0;
                    for (int i = 0; i < run_bits; i++)
                    {
                        bit = ReadBit();
                        if (bit == -1)
                        {
                            return false;
                        }
                        _end_of_band_run = (_end_of_band_run << 1) | bit;
                    }
                    _end_of_band_run += 1 << run_bits;

                    // The rest of the band in this block still gets refinement bits for its
                    // non-zero coefficients.
                    while (k <= _scan.propStoreCache)
                    {
                        position = _zig_zag[k++];
                        if (block[position] != 0)
                        {
                            bit = ReadBit();
                            if (bit == -1)
                            {
                                return false;
                            }

                            if (bit != 0)
                            {
                                block[position] += 1 << _scan.nextReason;
                            }
                        }
                    }

                    _end_of_band_run--;
                    break;
                }
                else
                {
                    // Otherwise the high nibble counts zero-valued positions to skip, and non-zero
                    // coefficients passed along the way get refinement bits. The new value goes
                    // into the zero position after those. For example, a run of 2 places the value
                    // at the third zero position.
                    int run = (symbol >> 4) & 15;
                    int value = ReceiveExtend(symbol & 15);
                    if (value == HUFFMAN_ERROR)
                    {
                        return false;
                    }

                    int skipped = 0;
                    do
                    {
                        position = _zig_zag[k++ % _zig_zag.Length];
                        while (block[position] != 0)
                        {
                            bit = ReadBit();
                            if (bit == -1)
                            {
                                return false;
                            }

                            if (bit != 0)
                            {
                                block[position] += 1 << _scan.nextReason;
                            }

                            position = _zig_zag[k++ % _zig_zag.Length];
                        }
                        skipped++;
                    } while (skipped <= run);

                    // New coefficients enter at the scan's shift, so later refinement passes can
                    // add the lower bits.
                    block[position] = value << _scan.nextReason;
                }
            }

            return true;
        }

        /* Dequantizes and transforms the coefficient planes into samples and converts the colors. */
        private void TransformPlanes()
        {
            // Runs once, after every scan has been decoded. It turns each plane's coefficient
            // blocks into samples and then converts the colours, one MCU at a time, across the
            // whole padded buffer.
            int[] block = new int[64];
            int[] samples = new int[64];

            for (int y = 0; y < _buffer_height; y += _mcu_height)
            {
                for (int x = 0; x < _buffer_width; x += _mcu_width)
                {
                    for (int comp = 0; comp < _component_count; comp++)
                    {
                        short[] quant_table = _quant_tables[_components[comp].pathMap];
                        int step_x = _mcu_width / _components[comp].colorEnabled;
                        int step_y = _mcu_height / _components[comp].firstMessage;
                        int scale_x = step_x / 8;
                        int scale_y = step_y / 8;

                        for (int block_y = 0; block_y < _mcu_height; block_y += step_y)
                        {
                            for (int block_x = 0; block_x < _mcu_width; block_x += step_x)
                            {
                                // Gathers the 64 coefficients from the sparse layout DecodeScan
                                // used: 8 columns on every scale_y-th line.
                                int[] plane = _planes[comp];
                                int position = (y + block_y) * _buffer_width + (x + block_x);
                                for (int line = 0, k = 0; line < 8; line++, k += 8)
                                {
                                    for (int i = 0; i < 8; i++)
                                    {
                                        block[k + i] = plane[position + i];
                                    }
                                    position += _buffer_width * scale_y;
                                }

                                InverseDct(quant_table, block, samples);

                                // Writes the samples back over the block's whole area, repeated
                                // for subsampled components. This destroys the coefficients, which
                                // is why the method runs only once. The & 0xFF keeps the low byte
                                // of each sample.
                                position = (y + block_y) * _buffer_width + (x + block_x);
                                if (scale_x == 1 && scale_y == 1)
                                {
                                    for (int line = 0, k = 0; line < 8; line++, k += 8)
                                    {
                                        for (int i = 0; i < 8; i++)
                                        {
                                            plane[position + i] = samples[k + i] & 0xFF;
                                        }
                                        position += _buffer_width;
                                    }
                                }
                                else if (scale_x == 2 && scale_y == 2)
                                {
                                    // next points at the line under position. Each 2x2 step fills
                                    // both lines, then both pointers move down two lines.
                                    int next = position + _buffer_width;
                                    for (int line = 0, k = 0; line < 16; line += 2, k += 8)
                                    {
                                        for (int i = 0; i < 8; i++)
                                        {
                                            plane[position + 2 * i] = plane[position + 2 * i + 1] = plane[next + 2 * i] = plane[next + 2 * i + 1] = samples[k + i] & 0xFF;
                                        }
                                        position += _buffer_width * 2;
                                        next += _buffer_width * 2;
                                    }
                                }
                                else
                                {
                                    // target walks scale_y lines for each sample, and position
                                    // moves down scale_y lines for each block line.
                                    int k = 0;
                                    for (int line = 0; line < 8; line++)
                                    {
                                        for (int col = 0; col < 8; col++)
                                        {
                                            int target = position + col * scale_x;
                                            for (int dy = 0; dy < scale_y; dy++)
                                            {
                                                for (int dx = 0; dx < scale_x; dx++)
                                                {
                                                    plane[target + dx] = samples[k] & 0xFF;
                                                }
                                                target += _buffer_width;
                                            }
                                            k++;
                                        }
                                        position += _buffer_width * scale_y;
                                    }
                                }
                            }
                        }
                    }

                    // Conversion waits until every component of this MCU holds samples, because
                    // each output pixel needs all three inputs.
                    if (_color_transform != 0)
                    {
                        if (_component_count == 3)
                        {
                            /* YCbCr->RGB conversion */
                            for (int line = 0; line < _mcu_height; line++)
                            {
                                int position = (y + line) * _buffer_width + x;
                                for (int col = 0; col < _mcu_width; col++, position++)
                                {
                                    int luma = _planes[0][position];
                                    int cb = _planes[1][position] - 128;
                                    int cr = _planes[2][position] - 128;
                                    _planes[0][position] = _clamp_table[CLAMP_OFFSET + ((luma << 16) + CR_TO_RED * cr + 32768 >> 16)];
                                    _planes[1][position] = _clamp_table[CLAMP_OFFSET + ((luma << 16) + CB_TO_GREEN * cb + CR_TO_GREEN * cr + 32768 >> 16)];
                                    _planes[2][position] = _clamp_table[CLAMP_OFFSET + ((luma << 16) + CB_TO_BLUE * cb + 32768 >> 16)];
                                }
                            }
                        }
                        else if (_component_count == 4)
                        {
                            /* YCCK->CMYK conversion */
                            for (int line = 0; line < _mcu_height; line++)
                            {
                                int position = (y + line) * _buffer_width + x;
                                for (int col = 0; col < _mcu_width; col++, position++)
                                {
                                    int luma = _planes[0][position];
                                    int cb = _planes[1][position] - 128;
                                    int cr = _planes[2][position] - 128;
                                    _planes[0][position] = 255 - _clamp_table[CLAMP_OFFSET + ((luma << 16) + CR_TO_RED * cr + 32768 >> 16)];
                                    _planes[1][position] = 255 - _clamp_table[CLAMP_OFFSET + ((luma << 16) + CB_TO_GREEN * cb + CR_TO_GREEN * cr + 32768 >> 16)];
                                    _planes[2][position] = 255 - _clamp_table[CLAMP_OFFSET + ((luma << 16) + CB_TO_BLUE * cb + 32768 >> 16)];
                                }
                            }
                        }
                    }
                }
            }
        }

        /* Dequantizes a block and applies the integer inverse DCT, writing clamped samples. */
        private void InverseDct(short[] quantTable, int[] block, int[] output)
        {
            // Dequantizes in place, so the coefficients in block are overwritten and cannot be
            // used again after this call. The transform runs on rows, then on columns.
            int a, b, c, d, e, f, g, h, t;
            int kmul;
            for (kmul = 0; kmul < 64; kmul++)
            {
                block[kmul] *= quantTable[kmul];
            }

            /* Rows */
            for (kmul = 0; kmul < 64; kmul += 8)
            {
                // A row with only a DC value transforms to eight equal outputs, so the butterflies
                // are skipped.
                if (block[kmul + 1] == 0
                    && block[kmul + 2] == 0
                    && block[kmul + 3] == 0
                    && block[kmul + 4] == 0
                    && block[kmul + 5] == 0
                    && block[kmul + 6] == 0
                    && block[kmul + 7] == 0)
                {
                    t = FIX_SQRT_2 * block[kmul] + 512 >> 10;
                    block[kmul + 0] = t;
                    block[kmul + 1] = t;
                    block[kmul + 2] = t;
                    block[kmul + 3] = t;
                    block[kmul + 4] = t;
                    block[kmul + 5] = t;
                    block[kmul + 6] = t;
                    block[kmul + 7] = t;
                    continue;
                }

                // Even inputs feed a, b, c and d, and odd inputs feed e, h, f and g. The << 4 puts
                // f and g on the same scale as the others after the >> 8 multiplications.
                a = FIX_SQRT_2 * block[kmul] + 128 >> 8;
                b = FIX_SQRT_2 * block[kmul + 4] + 128 >> 8;
                c = block[kmul + 2];
                d = block[kmul + 6];
                e = FIX_HALF_SQRT_2 * (block[kmul + 1] - block[kmul + 7]) + 128 >> 8;
                h = FIX_HALF_SQRT_2 * (block[kmul + 1] + block[kmul + 7]) + 128 >> 8;
                f = block[kmul + 3] << 4;
                g = block[kmul + 5] << 4;
                // Each butterfly halves its sum with +1 >> 1 rounding, which keeps intermediate
                // values from growing stage after stage.
                t = a - b + 1 >> 1;
                a = a + b + 1 >> 1;
                b = t;
                t = c * FIX_COS_2_16 + d * FIX_SIN_2_16 + 128 >> 8;
                c = c * FIX_SIN_2_16 - d * FIX_COS_2_16 + 128 >> 8;
                d = t;
                t = e - g + 1 >> 1;
                e = e + g + 1 >> 1;
                g = t;
                t = h + f + 1 >> 1;
                f = h - f + 1 >> 1;
                h = t;
                t = a - d + 1 >> 1;
                a = a + d + 1 >> 1;
                d = t;
                t = b - c + 1 >> 1;
                b = b + c + 1 >> 1;
                c = t;
                t = e * FIX_SIN_3_16 + h * FIX_COS_3_16 + 2048 >> 12;
                e = e * FIX_COS_3_16 - h * FIX_SIN_3_16 + 2048 >> 12;
                h = t;
                t = f * FIX_SIN_1_16 + g * FIX_COS_1_16 + 2048 >> 12;
                f = f * FIX_COS_1_16 - g * FIX_SIN_1_16 + 2048 >> 12;
                g = t;
                // Outputs are paired symmetrically: positions 0 and 7 come from a ± h, 1 and 6
                // from b ± g, and so on.
                block[kmul + 0] = a + h;
                block[kmul + 7] = a - h;
                block[kmul + 1] = b + g;
                block[kmul + 6] = b - g;
                block[kmul + 2] = c + f;
                block[kmul + 5] = c - f;
                block[kmul + 3] = d + e;
                block[kmul + 4] = d - e;
            }

            /* Columns */
            for (kmul = 0; kmul < 8; kmul++)
            {
                // Column pass on stride 8, with the same DC-only shortcut. It uses >> 12 and >> 14
                // scaling because the row pass left its results at a larger scale.
                if (block[kmul + 8] == 0
                    && block[kmul + 16] == 0
                    && block[kmul + 24] == 0
                    && block[kmul + 32] == 0
                    && block[kmul + 40] == 0
                    && block[kmul + 48] == 0
                    && block[kmul + 56] == 0)
                {
                    t = FIX_SQRT_2 * block[kmul] + 8192 >> 14;
                    block[kmul + 0] = t;
                    block[kmul + 8] = t;
                    block[kmul + 16] = t;
                    block[kmul + 24] = t;
                    block[kmul + 32] = t;
                    block[kmul + 40] = t;
                    block[kmul + 48] = t;
                    block[kmul + 56] = t;
                    continue;
                }

                a = FIX_SQRT_2 * block[kmul] + 2048 >> 12;
                b = FIX_SQRT_2 * block[kmul + 32] + 2048 >> 12;
                c = block[kmul + 16];
                d = block[kmul + 48];
                e = FIX_HALF_SQRT_2 * (block[kmul + 8] - block[kmul + 56]) + 2048 >> 12;
                h = FIX_HALF_SQRT_2 * (block[kmul + 8] + block[kmul + 56]) + 2048 >> 12;
                // Unlike the row pass, f and g are taken without a shift here.
                f = block[kmul + 24];
                g = block[kmul + 40];
                t = a - b + 1 >> 1;
                a = a + b + 1 >> 1;
                b = t;
                t = c * FIX_COS_2_16 + d * FIX_SIN_2_16 + 2048 >> 12;
                c = c * FIX_SIN_2_16 - d * FIX_COS_2_16 + 2048 >> 12;
                d = t;
                t = e - g + 1 >> 1;
                e = e + g + 1 >> 1;
                g = t;
                t = h + f + 1 >> 1;
                f = h - f + 1 >> 1;
                h = t;
                t = a - d + 1 >> 1;
                a = a + d + 1 >> 1;
                d = t;
                t = b - c + 1 >> 1;
                b = b + c + 1 >> 1;
                c = t;
                t = e * FIX_SIN_3_16 + h * FIX_COS_3_16 + 2048 >> 12;
                e = e * FIX_COS_3_16 - h * FIX_SIN_3_16 + 2048 >> 12;
                h = t;
                t = f * FIX_SIN_1_16 + g * FIX_COS_1_16 + 2048 >> 12;
                f = f * FIX_COS_1_16 - g * FIX_SIN_1_16 + 2048 >> 12;
                g = t;
                block[kmul + 0] = a + h;
                block[kmul + 56] = a - h;
                block[kmul + 8] = b + g;
                block[kmul + 48] = b - g;
                block[kmul + 16] = c + f;
                block[kmul + 40] = c - f;
                block[kmul + 24] = d + e;
                block[kmul + 32] = d - e;
            }

            for (kmul = 0; kmul < 64; kmul++)
            {
                /* Level shift by 128 and clamp to 0..255. */
                int index = 384 + (block[kmul] + 8 >> 4);
                // (v + 8) >> 4 divides by 16 with rounding, and 384 is CLAMP_OFFSET plus the level
                // shift of 128. For example, v = 0 gives 128, v = 2000 gives 253 and v = -3000
                // gives 0. An index outside the table leaves that output entry as it was.
                if (index >= 0 && index < _clamp_table.Length)
                {
                    output[kmul] = _clamp_table[index];
                }
            }
        }

        /* Decodes one Huffman coded symbol. */
        private int DecodeHuffman(ClientLoader table)
        {
            // Canonical Huffman lookup, growing the code one bit at a time. For each length,
            // colorEnabled holds the first code, firstMessage the number of codes, and
            // versionEnabled the index of the first symbol in pathMap. A code within that count
            // belongs to that length.
            short code = 0;
            int bit;
            int length = 0;
            do
            {
                if ((bit = ReadBit()) == -1)
                {
                    return HUFFMAN_ERROR;
                }

                code = (short)((code << 1) + bit);
                length++;
                // Example: with no 1-bit codes and two 2-bit codes starting at 0, the bits 01 give
                // code 1, and 1 - 0 < 2 selects the second 2-bit symbol.
                if (code - table.colorEnabled[length] < table.firstMessage[length])
                {
                    code -= table.colorEnabled[length];
                    return table.pathMap[table.versionEnabled[length] + code];
                }
            } while (length < 16);

            // No match within 16 bits counts as a decode error.
            return HUFFMAN_ERROR;
        }

        /* Reads an additional value of the given bit length and extends its sign. */
        private int ReceiveExtend(int length)
        {
            int value = 0;
            int bit;

            // Reads length bits as an unsigned number, most significant first.
            for (int i = 0; i < length; i++)
            {
                if ((bit = ReadBit()) == -1)
                {
                    return HUFFMAN_ERROR;
                }

                value = (value << 1) + bit;
            }

            // A value with its top bit clear stands for a negative number. Subtracting 2^length -
            // 1 recovers it: with 3 bits, 010 = 2 becomes -5 while 110 = 6 stays 6. For length 0,
            // the shift count -1 is masked to 31, the comparison with int.MinValue fails, and the
            // result is 0.
            if (value < (1 << (length - 1)))
            {
                value -= (1 << length) - 1;
            }

            return value;
        }

        /* Reads the next bit of entropy coded data, -1 on a marker or end of data. */
        private int ReadBit()
        {
            // A new byte is fetched only when the previous one is used up.
            if (_bits_left == 0)
            {
                int c;
                if ((c = UncheckFile()) == -1)
                {
                    return -1;
                }

                // 0xFF followed by 0x00 stands for a data byte of 0xFF. Extra 0xFF fill bytes are
                // skipped. Any other following byte is a marker: it is consumed and -1 is returned
                // with no bits buffered.
                if (c == 255)
                {
                    int d;
                    do
                    {
                        d = UncheckFile();
                    } while (d == 255);

                    if (d != 0)
                    {
                        return -1;
                    }
                }
                _bit_buffer = c;
                _bits_left = 8;
            }

            // Bits are handed out most significant first. For example, byte 0xA0 yields 1, 0, 1, 0
            // and then zeros.
            int bit = (_bit_buffer >> (_bits_left - 1)) & 1;
            _bits_left--;
            return bit;
        }

        /* Reads the markers up to and including the next start of scan. */
        internal bool CloneQueue()
        {
            // Returns true only after a scan header has been read. EOI, an unknown marker below
            // APP0, a failed segment or the end of data return false. QuotePage also uses this
            // between scans to find the next one.
            bool scan_found = false;
            int marker;
            while (!scan_found)
            {
                marker = ReadMarker();
                switch (marker)
                {
                    case -1:
                        return false;

                    case MARKER_SOF0: /* Baseline */
                    case MARKER_SOF1: /* Extended sequential, huffman */
                        if (!ReadBaselineFrame())
                        {
                            return false;
                        }
                        break;

                    case MARKER_SOF2: /* Progressive, huffman */
                        if (!ReadProgressiveFrame())
                        {
                            return false;
                        }
                        break;

                    case MARKER_DHT:
                        if (!ReadHuffmanTables())
                        {
                            return false;
                        }
                        break;

                    // The start-of-image marker has no segment, so nothing is read.
                    case MARKER_SOI:
                        break;

                    case MARKER_EOI:
                        return false;

                    case MARKER_SOS:
                        if (!ReadScanHeader())
                        {
                            return false;
                        }
                        scan_found = true;
                        break;

                    case MARKER_DQT:
                        if (!ReadQuantizationTables())
                        {
                            return false;
                        }
                        break;

                    case MARKER_DRI:
                        if (!ReadRestartInterval())
                        {
                            return false;
                        }
                        break;

                    case MARKER_APP0:
                        if (!ReadJfifSegment())
                        {
                            return false;
                        }
                        break;

                    case MARKER_APP1:
                        // The EXIF reader reports no failure, so a damaged APP1 segment never
                        // stops parsing.
                        ReadExifSegment();
                        break;

                    case MARKER_APP14:
                        if (!ReadAdobeSegment())
                        {
                            return false;
                        }
                        break;

                    default:
                        // Codes from 0xe0 upward that have no case above are skipped using their
                        // length. Any other code is rejected, including frame types that have no
                        // case here.
                        if (marker >= MARKER_APP0)
                        {
                            /* Skip other application and comment segments. */
                            int length = HideDisk() - 2;
                            for (int i = 0; i < length; i++)
                            {
                                UncheckFile();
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

        /* Process an SOF marker */
        private bool ReadBaselineFrame()
        {
            // The segment length is read and ignored. The fields follow in a fixed order:
            // precision, height, width, component count.
            HideDisk();
            int precision = UncheckFile();

            _height = HideDisk();
            _width = HideDisk();
            _component_count = UncheckFile();

            // 1 to 4 components fit the four-slot component, plane and row buffer arrays.
            if (_component_count <= 0 || _component_count > 4)
            {
                _component_count = 0;
                return false;
            }

            if (precision != 8)
            {
                return false;
            }

            for (int i = 0; i < _component_count; i++)
            {
                _components[i] = new PluginManager();
                _components[i].versionEnabled = UncheckFile();
                // The high nibble is the horizontal factor and the low nibble the vertical one.
                // For example, 0x21 gives 2 across and 1 down.
                int sampling = UncheckFile();
                _components[i].colorEnabled = (sampling >> 4) & 15;
                _components[i].firstMessage = sampling & 15;
                _components[i].pathMap = UncheckFile();
                if (!IsValidComponent(_components[i]))
                {
                    return false;
                }
            }
            _progressive = false;
            return true;
        }

        /* Process an SOF marker for progressive mode */
        private bool ReadProgressiveFrame()
        {
            HideDisk();
            // Same layout and checks as ReadBaselineFrame. Only the mode flag differs.
            int precision = UncheckFile();

            _height = HideDisk();
            _width = HideDisk();
            _component_count = UncheckFile();

            if (_component_count <= 0 || _component_count > 4)
            {
                _component_count = 0;
                return false;
            }

            if (precision != 8)
            {
                return false;
            }

            for (int i = 0; i < _component_count; i++)
            {
                _components[i] = new PluginManager();
                _components[i].versionEnabled = UncheckFile();
                int sampling = UncheckFile();
                _components[i].colorEnabled = (sampling >> 4) & 15;
                _components[i].firstMessage = sampling & 15;
                _components[i].pathMap = UncheckFile();
                if (!IsValidComponent(_components[i]))
                {
                    return false;
                }
            }
            _progressive = true;
            return true;
        }

        /* Checks the sampling factors (1..4) and the quantization table index of a frame component. */
        private bool IsValidComponent(PluginManager component)
        {
            // Factors of at most 4 keep an MCU at 32 lines or fewer, matching the row buffer
            // count. The table index must select one of the four quantization tables.
            return component.colorEnabled >= 1 && component.colorEnabled <= 4
                && component.firstMessage >= 1 && component.firstMessage <= 4
                && component.pathMap >= 0 && component.pathMap < _quant_tables.Length;
        }

        /* Process an SOS marker */
        private bool ReadScanHeader()
        {
            // After the length's own two bytes and the count byte, the rest must be two bytes per
            // component plus three trailing bytes. For example, 3 components need a length field
            // of 12: 12 - 2 - 1 = 9 = 2 * 3 + 3.
            int length = HideDisk() - 2;

            _scan.colorEnabled = UncheckFile();
            if (_scan.colorEnabled <= 0 || _scan.colorEnabled > 4)
            {
                _scan.colorEnabled = 0;
                return false;
            }
            length--;

            if (length != 2 * _scan.colorEnabled + 3)
            {
                return false;
            }

            // Only a scan covering every frame component can be decoded row by row through the row
            // buffers.
            _interleaved = _scan.colorEnabled == _component_count;

            int comp;
            // Clears the component flags left by the previous scan.
            for (comp = 0; comp < _component_count; comp++)
            {
                _scan.versionEnabled[comp] = false;
            }

            for (int i = 0; i < _scan.colorEnabled; i++)
            {
                int id = UncheckFile();
                // Fast path when the scan lists components in frame order. Otherwise the id is
                // searched for among all frame components, and an unknown id fails.
                if (id == _components[i].versionEnabled)
                {
                    comp = i;
                }
                else
                {
                    for (comp = 0; comp < _component_count; comp++)
                    {
                        if (id == _components[comp].versionEnabled)
                        {
                            break;
                        }
                    }
                    if (comp == _component_count)
                    {
                        return false;
                    }
                }
                _scan.versionEnabled[comp] = true;
                // The high nibble selects the DC table and the low nibble the AC table. Both must
                // be below 4.
                int tables = UncheckFile();
                if (tables < 0 || ((tables >> 4) & 15) >= _dc_tables.Length || (tables & 15) >= _ac_tables.Length)
                {
                    return false;
                }
                _scan.firstMessage[comp] = (tables >> 4) & 15;
                _scan.pathMap[comp] = tables & 15;
            }

            // Three trailing bytes: the first and last band index, then a byte split into
            // previousContainer (high nibble) and nextReason (low nibble).
            _scan.rootValues = UncheckFile();
            _scan.propStoreCache = UncheckFile();
            int approximation = UncheckFile();
            _scan.previousContainer = (approximation >> 4) & 15;
            _scan.nextReason = approximation & 15;
            return true;
        }

        /* Process a DQT marker */
        private bool ReadQuantizationTables()
        {
            // One segment may hold several tables. Each entry is one info byte plus 64 values of
            // one byte (precision 0) or two bytes (precision 1), which is why length drops by 65
            // or 129.
            int length = HideDisk() - 2;

            while (length > 0)
            {
                int info = UncheckFile();
                int precision = (info >> 4) & 15;
                int table = info & 15;

                if (precision > 1 || table >= 4)
                {
                    return false;
                }

                // The count grows only when tables arrive in index order.
                if (table == _quant_table_count)
                {
                    _quant_table_count = table + 1;
                }

                // Values arrive in coding order and are stored through _zig_zag in row-major
                // order, so InverseDct can multiply element by element.
                for (int i = 0; i < 64; i++)
                {
                    if (precision != 0)
                    {
                        _quant_tables[table][_zig_zag[i]] = (short)HideDisk();
                    }
                    else
                    {
                        _quant_tables[table][_zig_zag[i]] = (short)UncheckFile();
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

        /* Process a DHT marker */
        private bool ReadHuffmanTables()
        {
            int length = HideDisk() - 2;

            while (length > 0)
            {
                int info = UncheckFile();
                length--;

                // The low nibble is the table index and bit 4 selects an AC table (set) or a DC
                // table (clear).
                if ((info & 15) >= 4)
                {
                    return false;
                }

                ClientLoader table;
                if ((info & 16) != 0)
                {
                    info &= 15;
                    if (info >= _ac_table_count)
                    {
                        _ac_table_count = info + 1;
                    }
                    table = _ac_tables[info];
                }
                else
                {
                    info &= 15;
                    if (info >= _dc_table_count)
                    {
                        _dc_table_count = info + 1;
                    }
                    table = _dc_tables[info];
                }

                // Canonical code assignment: the first code of each length is the previous first
                // code plus that length's count, doubled. For example, counts 0, 2, 1 give first
                // codes 0, 0 and 4 for lengths 1, 2 and 3.
                short code = 0;
                int count = 0;
                for (int bits = 1; bits <= 16; bits++)
                {
                    int codes_of_length = UncheckFile();
                    table.versionEnabled[bits] = count;
                    table.colorEnabled[bits] = code;
                    table.firstMessage[bits] = (short)codes_of_length;
                    count += codes_of_length;
                    code = (short)(code + codes_of_length << 1);
                }

                length -= 16;

                // The symbol total must fit in the table's symbol array before any symbol is read.
                if (count < 0 || count > table.pathMap.Length)
                {
                    return false;
                }

                for (int i = 0; i < count; i++)
                {
                    table.pathMap[i] = UncheckFile();
                }

                length -= count;
            }

            return true;
        }

        /* Process a DRI marker */
        private bool ReadRestartInterval()
        {
            // The DRI length field is always 4: two length bytes and the two-byte interval.
            if (HideDisk() != 4)
            {
                return false;
            }

            // A value of 0 turns restart checking off in ResetDecoder and in the decode loops.
            _restart_interval = HideDisk();
            return true;
        }

        /* Process an APP0 marker */
        private bool ReadJfifSegment()
        {
            char[] identifier = new char[5];

            int length = HideDisk() - 2;

            // The five identifier bytes are compared only when the segment is long enough.
            // Whatever remains after them is skipped below.
            if (length >= 5)
            {
                for (int i = 0; i < 5; i++)
                {
                    int c;
                    if ((c = UncheckFile()) == -1)
                    {
                        return false;
                    }
                    identifier[i] = (char)c;
                }

                length -= 5;

                if (identifier[0] == 'J'
                    && identifier[1] == 'F'
                    && identifier[2] == 'I'
                    && identifier[3] == 'F'
                    && identifier[4] == 0)
                {
                    // Read by QuotePage, where it forces YCbCr conversion for three components.
                    _is_jfif = true;
                }
            }

            while (length > 0)
            {
                if (UncheckFile() == -1)
                {
                    return false;
                }

                length--;
            }
            return true;
        }

        /* Process an APP14 marker */
        private bool ReadAdobeSegment()
        {
            char[] identifier = new char[12];
            // The length includes its own two bytes, so at least 14 is needed for the 12
            // identifier bytes read next.
            int length = HideDisk();
            if (length < 14)
            {
                return false;
            }

            int i;
            for (i = 0; i < 12; i++)
            {
                int c;
                if ((c = UncheckFile()) == -1)
                {
                    return false;
                }
                identifier[i] = (char)c;
            }

            string text = new string(identifier);
            // If the identifier text contains the string from AspectManager.CleanContext(67374),
            // the last identifier byte becomes the colour transform. Otherwise it is set to -1, so
            // QuotePage decides.
            _color_transform = text.IndexOf(AspectManager.CleanContext(67374)) != -1 ? identifier[11] : -1;
            _has_adobe_marker = true;

            // Starts at 14 because the two length bytes and 12 identifier bytes have already been
            // read.
            for (i = 14; i < length; i++)
            {
                if (UncheckFile() == -1)
                {
                    return false;
                }
            }
            return true;
        }

        /* Process an APP1 marker, reading the orientation from the EXIF data */
        private void ReadExifSegment()
        {
            byte[] buffer = new byte[64];
            // The segment length, minus its own two bytes, sizes an in-memory copy. Parsing then
            // works on that copy instead of on _input.
            byte[] segment = new byte[PdfNumberReader.ReadUShort(_input, buffer) - 2];
            _input.Read(segment, 0, segment.Length);

            MemoryStream exif = new MemoryStream(segment);
            exif.Read(buffer, 0, 4);

            /* "Exif" */
            if (buffer[0] != 0x45 || buffer[1] != 0x78 || buffer[2] != 0x69 || buffer[3] != 0x66)
            {
                return;
            }

            // The two bytes after the identifier must be zero, or the segment is ignored.
            if (PdfNumberReader.ReadUShort(exif, buffer) != 0)
            {
                return;
            }

            // The EXIF data is parsed from this position onward. Any exception is swallowed, so a
            // damaged segment leaves _orientation unchanged.
            long start = exif.Position;
            try
            {
                AddinScope reader = new AddinScope();
                reader.AttachForm(exif, start, false, false);
                StoreLayout entry = null;
                if (reader.CleanContext[0].DisposeAspect.TryGetValue(DatabaseEditor.variableSet, out entry))
                {
                    _orientation = (int)entry.EditEditor;
                }
            }
            catch
            {
            }
        }

        /* Checks that the next marker is the end of image. */
        private bool ReadEndOfImage()
        {
            // True only when the next marker found is EOI.
            if (ReadMarker() != MARKER_EOI)
            {
                return false;
            }
            return true;
        }

        /* Finds the next marker and returns its code, or -1 at the end of data. */
        private int ReadMarker()
        {
            // Skips bytes until 0xFF, then skips any further 0xFF fill. A 0 after it is data, so
            // the search goes on, and any other value is the marker. For example, 12 FF FF D9
            // returns 0xD9. At the end of data, -1 is returned.
            int c3;
            for (; ; )
            {
                c3 = UncheckFile();
                if (c3 != 0xff)
                {
                    if (c3 != -1)
                    {
                        continue;
                    }
                }

                do
                {
                    c3 = UncheckFile();
                } while (c3 == 0xff);

                if (c3 != 0)
                {
                    break;
                }
            }
            return c3;
        }

        /* Reads a big endian 16 bit value. */
        private int HideDisk()
        {
            // Big-endian: for example, 0x01 0x2C gives 300. If either byte is missing, the result
            // is -1.
            int bhigh;
            if ((bhigh = UncheckFile()) == -1)
            {
                return -1;
            }

            int blow;
            if ((blow = UncheckFile()) == -1)
            {
                return -1;
            }

            return (bhigh << 8) + blow;
        }

        /* Reads the next input byte. */
        private int UncheckFile()
        {
            // Stream.ReadByte returns -1 at the end of the stream, and every caller treats that as
            // the end of data.
            return _input.ReadByte();
        }
    }
}
