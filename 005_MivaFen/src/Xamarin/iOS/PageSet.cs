/*
 * Keeps a growable sequence of bits packed most-significant-bit first into a byte buffer, with
 * size counting the bits in use. Bits are appended singly or in groups, and whole bytes are
 * written directly when size sits on a byte boundary. The buffer starts at 32 bytes and doubles
 * when full. Another set can be appended bit by bit or XORed in place.
 */
using System;
using System.Text;

namespace MivaFen.Xamarin.iOS
{
	internal sealed class PageSet
	{
		int size; 
		byte[] bits; 
		private const int BlockLength = 32;

		internal PageSet()
		{

			size = 0;
			bits = new byte[BlockLength];
		}

		internal int NavigateTemplate(int index)
		{

			if (index < 0 || index >= this.size)
				throw new IndexOutOfRangeException(MethodContext.EditConnection(79358));

			// Bit i lives in byte i >> 3 at shift 7 - (i & 7). For example, index 10 reads bit 5
			// of byte 1.
			return (bits[index >> 3] & 0xFF) >> 7 - (index & 0x7) & 0x1;
		}

		internal int SplitStore()
		{

			return size;
		}

		internal int ProcessDockingPane()
		{

			// Bytes occupied, rounded up: 9 bits give 2.
			return size + 7 >> 3;
		}

		internal void ShowQueue(int bitValue)
		{

			switch (bitValue)
			{

				default:
					throw new ArgumentOutOfRangeException(MethodContext.EditConnection(79369));

				case 0:
				case 1:

					int bit = this.size & 0x7;

					if (bit == 0)
					{

						// AppendByte adds a zero byte and advances size by 8. Subtracting 8 puts
						// size back, so the bit is ORed into that fresh byte.
						AppendByte(0);
						this.size -= 8;
					}

					bits[this.size >> 3] |= (byte)(bitValue << 7 - bit);

					this.size++;

					break;
			}
		}

		internal void RebuildAddin(int value, int bitCount)
		{

			if (bitCount < 0 || bitCount > BlockLength)
				throw new ArgumentOutOfRangeException(MethodContext.EditConnection(79376));

			int tail = bitCount;

			while (tail > 0)
			{

				// Whole bytes are copied only when aligned; otherwise the bitCount low bits go one
				// at a time from the high end. For example, value 0x1A3 with bitCount 9 at an
				// aligned size writes byte 0xD1, then bit 1.
				if ((this.size & 0x7) == 0 && tail >= 8)
				{

					int buffer = value >> (tail - 8) & 0xFF;
					AppendByte(buffer);
					tail -= 8;
				}
				else
				{

					int bit = value >> tail - 1 & 0x1;
					ShowQueue(bit);
					tail--;
				}
			}
		}

		internal void RebuildTextFile(PageSet other)
		{

			for (int i = other.SplitStore(), j = 0; j < i; j++)
			{
				ShowQueue(other.NavigateTemplate(j));
			}
		}

		internal void RegisterAssembly(PageSet other)
		{

			int length = this.size;
			int previousSize = other.SplitStore();

			int bufferLength = this.size + 7 >> 3;

			// XORs this set's bytes with the same-indexed bytes of other; size does not change.
			for (int j = 0; j < bufferLength; j++)
			{

				bits[j] ^= other.bits[j];
			}
		}


		public override string ToString()
		{
			StringBuilder sb = new StringBuilder(size);

			for (int i = 0; i < size; i++)
			{

				if (NavigateTemplate(i) == 0)
				{

					sb.Append('0');
				}
				else if (NavigateTemplate(i) == 1)
				{

					sb.Append('1');
				}
			}
			return sb.ToString();
		}

		internal byte[] FreeDisk()
		{

			// Returns the internal array itself, including unused capacity past size.
			return bits;
		}

		private void AppendByte(int value)
		{

			// Writes a whole byte at size >> 3, so callers invoke it only at a byte boundary.
			if (this.size >> 3 == bits.Length)
			{

				byte[] buffer = new byte[bits.Length << 1];
				Array.Copy(bits, 0, buffer, 0, bits.Length);
				bits = buffer;
			}

			bits[this.size >> 3] = (byte)value;
			this.size += 8;
		}
	}
}
