using System;
using System.Text;

namespace MivaFen.NetCore
{
	/// <summary>
	/// A growable array of bits that can be appended to bit by bit.
	/// </summary>
	sealed class BitVector
	{

		/// <summary>
		/// Returns the bits as '0' and '1', in the order they were appended.
		/// </summary>
		public string ToBitString()
		{
			StringBuilder result = new StringBuilder(this.size);
			for (int i = 0; i < this.size; ++i)
			{
				if (this.At(i) == 0)
				{
					result.Append('0');
				}
				else if (this.At(i) == 1)
				{
					result.Append('1');
				}
			}
			return result.ToString();
		}

		private int size;
		private byte[] bytes;
		private const int initialCapacity = 32;

		/// <summary>
		/// Bits are packed most significant first, so index 0 is bit 7 of byte 0.
		/// </summary>
		internal BitVector()
		{

			this.size = 0;
			this.bytes = new byte[BitVector.initialCapacity];
		}

		internal int At(int index)
		{
			if (index < 0 || index >= this.size)
			{
				throw new IndexOutOfRangeException("index");
			}
			return (((this.bytes[index >> 3] & 0xff) >> (7 - (index & 0x07))) & 0x01);
		}

		internal int Size()
		{
			return this.size;
		}

		internal int SizeInBytes()
		{
			return (this.size + 7) >> 3;
		}

		internal void AppendBit(int bit)
		{
			if (bit != 0 && bit != 1)
			{
				throw new ArgumentOutOfRangeException("bit");
			}
			int numBitsInLastByte = this.size & 0x07;

			// if bitOffset is 0, or 8, a new byte should be created
			if (numBitsInLastByte == 0)
			{
				this.AppendByte(0);
				this.size -= 8;
			}
			this.bytes[this.size >> 3] |= (byte)(bit << (7 - numBitsInLastByte));
			++this.size;
		}

		/// <summary>
		/// Appends the low numberOfBits of value, highest first, up to 32 bits. Example: value 5
		/// with 3 bits appends 1, 0, 1.
		/// </summary>
		internal void AppendBits(int value, int numberOfBits)
		{
			if (numberOfBits < 0 || numberOfBits > BitVector.initialCapacity)
			{
				throw new ArgumentOutOfRangeException("numberOfBits");
			}
			int numBitsLeft = numberOfBits;
			while (numBitsLeft > 0)
			{
				// optimize for speed.
				if ((this.size & 0x07) == 0 && numBitsLeft >= 8)
				{
					int newByte = (value >> (numBitsLeft - 8)) & 0xFF;
					this.AppendByte(newByte);
					numBitsLeft -= 8;
				}
				else
				{
					int bit = (value >> (numBitsLeft - 1)) & 0x01;
					this.AppendBit(bit);
					--numBitsLeft;
				}
			}
		}

		internal void AppendBitVector(BitVector other)
		{
			int otherSize = other.Size();
			for (int i = 0; i < otherSize; ++i)
			{
				this.AppendBit(other.At(i));
			}
		}

		internal void Xor(BitVector other)
		{
			// Only the first (size + 7) / 8 bytes are combined, so other must have at least that
			// many.
			for (int i = 0, numBytes = (this.size + 7) >> 3; i < numBytes; ++i)
			{
				this.bytes[i] ^= other.bytes[i];
			}
		}

		/// <summary>
		/// Returns the backing array, which may be longer than the SizeInBytes() bytes in use.
		/// </summary>
		internal byte[] GetArray()
		{
			return this.bytes;
		}

		// Add a byte to the array
		private void AppendByte(int value)
		{ // array is full
			// Doubles the capacity when every byte is in use.
			if ((this.size >> 3) == this.bytes.Length)
			{
				byte[] newArray = new byte[this.bytes.Length << 1];
				Array.Copy(this.bytes, 0, newArray, 0, this.bytes.Length);
				this.bytes = newArray;
			}
			this.bytes[this.size >> 3] = (byte)value;
			this.size += 8;
		}
	}
}
