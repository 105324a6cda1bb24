namespace MivaFen.NetCore {
    /// <summary>
    /// Values 1 to 8 run consecutively and the last two jump far. default 0 matches no member.
    /// </summary>
    internal enum TiffCompressionCode {
        None = 1,
        CcittRle = 2,
        CcittFax3 = 3,
        CcittFax4 = 4,
        Lzw = 5,
        OJpeg = 6,
        Jpeg = 7,
        AdobeDeflate = 8,
        Deflate = 32946,
        PackBits = 32773,
    }
}
