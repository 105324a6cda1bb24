/*
 * Static helpers for unsigned shifts, narrowing characters to bytes, and UTF-8 conversion.
 */
using System.IO;
using System.Text;

namespace MivaFen.Win
{
    internal class StreamLayout
    {
        public StreamLayout()
        {
        }

        /// <summary>
        /// Shifts as unsigned, so zeros fill from the left: -16 (0xFFFFFFF0) shifted by 28 gives
        /// 15, where a signed shift would give -1.
        /// </summary>
        internal static int NavigateComponent(int value, int shift)
        {
            return (int)((uint)value >> shift);
        }

        /// <summary>
        /// Reads up to count characters into the same offset range and keeps the low 8 bits of
        /// each, so U+00E9 becomes 0xE9. Returns 0 for an empty buffer, -1 when the reader yields
        /// nothing, and otherwise the number read.
        /// </summary>
        internal static int SplitSolution(TextReader reader, byte[] buffer, int offset, int count)
        {
            bool isEmpty = buffer.Length == 0;
            int result;
            if (isEmpty)
            {
                result = 0;
            }
            else
            {
                char[] chars = new char[buffer.Length];
                int read = reader.Read(chars, offset, count);
                bool isEnd = read == 0;
                if (isEnd)
                {
                    result = -1;
                }
                else
                {
                    for (int i = offset; i < offset + read; i++)
                    {
                        buffer[i] = (byte)chars[i];
                    }
                    result = read;
                }
            }
            return result;
        }

        internal static byte[] SaveOptions(string text)
        {
            return Encoding.UTF8.GetBytes(text);
        }

        internal static char[] BuildProcess(byte[] data)
        {
            return Encoding.UTF8.GetChars(data);
        }
    }
}
