/*
 * A public copy of the internal ProgressionOrder values: Unknown is -1 and real orders run from 0
 * to 4.
 */
using System.Runtime.InteropServices;

namespace BitMiracle.Jpeg2k
{
    [ComVisible(false)]
    public enum J2kProgressionOrder
    {
        Unknown = -1,
        Lrcp = 0,
        Rlcp = 1,
        Rpcl = 2,
        Pcrl = 3,
        Cprl = 4,
    }
}
