/*
 * TIFF photometric interpretation codes, 0 through 6 plus CieLab at 8; 7 has no member.
 */
namespace MivaFen.Wpf
{
    internal enum PhotometricInterpretation
    {
        WhiteIsZero,
        BlackIsZero,
        Rgb,
        Palette,
        TransparencyMask,
        Separated,
        YCbCr,
        CieLab = 8,
    }
}
