/*
 * Reads values of a given number of bits, most significant bit first, from a byte stream, and can
 * carry on into a second stream once the first is used up. CopyAddin supplies the streams: the
 * first call sets the current stream and later calls queue the one to read next. ReadBits keeps
 * the unread low bits of the last byte in m_currentByte and m_bitsLeft. It returns -1 when the
 * current stream plus the held bits cannot cover the request and no stream is queued.
 */
using System.IO;
using System.Diagnostics.CodeAnalysis;

namespace MivaFen.Wpf
{
	internal class ActivatorType : MivaFen.Core.BitStreamReader
        {
            private Stream m_nextStream;
            /// <summary>
            /// m_bitsLeft counts the low bits of m_currentByte that are still unread. Both fields
            /// start at zero, so the first ReadBits always reads from the stream.
            /// </summary>
            private int m_bitsLeft;
            private int m_currentByte;



            #region Конструкторы

            [SuppressMessage("Microsoft.Performance", "CA1812:AvoidUninstantiatedInternalClasses", Justification = "этот класс используется в генерированном коде")]
            internal ActivatorType()
                : base()
            { }

            public ActivatorType(Stream source)
                : base(source)
            {   }
            #endregion

            internal override void CopyAddin(Stream source)
            {
                if (stream == null)
                {
                    stream = source;
                    m_nextStream = null;
                }
                else
                {
                    // A queued stream replaces any stream that was queued before it.
                    m_nextStream = source;
                }

            }

            #region Методы

            public override int ReadBits(int bitCount)
            {
                int result = 0;
                if (bitCount <= m_bitsLeft)
                {
                    m_bitsLeft -= bitCount;
                    // Example: m_currentByte 180 (10110100) with 5 bits left and bitCount 3 leaves
                    // 2 bits and returns (180 >> 2) & 7 = 5, the bits 101.
                    result = (m_currentByte >> m_bitsLeft) & ((1 << bitCount) - 1);
                }
                else
                {
                    long totalBitsRemained = (stream.Length - stream.Position) * 8 + m_bitsLeft;
                    if (bitCount > totalBitsRemained && m_nextStream == null)
                    {
                        result = -1;
                    }
                    else
                    {
                        result = m_currentByte & ((1 << m_bitsLeft) - 1);
                        bitCount -= m_bitsLeft;
                        m_bitsLeft = 0;

                        // Whole bytes are taken while more than 8 bits are still needed, so the
                        // last 1 to 8 bits come from a fresh byte whose unused low bits stay in
                        // m_currentByte. For example, 2 held bits and bitCount 12 read one whole
                        // byte here and then 2 bits of the next byte.
                        for (; bitCount > 8; bitCount -= 8)
                        {
                            int value = stream.ReadByte();
                            if (value == -1)
                            {
                                stream = m_nextStream;
                                m_nextStream = null;
                                value = stream.ReadByte();
                            }

                            result = (result << 8) | (byte)value;
                        }

                        if (bitCount > 0)
                        {
                            m_currentByte = stream.ReadByte();
                            if (m_currentByte == -1)
                            {
                                stream = m_nextStream;
                                m_nextStream = null;
                                m_currentByte = stream.ReadByte();
                            }

                            m_bitsLeft = 8 - bitCount;
                            result = (result << bitCount) | (m_currentByte >> m_bitsLeft);
                        }
                    }
                }

                return result;
            }
            #endregion
        }
}
