/*
 * Computes a table-driven CRC over bytes fed in pieces, keeping the running value in register,
 * which starts at all ones and is complemented when read through DisposeMethod. GenerateTable
 * builds the table once from the polynomial, in right-shifting form or, with reverseBits,
 * bit-reversed for a left-shifting update. DeleteNode and CloneTextFile advance register,
 * DisableDevice appends the CRC of a separately computed block, and NavigateLine restarts the
 * value.
 */
using System;

namespace MivaFen.Mono
{
	internal class FormToken
	{
		private uint polynomial;

		private long totalBytesRead;

		private bool reverseBits;

		private uint[] table;

		private uint register;

		private const int BufferSize = 8192;

		internal FormToken()
			: this(false)
		{
		}

		internal FormToken(bool reverseBits)
			: this(-306674912, reverseBits)
		{
		}

		internal FormToken(int polynomial, bool reverseBits)
		{
			register = uint.MaxValue;
			this.reverseBits = reverseBits;
			this.polynomial = (uint)polynomial;
			GenerateTable();
		}

		internal long DisconnectFile => totalBytesRead;

		internal int DisposeMethod => ~(int)register;

		internal int SelectTreeNode(int crc, byte value)
		{
			return UncheckNode((uint)crc, value);
		}

		/// <summary>
		/// Performs one right-shifting step on a caller-given crc; it ignores both register and
		/// reverseBits.
		/// </summary>
		internal int UncheckNode(uint crc, byte value)
		{
			return (int)table[(int)(crc ^ value) & 0xFF] ^ (int)(crc >> 8);
		}

		/// <summary>
		/// With reverseBits the top byte picks the table entry and register shifts left; otherwise
		/// the low byte picks it and register shifts right. Only this method adds to
		/// totalBytesRead.
		/// </summary>
		internal void DeleteNode(byte[] buffer, int offset, int count)
		{
			if (buffer == null)
			{
				throw new Exception("Parameter 'buffer' can not be null.");
			}
			for (int i = 0; i < count; i++)
			{
				int index = offset + i;
				byte b = buffer[index];
				if (reverseBits)
				{
					uint tableIndex = (register >> 24) ^ b;
					register = (register << 8) ^ table[tableIndex];
				}
				else
				{
					uint tableIndex = (register & 0xFFu) ^ b;
					register = (register >> 8) ^ table[tableIndex];
				}
			}
			totalBytesRead += count;
		}

		internal void CloneTextFile(byte value)
		{
			if (reverseBits)
			{
				uint tableIndex = (register >> 24) ^ value;
				register = (register << 8) ^ table[tableIndex];
			}
			else
			{
				uint tableIndex = (register & 0xFFu) ^ value;
				register = (register >> 8) ^ table[tableIndex];
			}
		}

		/// <summary>
		/// A zero or negative repeatCount leaves register unchanged.
		/// </summary>
		internal void CloneTextFile(byte value, int repeatCount)
		{
			while (repeatCount-- > 0)
			{
				if (reverseBits)
				{
					uint tableIndex = (register >> 24) ^ value;
					register = (register << 8) ^ table[(tableIndex >= 0) ? tableIndex : (tableIndex + 256)];
				}
				else
				{
					uint tableIndex = (register & 0xFFu) ^ value;
					register = (register >> 8) ^ table[(tableIndex >= 0) ? tableIndex : (tableIndex + 256)];
				}
			}
		}

		private static uint ReverseBits(uint value)
		{
			uint result = value;
			result = ((result & 0x55555555) << 1) | ((result >> 1) & 0x55555555);
			result = ((result & 0x33333333) << 2) | ((result >> 2) & 0x33333333);
			result = ((result & 0xF0F0F0F) << 4) | ((result >> 4) & 0xF0F0F0F);
			return (result << 24) | ((result & 0xFF00) << 8) | ((result >> 8) & 0xFF00) | (result >> 24);
		}

		private static byte ReverseBits(byte value)
		{
			uint spread = (uint)(value * 131586);
			uint mask = 17055760u;
			uint low = spread & mask;
			uint high = (spread << 2) & (mask << 1);
			return (byte)(16781313u * (low | high) >> 24);
		}

		private void GenerateTable()
		{
			table = new uint[256];
			// The do-while handles 0 first and stops when the byte increment wraps back to 0, so
			// all 256 indices are covered.
			byte index = 0;
			do
			{
				uint entry = index;
				for (int bit = 8; bit > 0; bit--)
				{
					if ((entry & 1) == 1)
					{
						entry = ((entry >> 1) ^ polynomial);
					}
					else
					{
						entry >>= 1;
					}
				}
				if (reverseBits)
				{
					// Reversing both the index and the entry gives the table for the left-shifting
					// update.
					table[(int)ReverseBits(index)] = ReverseBits(entry);
				}
				else
				{
					table[(int)index] = entry;
				}
			}
			while (unchecked((byte)(++index)) != 0);
		}

		private uint MultiplyMatrixVector(uint[] matrix, uint vector)
		{
			uint sum = 0u;
			int row = 0;
			while (vector != 0)
			{
				if ((vector & 1) == 1)
				{
					sum ^= matrix[row];
				}
				vector >>= 1;
				row++;
			}
			return sum;
		}

		private void SquareMatrix(uint[] square, uint[] matrix)
		{
			for (int i = 0; i < 32; i++)
			{
				square[i] = MultiplyMatrixVector(matrix, matrix[i]);
			}
		}

		/// <summary>
		/// Treats the current value as the CRC of a first block and crc as the CRC of a following
		/// block of length bytes, and stores their combined CRC. odd starts as the operator for one
		/// zero bit; two squarings reach four bits, and each square in the loop doubles that,
		/// starting at one byte. For length 5, binary 101, the 1-byte and 4-byte operators are
		/// applied to crc1 before the XOR with crc2.
		/// </summary>
		internal void DisableDevice(int crc, int length)
		{
			uint[] even = new uint[32];
			uint[] odd = new uint[32];
			if (length == 0)
			{
				return;
			}
			uint crc1 = ~register;
			uint crc2 = (uint)crc;
			odd[0] = polynomial;
			uint row = 1u;
			for (int i = 1; i < 32; i++)
			{
				odd[i] = row;
				row <<= 1;
			}
			SquareMatrix(even, odd);
			SquareMatrix(odd, even);
			uint remaining = (uint)length;
			while (true)
			{
				SquareMatrix(even, odd);
				if ((remaining & 1) == 1)
				{
					crc1 = MultiplyMatrixVector(even, crc1);
				}
				remaining >>= 1;
				if (remaining == 0)
				{
					break;
				}
				SquareMatrix(odd, even);
				if ((remaining & 1) == 1)
				{
					crc1 = MultiplyMatrixVector(odd, crc1);
				}
				remaining >>= 1;
				if (remaining == 0)
				{
					break;
				}
			}
			crc1 ^= crc2;
			register = ~crc1;
		}

		/// <summary>
		/// totalBytesRead is not reset here.
		/// </summary>
		internal void NavigateLine()
		{
			register = uint.MaxValue;
		}
	}
}
