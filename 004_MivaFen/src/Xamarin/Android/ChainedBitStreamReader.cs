/*
 * Reads bit fields most-significant bit first from a stream and moves on to one queued follow-on
 * stream when the first runs out. The unused low bits of the last byte read stay in bufferedByte
 * and bitsInBuffer between ReadBits calls.
 */
using System.IO;
using MivaFen.Core;

namespace MivaFen.Xamarin.Android
{
	internal class ChainedBitStreamReader : BitStreamReader
	{
		#region vars

		private System.IO.Stream nextStream;
		private int bitsInBuffer;
		private int bufferedByte;
		
		#endregion vars

		#region init

		internal ChainedBitStreamReader()
			:
			base()
		{

		}

		public ChainedBitStreamReader(Stream inputStream)
			:
			base(inputStream)
		{
		}

		#endregion init

		#region methods

		internal override void ReduceOutline(Stream source)
		{
			// The first source becomes the current stream, and each later source replaces the
			// queued next stream.
			if (this.stream == null)
			{
				this.stream = source;
				this.nextStream = null;
			}
			else
			{
				this.nextStream = source;
			}
		}

		public override int ReadBits(int bitCount)
		{
			int result;

			// E.g. bufferedByte 181 (10110101) with 3 bits left and bitCount 2 leaves 1 bit and
			// returns (181>>1)&3 = 2.
			if (bitCount <= bitsInBuffer)
			{
				bitsInBuffer -= bitCount;
				result = (int)(this.bufferedByte >> this.bitsInBuffer) & ((1 << bitCount) - 1);
			}
			else
			{
				// This needs Length and Position on the current stream, and it returns -1 only
				// when too few bits remain and nothing is queued.
				long availableBitsCount = ((stream.Length - stream.Position) * 8) + this.bitsInBuffer;

				if (bitCount > availableBitsCount && this.nextStream == null)
				{
					result = -1;
				}
				else                
				{
					result = (int)this.bufferedByte & ((1 << bitsInBuffer) - 1);
					bitCount -= bitsInBuffer;
					bitsInBuffer = 0;

					while (bitCount > 8)
					{
						int currentByte = this.stream.ReadByte();

						if (currentByte == -1)
						{
							stream = this.nextStream;
							nextStream = null;
							currentByte = stream.ReadByte();
						}

						result = (int)(result << 8) | (byte)currentByte;
						bitCount -= 8;
					}

					if (bitCount > 0)
					{
						bufferedByte = this.stream.ReadByte();

						if (this.bufferedByte == -1)
						{
							this.stream = this.nextStream;
							this.nextStream = null;
							this.bufferedByte = this.stream.ReadByte();
						}

						// Keeps the unread low bits of this byte for the next call.
						bitsInBuffer = 8 - bitCount;
						result = (result << bitCount) | (this.bufferedByte >> this.bitsInBuffer);
					}
				}
			}

			return result;
		}

		#endregion methods
	}
}
