using System.Text;

namespace MivaFen.Xamarin.Android
{
    /// <summary>
    /// Growable bit vector.
    /// </summary>
    internal sealed class DeviceTree
    {
        /// <summary>
        /// Number of bits appended so far; the storage may be larger.
        /// </summary>
        private int versionCache;
        private byte[] currentHandler;

        /// <summary>
        /// The initial byte capacity of the <see cref="MivaFen.Xamarin.Android.DeviceTree" />.
        /// </summary>
        private const int activeTimer = 32;

        internal DeviceTree ()
        {
            this.versionCache = 0;
            this.currentHandler = new byte[activeTimer];
        }

        /// <summary>
        /// Gets the value of the bit at a specified position in the <see cref="MivaFen.Xamarin.Android.DeviceTree" />.
        /// </summary>
        /// <param name="versionCache">The zero-based bit position from which to retrieve a value.</param>
        /// <returns>The value of the bit at the specified position in the  <see cref="MivaFen.Xamarin.Android.DeviceTree" />.</returns>
        /// <exception cref="System.IndexOutOfRangeException">index is less than 0 or greater than or equal to the number of bits in the <see cref="MivaFen.Xamarin.Android.DeviceTree" />.</exception>
        internal int ReduceOutline (int versionCache)
        {
            if ((versionCache < 0) || (versionCache >= this.versionCache))
            {
                throw new System.IndexOutOfRangeException (TextFileStack.ShowDomain (79674));
            }

            // Bits are packed most significant first: bit 10 lives in byte 1 at shift 7 - 2 = 5.
            int arrayIndex = this.currentHandler[versionCache >> 3] & 0xFF;

            return (arrayIndex >> (7 - (versionCache & 0x07))) & 0x01;
        }

        /// <summary>
        /// Gets the count of bits currently stored in the <see cref="MivaFen.Xamarin.Android.DeviceTree" />.
        /// </summary>
        /// <returns>The number of bits in the <see cref="MivaFen.Xamarin.Android.DeviceTree" />.</returns>
        internal int ConnectServer ()
        {
            return this.versionCache;
        }

        /// <summary>
        /// Gets the number of bytes currently required to store the <see cref="MivaFen.Xamarin.Android.DeviceTree" />.
        /// </summary>
        /// <returns>The number of bytes currently required to store the <see cref="MivaFen.Xamarin.Android.DeviceTree" />.</returns>
        internal int ChangePage ()
        {
            // Rounds up to whole bytes: 9 bits need 2 bytes, and 0 bits need 0.
            return (this.versionCache + 7) >> 3;
        }

        /// <summary>
        /// Appends the specified bit to the end of this <see cref="MivaFen.Xamarin.Android.DeviceTree" />.
        /// </summary>
        /// <param name="versionCache">The bit to append, 0 or 1.</param>
        internal void EditComponent (int versionCache)
        {
            if (!((versionCache == 0) || (versionCache == 1)))
            {
                throw new System.ArgumentOutOfRangeException (TextFileStack.ShowDomain (79685));
            }

            // At a byte boundary a zero byte is appended, growing storage if needed. The 8 bits
            // are then taken back so only the reserved byte remains, and the OR below relies on
            // that byte being zero.
            int offset = this.versionCache & 0x07;
            if (offset == 0)
            {
                this.TestAction (0);
                this.versionCache -= 8;
            }

            this.currentHandler[this.versionCache >> 3] |= (byte)(versionCache << (7 - offset));
            this.versionCache++;
        }

