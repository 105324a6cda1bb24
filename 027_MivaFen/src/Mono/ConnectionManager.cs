/*
 * A growable byte buffer whose logical size is tracked apart from its capacity. Appends go through
 * GenerateGroup, which grows the array by doubling from a floor of 32 and copies the old contents.
 * Indexed reads and writes use the raw array and check only its capacity.
 */
using System;

namespace MivaFen.Mono
{
    #region (class)ConnectionManager

    internal sealed class ConnectionManager
    {
        private const int DefaultCapacity = 32;

        private byte[] bytes;
        private int size;

        #region (.ctor)ConnectionManager()

        internal ConnectionManager()
        {
            this.bytes = null;
            this.size = 0;
        }

        #endregion

        #region (.ctor)ConnectionManager(size)

        internal ConnectionManager(int size)
        {
            this.bytes = new byte[size];
            this.size = size;
        }

        #endregion

        #region (.ctor)ConnectionManager(bytes)

        /// <summary>
        /// Keeps a reference to the given array rather than copying it, so later writes here show
        /// through to the caller's array.
        /// </summary>
        internal ConnectionManager(byte[] bytes)
        {
            this.bytes = bytes;
            this.size = this.bytes.Length;
        }

        #endregion

        #region (func)UncheckDevice(index)

        internal int UncheckDevice(int index)
        {
            // Returns the byte as an int from 0 to 255; any index below the capacity can be read,
            // even one past size.
            return this.bytes[index] & 0xFF;
        }

        #endregion

        #region (action)JoinServer(index, value)

        internal void JoinServer(int index, int value)
        {
            // Keeps the low 8 bits: 257 stores 1. Size is not changed.
            this.bytes[index] = (byte)value;
        }

        #endregion

        #region (func)OrderDeployment()

        internal int OrderDeployment()
        {
            return this.size;
        }

        #endregion

        #region (func)QuoteFunction()

        internal bool QuoteFunction()
        {
            return this.size == 0;
        }

        #endregion

        #region (action)GenerateGroup(value)

        internal void GenerateGroup(int value)
        {
            // Grows when the buffer is empty or full, to max(32, size × 2): from the empty
            // constructor the first append allocates 32, and a full 32-byte buffer becomes 64.
            if (this.size == 0 || this.size >= this.bytes.Length)
            {
                int length = Math.Max(ConnectionManager.DefaultCapacity, this.size << 1);

                ExitAssembly(length);
            }

            this.bytes[this.size] = (byte)value;

            this.size++;
        }

        #endregion

        #region (action)ExitAssembly(capacity)

        internal void ExitAssembly(int capacity)
        {
            // Only ever enlarges the array; a capacity at or below the current length leaves it as
            // is.
            if (this.bytes == null || this.bytes.Length < capacity)
            {
                byte[] newBuffer = new byte[capacity];

                if (this.bytes != null)
                {
                    Array.Copy(this.bytes, 0, newBuffer, 0, this.bytes.Length);
                }

                this.bytes = newBuffer;
            }
        }

        #endregion

        #region (action)JoinServer(source, offset, count)

        /// <summary>
        /// Replaces the buffer with a fresh array holding count bytes copied from source starting
        /// at offset, and sets size to count; a source shorter than offset + count throws
        /// IndexOutOfRangeException.
        /// </summary>
        internal void JoinServer(byte[] source, int offset, int count)
        {
            this.bytes = new byte[count];
            this.size = count;

            for (int i = 0; i < count; i++)
            {
                this.bytes[i] = source[offset + i];
            }
        }

        #endregion
    }

    #endregion
}
