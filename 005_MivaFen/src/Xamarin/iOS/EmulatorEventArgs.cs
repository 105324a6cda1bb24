/*
 * Keeps a growable bit sequence packed most-significant-bit first into a byte array that starts at
 * 32 bytes and doubles when full. Bits are appended singly, as the low bits of an int, or from
 * another sequence; whole aligned bytes go straight through FindXmlFile, which also grows the
 * buffer. The backing array is longer than the used bytes, so TestIcon, not the array length,
 * tells how many bytes hold bits.
 */
using System;
namespace MivaFen.Xamarin.iOS
{
	/// <summary>  A growable sequence of bits stored in a byte array, most significant bit of each byte first.
	/// 
	/// </summary>
	internal sealed class EmulatorEventArgs
	{
		/// <summary> The number of bits in this <see cref="MivaFen.Xamarin.iOS.EmulatorEventArgs"/>.
		/// </summary>
		private int sizeInBits;
		/// <summary> The underlying bytes.
		/// </summary>
		private byte[] array;
		private const int DefaultSize = 32;

		/// <summary>  Construct an empty MivaFen.Xamarin.iOS.EmulatorEventArgs</summary>
		internal EmulatorEventArgs()
		{
			sizeInBits = 0;
			array = new byte[DefaultSize];
		}
		
		/// <summary>  Gets the value of a specific bit in the sequence of bits.</summary>
		/// <param name="index"> The bit to check. </param>
		/// <returns> The value of the bit in the sequence. </returns>
		internal int CopyPackage(int index)
		{
			if (index < 0 || index >= sizeInBits)
			{
				throw new System.IndexOutOfRangeException(SolutionQueue.TestLine(79674));
			}
			// Bit index 10 sits in byte 1 and is shifted right by 7 - 2 = 5 to reach the lowest
			// position.
			return (int) (((uint)(array[index >> 3] & 0xff) >> (7 - (index & 0x7))) & 0x01);
		}

		/// <summary>
		/// Returns the total bits in this MivaFen.Xamarin.iOS.EmulatorEventArgs
		/// </summary>
		/// <returns></returns>
		internal int DisconnectWindow()
		{
			return sizeInBits;
		}

		/// <summary> Gets the number of bytes needed to hold the bits.
		/// 
		/// </summary>
		/// <returns> The size in bytes.
		/// </returns>
		internal int TestIcon()
		{
			// Rounds up, so 9 bits need 2 bytes and 0 bits need 0.
			return (sizeInBits + 7) >> 3;
		}

		/// <summary>  Append a bit to the end of the MivaFen.Xamarin.iOS.EmulatorEventArgs.
		/// 
		/// </summary>
		/// <param name="bit">The bit to add.
		/// </param>
		internal void OpenPlugin(int bit)
		{
			if (bit != 0)
			{
				if (bit != 1)
				{
					throw new System.ArgumentOutOfRangeException(SolutionQueue.TestLine(79685));
				}
			}

			int bitOffset = sizeInBits & 0x7;
			if (bitOffset == 0)
			{
				// At a byte boundary a zero byte is appended first, growing the array if needed,
				// and the size is wound back by 8; this clears the byte that the OR below writes
				// into.
				FindXmlFile(0);
				sizeInBits -= 8;
			}
			array[sizeInBits >> 3] |= (byte) (bit << (7 - bitOffset));
			sizeInBits++;
		}

        /// <summary>
        /// Appends the lowest bits of a value, most significant first.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="numBits">The num bits.</param>
        internal void ReplaceToolbar(int value, int numBits)
		{
			if (numBits < 0 || numBits > DefaultSize)
			{
				throw new System.ArgumentOutOfRangeException(SolutionQueue.TestLine(79692));
			}

			int numBitsLeft = numBits;
			while (numBitsLeft > 0)
			{
				// Whole bytes are taken while aligned and at least eight bits remain, otherwise
				// single bits. For value 0x1AB and 9 bits from an empty sequence, byte 0xD5 is
				// appended, then bit 1.
				if (((sizeInBits & 0x7) == 0) && (numBitsLeft >= 8))
				{
					int newByte = (int)(((uint)value >> (numBitsLeft - 8)) & 0xFF);
					FindXmlFile(newByte);
					numBitsLeft -= 8;
				}
				else
				{
					int bit = (value >> (numBitsLeft - 1)) & 0x01;
					OpenPlugin(bit);
					numBitsLeft--;
				}
			}
		}

		/// <summary>
		/// Appends the other emulator event args.
		/// </summary>
		/// <param name="other">The other.</param>
		internal void OpenContext(EmulatorEventArgs other)
		{
			// The count is read once, so appending a sequence to itself doubles it rather than
			// looping forever.
			int max = other.DisconnectWindow();
			for (int i = 0; i < max; i++)
			{
				OpenPlugin(other.CopyPackage(i));
			}
		}

		/// <summary>
		/// Xors the specified other emulator event args.
		/// </summary>
		/// <param name="other">The other.</param>
		internal void RemoveDirectory(EmulatorEventArgs other)
		{
			// Only the bytes holding this sequence's bits are combined, and other's array is
			// indexed directly at the same positions.
			int byteCount = (sizeInBits + 7) >> 3;
			for (int i = 0; i < byteCount; i++)
			{
				array[i] = (byte)(array[i] ^ other.array[i]);
			}
		}
		
		public override string ToString()
		{
			var result = new System.Text.StringBuilder(sizeInBits);
			for (int i = 0; i < sizeInBits; i++)
			{
				if (CopyPackage(i) == 0)
				{
					result.Append('0');
				}
				else if (CopyPackage(i) == 1)
				{
					result.Append('1');
				}
			}
			return result.ToString();
		}

		/// <summary>
		/// Gets the underlying array of bytes.
		/// </summary>
		/// <returns></returns>
		internal byte[] ShowActivity()
		{
			return array;
		}
		
		/// <summary>
		/// Appends a whole byte, doubling the byte array when it is full.
		/// </summary>
		/// <param name="value">The byte to append.</param>
		private void FindXmlFile(int value)
		{
			// Both callers invoke this only at a byte boundary, so the byte written is always a
			// fresh one and the whole-byte arithmetic on sizeInBits stays correct.
			if (sizeInBits >> 3 == array.Length)
			{
				byte[] newArray = new byte[array.Length << 1];
				System.Array.Copy(array, 0, newArray, 0, array.Length);
				array = newArray;
			}
			array[sizeInBits >> 3] = (byte) value;
			sizeInBits += 8;
		}

	}

}
