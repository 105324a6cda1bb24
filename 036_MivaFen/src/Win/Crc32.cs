/*
 * Computes a table-driven CRC-32 over bytes passed to Update or UpdateByte. The running value is
 * kept in register, which starts at all ones and is inverted when read through Crc32Result. The
 * constructor builds the 256-entry table from the reflected polynomial. With msbFirst, both the
 * table indexes and the entries are bit-reversed, and updates shift left instead of right. Combine
 * folds in the CRC of a following block of known length, and Reset restores the start value
 * between messages.
 */
using System;

namespace MivaFen.Win
{
	/// <summary>
	/// Implements the standard 32-bit CRC algorithm. 
	/// </summary>
	internal class Crc32
	{
		private uint polynomial;
		/// <summary>
		/// Only Update adds to this count; UpdateByte and Reset leave it unchanged.
		/// </summary>
		private long totalBytesRead;

		private bool msbFirst;
		private uint[] crcTable;
		private const int BufferSize = 8192; // 8K block size

		internal Crc32() : this(false)
		{

		}

		internal Crc32(bool msbFirst) : this(unchecked((int)0xEDB88320), msbFirst)//0xEDB88320 CCITT Polynomial 32 bit
		{

		}

		private uint register = 0xFFFFFFFF;

		internal Crc32(int polynomial, bool msbFirst)
		{
			this.msbFirst = msbFirst;
			this.polynomial = (uint)polynomial;
			GenerateLookupTable();
		}

		internal long TotalBytesRead
		{
			get { return totalBytesRead; }
		}

		internal int Crc32Result
		{
			get { return ~(int)register; }
		}

		/// <summary>
		/// A one-step update of a crc supplied by the caller, using the right-shift form. It does
		/// not read or change register.
		/// </summary>
		internal int ComputeCrc32(int crc, byte value)
		{
			return ComputeCrc32Internal((uint)crc, value);
		}

		internal int ComputeCrc32Internal(uint crc, byte value)
		{
			return (int)crcTable[(crc ^ value) & 0xFF] ^ (int)(crc >> 8);
		}

		/// <summary>
		/// Bytes are read from offset to offset+count-1. An index past the end throws only after
		/// the earlier bytes have already changed register.
		/// </summary>
		internal void Update(byte[] block, int offset, int count)
		{
			if (block == null)
				throw new Exception("null element");

			for (var i = 0; i < count; i++)
			{
				var index = offset + i;
				var b = block[index];

				if (msbFirst)
				{
					// In msbFirst mode the top byte of register, XORed with the input, selects the
					// table entry, and register shifts left by 8.
					var a = register >> 24 ^ b;
					register = (register << 8) ^ crcTable[a];
				}
				else
				{
					// In the default mode the low byte selects the table entry, and register
					// shifts right by 8.
					var c = (register & 0x000000FF) ^ b;
					register = (register >> 8) ^ crcTable[c];
				}
			}

			totalBytesRead += count;
		}

		internal void UpdateByte(byte value)
		{
			if (msbFirst)
			{
				var c = register >> 24 ^ value;
				register = (register << 8) ^ crcTable[c];
			}
			else
			{
				var c = (register & 0xFF) ^ value;
				register = (register >> 8) ^ crcTable[c];
			}
		}

		internal void UpdateByte(byte value, int repeatCount)
		{
			while (repeatCount-- > 0)
			{
				if (msbFirst)
				{
					var c = register >> 24 ^ value;
					register = (register << 8) ^ crcTable[c < 0 ? c + 256 : c];
				}
				else
				{
					var c = (register & 0xFF) ^ value;
					register = (register >> 8) ^ crcTable[c < 0 ? c + 256 : c];
				}
			}
		}

		/// <summary>
		/// Swaps adjacent bits, then pairs, then nibbles, then reverses the byte order, so that
		/// 0x00000001 becomes 0x80000000.
		/// </summary>
		private static uint ReverseBits(uint data)
		{
			var res = data;
			res = (res & 0x55555555) << 1 | (res >> 1) & 0x55555555;
			res = (res & 0x33333333) << 2 | (res >> 2) & 0x33333333;
			res = (res & 0x0F0F0F0F) << 4 | (res >> 4) & 0x0F0F0F0F;
			res = (res << 24) | ((res & 0xFF00) << 8) | ((res >> 8) & 0xFF00) | (res >> 24);
			return res;
		}

