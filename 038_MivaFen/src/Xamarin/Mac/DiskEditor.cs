/*
 * Converts between signed bytes, unsigned bytes, UTF-8 text and chars, emulates an unsigned right
 * shift for int and long, and splits text into tokens. StoreList keeps one shared read position in
 * a char array. MoveNext only looks ahead and then restores that position, so each read of Current
 * is what consumes and returns the next token.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

namespace MivaFen.Xamarin.Mac
{
    internal class DiskEditor
    {
        /// <summary>
        /// Each sbyte is cast, so negative values wrap: -1 becomes 255. A null array gives null,
        /// not an empty array.
        /// </summary>
        internal static byte[] RemovePane(sbyte[] values)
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

        internal static byte[] RemovePane(string text)
        {
            return Encoding.UTF8.GetBytes(text);
        }

        internal static char[] CloneOptions(byte[] data)
        {
            return Encoding.UTF8.GetChars(data);
        }

        /// <summary>
        /// A negative value fills its top bits with ones when shifted. Here ~bits masks to 31 -
        /// bits, so 2 &lt;&lt; ~bits is 2^(32 - bits), which wraps and cancels those ones. Example:
        /// -8 and 1 give -4 + int.MinValue = 2147483644, the same as (uint)-8 &gt;&gt; 1. With bits
        /// 0 the added term wraps to 0.
        /// </summary>
        internal static int CloneDialog(int value, int bits)
        {
            if (value >= 0)
            {
                return value >> bits;
            }
            return (value >> bits) + (2 << ~bits);
        }

        /// <summary>
        /// This uses the same method with 64-bit shift counts: ~bits masks to 63 - bits, so the
        /// added term is 2^(64 - bits).
        /// </summary>
        internal static long CloneDialog(long value, int bits)
        {
            if (value >= 0L)
            {
                return value >> bits;
            }
            return (value >> bits) + (2L << ~bits);
        }

        internal class StoreList : IEnumerator
        {
            private readonly char[] chars;
            private long position;
            private readonly bool returnDelimiters;
            /// <summary>
            /// This is the delimiter set used by PublishView(). Any call to PublishView(string)
            /// replaces it.
            /// </summary>
            private string delimiters = SolutionSettings.CloneDialog(655377);
            internal StoreList(string text)
            {
                this.chars = text.ToCharArray();
                returnDelimiters = false;
            }

            /// <summary>
            /// This only peeks. The position moves forward when Current is read.
            /// </summary>
            bool IEnumerator.MoveNext()
            {
                return DisconnectDevice();
            }

            void IEnumerator.Reset()
            {
                TestQueue();
            }

            object IEnumerator.Current
            {
                get { return DisconnectQueue; }
            }

            internal object DisconnectQueue
            {
                get { return PublishView(); }
            }

            internal bool DisconnectDevice()
            {
                return ExtractProcess();
            }

            internal void TestQueue()
            {
            }

            internal string PublishView()
            {
                return PublishView(delimiters);
            }

            /// <summary>
            /// The end of input is reported by throwing ArgumentOutOfRangeException, and empty text
            /// throws on the first call.
            /// </summary>
            internal string PublishView(string delims)
            {
                delimiters = delims;
                if (position == this.chars.Length)
                {
                    throw new ArgumentOutOfRangeException();
                }
                if (Array.IndexOf(delims.ToCharArray(), this.chars[position]) != -1)
                {
                    if (returnDelimiters)
                    {
                        return this.chars[position++].ToString();
                    }
                }
                return PublishView(delims.ToCharArray());
            }

            /// <summary>
            /// The finally block restores the position on both success and failure. Example with
            /// ',' as the delimiters and "a,,b" after "a" was read: it finds "b", returns true and
            /// leaves the position at 1.
            /// </summary>
            internal bool ExtractProcess()
            {
                long savedPosition = position;
                try
                {
                    string token = PublishView();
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

            /// <summary>
            /// Leading delimiters are skipped first. If only delimiters remain, the position goes
            /// back to its start and the method throws, so trailing delimiters yield no token.
            /// Reaching the end while collecting just ends the token.
            /// </summary>
            private string PublishView(char[] delims)
            {
                string token = "";
                long start = position;
                while (Array.IndexOf(delims, this.chars[position]) != -1)
                {
                    position++;
                    if (position == this.chars.Length)
                    {
                        position = start;
                        throw new ArgumentOutOfRangeException();
                    }
                }
                while (Array.IndexOf(delims, this.chars[position]) == -1)
                {
                    token += this.chars[position].ToString();
                    position++;
                    if (position == this.chars.Length)
                    {
                        break;
                    }
                }
                return token;
            }
        }
    }
}
