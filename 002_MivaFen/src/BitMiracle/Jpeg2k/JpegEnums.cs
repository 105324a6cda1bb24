/*
 * Collects the shared vocabulary of a classic JPEG codec: fixed limits and sample constants,
 * marker codes, color spaces, DCT and dither choices, message codes and read results. It also
 * declares the interfaces for color quantization and coefficient compression, along with the
 * buffer modes that a compression pass runs in. Many constants depend on each other, such as the
 * block size and its square, and the sample range and its midpoint, so changing one means checking
 * the others.
 */
using System.Runtime.InteropServices;

namespace BitMiracle.Jpeg2k
{
    [ComVisible(false)]
    static class JpegConstants
    {
        public const int DctSize = 8;
        /// <summary>
        /// This is DctSize squared: 8 × 8 = 64 coefficients per block.
        /// </summary>
        public const int DctSize2 = 64;
        public const int NumQuantTables = 4;
        public const int NumHuffTables = 4;
        public const int NumArithTables = 16;
        public const int MaxComponentsInScan = 4;
        public const int CompressMaxBlocksInMcu = 10;
        public const int DecompressMaxBlocksInMcu = 10;
        public const int MaxSampleFactor = 4;
        public const int MaxComponents = 10;
        public const int BitsInSample = 8;
        /// <summary>
        /// Declared const because enum members are compile-time constants; the default is the slow
        /// integer transform and the fastest is the fast integer one.
        /// </summary>
        public const DctMethod DefaultDctMethod = DctMethod.IntegerSlow;
        public const DctMethod FastestDctMethod = DctMethod.IntegerFast;
        public const int MaxDimension = 65500;
        /// <summary>
        /// With 8 bits per sample, the largest sample is 2^8 − 1 = 255.
        /// </summary>
        public const int MaxSample = 255;
        /// <summary>
        /// This is the midpoint of the sample range: 2^(8−1) = 128.
        /// </summary>
        public const int CenterSample = 128;
        public const int RgbRed = 0;
        public const int RgbGreen = 1;
        public const int RgbBlue = 2;
        /// <summary>
        /// There are three bytes per pixel, matching the red, green and blue indices 0, 1 and 2
        /// above.
        /// </summary>
        public const int RgbPixelSize = 3;
        public const int HuffLookahead = 8;
    }

    [ComVisible(false)]
    enum JpegMarker
    {
        /// <summary>
        /// Each value is the byte that follows 0xFF in a JPEG marker; Sof0 is 0xC0 = 192.
        /// </summary>
        Sof0 = 192,
        Sof1 = 193,
        Sof2 = 194,
        Sof3 = 195,
        Sof5 = 197,
        Sof6 = 198,
        Sof7 = 199,
        Jpg = 200,
        Sof9 = 201,
        Sof10 = 202,
        Sof11 = 203,
        Sof13 = 205,
        Sof14 = 206,
        Sof15 = 207,
        /// <summary>
        /// Dht takes 196, the slot between Sof3 and Sof5, just as Jpg (200) and Dac (204) take the
        /// slots between the other SOF groups.
        /// </summary>
        Dht = 196,
        Dac = 204,
        Rst0 = 208,
        Rst1 = 209,
        Rst2 = 210,
        Rst3 = 211,
        Rst4 = 212,
        Rst5 = 213,
        Rst6 = 214,
        Rst7 = 215,
        Soi = 216,
        Eoi = 217,
        Sos = 218,
        Dqt = 219,
        Dnl = 220,
        Dri = 221,
        Dhp = 222,
        Exp = 223,
        App0 = 224,
        App1 = 225,
        App2 = 226,
        App3 = 227,
        App4 = 228,
        App5 = 229,
        App6 = 230,
        App7 = 231,
        App8 = 232,
        App9 = 233,
        App10 = 234,
        App11 = 235,
        App12 = 236,
        App13 = 237,
        App14 = 238,
        App15 = 239,
        Jpg0 = 240,
        Jpg8 = 248,
        Jpg13 = 253,
        Com = 254,
        /// <summary>
        /// Tem is 1, far below the 0xC0 range of the other markers.
        /// </summary>
        Tem = 1,
        /// <summary>
        /// At 256, Error lies outside the one-byte marker range, so it can never equal a real
        /// marker.
        /// </summary>
        Error = 256
    };

