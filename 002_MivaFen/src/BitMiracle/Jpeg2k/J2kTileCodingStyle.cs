/*
 * Bit flags for tile coding options that combine by OR; all three together give 7, and 0 has no
 * named member.
 */
using System;
using System.Runtime.InteropServices;

namespace BitMiracle.Jpeg2k
{
    [Flags]
    [ComVisible(false)]
    public enum J2kTileCodingStyle
    {
        UseCustomPrecint = 1,
        UseStartOfPacket = 2,
        UseEndOfPacketHeader = 4,
    }
}
