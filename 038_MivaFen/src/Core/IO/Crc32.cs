/*
 * Keeps a running 32-bit CRC over bytes, using a 256-entry lookup table built once from a
 * polynomial at construction. Bytes are fed through the Update overloads, which advance _seed one
 * table lookup per byte, and CrcValue returns the complement of _seed. The highFirst flag picks
 * between shifting the register right (low byte first) and shifting it left with a bit-reversed
 * table. SetSeed(value, length) merges another CRC into the current one by matrix arithmetic, and
 * SetSeed() resets the register to start over.
 */
using System;

namespace MivaFen.Core.IO
{
	/// <summary>
	/// Cyclic Redundancy Check (CRC) is an error-detecting code commonly used in digital networks and storage devices to detect accidental changes to raw data. 
	/// </summary>
	internal class Crc32
	{
		#region Fields

		/// <summary>
		/// Gets or sets - polynomia of the polynomial. 
		/// </summary>
		private uint _polynomialValue;
		/// <summary>
		/// Count of bytes fed through the array overload of Update; the single-byte overloads leave
		/// it unchanged.
		/// </summary>
		private long _crc;
		private bool _highFirst;
		private uint[] _crcTable;
		private const int BufferSize = 8192;
		/// <summary>
		/// Register starts all ones, so CrcValue with no data fed is ~0xFFFFFFFF, which is 0.
		/// </summary>
		private uint _seed = 0xFFFFFFFF;
		#endregion

		#region Constructors

		internal Crc32()
			: this(false)
		{ }

		/// <summary>
		/// The unchecked cast keeps the bit pattern in an int, and the next constructor casts it
		/// back to the same uint.
		/// </summary>
		internal Crc32(bool highFirst)
			: this(unchecked((int) 0xEDB88320), highFirst)
		{ }

		internal Crc32(int polynomialValue, bool highFirst)
		{
			_highFirst = highFirst;
			_polynomialValue = (uint) polynomialValue;
			// Every Update and GetCrc call indexes _crcTable, so the table must be filled here
			// before any of them run.
			CrcInit();
		}
		#endregion

		#region Properties

		internal long Crc
		{
			get
			{
				return _crc;
			}
		}

		internal int CrcValue
		{
			get
			{
				return (int) ~ _seed;
			}
		}
		#endregion

		#region Methods

		#region Public

		/// <summary>
		/// Calculates CRC.
		/// </summary>
		/// <param name="buff"></param>
		/// <returns></returns>
		internal int GetCrc(int value, byte buff)
		{
			// One low-byte-first table step on a caller-held value, without touching _seed; for
			// example value 0 and byte 0 index entry 0, which CrcInit leaves as 0, so the result
			// is 0.
			return (int) ( _crcTable[(value ^ buff) & 0xFF] ^ ( (uint) value >> 8 ) );
		}

		internal int GetCrc(uint value, byte buff)
		{
			return (int) ( _crcTable[(value ^ buff) & 0xFF] ^ ( value >> 8 ) );
		}
		#endregion Public

		#region Private

		/// <summary>
		/// Updates a CRC value.
		/// </summary>
		/// <param name="buff"></param>
		/// <returns></returns>
		internal void Update(byte[] buff, int offset, int length)
		{
			if (buff == null)
				throw new Exception("The buffer cannot be null.");

			// Offset and length are not range-checked here; a span past the buffer end throws from
			// the array access.
			for (var i = 0; i < length; i++)
			{
				var index = offset + i;
				byte b = buff[index];
				if (_highFirst)
				{
					// Left-shifting form: the top byte of the register meets the input byte and
					// the table entry is XORed into the shifted register.
					uint j = ( _seed >> 24 ) ^ b;
					_seed = ( _seed << 8 ) ^ _crcTable[j];
				}
				else
				{
					uint j = ( _seed & 0xFF ) ^ b;
					_seed = ( _seed >> 8 ) ^ _crcTable[j];
				}
			}

			_crc += length;
		}

		internal void Update(byte b)
		{
			if (_highFirst)
			{
				uint i;
				i = (uint) ( _seed >> 24 ) ^ b;
				_seed = ( _seed << 8 ) ^
						_crcTable[i];
			}
			else
			{

				uint i;
				i = (uint) ( _seed & 0xFF ) ^ b;
				_seed = ( _seed >> 8 ) ^
						(uint) _crcTable[i];
			}
		}

		internal void Update(byte b, int length)
		{
			while (length-- > 0)
			{
				if (_highFirst)
				{
					uint i;
					i = (uint) ( _seed >> 24 ) ^ b;
					_seed = ( _seed << 8 ) ^
							_crcTable[i >= 0 ? i : ( i + 256 )];
				}
				else
				{
					uint i;
					i = (uint) ( _seed & 0xFF ) ^ b;
					_seed = ( _seed >> 8 ) ^
							_crcTable[i >= 0 ? i : ( i + 256 )];
				}
			}
		}

