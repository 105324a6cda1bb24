/*
 * Declares codec-side enumerations for cinema profiles, codestream formats, progression orders,
 * capability codes and an extension flag, plus a plain integer point.
 */
using System.Runtime.InteropServices;

namespace BitMiracle.Jpeg2k
{
    [ComVisible(false)]
    enum CinemaMode
    {
        Off = 0,
        Cinema2K24 = 1,
        Cinema2K48 = 2,
        Cinema4K24 = 3
    };

    [ComVisible(false)]
    enum CodecFormat
    {
        Unknown = -1,
        J2k = 0,
        Jpt = 1,
        Jp2 = 2,
        Jpp = 3,
        Jpx = 4
    };

    [ComVisible(false)]
    enum ProgressionOrder
    {
        /// <summary>
        /// Unknown is -1, which keeps it outside the 0 to 4 range used by real orders.
        /// </summary>
        Unknown = -1,
        Lrcp = 0,
        Rlcp = 1,
        Rpcl = 2,
        Pcrl = 3,
        Cprl = 4
    };

    [ComVisible(false)]
    enum RsizCapabilities
    {
        Standard = 0,
        Cinema2K = 3,
        Cinema4K = 4,
        /// <summary>
        /// Mct is 33024, the sum of 32768 and the 256 that Extension.Mct uses.
        /// </summary>
        Mct = 33024
    };

    [ComVisible(false)]
    enum Extension
    {
        None = 0,
        Mct = 256
    };

    [ComVisible(false)]
    struct ImagePoint
    {
        public int x;
        public int y;
    }
}
