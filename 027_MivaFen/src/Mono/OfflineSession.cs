/*
 * Reads bits most-significant first from one of two byte sources, a MemoryStream or a
 * SymbolService through UnregisterBitmap, as picked by the constructor. ReadBit and ReadBits share
 * currentByte and bitsLeft, so mixed calls continue from one cursor. After a 255 byte, the
 * following byte is fetched ahead into nextByte and then yields only its low seven bits.
 */
using System.IO;

namespace MivaFen.Mono
{
	internal class ValuePair {
		internal int first;
		internal int second;
		internal ValuePair() {}
		internal ValuePair(int first, int second) {
			this.first = first;
			this.second = second;
		}
		internal ValuePair(ValuePair source) {
			this.first = source.first;
			this.second = source.second;
		}
	}

	internal class BitReader
	{
		internal MemoryStream stream;
		internal int currentByte;
		internal int bitsLeft;
		internal SymbolService source;
		internal int nextByte;
		internal bool readFromStream;

		internal BitReader(SymbolService source)
		{
			this.source = source;
			readFromStream = false;
		}

		internal BitReader(MemoryStream stream)
		{
			this.stream = stream;
			readFromStream = true;
		}

		/// <summary>
		/// Reads the next bit.
		/// </summary>
		/// <returns>The bit value</returns>
		internal int ReadBit()
		{
			if (bitsLeft == 0)
			{
				if (currentByte != 255)
				{
					currentByte = readFromStream ? stream.ReadByte() : source.UnregisterBitmap();
					bitsLeft = 8;

					if (currentByte == 255)
					{
						nextByte = readFromStream ? stream.ReadByte() : source.UnregisterBitmap();
					}
				}
				else
				{
					currentByte = nextByte;
					bitsLeft = 7;
				}
			}

			int value = currentByte;
			// The pre-decrement returns the highest unread bit, so with bitsLeft 8 bit 7 comes
			// first.
			return ((value >> (--bitsLeft)) & 0x1);
		}

		/// <summary>
		/// Reads a word with the specified length.
		/// </summary>
		/// <param name="length">Number of bits of the word.</param>
		/// <returns>Word</returns>
		internal int ReadBits(int length)
		{
			if (length > bitsLeft)
			{
				int result = 0;

				do
				{
					result = (result << bitsLeft);
					length -= bitsLeft;
					// This takes whatever is left of the current byte before refilling. For length
					// 10 with 3 bits left, it takes 3 bits and then 7 more.
					result |= ReadBits(bitsLeft);

					if (currentByte != 255)
					{
						currentByte = readFromStream ? this.stream.ReadByte() : source.UnregisterBitmap();
						bitsLeft = 8;

						if (currentByte == 255)
						{
							nextByte = readFromStream ? stream.ReadByte() : source.UnregisterBitmap();
						}
					}
					else
					{
						currentByte = nextByte;
						bitsLeft = 7;
					}
				}
				while (length > bitsLeft);

				result = result << (length);
				// The mask keeps exactly length bits below the updated cursor.
				result |= ((currentByte >> (bitsLeft -= length)) & ((1 << length) - 1));

				return result;
			}

			bitsLeft -= length;
			return ((currentByte >> bitsLeft) & ((1 << length) - 1));
		}

		/// <summary>
		/// Resets the reader state.
		/// </summary>
		internal virtual void Reset()
		{
			// Clearing currentByte also drops any pending 255 state, so the next read refills from
			// the source.
			currentByte = 0;
			bitsLeft = 0;
		}
	}
}
