/*
 * Computes a table-driven 32-bit CRC, either low-bit-first or msbFirst. The constructor builds the
 * 256-entry table from the polynomial. ExitImage and the ExtractDrive overloads feed bytes through
 * the running register, EditNetwork returns the complemented register, and CheckMethod resets it
 * to all ones for a new run. IncreaseStore folds in another CRC as if its bytes followed the data
 * already processed.
 */
using System;

namespace MivaFen.Win
{
	internal class DirectoryFactoryAddinService
	{
		private const int BufferSize = 8192;

		private uint polynomial;

		/// <summary>
		/// Counts only the bytes passed through ExitImage; the ExtractDrive overloads do not add to
		/// it.
		/// </summary>
		private long totalBytes;

		private bool msbFirst;

		private uint register = uint.MaxValue;

		private uint[] table;

		internal long FormatConfig
		{
			get
			{
				return this.totalBytes;
			}
		}

		internal int EditNetwork
		{
			get
			{
				return (int)(~this.register);
			}
		}

		internal DirectoryFactoryAddinService() : this(false)
		{
		}

		internal DirectoryFactoryAddinService(bool msbFirst) : this(-306674912, msbFirst)
		{
		}

		internal DirectoryFactoryAddinService(int polynomial, bool msbFirst)
		{
			this.msbFirst = msbFirst;
			this.polynomial = (uint)polynomial;
			this.UnregisterCondition();
		}

		internal int ChangeIcon(int crc, byte value)
		{
			int result = this.Unregister((uint)crc, value);
			return result;
		}

		/// <summary>
		/// Performs one table step on a caller-supplied value without touching the register, and
		/// always uses the right-shift form whatever msbFirst is.
		/// </summary>
		internal int Unregister(uint crc, byte value)
		{
			return (int)this.table[(crc ^ value) & 255] ^ (int)(crc >> 8);
		}

		internal void ExitImage(byte[] buffer, int offset, int count)
		{
			if (buffer == null)
			{
				throw new Exception(VectorSiteAddinService.EditPlugin(264901));
			}
			for (int i = 0; i < count; i++)
			{
				int position = offset + i;
				byte value = buffer[position];
				if (!this.msbFirst)
				{
					uint index = this.register & 255 ^ (uint)value;
					this.register = this.register >> 8 ^ this.table[index];
				}
				else
				{
					uint index = this.register >> 24 ^ (uint)value;
					this.register = this.register << 8 ^ this.table[index];
				}
			}
			this.totalBytes = this.totalBytes + (long)count;
		}

		internal void ExtractDrive(byte value)
		{
			if (!this.msbFirst)
			{
				uint index = this.register & 255 ^ value;
				this.register = this.register >> 8 ^ this.table[index];
			}
			else
			{
				uint index = this.register >> 24 ^ value;
				this.register = this.register << 8 ^ this.table[index];
			}
		}

		internal void ExtractDrive(byte value, int count)
		{
			while (count-- > 0)
			{
				if (!this.msbFirst)
				{
					uint index = this.register & 255 ^ value;
					this.register = this.register >> 8 ^ this.table[index];
				}
				else
				{
					uint index = this.register >> 24 ^ value;
					this.register = this.register << 8 ^ this.table[index];
				}
			}
		}

		/// <summary>
		/// Reverses the bit order of a 32-bit word by swapping ever larger groups: single bits,
		/// then pairs, then nibbles, then the four bytes.
		/// </summary>
		private static uint Detach(uint value)
		{
			uint result = value;
			result = (result & 1431655765) << 1 | result >> 1 & 1431655765;
			result = (result & 858993459) << 2 | result >> 2 & 858993459;
			result = (result & 252645135) << 4 | result >> 4 & 252645135;
			result = result << 24 | (result & 65280) << 8 | result >> 8 & 65280 | result >> 24;
			return result;
		}

		/// <summary>
		/// Used together with the 32-bit version to choose the slot of each msbFirst table entry.
		/// It spreads the byte's bits with one multiply and masks, then gathers them into the top
		/// byte with a second multiply.
		/// </summary>
		private static byte Detach(byte value)
		{
			uint spread = (uint)value * 131586;
			uint mask = 17055760;
			uint low = spread & mask;
			uint high = (spread << 2) & (mask << 1);
			return (byte)((16781313 * (low + high)) >> 24);
		}

		/// <summary>
		/// Each entry is its index shifted right eight times, with the polynomial XORed in whenever
		/// a 1 bit drops out. The byte index wraps from 255 to 0, which ends the loop after exactly
		/// 256 entries.
		/// </summary>
		private void UnregisterCondition()
		{
			this.table = new uint[256];
			uint entry;
			byte index = 0;
			do
			{
				entry = (uint)index;
				for (byte bit = 8; bit > 0; bit--)
				{
					if ((entry & 1) != 1)
					{
						entry = entry >> 1;
					}
					else
					{
						entry = entry >> 1 ^ this.polynomial;
					}
				}
				if (this.msbFirst)
				{
					this.table[DirectoryFactoryAddinService.Detach(index)] = DirectoryFactoryAddinService.Detach(entry);
				}
				else
				{
					this.table[index] = entry;
				}
				index++;
			}
			while (index != 0);
		}

		/// <summary>
		/// Multiplies a 32-by-32 bit matrix over GF(2) by a vector: the result is the XOR of the
		/// matrix rows whose bit is set in vector.
		/// </summary>
		private uint DisableToolbar(uint[] matrix, uint vector)
		{
			uint sum = 0;
			int i = 0;
			while (vector != 0)
			{
				if ((vector & 1) == 1)
				{
					sum = sum ^ matrix[i];
				}
				vector = vector >> 1;
				i++;
			}
			return sum;
		}

		private void ExtractQueue(uint[] square, uint[] matrix)
		{
			for (int i = 0; i < 32; i++)
			{
				square[i] = this.DisableToolbar(matrix, matrix[i]);
			}
		}

		/// <summary>
		/// odd starts as the operator for one zero bit, and two squarings bring it to four bits.
		/// Each loop squares again, so bit k of length applies 2^k zero bytes to the current CRC;
		/// crc is then XORed in. A length of 0 returns early and leaves the register unchanged.
		/// </summary>
		internal void IncreaseStore(int crc, int length)
		{
			uint[] even = new uint[32];
			uint[] odd = new uint[32];
			if (length == 0)
			{
				return;
			}
			uint crc1 = ~this.register;
			uint crc2 = (uint)crc;
			odd[0] = this.polynomial;
			uint row = 1;
			for (int i = 1; i < 32; i++)
			{
				odd[i] = row;
				row = row << 1;
			}
			this.ExtractQueue(even, odd);
			this.ExtractQueue(odd, even);
			uint remaining = (uint)length;
			do
			{
				this.ExtractQueue(even, odd);
				if ((remaining & 1) == 1)
				{
					crc1 = this.DisableToolbar(even, crc1);
				}
				remaining = remaining >> 1;
				if (remaining == 0)
				{
					break;
				}
				this.ExtractQueue(odd, even);
				if ((remaining & 1) == 1)
				{
					crc1 = this.DisableToolbar(odd, crc1);
				}
				remaining = remaining >> 1;
			}
			while (remaining != 0);
			crc1 = crc1 ^ crc2;
			this.register = ~crc1;
		}

		internal void CheckMethod()
		{
			this.register = uint.MaxValue;
		}
	}
}
