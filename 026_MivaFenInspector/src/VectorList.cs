/*
 * Holds a long and an int in sequential layout; ToUInt32 returns the signed int m_lo and ToUInt64
 * the signed long m_hi, both unconverted.
 */
namespace MivaFen.Inspector
{
    using System.Runtime.InteropServices;

    [StructLayout(LayoutKind.Sequential)]
    internal struct VectorList
    {
        /// <summary>
        /// Sequential layout keeps m_lo first, and with default packing the long is aligned after
        /// padding, so field order fixes the unmanaged layout.
        /// </summary>
        private int m_lo;
        private long m_hi;

        /// <param name="hi">hi</param>
        /// <param name="lo">lo</param>
        public VectorList(long hi, int lo)
        {
            m_hi = hi;
            m_lo = lo;
        }

        /// <summary>
        /// m_lo
        /// </summary>
        public int ToUInt32
        {
            get { return m_lo; }
        }

        /// <summary>
        /// m_hi
        /// </summary>
        public long ToUInt64
        {
            get { return m_hi; }
        }
    }
}
