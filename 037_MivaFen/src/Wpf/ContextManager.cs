/*
 * Keeps a running table-driven CRC in a 32-bit register that starts at all ones and is reported
 * complemented. Update and the UpdateByte overloads feed bytes through a 256-entry table that the
 * constructor builds once. They shift right by default, or shift left with a bit-reversed table
 * when reverse is set. Combine folds in a second CRC for a block of given length, and Reset
 * restores the starting register.
 */
using System;

namespace MivaFen.Wpf
{
	internal class ContextManager
	{
		private UInt32 polynomial;
		private long m_Count;
		private bool reverseBits;
		private UInt32[] crcTable;
		private uint register = unchecked((uint)-1);

		internal ContextManager()
			: this(false)
		{ }

		internal ContextManager(bool reverse)
			: this(unchecked((int)0xEDB88320u), reverse)
		{ }

		internal ContextManager(int polynomial, bool reverse)
		{
			this.reverseBits = reverse;
			this.polynomial = unchecked((uint)polynomial);
			GenerateLookupTable();
		}

		internal long Count
		{
			get
			{
				return m_Count;
			}
		}

		internal int Value
		{
			get
			{
				return (~unchecked((int)register));
			}
		}

		internal int Compute(int seed, byte value)
		{
			return ComputeByte(unchecked((uint)seed), value);
		}

		/// <summary>
		/// A stateless one-byte step from a seed, always in the right-shifting form; it neither
		/// reads nor changes register.
		/// </summary>
		internal int ComputeByte(UInt32 seed, byte value)
		{
			return unchecked((int)(crcTable[(seed ^ value) & 0xFF] ^ (seed >> 8)));
		}

		internal void Update(byte[] data, int offset, int length)
		{
			if (data == null)
			{
				throw new Exception("Exception_NotInitialized");
			}

			// An index past the end of data throws from the array access; only Update adds to
			// Count.
			for (int i = 0; i < length; i++)
			{
				int dataIndex = offset + i;

				byte currentByte = data[dataIndex];

				if (reverseBits)
				{
					// Reverse mode takes the table index from the top byte and shifts left; the
					// other mode uses the low byte and shifts right.
					UInt32 index = (register >> 24) ^ currentByte;
					register = (register << 8) ^ crcTable[index];
				}
				else
				{
					UInt32 index = ((register) & 0xFF) ^ currentByte;
					register = (register >> 8) ^ crcTable[index];
				}
			}

			m_Count += length;
		}

		internal void UpdateByte(byte value)
		{
			UInt32 temp;

			if (reverseBits)
			{
				temp = (register >> 24) ^ value;
				register = (register << 8) ^ crcTable[temp];
			}
			else
			{
				temp = ((register) & 0xFF) ^ value;
				register = (register >> 8) ^ crcTable[temp];
			}
		}

		/// <summary>
		/// Feeds the same byte count times; a zero or negative count changes nothing.
		/// </summary>
		internal void UpdateByte(byte value, int count)
		{
			while (count-- > 0)
			{
				if (reverseBits)
				{
					UInt32 temp = (register >> 24) ^ value;
					register = (register << 8) ^ crcTable[temp];
				}
				else
				{
					UInt32 temp = ((register) & 0xFF) ^ value;
					register = (register >> 8) ^ crcTable[temp];
				}
			}
		}

		private static UInt32 ReverseBits(UInt32 value)
		{
			UInt32 reversed = value;

			reversed = ((reversed & 0x55555555) << 1) | ((reversed >> 1) & 0x55555555);
			reversed = ((reversed & 0x33333333) << 2) | ((reversed >> 2) & 0x33333333);
			reversed = ((reversed & 0x0F0F0F0F) << 4) | ((reversed >> 4) & 0x0F0F0F0F);
			reversed = (reversed << 24) | ((reversed & 0xFF00) << 8) | ((reversed >> 8) & 0xFF00) | (reversed >> 24);

			return reversed;
		}

		private static byte ReverseBits(byte value)
		{
			int result = value * 0x20202;
			const UInt32 mask = 0x01044010;
			UInt32 x1 = unchecked((UInt32)result) & mask;
			UInt32 x2 = unchecked((UInt32)(result << 2)) & (mask << 1);
			return (byte)(unchecked(0x01001001u * (x1 + x2)) >> 24);
		}

		/// <summary>
		/// Each entry is its index run through eight one-bit steps, XORing in the polynomial
		/// whenever the low bit is set; in reverse mode both the index and the entry are
		/// bit-reversed.
		/// </summary>
		private void GenerateLookupTable()
		{
			crcTable = new UInt32[256];

			for (UInt32 i = 0; i < crcTable.Length; ++i)
			{
				UInt32 value = i;

				for (byte test = 8; test > 0; --test)
				{
					if ((value & 1) == 1)
					{
						value = (value >> 1) ^ polynomial;
					}
					else
					{
						value >>= 1;
					}
				}

				if (reverseBits)
				{
					crcTable[ReverseBits((byte)i)] = ReverseBits(value);
				}
				else
				{
					crcTable[i] = value;
				}
			}
		}

		/// <summary>
		/// GF(2) matrix-vector product that XORs together the matrix columns picked by the set bits
		/// of vector.
		/// </summary>
		private UInt32 MultiplyMatrix(UInt32[] matrix, UInt32 vector)
		{
			UInt32 sum = 0;
			int i = 0;

			while (vector != 0)
			{
				if ((vector & 1) == 1)
				{
					sum ^= matrix[i];
				}

				vector >>= 1;

				++i;
			}

			return sum;
		}

		private void SquareMatrix(UInt32[] square, UInt32[] matrix)
		{
			for (int n = 0; n < 32; n++)
			{
				square[n] = MultiplyMatrix(matrix, matrix[n]);
			}
		}

		/// <summary>
		/// Moves the current CRC forward by length zero bytes, then XORs in crc. odd starts as the
		/// one-zero-bit operator, and two squarings make it cover four bits. Each squaring in the
		/// loop then doubles the span, so the first even covers one byte. For length 3 (binary 11),
		/// the one-byte and two-byte operators are applied in turn.
		/// </summary>
		internal void Combine(int crc, int length)
		{
			UInt32[] even = new UInt32[32];
			UInt32[] odd = new UInt32[32];

			// A zero length leaves the register unchanged.
			if (length == 0)
			{
				return;
			}

			UInt32 crc1 = ~register;
			UInt32 crc2 = unchecked((uint)crc);
			odd[0] = polynomial;

			UInt32 row = 1;

			for (int i = 1; i < 32; i++)
			{
				odd[i] = row;
				row <<= 1;
			}

			SquareMatrix(even, odd);
			SquareMatrix(odd, even);

			UInt32 remaining = unchecked((uint)length);

			do
			{
				SquareMatrix(even, odd);

				if ((remaining & 1) == 1)
				{
					crc1 = MultiplyMatrix(even, crc1);
				}

				remaining >>= 1;

				if (remaining == 0)
				{
					break;
				}

				SquareMatrix(odd, even);

				if ((remaining & 1) == 1)
				{
					crc1 = MultiplyMatrix(odd, crc1);
				}

				remaining >>= 1;

			} while (remaining != 0);

			crc1 ^= crc2;

			register = ~crc1;
		}

		/// <summary>
		/// Count is not cleared.
		/// </summary>
		internal void Reset()
		{
			register = unchecked((uint)-1);
		}
	}
}
