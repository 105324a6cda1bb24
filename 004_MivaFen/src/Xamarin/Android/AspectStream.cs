/*
 * Static helpers reinterpret signed bytes as unsigned, convert between strings and UTF-8, and
 * emulate unsigned right shifts on signed integers; the nested RegistryLoader splits text into
 * tokens separated by delimiter characters. RegistryLoader keeps one read position: MoveNext only
 * checks that another token exists, while each read of Current consumes one, so every token needs
 * exactly one Current read after MoveNext returns true.
 */
using System;
using System.Collections;
using System.Text;

namespace MivaFen.Xamarin.Android
{
    class AspectStream
    {
        public AspectStream()
        {
        }

        /// <summary>
        /// Null input returns null. Each element keeps its bit pattern, so -1 becomes 255 and -128
        /// becomes 128.
        /// </summary>
        internal static byte[] PublishDevice(sbyte[] values)
        {
            byte[] ret = null;

            if (values != null)
            {
                ret = new byte[values.Length];
                for (int i = 0; i < values.Length; i++)
                {
                    ret[i] = (byte)values[i]; // Cast to byte, so -ve values result in +ve.
                }
            }

            return ret;
        }

        internal static byte[] PublishDevice(string text)
        {
            return System.Text.Encoding.UTF8.GetBytes(text);
        }

        internal static char[] ListMethod(byte[] bytes)
        {
            return System.Text.Encoding.UTF8.GetChars(bytes);
        }

        /// <summary>
        /// Logical right shift on a signed int. For negative values the arithmetic shift copies the
        /// sign bit, and adding 2 &lt;&lt; ~shift, whose count the int shift masks to 31 - shift,
        /// clears those bits by wraparound: -8 shifted by 1 gives -4 + int.MinValue, which wraps to
        /// 2147483644. A shift of 0 adds 2 &lt;&lt; 31, which is 0.
        /// </summary>
        internal static int UpdateWindow(int value, int shift)
        {
            if (value >= 0)
                return value >> shift;

            return (value >> shift) + (2 << ~shift);
        }

        /// <summary>
        /// Same as the int overload, with the shift count masked to 63 - shift.
        /// </summary>
        internal static long UpdateWindow(long value, int shift)
        {
            if (value >= 0)
                return value >> shift;

            return (value >> shift) + (2L << ~shift);
        }

        internal class RegistryLoader : IEnumerator
        {
            readonly char[] characters;
            long position;
            /// <summary>
            /// Stays false with this constructor, so delimiters are skipped and never returned as
            /// tokens.
            /// </summary>
            readonly bool returnDelimiters;
            string delimiters = TemplateToken.ListMethod(655664);

            internal RegistryLoader(string text)
            {
                this.characters = text.ToCharArray();
                this.returnDelimiters = false;
            }

            bool IEnumerator.MoveNext()
            {
                return CloneDockingPane();
            }

            void IEnumerator.Reset()
            {
                AttachControl();
            }

            object IEnumerator.Current
            {
                get { return Replace; }
            }

            internal object Replace
            {
                get { return ShowControl(); }
            }

            internal bool CloneDockingPane()
            {
                return FormatAssembly();
            }

            internal void AttachControl()
            {
            }

            internal string ShowControl()
            {
                return ShowControl(delimiters);
            }

            /// <summary>
            /// Stores the new delimiter set for later parameterless reads, then throws
            /// ArgumentOutOfRangeException if no characters remain.
            /// </summary>
            internal string ShowControl(string newDelimiters)
            {
                delimiters = newDelimiters;

                if (position == this.characters.Length)
                    throw new System.ArgumentOutOfRangeException();

                if (Array.IndexOf<char>(newDelimiters.ToCharArray(), this.characters[position]) != -1 && returnDelimiters)
                {
                    return this.characters[position++].ToString() ?? "";
                }
                else
                {
                    return ReadToken(newDelimiters.ToCharArray());
                }
            }

            internal bool FormatAssembly()
            {
                // Reads a token only to learn whether one exists; the finally block restores the
                // position whether the read succeeded or threw.
                long savePos = position;

                try
                {
                    ShowControl();
                }
                catch (System.ArgumentOutOfRangeException)
                {
                    return false;
                }
                finally
                {
                    position = savePos;
                }

                return true;
            }

            /// <summary>
            /// Skips leading delimiters, then collects characters up to the next delimiter or the
            /// end: for ",ab,c" with delimiters ",", successive calls return "ab" and "c". If only
            /// delimiters remain, the position is restored before throwing, so trailing delimiters
            /// yield no token.
            /// </summary>
            string ReadToken(char[] delimiterChars)
            {
                string lexeme = "";
                var savePos = position;

                while (Array.IndexOf<char>(delimiterChars, this.characters[position]) != -1)
                {
                    if (++position == this.characters.Length)
                    {
                        position = savePos;
                        throw new ArgumentOutOfRangeException();
                    }
                }

                while (Array.IndexOf<char>(delimiterChars, this.characters[position]) == -1)
                {
                    lexeme += this.characters[position].ToString();
                    if (++position == this.characters.Length)
                    {
                        break;
                    }
                }

                return lexeme;
            }
        }
    }
}
