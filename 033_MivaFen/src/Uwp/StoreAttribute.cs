/*
 * A growable bit buffer that packs bits most significant first, with bitCount as the number of
 * valid bits and buffer starting at 32 bytes and doubling when full. Bits are appended one at a
 * time by PublishFile, as up to 32 bits of a value by ShowCommand, or copied from another instance
 * by PrintActivity. ViewSelection XORs another buffer's bytes in place, and CopyAction returns the
 * backing array itself, which can be longer than the ExitAssembly byte count.
 */
using System;
using System.Text;

namespace MivaFen.Uwp
{
	/// <summary>
	/// Allows to pack bits.
	/// Most significant bit first.
	/// </summary>
	internal sealed class StoreAttribute
	{
		private Int32 bitCount;

		private Byte[] buffer;

		private const Int32 BlockSize = 32;

		/// <summary>
		/// Initializes a new instance of the <see cref="StoreAttribute"/> class.
		/// </summary>
		internal StoreAttribute()
		{
			this.bitCount = 0;
			this.buffer = new byte[BlockSize];
		}

		/// <summary>
		/// Gets the bit at the specified index.
		/// </summary>		
		internal Int32 CheckLine(Int32 index)
		{
			if (index < 0 || index >= this.bitCount)
			{
				throw new IndexOutOfRangeException("index");
			}

			// Index 10 reads byte 1, shifts it right by 7-2=5 and masks the lowest bit.
			return (this.buffer[index >> 3] & 0xff) >> 7 - (index & 7) & 1;
		}

		internal Int32 GenerateServer()
		{
			return this.bitCount;
		}

		internal Int32 ExitAssembly()
		{
			// Rounds up to whole bytes: 9 bits give 2.
			return (this.bitCount + 7) >> 3;
		}

		internal void PublishFile(Int32 bit)
		{
			if (bit != 0 && bit != 1)
			{
				throw new ArgumentOutOfRangeException("bit");
			}

			Int32 temp = this.bitCount & 7;
			// At a byte boundary AppendByte grows the array if needed and zeroes the next byte;
			// subtracting 8 undoes its count so only one bit is added.
			if (temp == 0)
			{
				this.AppendByte(0);
				this.bitCount -= 8;
			}

			this.buffer[this.bitCount >> 3] |= (Byte)(bit << 7 - temp);
			this.bitCount++;
		}

		internal void ShowCommand(Int32 value, Int32 numberOfBits)
		{
			if (numberOfBits < 0 || numberOfBits > BlockSize)
			{
				throw new ArgumentOutOfRangeException("numberOfBits");
			}

			Int32 bitsToPack = numberOfBits;
			while (bitsToPack > 0)
			{
				// When aligned with 8 or more bits left, a whole byte is written at once: 0x1A5
				// with 9 bits gives byte 0xD2, then the single bit 1.
				if ((this.bitCount & 7) == 0 && bitsToPack >= 8)
				{
					Int32 nextByte = (value >> (bitsToPack - 8)) & 0xff;
					this.AppendByte(nextByte);
					bitsToPack -= 8;
				}
				else
				{
					Int32 bit = (value >> (bitsToPack - 1)) & 1;
					this.PublishFile(bit);
					bitsToPack--;
				}
			}
		}

		internal void PrintActivity(StoreAttribute other)
		{
			Int32 len = other.GenerateServer();

			for (Int32 i = 0; i < len; i++)
			{
				this.PublishFile(other.CheckLine(i));
			}
		}

		internal void ViewSelection(StoreAttribute other)
		{
			// XORs as many bytes as this buffer uses, so the other buffer must have at least that
			// many.
			Int32 len = (this.bitCount + 7) >> 3;

			for (Int32 i = 0; i < len; i++)
			{
				this.buffer[i] ^= other.buffer[i];
			}
		}

		public override string ToString()
		{
			StringBuilder temp = new StringBuilder(bitCount);
			for (Int32 i = 0; i < bitCount; i++)
			{
				if (this.CheckLine(i) == 0)
				{
					temp.Append('0');
				}
				else if (this.CheckLine(i) == 1)
				{
					temp.Append('1');
				}
			}
			return temp.ToString();
		}

		internal Byte[] CopyAction()
		{
			return this.buffer;
		}

		private void AppendByte(Int32 value)
		{
			// Doubles the array when the next byte would fall past its end.
			if (this.bitCount >> 3 == this.buffer.Length)
			{
				Byte[] temp = new Byte[this.buffer.Length << 1];
				System.Array.Copy(this.buffer, 0, temp, 0, this.buffer.Length);
				this.buffer = temp;
			}

			this.buffer[this.bitCount >> 3] = (Byte)value;

			this.bitCount += 8;
		}
	}
}
