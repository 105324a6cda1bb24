/*
 * A bit reader that can continue from one stream into a second, queued stream when the first ends
 * partway through a read.
 */
using System.IO;
using MivaFen.Core;

namespace MivaFen.Xamarin.Mac
{
	internal class ChainedBitStreamReader : BitStreamReader
	{
		private Stream nextStream;

		/// <summary>
		/// ReadBits in this class reads and updates these two fields, not the base class's private
		/// fields of the same names.
		/// </summary>
		private int bitsAvailable;

		private int currentByte;

		internal ChainedBitStreamReader()
		{
		}

		public ChainedBitStreamReader(Stream stream) : base(stream)
		{
		}

		internal override void SetStream(Stream newStream)
		{
			// The first stream given becomes current; a later call only queues the next stream,
			// replacing any stream already queued.
			if (this.stream == null)
			{
				this.stream = newStream;
				this.nextStream = null;
			}
			else
			{
				this.nextStream = newStream;
			}
		}

		public override int ReadBits(int bitCount)
		{
			int result;
			if (bitCount <= this.bitsAvailable)
			{
				this.bitsAvailable -= bitCount;
				result = this.currentByte >> this.bitsAvailable & (1 << bitCount) - 1;
			}
			else
			{
				// Bits left in the current stream plus the buffered bits, counted as in the base
				// RemainingBits.
				long num = (this.stream.Length - this.stream.Position) * 8L + this.bitsAvailable;
				// A request longer than the bits remaining in the current and next streams returns
				// -1 and consumes nothing.
				if (bitCount > num && (this.nextStream == null || bitCount > num + (this.nextStream.Length - this.nextStream.Position) * 8L))
				{
					result = -1;
				}
				else
				{
					result = (this.currentByte & (1 << this.bitsAvailable) - 1);
					bitCount -= this.bitsAvailable;
					this.bitsAvailable = 0;
					while (bitCount > 8)
					{
						int num2 = this.stream.ReadByte();
						if (num2 == -1)
						{
							// At the end of the current stream the queued one takes over and the
							// queue is emptied, so a read crosses into one following stream at
							// most.
							this.stream = this.nextStream;
							this.nextStream = null;
							num2 = this.stream.ReadByte();
						}
						result = (result << 8 | (byte)num2);
						bitCount -= 8;
					}
					if (bitCount > 0)
					{
						this.currentByte = this.stream.ReadByte();
						if (this.currentByte == -1)
						{
							this.stream = this.nextStream;
							this.nextStream = null;
							this.currentByte = this.stream.ReadByte();
						}
						this.bitsAvailable = 8 - bitCount;
						result = (result << bitCount | this.currentByte >> this.bitsAvailable);
					}
				}
			}
			return result;
		}
	}
}
