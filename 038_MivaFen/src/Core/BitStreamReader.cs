/*
 * Reads a byte stream as bit fields, most significant bit first, keeping one partly used byte
 * buffered between calls. Init loads the first byte, ReadBits takes bits from that byte and then
 * from the stream, and ByteAlign drops leftover bits so the next read starts at a new byte.
 */
using System.ComponentModel;
using System.IO;

namespace MivaFen.Core
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class BitStreamReader
	{
		protected Stream stream;

		private int bitsAvailable;

		private int currentByte;

		internal long RemainingBits
		{
			get
			{
				return (this.stream.Length - this.stream.Position) * 8L + this.bitsAvailable;
			}
		}

		public bool NoMoreData
		{
			get
			{
				return (this.bitsAvailable == 0 || this.currentByte == -1) && this.stream.Position == this.stream.Length;
			}
		}

		public bool MoreData
		{
			get
			{
				return this.bitsAvailable != 0 && this.currentByte != -1;
			}
		}

		internal BitStreamReader()
		{
		}

		public BitStreamReader(Stream stream)
		{
			this.stream = stream;
		}

		internal virtual void SetStream(Stream newStream)
		{
			this.stream = newStream;
		}

		public virtual int ReadBits(int bitCount)
		{
			int result;
			if (bitCount <= this.bitsAvailable)
			{
				this.bitsAvailable -= bitCount;
				// Example: currentByte 0xB5 (10110101) with 3 bits left and bitCount 2 leaves 1
				// bit and returns (0xB5 >> 1) & 3 = 2.
				result = this.currentByte >> this.bitsAvailable & (1 << bitCount) - 1;
			}
			else
			{
				result = (this.currentByte & (1 << this.bitsAvailable) - 1);
				bitCount -= this.bitsAvailable;
				this.bitsAvailable = 0;
				// Whole bytes are taken while more than 8 bits remain; the last 1 to 8 bits come
				// from a newly buffered byte.
				while (bitCount > 8)
				{
					result = (result << 8 | (byte)this.stream.ReadByte());
					bitCount -= 8;
				}
				if (bitCount > 0)
				{
					this.currentByte = this.stream.ReadByte();
					this.bitsAvailable = 8 - bitCount;
					result = (result << bitCount | this.currentByte >> this.bitsAvailable);
				}
			}
			return result;
		}

		public void Init()
		{
			this.currentByte = this.stream.ReadByte();
			this.bitsAvailable = ((this.currentByte >= 0) ? 8 : 0);
		}

		public void ByteAlign()
		{
			this.bitsAvailable = 0;
			this.currentByte = 0;
		}
	}
}
