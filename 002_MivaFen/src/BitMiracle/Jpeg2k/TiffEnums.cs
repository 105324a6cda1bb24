/*
 * Declares TIFF codec enumerations and constants covering compression schemes, fax options,
 * photometric and planar settings, orientation and sample formats. It also holds the field bit
 * numbers that mark which directory fields are set, the internal state flags for an open file, and
 * the record that stores a tag's raw value. Several enums give one value two names, and lookups by
 * value then cannot tell which name was meant.
 */
using System;
using System.Runtime.InteropServices;

namespace BitMiracle.Jpeg2k
{
    [ComVisible(false)]
    enum CleanFaxData
    {
        Clean = 0,
        Regenerated = 1,
        Unclean = 2
    };

    [ComVisible(false)]
    enum ColorResponseUnit
    {
        Tenths = 1,
        Hundredths = 2,
        Thousandths = 3,
        TenThousandths = 4,
        HundredThousandths = 5
    };

    [ComVisible(false)]
    enum Compression
    {
        None = 1,
        CcittRle = 2,
        CcittFax3 = 3,
        /// <summary>
        /// CcittT4 shares 3 with CcittFax3, and CcittT6 shares 4 with CcittFax4, so each pair is
        /// one value under two names.
        /// </summary>
        CcittT4 = 3,
        CcittFax4 = 4,
        CcittT6 = 4,
        Lzw = 5,
        OJpeg = 6,
        Jpeg = 7,
        Next = 32766,
        CcittRleW = 32771,
        PackBits = 32773,
        Thunderscan = 32809,
        It8CtPad = 32895,
        It8Lw = 32896,
        It8Mp = 32897,
        It8Bl = 32898,
        PixarFilm = 32908,
        PixarLog = 32909,
        Deflate = 32946,
        /// <summary>
        /// At 8, AdobeDeflate sits out of numeric order among the large values, and it is a
        /// different value from Deflate (32946).
        /// </summary>
        AdobeDeflate = 8,
        Dcs = 32947,
        Jbig = 34661,
        SgiLog = 34676,
        SgiLog24 = 34677,
        Jp2000 = 34712
    };

    [ComVisible(false)]
    enum ExtraSample
    {
        Unspecified = 0,
        AssociatedAlpha = 1,
        UnassociatedAlpha = 2
    };

    [ComVisible(false)]
    [Flags]
    enum FaxMode
    {
        Classic = 0,
        NoRaw = 1,
        ByteAlign = 2,
        WordAlign = 4,
        NoEol = 8,
        /// <summary>
        /// ClassF equals NoRaw (1), so setting either one sets the same bit.
        /// </summary>
        ClassF = 1
    };

    [ComVisible(false)]
    [Flags]
    enum FileType
    {
        ReducedImage = 1,
        Page = 2,
        Mask = 4
    };

    [ComVisible(false)]
    enum FillOrder
    {
        Msb2Lsb = 1,
        Lsb2Msb = 2
    };

    [ComVisible(false)]
    [Flags]
    enum Group3Opt
    {
        /// <summary>
        /// In a [Flags] enum, -1 has every bit set, so a bitwise test of Unknown against any flag
        /// succeeds.
        /// </summary>
        Unknown = -1,
        Encoding2D = 1,
        Uncompressed = 2,
        FillBits = 4
    };

    [ComVisible(false)]
    enum InkSet
    {
        Cmyk = 1,
        MultiInk = 2
    };

    [ComVisible(false)]
    enum JpegColorMode
    {
        Raw = 0,
        Rgb = 1
    };

    [ComVisible(false)]
    enum JpegProc
    {
        Baseline = 1,
        Lossless = 14
    };

    [ComVisible(false)]
    [Flags]
    enum JpegTablesMode
    {
        None = 0,
        Quant = 1,
        Huff = 2
    };

    [ComVisible(false)]
    enum OFileType
    {
        Image = 1,
        ReducedImage = 2,
        Page = 3
    };

    [ComVisible(false)]
    enum Orientation
    {
        TopLeft = 1,
        TopRight = 2,
        BottomRight = 3,
        BottomLeft = 4,
        LeftTop = 5,
        RightTop = 6,
        RightBottom = 7,
        LeftBottom = 8
    };

