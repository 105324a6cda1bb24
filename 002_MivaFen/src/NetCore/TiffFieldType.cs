namespace MivaFen.NetCore {
    /// <summary>
    /// Starts at 2, so default(TiffFieldType) is 0, which matches no member.
    /// </summary>
    internal enum TiffFieldType {
        Ascii = 2,
        Short = 3,
        Long = 4,
        Rational = 5,
    }
}