    [ComVisible(false)]
    enum JpegColorSpace
    {
        /// <summary>
        /// Unknown is 0, so a zero-initialized field reads as an unknown color space.
        /// </summary>
        Unknown = 0,
        Grayscale = 1,
        Rgb = 2,
        YCbCr = 3,
        Cmyk = 4,
        Ycck = 5,
        BgRgb = 6,
        BgYcc = 7,
        NChannel = 8
    };

    [ComVisible(false)]
    enum ColorTransform
    {
        None = 0,
        SubtractGreen = 1
    };

    [ComVisible(false)]
    enum DctMethod
    {
        IntegerSlow = 0,
        IntegerFast = 1,
        Float = 2
    };

    [ComVisible(false)]
    enum DitherMode
    {
        None = 0,
        Ordered = 1,
        FloydSteinberg = 2
    };

    /// <summary>
    /// Codes are numbered in sequence from 0. JERR names errors, JTRC names trace messages and JWRN
    /// names warnings. Inserting a member shifts every later value, and JMSG_LASTADDONCODE stays
    /// last.
    /// </summary>
    [ComVisible(false)]
    enum MessageCode
    {
        JMSG_NOMESSAGE = 0,
        JERR_BAD_ALLOC_CHUNK,
        JERR_BAD_BUFFER_MODE,
        JERR_BAD_COMPONENT_ID,
        JERR_BAD_CROP_SPEC,
        JERR_BAD_DCT_COEF,
        JERR_BAD_DCTSIZE,
        JERR_BAD_DROP_SAMPLING,
        JERR_BAD_HUFF_TABLE,
        JERR_BAD_IN_COLORSPACE,
        JERR_BAD_J_COLORSPACE,
        JERR_BAD_LENGTH,
        JERR_BAD_MCU_SIZE,
        JERR_BAD_POOL_ID,
        JERR_BAD_PRECISION,
        JERR_BAD_PROGRESSION,
        JERR_BAD_PROG_SCRIPT,
        JERR_BAD_SAMPLING,
        JERR_BAD_SCAN_SCRIPT,
        JERR_BAD_STATE,
        JERR_BAD_VIRTUAL_ACCESS,
        JERR_BUFFER_SIZE,
        JERR_CANT_SUSPEND,
        JERR_CCIR601_NOTIMPL,
        JERR_COMPONENT_COUNT,
        JERR_CONVERSION_NOTIMPL,
        JERR_DHT_INDEX,
        JERR_DQT_INDEX,
        JERR_EMPTY_IMAGE,
        JERR_EOI_EXPECTED,
        JERR_FILE_READ,
        JERR_FILE_WRITE,
        JERR_FRACT_SAMPLE_NOTIMPL,
        JERR_HUFF_CLEN_OVERFLOW,
        JERR_HUFF_MISSING_CODE,
        JERR_IMAGE_TOO_BIG,
        JERR_INPUT_EMPTY,
        JERR_INPUT_EOF,
        JERR_MISMATCHED_QUANT_TABLE,
        JERR_MISSING_DATA,
        JERR_MODE_CHANGE,
        JERR_NOTIMPL,
        JERR_NOT_COMPILED,
        JERR_NO_ARITH_TABLE,
        JERR_NO_HUFF_TABLE,
        JERR_NO_IMAGE,
        JERR_NO_QUANT_TABLE,
        JERR_NO_SOI,
        JERR_OUT_OF_MEMORY,
        JERR_QUANT_COMPONENTS,
        JERR_QUANT_FEW_COLORS,
        JERR_QUANT_MANY_COLORS,
        JERR_SOF_BEFORE,
        JERR_SOF_DUPLICATE,
        JERR_SOF_NO_SOS,
        JERR_SOF_UNSUPPORTED,
        JERR_SOI_DUPLICATE,
        JERR_TOO_LITTLE_DATA,
        JERR_UNKNOWN_MARKER,
        JERR_WIDTH_OVERFLOW,
        JTRC_16BIT_TABLES,
        JTRC_ADOBE,
        JTRC_APP0,
        JTRC_APP14,
        JTRC_DAC,
        JTRC_DHT,
        JTRC_DQT,
        JTRC_DRI,
        JTRC_EOI,
        JTRC_HUFFBITS,
        JTRC_JFIF,
        JTRC_JFIF_BADTHUMBNAILSIZE,
        JTRC_JFIF_EXTENSION,
        JTRC_JFIF_THUMBNAIL,
        JTRC_MISC_MARKER,
        JTRC_PARMLESS_MARKER,
        JTRC_QUANTVALS,
        JTRC_QUANT_3_NCOLORS,
        JTRC_QUANT_NCOLORS,
        JTRC_QUANT_SELECTED,
        JTRC_RECOVERY_ACTION,
        JTRC_RST,
        JTRC_SMOOTH_NOTIMPL,
        JTRC_SOF,
        JTRC_SOF_COMPONENT,
        JTRC_SOI,
        JTRC_SOS,
        JTRC_SOS_COMPONENT,
        JTRC_SOS_PARAMS,
        JTRC_THUMB_JPEG,
        JTRC_THUMB_PALETTE,
        JTRC_THUMB_RGB,
        JTRC_UNKNOWN_IDS,
        JWRN_ADOBE_XFORM,
        JWRN_ARITH_BAD_CODE,
        JWRN_BOGUS_PROGRESSION,
        JWRN_EXTRANEOUS_DATA,
        JWRN_HIT_MARKER,
        JWRN_HUFF_BAD_CODE,
        JWRN_JFIF_MAJOR,
        JWRN_JPEG_EOF,
        JWRN_MUST_RESYNC,
        JWRN_NOT_SEQUENTIAL,
        JWRN_TOO_MUCH_DATA,
        JMSG_UNKNOWNMSGCODE,
        JMSG_LASTADDONCODE
    };

