/*
 * Provides a forward-only string tokenizer exposed as an IEnumerator, plus static helpers for
 * sbyte-to-byte copying, UTF-8 conversion and unsigned right shifts on signed integers. The
 * tokenizer keeps a char array and a read position. MoveNext probes for another token and then
 * rewinds, while each read of Current consumes one token and advances the position.
 */
using System;
using System.Collections;
using System.Text;

namespace MivaFen.Mono
{
    class MenuFactory
    {
        public MenuFactory()
        {
        }

        /// <summary>
        /// Splits text into runs of non-delimiter characters. The delimiter set passed to a call is
        /// stored and reused by later parameterless calls.
        /// </summary>
        internal class ActivatorDictionary : IEnumerator
        {
            private readonly char[] chars;
            private long position;
            private readonly bool returnDelimiters;
            private String delimiters = "";
            
            internal ActivatorDictionary(String text)
            {
                this.chars = text.ToCharArray();
                returnDelimiters = false;
            }
            bool IEnumerator.MoveNext()
            {
                return SelectTreeNode();
            }
            void IEnumerator.Reset()
            {
                UncheckNode();
            }
            Object IEnumerator.Current
            {
                get { return DisposeMethod; }
            }

            internal Object DisposeMethod
            {
                get { return DeleteNode(); }
            }
            internal bool SelectTreeNode()
            {
                return CloneTextFile();
            }
            internal void UncheckNode() { }

            internal String DeleteNode()
            {
                return DeleteNode(delimiters);
            }
            /// <summary>
            /// Throws ArgumentOutOfRangeException at the end of the text, and CloneTextFile turns
            /// that into a false MoveNext.
            /// </summary>
            internal String DeleteNode(String newDelimiters)
            {
                delimiters = newDelimiters;
                if (position == this.chars.Length)
                {
                    throw new ArgumentOutOfRangeException();
                }
                if (Array.IndexOf(newDelimiters.ToCharArray(), this.chars[position]) != -1 && returnDelimiters)
                {
                    return this.chars[position++].ToString() ?? "";
                }
                return DeleteNode(newDelimiters.ToCharArray());
            }
            /// <summary>
            /// Reads a token only to learn whether one exists, then the finally block restores the
            /// position so the next Current returns that same token. It returns false when the text
            /// is used up or only delimiters remain.
            /// </summary>
            internal bool CloneTextFile()
            {
                long originalPosition = position;
                try
                {
                    String newChar = DeleteNode();
                }
                catch (ArgumentOutOfRangeException)
                {
                    return false;
                }
                finally
                {
                    position = originalPosition;
                }
                return true;
            }

            /// <summary>
            /// Skips leading delimiters, then collects chars up to the next delimiter and leaves
            /// that delimiter for the next call. For example, "a,,b" with "," yields "a" (position
            /// 1), then "b" (position 4), and then throws.
            /// </summary>
            private String DeleteNode(char[] delimiterChars)
            {
                String newString = "";
                long originalPosition = position;
                while (Array.IndexOf(delimiterChars, this.chars[position]) != -1)
                {
                    // Only delimiters remain, so the position is rolled back before throwing and
                    // the failed read moves nothing.
                    if (++position == this.chars.Length)
                    {
                        position = originalPosition;
                        throw new ArgumentOutOfRangeException();
                    }
                }
                while (Array.IndexOf(delimiterChars, this.chars[position]) == -1)
                {
                    newString += this.chars[position];
                    if (++position == this.chars.Length)
                    {
                        break;
                    }
                }
                return newString;
            }
        }

        /// <summary>
        /// Null input gives null. Each value is cast bitwise, so -1 becomes 255 in an unchecked
        /// context.
        /// </summary>
        internal static byte[] BatchBuildTeltanex(sbyte[] values)
        {
            byte[] data = null;
            if (values != null)
            {
                data = new byte[values.Length];
                for (int i = 0; i < values.Length; i++)
                {
                    data[i] = (byte)values[i];
                }
            }
            return data;
        }
        internal static byte[] BatchBuildTeltanex(String text)
        {
            return Encoding.UTF8.GetBytes(text);
        }

        internal static char[] CloneDirectory(byte[] bytes)
        {
            return Encoding.UTF8.GetChars(bytes);
        }
        /// <summary>
        /// Emulates an unsigned right shift. For a negative value, ~shift masked to five bits is
        /// 31-shift, so the added term is 2^(32-shift). For example, -16 &gt;&gt; 4 = -1, and
        /// adding 2^28 gives 268435455 (0x0FFFFFFF).
        /// </summary>
        internal static int Register(int value, int shift)
        {
            return value >= 0 ? value >> shift : (value >> shift) + (2 << ~shift);
        }
        /// <summary>
        /// Same scheme for long, where the shift count is masked to six bits and the added term is
        /// 2^(64-shift).
        /// </summary>
        internal static long Register(long value, int shift)
        {
            return value >= 0 ? value >> shift : (value >> shift) + (2L << ~shift);
        }

    }
}