		// Reverses the order of the bits in a byte.
		private static byte ReverseBits(byte data)
		{
			// Multiply-and-mask spreads the bits and gathers them back in reverse order. For 0x01,
			// spread is 0x20202, low is 0 and high is 0x80000; 0x80000 times 0x01001001 keeps
			// 0x80080000 in 32 bits, which shifts down to 0x80.
			int spread = data * 0x20202;
			const uint mask = 0x01044010;
			var low = (uint)spread & mask;
			var high = (uint)(spread << 2) & (mask << 1);

			return (byte)(0x01001001u * (low + high) >> 24);
		}

		/// <summary>
		/// Each entry shifts the index right 8 times and XORs in the polynomial whenever the low
		/// bit is set. The byte counter wraps from 255 to 0, which ends the loop after exactly 256
		/// entries.
		/// </summary>
		private void GenerateLookupTable()
		{
			crcTable = new uint[256];
			byte i = 0;
			do
			{
				var entry = (uint)i;

				for (byte j = 8; j > 0; j--)
				{
					if ((entry & 1) == 1)
					{
						entry = (entry >> 1) ^ polynomial;
					}
					else
					{
						entry >>= 1;
					}
				}

				// Storing the reversed value at the reversed index gives the non-reflected table
				// that the left-shifting update expects.
				if (msbFirst)
				{
					crcTable[ReverseBits(i)] = ReverseBits(entry);
				}
				else
				{
					crcTable[i] = entry;
				}
				i++;
			} while (i != 0);

		}

		/// <summary>
		/// Multiplies a GF(2) matrix, held as 32 columns, by a vector by XORing the columns whose
		/// bits are set in the vector.
		/// </summary>
		private uint GfMultiply(uint[] matrix, uint vector)
		{
			uint sum = 0;
			var index = 0;

			while (vector != 0)
			{
				if ((vector & 1) == 1)
				{
					sum ^= matrix[index];
				}
				vector >>= 1;
				index++;
			}

			return sum;
		}

		private void GfSquare(uint[] square, uint[] matrix)
		{
			for (var i = 0; i < 32; i++)
			{
				square[i] = GfMultiply(matrix, matrix[i]);
			}
		}
		/// <summary>
		/// Treats register as the CRC of the data so far and crc as the CRC of the next length
		/// bytes, leaving register as the CRC of both together. A length of 0 returns with register
		/// unchanged. Example: length 3 is binary 11, so the one-byte operator is applied, then the
		/// two-byte operator, which makes three bytes.
		/// </summary>
		internal void Combine(int crc, int length)
		{

			var square = new uint[32];
			var odd = new uint[32];

			if (length == 0)
			{
				return;
			}

			// Converted to the finished form for the math, then inverted back at the end so that
			// register keeps its running form.
			var a = ~register;
			var crc2 = (uint)crc;

			// odd becomes the operator for one zero bit: column 0 is the polynomial, and column i
			// is 1 shifted left by i-1.
			odd[0] = polynomial;
			uint row = 1;
			int i;
			for (i = 1; i < 32; i++)
			{
				odd[i] = row;
				row <<= 1;
			}

			// Squaring twice turns the one-bit operator into a four-bit operator; the first
			// squaring in the loop makes it one byte.
			GfSquare(square, odd);
			GfSquare(odd, square);

			var len = (uint)length;
			do
			{
				GfSquare(square, odd);

				if ((len & 1) == 1)
					a = GfMultiply(square, a);

				len >>= 1;

				if (len == 0)
					break;

				GfSquare(odd, square);

				if ((len & 1) == 1)
					a = GfMultiply(odd, a);

				len >>= 1;

			} while (len != 0);

			a ^= crc2;
			register = ~a;

		}

		/// <summary>
		/// totalBytesRead is not cleared here.
		/// </summary>
		internal void Reset()
		{
			register = 0xFFFFFFFF;
		}
	}
}