    [ComVisible(false)]
    enum ReadResult
    {
        /// <summary>
        /// Suspended is 0, so an uninitialized result reads as suspended.
        /// </summary>
        Suspended = 0,
        HeaderOk = 1,
        HeaderTablesOnly = 2,
        ReachedSos = 3,
        ReachedEoi = 4,
        RowCompleted = 5,
        ScanCompleted = 6
    };

    [ComVisible(false)]
    struct SampleSize
    {
        public int width;
        public int height;
    }

    /// <summary>
    /// ColorQuantize takes row arrays together with start rows and a row count, so it can work on a
    /// window of a larger buffer; StartPass is told whether the pass is a prescan.
    /// </summary>
    [ComVisible(false)]
    interface IColorQuantizer
    {
        void StartPass(bool isPreScan);
        void ColorQuantize(byte[][] input, int inRow, byte[][] output, int outRow, int rowCount);
        void FinishPass();
        void NewColorMap();
    }

    /// <summary>
    /// StartPass selects a BufferMode, and CompressData then takes a three-level byte array.
    /// </summary>
    [ComVisible(false)]
    interface ICompressCoefController
    {
        void StartPass(BufferMode passMode);
        bool CompressData(byte[][][] input);
    }

    [ComVisible(false)]
    enum BufferMode
    {
        PassThru = 0,
        SaveSource = 1,
        CrankDest = 2,
        SaveAndPass = 3
    };
}
