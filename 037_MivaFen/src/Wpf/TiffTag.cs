/*
 * Numeric TIFF tag identifiers. A member with no explicit value takes the previous value plus one,
 * and each explicit value starts a new run after a gap. For example, SubfileType is 255 and
 * ImageWidth is 256, and after PhotometricInterpretation = 262 Threshholding is 263.
 */
namespace MivaFen.Wpf
{
    internal enum TiffTag
    {
        NewSubfileType = 254,
        SubfileType,
        ImageWidth,
        ImageLength,
        BitsPerSample,
        Compression,
        PhotometricInterpretation = 262,
        Threshholding,
        CellWidth,
        CellLength,
        FillOrder,
        /// <summary>
        /// FillOrder ends the previous run at 266, so 267 and 268 have no member.
        /// </summary>
        DocumentName = 269,
        ImageDescription,
        Make,
        Model,
        StripOffsets,
        Orientation,
        SamplesPerPixel = 277,
        RowsPerStrip,
        StripByteCounts,
        MinSampleValue,
        MaxSampleValue,
        XResolution,
        YResolution,
        PlanarConfiguration,
        PageName,
        XPosition,
        YPosition,
        FreeOffsets,
        FreeByteCounts,
        GrayResponseUnit,
        GrayResponseCurve,
        T4Options,
        T6Options,
        /// <summary>
        /// The run before this ends with T6Options at 293, so 294 and 295 are skipped.
        /// </summary>
        ResolutionUnit = 296,
        PageNumber,
        TransferFunction = 301,
        Software = 305,
        DateTime,
        Artist = 315,
        HostComputer,
        Predictor,
        WhitePoint,
        PrimaryChromaticities,
        ColorMap,
        HalftoneHints,
        TileWidth,
        TileLength,
        TileOffsets,
        TileByteCounts,
        InkSet = 332,
        InkNames,
        NumberOfInks,
        DotRange = 336,
        TargetPrinter,
        ExtraSamples,
        SampleFormat,
        SMinSampleValue,
        SMaxSampleValue,
        TransferRange,
        /// <summary>
        /// The JPEG tags form their own block from 512. JpegRestartInterval is 515, and 516 has no
        /// member.
        /// </summary>
        JpegProc = 512,
        JpegInterchangeFormat,
        JpegInterchangeFormatLength,
        JpegRestartInterval,
        JpegLosslessPredictors = 517,
        JpegPointTransforms,
        JpegQTables,
        JpegDCTables,
        JpegACTables,
        YCbCrCoefficients = 529,
        YCbCrSubSampling,
        YCbCrPositioning,
        ReferenceBlackWhite,
        Copyright = 33432,
    }
}
