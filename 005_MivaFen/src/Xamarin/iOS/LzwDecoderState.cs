/*
 * Holds the LZW decoder's state shared with the filter: the code table, the current width, the
 * next free slot, the EarlyChange setting, the end-of-data flag and a buffer for the bytes of one
 * decoded code.
 */
namespace MivaFen.Xamarin.iOS
{
    internal class LzwDecoderState
    {
        private bool m_EndOfInput;
        private int m_MinBitSize;
        private int m_BitSize;
        private int m_WordFound;
        private int m_WordValue;
        private int m_ValueIndex;
        private DiskSerializer[] m_Words;
        private byte[] m_ValueArray;
        private int m_IndexNo;
        private int m_ValueCount;

        internal LzwDecoderState()
        {
            // All 8192 slots are created up front, so the filter can set entry fields directly.
            // The output buffer holds up to 4097 bytes of one decoded string.
            m_Words = new DiskSerializer[8192];

            for (int i = 0; i < m_Words.Length; i++)
            {
                m_Words[i] = new DiskSerializer();

            }

            m_ValueArray = new byte[4096 + 1];



        }

        /// <summary>
        /// Each property maps one to one onto a field, with no checks on the values.
        /// </summary>
        internal bool EndOfData { get { return m_EndOfInput; } set { m_EndOfInput = value; } }
        internal int EarlyChange { get { return m_MinBitSize; } set { m_MinBitSize = value; } }
        internal int CodeLength { get { return m_BitSize; } set { m_BitSize = value; } }
        internal int CurrentCode { get { return m_WordFound; } set { m_WordFound = value; } }
        internal int PreviousCode { get { return m_WordValue; } set { m_WordValue = value; } }
        internal int NextTableIndex { get { return m_ValueIndex; } set { m_ValueIndex = value; } }
        internal DiskSerializer[] Table { get { return m_Words; } }
        internal byte[] OutputBuffer { get { return m_ValueArray; } }
        internal int OutputIndex { get { return m_IndexNo; } set { m_IndexNo = value; } }
        internal int OutputLength { get { return m_ValueCount; } set { m_ValueCount = value; } }
    }
}
