/*
 * Provides conversion helpers between signed bytes, UTF-8 text and bytes, a logical right shift
 * for signed integers, and a string tokenizer. The tokenizer walks a character array with a saved
 * position: MoveNext only checks whether another token exists and leaves the position unchanged,
 * while reading Current extracts the token and advances. Callers must therefore read Current
 * exactly once after each successful MoveNext.
 */
using System;
using System.Collections;

using MivaFen;
using MivaFen.Core;
using System.Text;
using MivaFen.Core.Cos;

namespace MivaFen.Xamarin.iOS
{
    class ProcessResolver
    {
		/// <summary>
		/// convert signed byte array to byte array
		/// </summary>
		/// <param name="wrapperHeader">signed byte array</param>
		internal static Byte[] CheckClient(sbyte[] wrapperHeader)
        {
            Byte[] data = null;
            // A null array yields null rather than an empty array.
            if (wrapperHeader != null)
            {
                data = new Byte[wrapperHeader.Length];
                for (int i = 0; i < wrapperHeader.Length; i++)
                {
                    // Reinterprets the bit pattern, so in an unchecked context -1 becomes 255.
                    data[i] = (Byte)wrapperHeader[i];
                }
            }
            return data;
        }

        internal static Byte[] CheckClient(System.String wrapperHeader)
        {
            Byte[] data = Encoding.UTF8.GetBytes(wrapperHeader);
            return data;
        }

        internal static System.Char[] AttachDevice(Byte[] wrapperHeader)
        {
            System.Char[] data = Encoding.UTF8.GetChars(wrapperHeader);
            return data;
        }

        /// <summary>
        /// Emulates an unsigned (logical) right shift on a signed value: non-negative inputs use
        /// the arithmetic shift directly, while negative inputs get a correction term that clears
        /// the copied sign bits.
        /// </summary>
        internal static Int32 LoadConfig(Int32 wrapperHeader, Int32 syncObjectCollection)
        {
            Int32 value;
            if (wrapperHeader >= 0)
            {
                value = wrapperHeader >> syncObjectCollection;
            }
            else
            {
                // Shift counts are masked to five bits, so ~n acts as 31-n and 2<<(31-n) equals
                // 2^(32-n); e.g. x=-8, n=1 gives -4 plus int.MinValue, which wraps to 0x7FFFFFFC.
                // For n=0 the term wraps to 0.
                value = (wrapperHeader >> syncObjectCollection) + (2 << ~syncObjectCollection);
            }
            return value;
        }

        internal static Int64 LoadConfig(Int64 wrapperHeader, Int32 syncObjectCollection)
        {
            Int64 value;
            if (wrapperHeader >= 0)
            {
                value = wrapperHeader >> syncObjectCollection;
            }
            else
            {
                // Same correction with 64-bit masking: ~n acts as 63-n, giving 2^(64-n), which
                // wraps to 0 when n is 0.
                value = (wrapperHeader >> syncObjectCollection) + (((System.Int64)2) << ~syncObjectCollection);
            }
            return value;
        }

        /// <summary>
        /// Splits text into tokens separated by any character of a delimiter set, using the current
        /// position in the text.
        /// </summary>
        internal class PageTable : IEnumerator
        {
            private char[] wrapperHeader;
            /// <summary>
            /// Index of the next unread character; it equals the text length once the text is
            /// exhausted.
            /// </summary>
            private Int64 syncObjectCollection = 0;
            /// <summary>
            /// When true, a delimiter at the current position is returned as a one-character token;
            /// the shown code only ever sets it to false.
            /// </summary>
            private bool rootQuery = false;
            /// <summary>
            /// Current delimiter set, replaced whenever a delimiter string is passed to
            /// ExtractTreeNode.
            /// </summary>
            private System.String urlCount = ActivatorInfo.CheckClient(655377);

            internal PageTable(string wrapperHeader)
            {
                this.wrapperHeader = wrapperHeader.ToCharArray();
                this.rootQuery = false;
            }

            bool IEnumerator.MoveNext()
            {
                return this.AddMemory();
            }

            void IEnumerator.Reset()
            {
                this.ClearDockingPane();
            }

            object IEnumerator.Current
            {
                get
                {
                    return this.JoinMenu;
                }
            }

            internal Object JoinMenu
            {
                get
                {
                    return ExtractTreeNode();
                }
            }

            internal System.Boolean AddMemory()
            {
                return SplitControl();
            }

            internal void ClearDockingPane()
            {
            }

            internal System.String ExtractTreeNode()
            {
                return ExtractTreeNode(this.urlCount);
            }

            /// <summary>
            /// Throws ArgumentOutOfRangeException at the end of the text, and SplitControl relies
            /// on that exception to report that no tokens remain.
            /// </summary>
            internal System.String ExtractTreeNode(System.String wrapperHeader)
            {
                this.urlCount = wrapperHeader;
                if (this.syncObjectCollection == this.wrapperHeader.Length)
                {
                    throw new System.ArgumentOutOfRangeException();
                }
                else
                {
                    if (Array.IndexOf<char>(wrapperHeader.ToCharArray(), this.wrapperHeader[this.syncObjectCollection]) != -1 && rootQuery)
                    {
                        return this.wrapperHeader[this.syncObjectCollection++].ToString() ?? "";
                    }
                    else
                    {
                        return ExtractTreeNode(wrapperHeader.ToCharArray());
                    }
                }
            }

            /// <summary>
            /// Tests for a remaining token by extracting one and then restoring the saved position
            /// in finally, whether or not extraction succeeds.
            /// </summary>
            internal System.Boolean SplitControl()
            {
                Int64 temp = this.syncObjectCollection;

                try
                {
                    string str = this.ExtractTreeNode();
                }
                catch (System.ArgumentOutOfRangeException)
                {
                    return false;
                }
                finally
                {
                    this.syncObjectCollection = temp; // Ensure MoveNext does not modify the current position
                }

                return true;
            }

            /// <summary>
            /// Skips leading delimiters, then collects characters up to the next delimiter or the
            /// end; e.g. "a,,b" with "," yields "a", leaving the position at 1, then "b".
            /// </summary>
            private string ExtractTreeNode(char[] wrapperHeader)
            {
                string str = "";

                Int64 startIndex = this.syncObjectCollection;
                while (Array.IndexOf<char>(wrapperHeader, this.wrapperHeader[this.syncObjectCollection]) != -1)
                {
                    // Only delimiters remained, as in "a," after "a"; the position is restored so
                    // a failed lookup consumes nothing.
                    if (++this.syncObjectCollection == this.wrapperHeader.Length)
                    {
                        this.syncObjectCollection = startIndex;
                        throw new System.ArgumentOutOfRangeException();
                    }
                }
                while (Array.IndexOf<char>(wrapperHeader, this.wrapperHeader[this.syncObjectCollection]) == -1)
                {
                    str += this.wrapperHeader[this.syncObjectCollection].ToString();
                    // Stopping at the length means the next call throws, which ends enumeration.
                    if (++this.syncObjectCollection == this.wrapperHeader.Length)
                    {
                        break;
                    }
                }
                return str;
            }
        }
    }
}
