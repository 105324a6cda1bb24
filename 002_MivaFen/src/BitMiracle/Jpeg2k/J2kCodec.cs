/*
 * A public two-value codec choice, with J2k as 0 (the enum default) and Jp2 as 1.
 */
using System.Runtime.InteropServices;

namespace BitMiracle.Jpeg2k
{
    [ComVisible(false)]
    public enum J2kCodec
    {
        J2k = 0,
        Jp2 = 1,
    }
}
