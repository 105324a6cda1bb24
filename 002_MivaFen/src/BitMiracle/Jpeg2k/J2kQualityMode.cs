/*
 * A public quality mode, where CompressionRatio is 0 and therefore the default.
 */
using System.Runtime.InteropServices;

namespace BitMiracle.Jpeg2k
{
    [ComVisible(false)]
    public enum J2kQualityMode
    {
        CompressionRatio = 0,
        FixedQuality = 1,
    }
}