		static uint ReverseBits(uint value)
		{
			uint result = value;

			// Swaps adjacent bits, then bit pairs, then nibbles, and the last line reverses byte
			// order, so 0x00000001 becomes 0x80000000.
			result = ( ( ( result & 0xAAAAAAAA ) >> 1 ) | ( ( result & 0x55555555 ) << 1 ) );
			result = ( ( ( result & 0xCCCCCCCC ) >> 2 ) | ( ( result & 0x33333333 ) << 2 ) );
			result = ( ( ( result & 0xF0F0F0F0 ) >> 4 ) | ( ( result & 0x0F0F0F0F ) << 4 ) );
			result = ( result << 24 ) | ( ( result & 0xFF00 ) << 8 ) | ( ( result >> 8 ) & 0xFF00 ) | ( result >> 24 );

			return result;
		}

		static byte ReverseBits(byte value)
		{
			// Multiply-and-mask trick that spreads the byte's bits into place; 0x01 gives low 0
			// and high 0x80000, and the final multiply and shift yield 0x80.
			int product = value * 0x00020202;
			uint mask = 0x01044010;
			uint low = (uint) product & mask;
			uint high = (uint) ( product << 2 ) & ( mask << 1 );
			return (byte) ( ( 0x01001001u * ( low + high ) ) >> 24 );
		}

		private void CrcInit()
		{
			_crcTable = new uint[256];

			uint value;
			byte i = 0;
			// A byte counter wraps from 255 to 0, so a do-while ending on i == 0 fills all 256
			// entries, where a loop testing i < 256 would never end.
			do
			{
				value = (uint) i;

				// Eight right shifts, XORing in the polynomial whenever the bit shifted out is 1.
				for (byte j = 8; j > 0; j--)
				{
					if ( ( value & 1 ) == 1 )
					{
						value = ( ( value >> 1 ) ^ _polynomialValue );
					}
					else
					{
						value >>= 1;
					}
				}

				if (_highFirst)
				{
					// For the left-shifting mode both the index and the entry are bit-reversed so
					// the same polynomial serves the mirrored register.
					_crcTable[ReverseBits(i)] = ReverseBits(value);
				}
				else
				{
					_crcTable[i] = value;
				}
				i++;
			} while (i != 0);
		}

		private uint GetResult(uint[] array, uint crc)
		{
			uint sum = 0;
			var i = 0;
			// Multiplies a 32x32 bit matrix by a vector over GF(2): each set bit of crc, from bit
			// 0 up, XORs in the matching column.
			while (crc != 0)
			{
				if ( ( crc & 1 ) == 1 )
				{
					sum ^= array[i];
				}
				crc = crc >> 1;
				i++;
			}
			return sum;
		}

		private void CopyPolynomia(uint[] array, uint[] result)
		{
			// Fills array with the square of the matrix in result; squaring twice turns a one-bit
			// step into a four-bit step.
			for (int i = 0; i < 32; i++)
			{
				array[i] = GetResult(result, result[i]);
			}
		}

		internal void SetSeed(int value, int length)
		{
			// 32 bit seeded polynomium
			var polynomiumHandler = new uint[32];
			var result = new uint[32];

			// With length zero the method returns before touching _seed, so value has no effect.
			if (length == 0)
			{
				return;
			}

			uint buff;
			uint line;
			uint crc = ~_seed;

			buff = (uint) value;
			// Column 0 holds the polynomial and columns 1 to 31 hold single bits, forming the
			// operator for one zero bit.
			result[0] = _polynomialValue;

			uint row = 1;
			for (int i = 1; i < 32; i++)
			{
				result[i] = row;
				row <<= 1;
			}

			CopyPolynomia(polynomiumHandler, result);

			CopyPolynomia(result, polynomiumHandler);

			line = (uint) length;

			while (true)
			{
				// Each pass squares the operator once more, starting at one zero byte, and applies
				// it when the current bit of length is set, so length zero bytes are appended in
				// about log2(length) passes.
				CopyPolynomia(polynomiumHandler, result);

				if ( ( line & 1 ) == 1 )
				{
					crc = GetResult(polynomiumHandler, crc);
				}

				line >>= 1;

				if (line == 0)
				{
					break;
				}

				CopyPolynomia(result, polynomiumHandler);

				if ( ( line & 1 ) == 1 )
				{
					crc = GetResult(result, crc);
				}

				line >>= 1;

				if (line == 0)
				{
					break;
				}
			}

			// After the zero-byte advance, XORing in value yields the CRC of the current data
			// followed by the data value was computed over.
			crc ^= buff;

			_seed = ~crc;
		}

		internal void SetSeed()
		{
			// Restores the all-ones start state; _crc is not reset.
			this._seed = uint.MaxValue;
		}
		#endregion Private
		#endregion Methods
	}
}
