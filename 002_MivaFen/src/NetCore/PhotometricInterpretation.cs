namespace MivaFen.NetCore {
    /// <summary>
    /// Numbering skips 7, so casting 7 gives an unnamed value. CieLab is 8.
    /// </summary>
    internal enum PhotometricInterpretation {
        WhiteIsZero = 0,
        BlackIsZero = 1,
        Rgb = 2,
        Palette = 3,
        TransparencyMask = 4,
        Separated = 5,
        YCbCr = 6,
        CieLab = 8,
    }
}
