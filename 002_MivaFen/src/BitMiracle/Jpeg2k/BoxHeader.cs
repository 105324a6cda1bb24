/*
 * Declares the JP2 container enumerations: a color space code set, plus file and image state sets
 * whose Unknown member is int.MaxValue, above every other value.
 */
using System.Runtime.InteropServices;

namespace BitMiracle.Jpeg2k
{
    [ComVisible(false)]
    enum ColorSpace
    {
        Unknown = -1,
        Unspecified = 0,
        Srgb = 1,
        Gray = 2,
        Sycc = 3,
        Eycc = 4,
        Cmyk = 5,
    };

    [ComVisible(false)]
    enum Jp2State
    {
        None = 0,
        /// <summary>
        /// Apart from None and Unknown, each state is a distinct power of two, one bit per stage.
        /// </summary>
        Signature = 1,
        FileType = 2,
        Header = 4,
        Codestream = 8,
        EndCodestream = 16,
        Unknown = 2147483647
    };

    [ComVisible(false)]
    enum Jp2ImageState
    {
        None = 0,
        Unknown = 2147483647
    };
}
