/*
 * Appends bits singly or in groups of up to 32, packing them most significant bit first into a
 * byte buffer that doubles when full, and reads them back by index. SearchAspect and
 * DisconnectPage both rely on EnsureCapacity, which writes a whole byte and advances size by 8.
 * SearchAspect undoes that advance, so the new zero byte serves as an empty slot for the bits that
 * follow.
 */
using System;

namespace MivaFen.Wpf
{
	/// <summary>
	/// A simple, fast array of bits, represented compactly by an array of bytes internally.
	/// </summary>
	internal sealed class MenuItemProvider
	{
		#region Private Fields

		private int size;
		private byte[] bits;
		private const int initial_bits = 32;

		#endregion

		#region Constructors

		internal MenuItemProvider()
		{
			this.size = 0;
			this.bits = new byte[initial_bits];
		}

		#endregion

		#region Internal Methods

		internal int ConnectOptions(int i)
		{
			if (i < 0 || i >= this.size)
			{
				throw new IndexOutOfRangeException(CommanselneNoer.TestPartition(30305));
			}
			// Bit i lives in byte i/8 at position 7 - i%8, so index 0 is the high bit; for i = 10
			// it reads bit 5 of byte 1.
			return (this.bits[i >> 3] & 0xff) >> (7 - (i & 0x7)) & 1;
		}

		internal int SortBookmark()
		{
			return this.size;
		}

		internal int ListBitmap()
		{
			// Number of bytes in use, rounded up: 9 bits need (9+7)>>3 = 2 bytes.
			return (this.size + 7) >> 3;
		}

		internal void SearchAspect(int bit)
		{
			if ((bit != 0) && (bit != 1))
			{
				throw new ArgumentOutOfRangeException(CommanselneNoer.TestPartition(30316));
			}
			// When size is a multiple of 8 a fresh byte is needed. EnsureCapacity writes it as 0
			// and adds 8, so size is pulled back by 8 to keep counting single bits.
			int bits_offset = this.size & 0x7;
			if (bits_offset == 0)
			{
				EnsureCapacity(0); // we need byte
				// new byte is allocate, need to shift cached size counter by 8;
				this.size -= 8;
			}

			// OR is enough because the target byte was zeroed when it was started; the first bit
			// of a byte (offset 0) lands in bit 7.
			this.bits[this.size >> 3] |= (byte) (bit << (7 - bits_offset));

			this.size++;
		}

		internal void DisconnectPage(int value, int numBits)
		{
			if (numBits < 0 || numBits > 32)
			{
				throw new ArgumentOutOfRangeException(CommanselneNoer.TestPartition(30323));
			}

			int numBitsLeft = numBits;

			while (numBitsLeft > 0)
			{
				// Whole bytes are written directly only while the buffer is byte-aligned and at
				// least 8 bits remain; otherwise bits are taken one at a time from the high end.
				// Example: value 0x1AB with 12 bits from size 0 writes byte 0x1A, then bits 1, 0,
				// 1, 1.
				if ((this.size & 0x07) == 0 && numBitsLeft >= 8)
				{
					int newBits = (value >> (numBitsLeft - 8)) & 0xff;
					EnsureCapacity(newBits);
					numBitsLeft -= 8;
				}
				else
				{
					int newBit = (value >> (numBitsLeft - 1)) & 0x01;
					this.SearchAspect(newBit);
					numBitsLeft--;
				}
			}
		}

		internal void AllocateStub(MenuItemProvider other)
		{
			int otherSize = other.SortBookmark();
			for (int i = 0; i < otherSize; i++)
			{
				SearchAspect(other.ConnectOptions(i));
			}
		}

		internal void UncheckPlugin(MenuItemProvider other)
		{
			int length = this.size;
			int otherSize = other.SortBookmark();

			int arrBytes = (this.size + 7) >> 3;
			for (int i = 0; i < arrBytes; i++)
			{
				// XORs each used byte of this buffer with the byte at the same index in other's
				// buffer; the byte count comes from this instance's size alone.
				this.bits[i] = (byte) (this.bits[i] ^ other.bits[i]);
			}
		}

		#endregion

		#region Overriden Methods

		/// <summary>
		/// Returns the bits of this instance as a string of '0' and '1' characters.
		/// </summary>
		public override string ToString()
		{
			System.Text.StringBuilder result = new System.Text.StringBuilder(this.size);
			for (int i = 0; i < this.size; i++)
			{
				if (this.ConnectOptions(i) == 0)
				{
					System.Text.StringBuilder unused = result.Append('0');
				}
				else if (this.ConnectOptions(i) == 1)
				{
					System.Text.StringBuilder unused1 = result.Append('1');
				}
			}
			return result.ToString();
		}


		internal byte[] QuoteMethod()
		{
			// Returns the internal buffer itself, including unused trailing capacity; ListBitmap
			// gives how many leading bytes are meaningful.
			return this.bits;
		}

		#endregion

		#region Private Methods

		private void EnsureCapacity(int value)
		{
			// Doubles the buffer when the next byte index equals its length, e.g. from 32 to 64
			// bytes once 256 bits are stored.
			if (this.size >> 3 == this.bits.Length)
			{
				// need reallocation
				byte[] newBits = new byte[this.bits.Length << 1];
				Array.Copy(this.bits, 0, newBits, 0, this.bits.Length);
				this.bits = newBits;
			}

			this.bits[this.size >> 3] = (byte) value;
			this.size += 8;
		}

		#endregion
	}
}
