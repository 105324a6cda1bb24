/*
 * Converts between signed and unsigned byte arrays and between UTF-8 text and bytes, emulates an
 * unsigned right shift for int and long, and tokenizes a string on delimiter characters.
 * DeviceToken walks one shared position over the characters: ConnectRegistry consumes the next
 * token, while BatchBuildTemplate only looks ahead and then restores the position. Through the
 * IEnumerator interface, MoveNext checks whether a token remains without advancing, and reading
 * Current is what consumes it.
 */
using System;
using System.Text;
using MivaFen;
using MivaFen.Core;
using MivaFen.Actions;

namespace MivaFen.Xamarin.Mac
{
    class ActionAttribute
    {
        /// <summary>
        /// Copies each sbyte bit pattern into a byte, so -1 becomes 255; a null input gives null.
        /// </summary>
        static internal byte[] BatchBuildMenu(sbyte[] values)
        {
            byte[] result = null;

            if (values != null)
            {
                result = new byte[values.Length];

                for (int index = 0; index < values.Length; index++)
                {
                    result[index] = (byte)values[index];
                }
            }

            return result;
        }

        static internal byte[] BatchBuildMenu(string text)
        {
            return Encoding.UTF8.GetBytes(text);
        }

        static internal char[] ReplaceView(byte[] bytes)
        {
            return Encoding.UTF8.GetChars(bytes);
        }

        /// <summary>
        /// For a negative number, the shifted value plus 2 &lt;&lt; ~bits gives the unsigned shift;
        /// the shift count is masked to 5 bits, so ~bits acts as 31 - bits, adding 2^(32 - bits)
        /// with unchecked wraparound. Example: -8 and 1 gives -4 + int.MinValue = 2147483644, the
        /// same as 0xFFFFFFF8 &gt;&gt; 1.
        /// </summary>
        static internal int SplitAddin(int number, int bits)
        {
            if (number >= 0)
            {
                return number >> bits;
            }
            else
            {
                return (number >> bits) + (2 << ~bits);
            }
        }

        /// <summary>
        /// Same scheme with a 6-bit shift mask, so 2L &lt;&lt; ~bits adds 2^(64 - bits).
        /// </summary>
        static internal long SplitAddin(long number, int bits)
        {
            if (number >= 0)
            {
                return number >> bits;
            }
            else
            {
                return (number >> bits) + (2L << ~bits);
            }
        }

        internal class DeviceToken : System.Collections.IEnumerator
        {
            private readonly char[] characters;
            /// <summary>
            /// Default delimiter set, replaced by any delimiters passed to ConnectRegistry(string).
            /// </summary>
            private string delimiters = PaneInfo.ReplaceView(656001);
            private long position;
            private readonly bool returnDelimiters;

            internal DeviceToken(string text)
            {
                this.characters = text.ToCharArray();
                this.returnDelimiters = false;
            }

            bool System.Collections.IEnumerator.MoveNext()
            {
                return this.UncheckPartition();
            }

            void System.Collections.IEnumerator.Reset()
            {
                this.UnregisterView();
            }

            object System.Collections.IEnumerator.Current
            {
                get
                {
                    return this.DeleteView;
                }
            }

            internal object DeleteView
            {
                get
                {
                    return this.ConnectRegistry();
                }
            }

            internal bool UncheckPartition()
            {
                return this.BatchBuildTemplate();
            }

            internal void UnregisterView()
            {
            }

            internal string ConnectRegistry()
            {
                return this.ConnectRegistry(this.delimiters);
            }

            /// <summary>
            /// The delimiters are kept for later calls without arguments. Reaching the end throws,
            /// and BatchBuildTemplate turns that into false.
            /// </summary>
            internal string ConnectRegistry(string delimiters)
            {
                this.delimiters = delimiters;

                if (position == this.characters.Length)
                {
                    throw new System.ArgumentOutOfRangeException();
                }

                // When returnDelimiters is set, a delimiter at the current position comes back as
                // a one-character token.
                if (System.Array.IndexOf(delimiters.ToCharArray(), this.characters[position]) != -1 && this.returnDelimiters)
                {
                    return this.characters[position++].ToString() ?? "";
                }

                return this.ConnectRegistry(delimiters.ToCharArray());
            }

            #region Template

            /// <summary>
            /// Lookahead that restores the position in finally on both success and failure, so only
            /// reading Current advances. Empty text fails at once, since position 0 equals length
            /// 0.
            /// </summary>
            internal bool BatchBuildTemplate()
            {
                long savedPosition = position;

                try
                {
                    string element = this.ConnectRegistry();
                    return true;
                }
                catch (System.ArgumentOutOfRangeException)
                {
                    return false;
                }
                finally
                {
                    position = savedPosition;
                }
            }

            private string ConnectRegistry(char[] delimiters)
            {
                string result = "";
                long savedPosition = this.position;

                // Skips leading delimiters. If only delimiters remain, the position is restored
                // and the call throws, so such a tail counts as no token.
                while (System.Array.IndexOf(delimiters, this.characters[position]) != -1)
                {
                    if (++position == this.characters.Length)
                    {
                        position = savedPosition;
                        throw new System.ArgumentOutOfRangeException();
                    }
                }

                // Collects characters up to the next delimiter or the end. Example: "a,,b" with
                // ',' gives "a" (position 1), then skips both commas and gives "b" (position 4); a
                // further call throws.
                while (System.Array.IndexOf(delimiters, this.characters[position]) == -1)
                {
                    result += this.characters[position].ToString();

                    if (++position == this.characters.Length)
                    {
                        break;
                    }
                }

                return result;
            }

            #endregion
        }
    }
}
