/*
 * Static byte, text and shift helpers, plus a nested string tokenizer that works as a non-generic
 * IEnumerator.
 */
using System;
using System.Collections;
using System.Text;

namespace MivaFen.Xamarin.iOS
{
    internal class CommandDictionary
    {
        /// <summary>
        /// Reinterprets each value bit for bit, so -1 becomes 255. Null input gives null.
        /// </summary>
        internal static byte[] BatchBuildLine(sbyte[] values)
        {
            byte[] result = null;
            if (values != null)
            {
                result = new byte[values.Length];
                for (int i = 0; i < values.Length; i++)
                {
                    result[i] = (byte)values[i];
                }
            }
            return result;
        }

        internal static byte[] BatchBuildLine(string text)
        {
            return Encoding.UTF8.GetBytes(text);
        }

        internal static char[] NavigateProcess(byte[] bytes)
        {
            return Encoding.UTF8.GetChars(bytes);
        }

        /// <summary>
        /// Emulates an unsigned right shift. For -8 with bits 1: -8&gt;&gt;1 is -4, and ~1 masks to
        /// a shift of 30, so 2&lt;&lt;30 is int.MinValue. The sum wraps in unchecked arithmetic to
        /// 2147483644, the same as (uint)-8&gt;&gt;1.
        /// </summary>
        internal static int DisconnectForm(int number, int bits)
        {
            if (number >= 0)
            {
                return number >> bits;
            }

            return (number >> bits) + (2 << ~bits);
        }

        internal static long DisconnectForm(long number, int bits)
        {
            if (number >= 0)
            {
                return number >> bits;
            }

            // Same wrapping trick. The shift count masks to 63-bits, so the added term is 2 to the
            // power (64-bits).
            return (number >> bits) + (2L << ~bits);
        }

        internal class MemoryFactory : IEnumerator
        {
            private readonly char[] text;
            /// <summary>
            /// Shared by every read. Only reading a token advances it.
            /// </summary>
            private long position;
            private readonly bool returnDelimiters;
            /// <summary>
            /// Replaced by any call that passes new delimiters, and later calls keep using that
            /// set.
            /// </summary>
            private string delimiters = SelectionResolver.NavigateProcess(656001);
            internal MemoryFactory(string source)
            {
                this.text = source.ToCharArray();
                returnDelimiters = false;
            }

            /// <summary>
            /// MoveNext only peeks and never advances, so each Current read consumes a token.
            /// Reading Current twice skips one.
            /// </summary>
            bool IEnumerator.MoveNext()
            {
                return ReplaceFile();
            }

            void IEnumerator.Reset()
            {
                // Does nothing: position is not rewound.
                BatchBuildTreeNode();
            }

            object IEnumerator.Current
            {
                get { return SplitBookmark; }
            }

            internal object SplitBookmark
            {
                get { return UpdateOptions(); }
            }

            internal bool ReplaceFile()
            {
                return DisableDrive();
            }

            internal void BatchBuildTreeNode()
            {
            }

            internal string UpdateOptions()
            {
                return UpdateOptions(delimiters);
            }

            internal string UpdateOptions(string newDelimiters)
            {
                delimiters = newDelimiters;
                // Throws at the end of the text, and DisableDrive relies on that throw to report
                // "no more tokens".
                if (position == this.text.Length)
                {
                    throw new ArgumentOutOfRangeException();
                }

                if (Array.IndexOf(newDelimiters.ToCharArray(), this.text[position]) != -1 &&
                    returnDelimiters)
                {
                    return this.text[position++].ToString()??"";
                }

                return ReadToken(newDelimiters.ToCharArray());
            }

            internal bool DisableDrive()
            {
                // Saved and restored in finally, so the check never consumes input whether it
                // succeeds or throws.
                long savedPosition = position;
                try
                {
                    UpdateOptions();
                }
                catch (ArgumentOutOfRangeException)
                {
                    return false;
                }
                finally
                {
                    position = savedPosition;
                }

                return true;
            }

            private string ReadToken(char[] separators)
            {
                string token = "";
                long start = position;
                // Skips leading delimiters. If only delimiters remain, position is restored and
                // the call throws.
                while (Array.IndexOf(separators, this.text[position]) != -1)
                {
                    if (++position == this.text.Length)
                    {
                        position = start;
                        throw new ArgumentOutOfRangeException();
                    }
                }

                // For "a,,b" with ",", the first call returns "a". The second skips ",," and
                // returns "b", leaving position at the end, so a third call throws.
                while (Array.IndexOf(separators, this.text[position]) == -1)
                {
                    token += this.text[position];
                    if (++position == this.text.Length)
                    {
                        break;
                    }
                }

                return token;
            }
        }
    }
}