    [ComVisible(false)]
    enum Photometric
    {
        MinIsWhite = 0,
        MinIsBlack = 1,
        Rgb = 2,
        Palette = 3,
        Mask = 4,
        Separated = 5,
        YCbCr = 6,
        CieLab = 8,
        IccLab = 9,
        ItuLab = 10,
        LogL = 32844,
        LogLuv = 32845
    };

    [ComVisible(false)]
    enum PlanarConfig
    {
        Unknown = 0,
        Contig = 1,
        Separate = 2
    };

    [ComVisible(false)]
    enum Predictor
    {
        None = 1,
        Horizontal = 2,
        FloatingPoint = 3
    };

    [ComVisible(false)]
    enum ResUnit
    {
        None = 1,
        Inch = 2,
        Centimeter = 3
    };

    [ComVisible(false)]
    enum SampleFormat
    {
        UInt = 1,
        Int = 2,
        IeeeFP = 3,
        Void = 4,
        ComplexInt = 5,
        ComplexIeeeFP = 6
    };

    [ComVisible(false)]
    enum Threshold
    {
        BiLevel = 1,
        Halftone = 2,
        ErrorDiffuse = 3
    };

    [ComVisible(false)]
    [Flags]
    enum TiffPrintFlags
    {
        None = 0,
        Strips = 1,
        Curves = 2,
        Colormap = 4,
        JpegQTables = 256,
        JpegACTables = 512,
        JpegDCTables = 512
    };

    [ComVisible(false)]
    enum YCbCrPosition
    {
        Centered = 1,
        Cosited = 2
    };

    [ComVisible(false)]
    static class FieldBit
    {
        internal const int SetLongs = 4;
        internal const short ImageDimensions = 1;
        internal const short TileDimensions = 2;
        internal const short Resolution = 3;
        internal const short Position = 4;
        internal const short SubFileType = 5;
        internal const short BitsPerSample = 6;
        internal const short Compression = 7;
        internal const short Photometric = 8;
        internal const short Thresholding = 9;
        internal const short FillOrder = 10;
        internal const short Orientation = 15;
        internal const short SamplesPerPixel = 16;
        internal const short RowsPerStrip = 17;
        internal const short MinSampleValue = 18;
        internal const short MaxSampleValue = 19;
        internal const short PlanarConfig = 20;
        internal const short ResolutionUnit = 22;
        internal const short PageNumber = 23;
        internal const short StripByteCounts = 24;
        internal const short StripOffsets = 25;
        internal const short ColorMap = 26;
        internal const short ExtraSamples = 31;
        internal const short SampleFormat = 32;
        internal const short SMinSampleValue = 33;
        internal const short SMaxSampleValue = 34;
        internal const short ImageDepth = 35;
        internal const short TileDepth = 36;
        internal const short HalftoneHints = 37;
        internal const short YCbCrSubsampling = 39;
        internal const short YCbCrPositioning = 40;
        internal const short RefBlackWhite = 41;
        internal const short TransferFunction = 44;
        internal const short InkNames = 46;
        internal const short SubIfd = 49;
        public const short Ignore = 0;
        public const short Pseudo = 0;
        public const short Custom = 65;
        public const short Codec = 66;
        public const short Last = 127;
    }

    [ComVisible(false)]
    [Flags]
    enum TiffFlags
    {
        /// <summary>
        /// The two fill-order bits are 1 and 2, and FillOrder (3) covers both, so flags &amp;
        /// FillOrder gives 1, 2 or 0.
        /// </summary>
        Msb2Lsb = 1,
        Lsb2Msb = 2,
        FillOrder = 3,
        DirtyDirect = 8,
        BufferSetup = 16,
        CoderSetup = 32,
        BeenWriting = 64,
        Swab = 128,
        NoBitRev = 256,
        MyBuffer = 512,
        IsTiled = 1024,
        PostEncode = 4096,
        InSubIfd = 8192,
        Upsampled = 16384,
        StripChop = 32768,
        HeaderOnly = 65536,
        NoReadRaw = 131072,
        IsBigTiff = 1048576,
        DirtyStrip = 2097152
    };

    /// <summary>
    /// The raw value is held as bytes, with count stored beside it, for the tag described by info.
    /// </summary>
    [ComVisible(false)]
    struct TiffTagValue
    {
        public TiffFieldInfo info;
        public int count;
        public byte[] value;
    }

    [ComVisible(false)]
    enum IgnoreSense
    {
        Store = 0,
        Extract = 1,
        Empty = 2
    };
}