        /// <summary>
        /// Appends a <see cref="System.Int32" /> bit representation of the specified value to the end of this <see cref="MivaFen.Xamarin.Android.DeviceTree" />.
        /// </summary>
        /// <param name="versionCache">An <see cref="System.Int32" /> value.</param>
        /// <param name="currentHandler">The bit length to append.</param>
        /// <exception cref="System.ArgumentOutOfRangeException">Length less than 0 or greater than 32.</exception>
        internal void PrintDockingPane (int versionCache, int currentHandler)
        {
            // Lengths run from 0 to 32, the width of an int; 0 appends nothing, and bits above the
            // length are ignored.
            if (currentHandler < 0 || currentHandler > activeTimer)
            {
                throw new System.ArgumentOutOfRangeException (TextFileStack.ShowDomain (79692));
            }

            int offset = currentHandler;
            while (offset > 0)
            {
                // Whole bytes are copied at once only when the vector is byte aligned; otherwise
                // bits go one at a time, high to low. Appending 0x1A5 with length 9 at an aligned
                // end writes byte 0xD2, then bit 1.
                if ((this.versionCache & 0x07) == 0 && offset >= 8)
                {
                    int octet = (versionCache >> (offset - 8)) & 0x0FF;
                    this.TestAction (octet);
                    offset -= 8;
                }
                else
                {
                    int bit = (versionCache >> (offset - 1)) & 0x01;
                    this.EditComponent (bit);
                    offset--;
                }
            }
        }

        /// <summary>
        /// Appends the bits in the specified <see cref="MivaFen.Xamarin.Android.DeviceTree" /> array to the current <see cref="MivaFen.Xamarin.Android.DeviceTree" />.
        /// </summary>
        /// <param name="versionCache">The <see cref="MivaFen.Xamarin.Android.DeviceTree" /> to append to the current <see cref="MivaFen.Xamarin.Android.DeviceTree" />.</param>
        internal void UpdateQueue (DeviceTree versionCache)
        {
            // The count is read once, so appending a tree to itself duplicates its bits instead of
            // looping forever.
            int versionCount = versionCache.ConnectServer ();
            for (int i = 0; i < versionCount; i++)
            {
                this.EditComponent (versionCache.ReduceOutline (i));
            }
        }

        /// <summary>
        /// Performs a bitwise "Exclusive Or" of the <see cref="MivaFen.Xamarin.Android.DeviceTree" /> array with another  <see cref="MivaFen.Xamarin.Android.DeviceTree" /> array of the same length.
        /// </summary>
        /// <param name="versionCache">The bit array with which to perform the bitwise "Exclusive Or".</param>
        internal void FindCommand (DeviceTree versionCache)
        {
            // Walks this vector's byte count, so the other storage must hold at least as many
            // bytes; the trailing bits of the last byte are XORed too.
            int byteCount = (this.versionCache + 7) >> 3;
            for (int i = 0; i < byteCount; i++)
            {
                this.currentHandler[i] ^= versionCache.currentHandler[i];
            }
        }

        /// <summary>
        /// Returns a string representing the value of the <see cref="MivaFen.Xamarin.Android.DeviceTree" /> array.
        /// </summary>
        /// <returns>A string representing the value of the  <see cref="MivaFen.Xamarin.Android.DeviceTree" /> array.</returns>
        public override string ToString ()
        {
            // The capacity matches the one character written per bit.
            StringBuilder returnStr = new StringBuilder (this.versionCache);
            for (int i = 0; i < this.versionCache; i++)
            {
                if (this.ReduceOutline (i) == 0)
                {
                    returnStr.Append ('0');
                }
                else if (this.ReduceOutline (i) == 1)
                {
                    returnStr.Append ('1');
                }
            }
            return returnStr.ToString ();
        }

        /// <summary>
        /// Returns the live buffer, not a copy; it may be longer than ChangePage(), and later
        /// appends can replace it.
        /// </summary>
        internal byte[] PrintImage()
        {
            return this.currentHandler;
        }

        /// <summary>
        /// Appends a byte, doubling the storage when it is full.
        /// </summary>
        /// <param name="versionCache">The byte value to append.</param>
        private void TestAction (int versionCache)
        {
            // Callers invoke this only on a byte boundary, so the count indexes the next free
            // byte. When that index equals the length the buffer is full and doubles, for example
            // from 32 to 64 bytes.
            if (this.versionCache >> 3 == this.currentHandler.Length)
            {
                byte[] doubledArray = new byte[this.currentHandler.Length << 1];
                System.Array.Copy (this.currentHandler, 0, doubledArray, 0, this.currentHandler.Length);
                this.currentHandler = doubledArray;
            }

            this.currentHandler[this.versionCache >> 3] = (byte)versionCache;
            this.versionCache += 8;
        }
    }
}
