/*
 * A public copy of the internal ColorSpace names and values, running from -1 to 5.
 */
using System.Runtime.InteropServices;

namespace BitMiracle.Jpeg2k
{
    [ComVisible(false)]
    public enum J2kColorSpace
    {
        Unknown = -1,
        Unspecified = 0,
        Srgb = 1,
        Gray = 2,
        Sycc = 3,
        Eycc = 4,
        Cmyk = 5,
    }
}
