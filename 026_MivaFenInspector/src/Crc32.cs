/*
 * Computes a table-driven 32-bit cyclic redundancy check over bytes, either low bit first or
 * most-significant-bit first, chosen at construction. The constructor stores the polynomial and
 * direction, then builds crcTable. Update and UpdateByte fold bytes into the running register
 * through that table, and Crc32Result reads the register back complemented. Combine uses GF(2)
 * matrix squaring, the zlib-style method, to advance the register past a block of a given length
 * without its bytes, then mixes in that block's checksum. Calls on one instance all change the
 * same register, and Reset sets it back to its starting value between messages.
 */
using System;

namespace MivaFen.Inspector
{
	/// <summary>
	/// Represents a CRC32 algorithm for calculating cyclic redundancy checksum value.
	/// </summary>
	internal class Crc32
	{
		/// <summary>
		/// Constructs the crc table.
		/// </summary>
		private void GenerateLookupTable()
		{
			// Every numeric constant in this class comes from PaneManagerContextEditor.SaveLine,
			// so the table size, shift counts and masks are whatever those lookups return.
			crcTable = new uint[PaneManagerContextEditor.SaveLine(1075271)];

			byte n = (byte)PaneManagerContextEditor.SaveLine(1075275);

			// Because n is a byte, the increment wraps, and the do-while tests only after each
			// entry is written.
			do
			{
				uint c = n;

				// This is bit-at-a-time polynomial division: each pass shifts c right and XORs in
				// the polynomial when the tested low bit matches, so after the loop c is the
				// remainder for byte n.
				for (byte k = (byte)PaneManagerContextEditor.SaveLine(1075279); k > PaneManagerContextEditor.SaveLine(1075303); k = (byte)((uint)k - PaneManagerContextEditor.SaveLine(1075299)))
				{
					if (((int)c & PaneManagerContextEditor.SaveLine(1075283)) == PaneManagerContextEditor.SaveLine(1075287))
					{
						c = (c >> PaneManagerContextEditor.SaveLine(1075291)) ^ polynomial;
					}
					else
					{
						c = (c >> PaneManagerContextEditor.SaveLine(1075295));
					}
				}
				// For the MSB-first form the entry is computed in reflected form, then both index
				// and value are bit-reversed, so Update can index the table with the register's
				// top bits XOR the byte.
				if (msbFirst)
				{
					crcTable[(int)Crc32.ReverseBits(n)] = Crc32.ReverseBits(c);
				}
				else
				{
					crcTable[n] = c;
				}

				n = (byte)(n + PaneManagerContextEditor.SaveLine(1075307));
			}
			while (n > (uint)PaneManagerContextEditor.SaveLine(1075311));
		}
		/// <summary>
		/// Multiplies a 32x32 matrix with 32x1 matrix and returns a calculated value.
		/// </summary>
		private uint GfMultiply(uint[] matrix, uint vector)
		{
			// Treats vector as a list of bits: for each set bit, result XORs in the matrix row at
			// the same position, giving matrix times vector over GF(2). The loop stops as soon as
			// no set bits remain.
			uint result = (uint)PaneManagerContextEditor.SaveLine(1075315);

			int i = PaneManagerContextEditor.SaveLine(1075319);

			while (vector > (uint)PaneManagerContextEditor.SaveLine(1075339))
			{
				if (((int)vector & PaneManagerContextEditor.SaveLine(1075323)) == PaneManagerContextEditor.SaveLine(1075327))
					result ^= matrix[i];

				vector >>= PaneManagerContextEditor.SaveLine(1075331);

				i += PaneManagerContextEditor.SaveLine(1075335);
			}

			return result;
		}
		/// <summary>
		/// Generates a 32x32 matrix for crc message.
		/// </summary>
		private void GfSquare(uint[] square, uint[] matrix)
		{
			// Squaring a GF(2) operator matrix applies it twice; Combine alternates p and q as
			// source and target so each square doubles how far the operator advances the register.
			for (int i = PaneManagerContextEditor.SaveLine(1075343); i < PaneManagerContextEditor.SaveLine(1075351); i += PaneManagerContextEditor.SaveLine(1075347))
				square[i] = GfMultiply(matrix, matrix[i]);
		}
		internal void Combine(int blockCrc, int blockLength)
		{
			uint[] p = new uint[PaneManagerContextEditor.SaveLine(1075355)];

			uint[] q = new uint[PaneManagerContextEditor.SaveLine(1075359)];

			// A zero-length block leaves the register unchanged, so the method returns before any
			// matrix work.
			if (blockLength == PaneManagerContextEditor.SaveLine(1075363)) return;

			// The register is stored complemented, as Crc32Result shows, so it is restored before
			// combining and complemented again at the end.
			uint crc = ~register;

			// length holds blockCrc, the checksum that is XORed in once the register has been
			// advanced.
			uint length = (uint)blockCrc;

			// q starts as the operator for a single zero bit: row 0 holds the polynomial and the
			// remaining rows are single shifted bits written by the loop below.
			q[PaneManagerContextEditor.SaveLine(1075367)] = this.polynomial;

			uint v = (uint)PaneManagerContextEditor.SaveLine(1075371);

			for (int i = PaneManagerContextEditor.SaveLine(1075375); i < PaneManagerContextEditor.SaveLine(1075387); i += PaneManagerContextEditor.SaveLine(1075383))
			{
				q[i] = v;

				v <<= PaneManagerContextEditor.SaveLine(1075379);
			}
			// These two squarings turn q into the operator that matches the lowest bit of
			// blockLength, which sets the unit in which blockLength is counted.
			GfSquare(p, q);

			GfSquare(q, p);

			uint I = (uint)blockLength;

			// Consumes blockLength one bit at a time, squaring alternately into p and q; whenever
			// the current bit is set the register is multiplied by the operator for that power of
			// two. Example: blockLength binary 101 applies the first and third operators and skips
			// the second.
			do
			{
				GfSquare(p, q);

				if (((int)I & PaneManagerContextEditor.SaveLine(1075391)) == PaneManagerContextEditor.SaveLine(1075395)) crc = GfMultiply(p, crc);

				I >>= PaneManagerContextEditor.SaveLine(1075399);

				// Stops once no length bits remain, so no squaring is done beyond the highest set
				// bit.
				if ((int)I == PaneManagerContextEditor.SaveLine(1075403))
				{
					break;
				}

				GfSquare(q, p);

				if (((int)I & PaneManagerContextEditor.SaveLine(1075407)) == PaneManagerContextEditor.SaveLine(1075411)) crc = GfMultiply(q, crc);

				I >>= PaneManagerContextEditor.SaveLine(1075415);
			}
			while (I > (uint)PaneManagerContextEditor.SaveLine(1075419));

			// The register, now advanced past the block, is XORed with the block's own checksum to
			// give the checksum of both parts joined.
			crc ^= length;

			register = ~crc;
		}
		/// <summary>
		/// resets the algorithm.
		/// </summary>
		internal void Reset()
		{
			// Only the register is reset; the byte count behind TotalBytesRead keeps its value.
			register = (uint)PaneManagerContextEditor.SaveLine(1075423);
		}
		private const int BufferSize = 8192;
		private uint polynomial;
		private long totalBytesRead;
		/// <summary>
		/// Chooses between the shift-left, top-bits-indexed update and the shift-right,
		/// low-bits-indexed one; the table layout built in the constructor depends on it.
		/// </summary>
		private bool msbFirst;

