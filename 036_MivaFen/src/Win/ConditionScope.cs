/*
 * Reads little-endian 16- and 32-bit integers, signed and unsigned, from the inherited lockList
 * reader through a reused scratch array.
 */
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Security;
namespace MivaFen.Win
{
    internal class ConditionScope : DockingPaneType
    {
        private byte[] nextWrapper;
        internal ConditionScope(Stream nextWrapper)
            : base(nextWrapper)
        {
            this.nextWrapper = new byte[8];
        }
        internal override short LoadAspect()
        {
            lockList.Read(this.nextWrapper, 0, 2);
            // Low byte first: bytes 0xFF, 0xFF give 65535, which the cast turns into -1 in the
            // default unchecked context.
            return (short)(nextWrapper[0] + (nextWrapper[1] * 0x100));
        }
        internal override ushort UpdatePage()
        {
            lockList.Read(this.nextWrapper, 0, 2);
            return (ushort)(nextWrapper[0] + (nextWrapper[1] * 0x100));
        }
        internal override int ExitSolution()
        {
            int lockList = this.lockList.Read(nextWrapper, 0, 4);
            // A top byte of 0x80 or more makes the int sum wrap to the two's-complement negative
            // value.
            return (((nextWrapper[0] + (nextWrapper[1] * 0x100)) + ((nextWrapper[2] * 0x100) * 0x100)) + (((nextWrapper[3] * 0x100) * 0x100) * 0x100));
        }
        internal override uint EditResource()
        {
            int lockList = this.lockList.Read(nextWrapper, 0, 4);
            // Drops the wrapped sign bit and adds 2^31 back when the top bit is set: bytes 00 00
            // 00 80 give 0x80000000.
            return (uint)(((((nextWrapper[0] + (nextWrapper[1] * 0x100)) + ((nextWrapper[2] * 0x100) * 0x100)) + (((nextWrapper[3] * 0x100) * 0x100) * 0x100)) & 0x7fffffff) + (((nextWrapper[3] & 0x80) != 0) ? 0x80000000L : 0L));
        }
    }
}
