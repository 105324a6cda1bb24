/*
 * Holds JPEG 2000 coding enumerations for code-block style, quantization, event severity, decoding
 * limits, subband orientation, codestream status and tier-2 mode. CodeBlockStyle, EventType and
 * J2kStatus use single-bit values so that they can be OR-ed together, but only J2kStatus carries
 * [Flags].
 */
using System;
using System.Runtime.InteropServices;

namespace BitMiracle.Jpeg2k
{
    [ComVisible(false)]
    enum CodeBlockStyle
    {
        /// <summary>
        /// Each style is its own bit, so a combined style is the sum of its parts; for example,
        /// Reset with TerminateAll gives 2 + 4 = 6.
        /// </summary>
        Lazy = 1,
        Reset = 2,
        TerminateAll = 4,
        VerticalCausal = 8,
        PredictableTermination = 16,
        SegmentationSymbols = 32
    };

    [ComVisible(false)]
    enum QuantizationStyle
    {
        NoQuantization = 0,
        ScalarImplicit = 1,
        ScalarExpounded = 2
    };

    [ComVisible(false)]
    enum EventType
    {
        Error = 1,
        Warning = 2,
        Info = 4
    };

    [ComVisible(false)]
    enum DecodingLimit
    {
        NoLimitation = 0,
        LimitToMainHeader = 1,
        DecodeAllButPackets = 2
    };

    [ComVisible(false)]
    enum BandOrientation
    {
        LL = 0,
        HL = 1,
        LH = 2,
        HH = 3
    };

    [ComVisible(false)]
    [Flags]
    enum J2kStatus
    {
        None = 0,
        MainHeaderSoc = 1,
        MainHeaderSiz = 2,
        MainHeader = 4,
        TilePartHeaderSot = 8,
        TilePartHeader = 16,
        MainTile = 32,
        Neoc = 64,
        Data = 128,
        Eoc = 256,
        /// <summary>
        /// Error is bit 15 (32768), well above the parsing stages in bits 0 to 8, so it can be set
        /// together with any of them.
        /// </summary>
        Error = 32768
    };

    [ComVisible(false)]
    enum T2Mode
    {
        ThresholdCalculation = 0,
        FinalPass = 1
    };
}