		uint[] crcTable;

		/// <summary>
		/// Initializes a new instance of the <see cref="Crc32"/> class.
		/// </summary>
		internal Crc32() : this(PaneManagerContextEditor.SaveLine(1075427) != 0)
		{
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="Crc32"/> class.
		/// </summary>
		internal Crc32(bool highFirst) : this(PaneManagerContextEditor.SaveLine(1075431), highFirst)
		{
		}

		/// <summary>
		/// Running CRC state, held complemented: Crc32Result inverts it on read, and Combine
		/// inverts it on entry and again on exit.
		/// </summary>
		uint register = (uint)PaneManagerContextEditor.SaveLine(1075435);

		/// <summary>
		/// GenerateLookupTable reads the direction and the polynomial, so both must be set before it runs.
		/// </summary>
		internal Crc32(int polynomialValue, bool highFirst)
		{
			msbFirst = highFirst;

			this.polynomial = (uint)polynomialValue;

			GenerateLookupTable();
		}
		internal long TotalBytesRead
		{
			get { return totalBytesRead; }
		}

		/// <summary>
		/// Gets the 32 bits crc value.
		/// </summary>
		internal int Crc32Result
		{
			get { return ~(int)register; }
		}


		internal int ComputeCrc32(int crc, byte value)
		{
			return ComputeCrc32Internal((uint)crc, value);
		}
		internal int ComputeCrc32Internal(uint crc, byte value)
		{
			// A single table step that uses the caller's crc instead of register: it indexes the
			// table by the masked crc XOR byte, then XORs the entry with crc shifted right,
			// leaving all instance state unchanged.
			return (int)crcTable[((int)crc ^ value) & PaneManagerContextEditor.SaveLine(1075087)] ^ (int)(crc >>
				PaneManagerContextEditor.SaveLine(1075091));
		}

		internal void Update(byte[] block, int offset, int count)
		{
			// A null block throws a plain Exception; an out-of-range offset or count reaches
			// block[index] and throws there.
			if (block == null) throw new Exception(IconConverterContextEditor.NavigateXmlFile(50424));

			for (int i = PaneManagerContextEditor.SaveLine(1075095); i < count; i += PaneManagerContextEditor.SaveLine(1075115))
			{
				int index = offset + i;

				byte b = block[index];

				if (this.msbFirst)
				{
					uint t = (uint)(register >> PaneManagerContextEditor.SaveLine(1075099)) ^ b;

					register = (uint)(register << PaneManagerContextEditor.SaveLine(1075103))
						^ crcTable[(int)t];
				}
				else
				{
					uint t = (register & (uint)PaneManagerContextEditor.SaveLine(1075107)) ^ b;

					register = (uint)(register >> PaneManagerContextEditor.SaveLine(1075111))
						^ crcTable[(int)t];
				}
			}
			// totalBytesRead grows by count only after the loop, and the UpdateByte overloads
			// never add to it.
			this.totalBytesRead += count;
		}

		/// <summary>
		/// Same per-byte step as Update, for one byte, and not counted in TotalBytesRead.
		/// </summary>
		internal void UpdateByte(byte value)
		{
			if (msbFirst)
			{
				uint t = (uint)(register >> PaneManagerContextEditor.SaveLine(1075119)) ^ value;

				register = (uint)(register << PaneManagerContextEditor.SaveLine(1075123))
					^ crcTable[(int)t];
			}
			else
			{
				uint t = (register & (uint)PaneManagerContextEditor.SaveLine(1075127)) ^ value;

				register = (uint)(register >> PaneManagerContextEditor.SaveLine(1075131))
					^ crcTable[(int)t];
			}
		}
		internal void UpdateByte(byte value, int repeatCount)
		{
			// Feeds the same byte repeatedly; unlike Update, it never adds to
			// TotalBytesRead.
			while (repeatCount > PaneManagerContextEditor.SaveLine(1075171))
			{
				repeatCount -= PaneManagerContextEditor.SaveLine(1075167);

				if (msbFirst)
				{
					uint t = (uint)(register >> PaneManagerContextEditor.SaveLine(1075135)) ^ value;

					register = (uint)(register << PaneManagerContextEditor.SaveLine(1075139)) ^
						crcTable[t >= (uint)PaneManagerContextEditor.SaveLine(1075143) ? (int)t : (int)t + PaneManagerContextEditor.SaveLine(1075147)];
				}
				else
				{
					uint t = (register & (uint)PaneManagerContextEditor.SaveLine(1075151)) ^ value;

					register = (uint)(register >> PaneManagerContextEditor.SaveLine(1075155)) ^
						crcTable[t >= (uint)PaneManagerContextEditor.SaveLine(1075159) ? (int)t : (int)t + PaneManagerContextEditor.SaveLine(1075163)];
				}
			}
		}


		/// <summary>
		/// Used by GenerateLookupTable to mirror a table entry for the MSB-first layout, through a
		/// fixed sequence of mask-and-shift steps.
		/// </summary>
		private static uint ReverseBits(uint data)
		{
			uint v = data;

			v = ((v & (uint)PaneManagerContextEditor.SaveLine(1075175)) << PaneManagerContextEditor.SaveLine(1075179)) | ((v >>
				PaneManagerContextEditor.SaveLine(1075183)) & (uint)PaneManagerContextEditor.SaveLine(1075187));

			v = ((v & (uint)PaneManagerContextEditor.SaveLine(1075191)) << PaneManagerContextEditor.SaveLine(1075195)) | 
				((v >> PaneManagerContextEditor.SaveLine(1075199)) & (uint)PaneManagerContextEditor.SaveLine(1075203));

			v = ((v & (uint)PaneManagerContextEditor.SaveLine(1075207)) << PaneManagerContextEditor.SaveLine(1075211)) | ((v >>
				PaneManagerContextEditor.SaveLine(1075215)) & (uint)PaneManagerContextEditor.SaveLine(1075219));

			v = (v << PaneManagerContextEditor.SaveLine(1075223)) | ((v & (uint)PaneManagerContextEditor.SaveLine(1075227)) << PaneManagerContextEditor.SaveLine(1075231)) |
				((v >> PaneManagerContextEditor.SaveLine(1075235)) & (uint)PaneManagerContextEditor.SaveLine(1075239)) | (v >> PaneManagerContextEditor.SaveLine(1075243));

			return v;
		}
		/// <summary>
		/// The byte overload, picked by the byte argument in GenerateLookupTable, mirrors the table
		/// index with multiply-and-mask arithmetic instead of shifts alone.
		/// </summary>
		private static byte ReverseBits(byte data)
		{
			uint m = (uint)(data * PaneManagerContextEditor.SaveLine(1075247));

			uint pa = (uint)PaneManagerContextEditor.SaveLine(1075251);

			uint l = m & pa;

			uint h = (m << PaneManagerContextEditor.SaveLine(1075255)) & (pa << PaneManagerContextEditor.SaveLine(1075259));

			return (byte)((uint)(PaneManagerContextEditor.SaveLine(1075263) * (int)(l + h)) >> PaneManagerContextEditor.SaveLine(1075267));
		}
	}
}
