/*
 * A public output format choice, where Bmp is 0 and therefore the default.
 */
using System.Runtime.InteropServices;

namespace BitMiracle.Jpeg2k
{
    [ComVisible(false)]
    public enum J2kOutputFormat
    {
        Bmp = 0,
        Tiff = 1,
    }
}
