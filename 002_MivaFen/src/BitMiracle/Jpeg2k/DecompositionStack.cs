/*
 * Declares the contract for a decomposition stack, which pushes byte ranges and maps stack offsets
 * to coefficient offsets, and the entry record it keeps.
 */
using System.Runtime.InteropServices;

namespace BitMiracle.Jpeg2k
{
    [ComVisible(false)]
    internal interface IDecompositionStack
    {
        bool IsFull();
        ulong GetCount();
        bool WriteAt(long offset);
        uint Push(byte[] data, long offset, uint length);
        uint PushWithLowpassFilter(byte[] data, long offset, uint length);
        void Reset();
        long ToCoefficientOffset(long stackOffset);
    }

    [ComVisible(false)]
    internal struct StackEntry
    {
        /// <summary>
        /// Being a ushort, a single entry length is capped at 65535.
        /// </summary>
        public ushort len;
        public long offs;
        public int ll_added;
    }
}
