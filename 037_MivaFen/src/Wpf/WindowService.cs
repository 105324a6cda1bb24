/*
 * Computes a 32-bit table-driven CRC over the bytes fed in, keeping the running value in an
 * inverted register that starts at all ones. The constructor builds the 256-entry table before any
 * update can run. The reverseBits flag selects a most-significant-bit-first step that uses a
 * bit-reversed table. UpdateWindow appends a further block's CRC by raising a GF(2) shift operator
 * to that block's length through repeated matrix squaring.
 */
using System;

namespace MivaFen.Wpf
{
	internal class WindowService
	{
		private uint polynomial;
		private long totalBytesRead;
		private bool reverseBits;


		internal WindowService() : this(false) { }

		internal WindowService(bool reverseBits) : this(-306674912, reverseBits) { }

		private uint register = 0xffffffff;
		
		private uint[] table;
		private const int BufferSize = 8192;


		internal WindowService(int polynomial, bool reverseBits)
		{
			this.reverseBits = reverseBits;
			this.polynomial = (uint)polynomial;
			RegisterMemory();
		}


		internal long ProcessAssistant
		{
			get { return this.totalBytesRead; }
		}


		internal int PublishComponent
		{
			// The register holds the complement, so with no input this returns 0.
			get { return (int)~register; }
		}


		internal int BatchBuildPage(int crc, byte value)
		{
			return SelectControl((uint)crc, value);
		}


		internal int SelectControl(uint crc, byte value)
		{
			// Performs one reflected table step on a value held by the caller; it reads neither
			// the register nor reverseBits.
			return (int)table[(int)((crc ^ value) & 0xff)] ^ (int)(crc >> 8);
		}


		internal void PrintDisk(byte[] buffer, int offset, int count)
		{
			if (buffer == null)
			{
				throw new Exception(MivaFen.FunctionContext.SearchEditor(27170));
			}

			for (int i = 0; i < count; ++i)
			{
				int index = offset + i;
				byte currentByte = buffer[index];
				if (this.reverseBits)
				{
					uint num = (byte)(register >> 24 ^ currentByte);
					register = (register << 8) ^ table[(int)num];
				}
				else
				{
					uint num = (byte)((byte)(register & 0xff) ^ currentByte);
					register = (register >> 8) ^ table[(int)num];
				}
			}

			// Only this method adds to the byte total; DeployOutline and UpdateWindow change the
			// register without counting.
			this.totalBytesRead += count;
		}


		internal void DeployOutline(byte value)
		{
			if (this.reverseBits)
			{
				uint num = (byte)(register >> 24 ^ value);
				register = (register << 8) ^ table[(int)num];
			}
			else
			{
				uint num = (byte)((byte)(register & 0xff) ^ value);
				register = (register >> 8) ^ table[(int)num];
			}
		}


		internal void DeployOutline(byte value, int count)
		{
			for (int i = 0; i < count; ++i)
			{
				if (this.reverseBits)
				{
					uint num = (byte)(register >> 24 ^ value);
					register = (register << 8) ^ table[(int)((int)num >= 0 ? num : num + 256)];
				}
				else
				{
					uint num = (byte)((byte)(register & 0xff) ^ value);
					register = (register >> 8) ^ table[(int)((int)num >= 0 ? num : num + 256)];
				}
			}
		}


		private static uint TestAssembly(uint value)
		{
			uint num = value;
			// Swaps adjacent bits, then pairs, then nibbles, then reverses byte order, so all 32
			// bits end up reversed: 0x00000001 becomes 0x80000000.
			num = ((num & 0x55555555) << 1) | ((num >> 1) & 0x55555555);
			num = ((num & 0x33333333) << 2) | ((num >> 2) & 0x33333333);
			num = ((num & 0x0f0f0f0f) << 4) | ((num >> 4) & 0x0f0f0f0f);
			num = (num << 24) | ((num & 0xff00) << 8) | ((num >> 8) & 0xff00) | (num >> 24);
			return num;
		}


		private static byte TestAssembly(byte value)
		{
			// Reverses a byte's bits using multiplies and masks: 0x01 spreads to 0x80080000, and
			// the top byte gives 0x80.
			int intermediate = 0x20202 * value;
			const uint bitMask = 0x1044010;
			uint low = ((uint)intermediate) & bitMask;
			uint high = (((uint)intermediate) << 2) & (bitMask << 1);
			return (byte)(0x1001001 * (low + high) >> 24);
		}


		private void RegisterMemory()
		{
			this.table = new uint[256];

			byte index = 0;
			// The byte index wraps from 255 to 0, which ends the loop after exactly 256 entries.
			do
			{
				uint num = index;
				for (byte b = 8; b > 0; --b)
				{
					if ((num & 1) == 1)
					{
						num = (num >> 1) ^ this.polynomial;
					}
					else
					{
						num >>= 1;
					}
				}

				if (this.reverseBits)
				{
					this.table[TestAssembly(index)] = TestAssembly(num);
				}
				else
				{
					this.table[index] = num;
				}

				++index;
			} while (index != 0);
		}


		private uint ListCondition(uint[] matrix, uint vector)
		{
			// Multiplies a GF(2) matrix by a vector: each set bit n of the vector XORs in
			// matrix[n], so a vector of 5 gives matrix[0] ^ matrix[2].
			uint result = 0;
			int index = 0;
			while (vector != 0)
			{
				if ((vector & 1) == 1)
				{
					result ^= matrix[index];
				}
				vector >>= 1;
				++index;
			}
			return result;
		}


		private void ClearDisk(uint[] square, uint[] matrix)
		{
			for (int n = 0; n < 32; n++)
			{
				square[n] = ListCondition(matrix, matrix[n]);
			}
		}


		internal void UpdateWindow(int otherCrc, int otherLength)
		{
			uint[] even = new uint[32];
			uint[] odd = new uint[32];

			if (otherLength == 0)
			{
				return;
			}

			uint crc = ~this.register;
			uint len = (uint)otherCrc;

			// odd starts as the operator for one zero bit, and the two squarings make odd cover
			// four bits. The first squaring inside the loop therefore gives one byte, so each bit
			// of otherLength applies 1, 2, 4 and so on bytes.
			odd[0] = this.polynomial;
			uint row = 1;
			for (int n = 1; n < 32; n++)
			{
				odd[n] = row;
				row <<= 1;
			}

			ClearDisk(even, odd);
			ClearDisk(odd, even);

			uint len2 = (uint)otherLength;

			do
			{
				ClearDisk(even, odd);

				if ((len2 & 1) == 1)
				{
					crc = ListCondition(even, crc);
				}
				len2 >>= 1;

				if (len2 == 0)
				{
					break;
				}

				ClearDisk(odd, even);

				if ((len2 & 1) == 1)
				{
					crc = ListCondition(odd, crc);
				}
				len2 >>= 1;

			} while (len2 != 0);

			// Once this CRC has been shifted past otherLength zero bytes, XORing in otherCrc gives
			// the combined value. A zero length returns early and leaves the register unchanged.
			crc ^= len;

			this.register = ~crc;
		}


		/// <summary>
		/// Resets the checksum register.
		/// </summary>
		internal void UncheckGroup()
		{
			// The byte total is not reset here.
			this.register = 0xffffffffU;
		}
	}
}
