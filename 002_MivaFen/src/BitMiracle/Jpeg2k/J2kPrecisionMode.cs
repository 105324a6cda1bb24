/*
 * A public precision mode, where Clip is 0 and therefore the default value.
 */
using System.Runtime.InteropServices;

namespace BitMiracle.Jpeg2k
{
    [ComVisible(false)]
    public enum J2kPrecisionMode
    {
        Clip = 0,
        Scale = 1,
    }
}
