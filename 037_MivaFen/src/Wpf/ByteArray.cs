using System;

namespace MivaFen.Wpf
{
    /// <summary>
    /// A growable array of bytes.
    /// </summary>
    internal sealed class ByteArray
    {
        private const int InitialSize = 32;

        private byte[] bytes;
        private int size;

        /// <summary>
        /// Initializes a new instance of the <see cref="ByteArray"/> class.
        /// </summary>
        internal ByteArray()
        {
            // There is no storage until the first AppendByte or Reserve. At and Set fail before
            // then.
            bytes = null; // lazy initialized
            size = 0;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ByteArray"/> class.
        /// </summary>
        internal ByteArray(int size)
        {
            bytes = new byte[size];
            this.size = size;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ByteArray"/> class.
        /// </summary>
        internal ByteArray(byte[] byteArray)
        {
            // The given array is wrapped without copying.
            bytes = byteArray;
            size = bytes.Length;
        }

        internal int At(int index)
        {
            return bytes[index] & 0xFF;
        }

        internal void Set(int index, int value)
        {
            this.bytes[index] = (byte)value;
        }

        internal int Size()
        {
            return size;
        }

        internal bool IsEmpty()
        {
            return size == 0;
        }

        /// <summary>
        /// Writes the specified byte to the end of the array.
        /// </summary>
        internal void AppendByte(int value)
        {
            // The size == 0 check also covers the lazily created storage. Growth doubles with a
            // floor of 32: sizes 0 and 32 give capacities 32 and 64.
            if (size == 0 || size >= bytes.Length)
            {
                int newSize = System.Math.Max(InitialSize, size << 1);
                Reserve(newSize);
            }
            bytes[size] = (byte)value;
            size++;
        }

        internal void Reserve(int capacity)
        {
            // Capacity never shrinks, and existing bytes are kept.
            if (bytes == null || bytes.Length < capacity)
            {
                byte[] newArray = new byte[capacity];
                if (bytes != null)
                {
                    System.Array.Copy(bytes, 0, newArray, 0, bytes.Length);
                }
                bytes = newArray;
            }
        }

        internal void Set(byte[] source, int offset, int count)
        {
            // The storage is replaced by a fresh copy of count bytes from source, and earlier
            // content is dropped.
            this.bytes = new byte[count];
            this.size = count;
            for (int i = 0; i < count; i++)
            {
                this.bytes[i] = source[offset + i];
            }
        }
    }
}
