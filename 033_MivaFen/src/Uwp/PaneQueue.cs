/*
 * Growable byte buffer in which length counts the bytes in use and data may be longer.
 * PrintDeployment appends and grows storage through ExtractDrive. The CloseSolution overloads
 * either write one byte or replace the contents with a copied slice, and JoinBookmark reads a byte
 * back as 0–255.
 */
using System;
using System.Linq;

namespace MivaFen.Uwp
{
    internal sealed class PaneQueue
    {
        private const int MinimumCapacity = 32;
        private byte[] data;
        private int length;

        internal PaneQueue()
        {
            this.data = null;
            this.length = 0;
        }

        /// <summary>
        /// The new zero bytes already count as in use, so appends land after them.
        /// </summary>
        internal PaneQueue(int length)
        {
            this.data = new byte[length];
            this.length = length;
        }

        internal PaneQueue(byte[] data)
        {
            this.data = data;
            this.length = this.data.Length;
        }

        /// <summary>
        /// Masking gives 0–255; index is bounded only by data's size, not by length.
        /// </summary>
        internal int JoinBookmark(int index)
        {
            return this.data[index] & 0xFF;
        }

        /// <summary>
        /// Keeps the low eight bits, so 300 is stored as 44.
        /// </summary>
        internal void CloseSolution(int index, int value)
        {
            this.data[index] = (byte)value;
        }

        internal int CloneCommand()
        {
            return this.length;
        }

        internal bool JoinDomain()
        {
            return this.length == 0;
        }

        internal void PrintDeployment(int value)
        {
            // length == 0 is tested first, so a null data array is never read here. Otherwise a
            // full buffer doubles with a floor of 32: length 32 grows to 64, and length 3 of 3
            // grows to 32.
            if (this.length == 0 || this.length >= this.data.Length)
            {
                int capacity = Math.Max(MinimumCapacity, this.length << 1);
                this.ExtractDrive(capacity);
            }

            this.data[this.length] = (byte)value;
            this.length++;
        }

        /// <summary>
        /// Never shrinks, and it copies the whole old array, including bytes past length.
        /// </summary>
        internal void ExtractDrive(int capacity)
        {
            if (this.data == null || this.data.Length < capacity)
            {
                byte[] grown = new byte[capacity];

                if (this.data != null)
                {
                    Array.Copy(this.data, 0, grown, 0, this.data.Length);
                }

                this.data = grown;
            }
        }

        /// <summary>
        /// Leaves data exactly count bytes long, so the next append always grows it.
        /// </summary>
        internal void CloseSolution(byte[] source, int offset, int count)
        {
            this.data = new byte[count];
            this.length = count;

            for (int i = 0; i < count; i++)
            {
                this.data[i] = source[offset + i];
            }
        }
    }
}
