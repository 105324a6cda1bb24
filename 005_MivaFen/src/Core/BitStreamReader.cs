using System.IO;

namespace MivaFen.Core
{
	/// <summary>
	/// Provides about to read stream bit by bit.
	/// </summary>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public class BitStreamReader
	{
		/// <summary>
		/// Initialize empty instance of BitStreamReader
		/// </summary>
		internal BitStreamReader()
		{ }

		/// <summary>
		/// Initialize new instance of BitStreamReader.
		/// </summary>
		/// <param name="stream">Stream containing bits to be read.</param>
		public BitStreamReader(Stream stream)
		{
			this.stream = stream;
		}

		/// <summary>
		/// Gets remaining bits what are bits in stream when left out the bits that are already read.
		/// </summary>
		internal long Remaining
		{
			get
			{
				// Bytes not yet read times eight, plus bits still in the current byte.
				return (stream.Length - stream.Position) * 8 + currentRemaining;
			}
		}

		/// <summary>
		/// Gets boolean value indicating do we have any bits to read.
		/// </summary>
		public bool NoMoreData
		{
			get
			{
				// A buffer of -1 means the last ReadByte hit end of stream.
				if (currentRemaining == 0 || buffer == -1)
					return stream.Position == stream.Length;
				return false;
			}
		}

		/// <summary>
		/// Gets boolean value indicating do we have bits to read.
		/// </summary>
		public bool MoreData
		{
			get
			{
				if (currentRemaining != 0 && buffer != -1)
					return true;
				return false;
			}
		}

		/// <summary>
		/// Leaves the bit state as is; call Init or ByteAlign after swapping streams.
		/// </summary>
		internal virtual void set_stream(Stream value)
		{
			stream = value;
		}

		/// <summary>
		/// Reads bits requested.
		/// </summary>
		/// <param name="bitCount">Number of bits to read</param>
		/// <returns>Specified number of bits</returns>
		public virtual int ReadBits(int bitCount)
		{
			int result;

			if (bitCount <= currentRemaining)
			{
				currentRemaining -= bitCount;
				// Bits are read most significant first; for example 3 bits from a fresh 0xB4 give
				// 5 and leave 5 bits.
				result = (buffer >> currentRemaining) & ((1 << bitCount) - 1);
			}
			else
			{
				result = (buffer & ((1 << currentRemaining) - 1));
				bitCount -= currentRemaining;
				currentRemaining = 0;

				// Whole bytes are taken straight from the stream; end of stream casts -1 to 255.
				while (bitCount > 8)
				{
					result = (result << 8) | (byte)stream.ReadByte();
					bitCount -= 8;
				}

				// The last partial byte is buffered and its unread low bits kept for the next
				// call.
				if (bitCount > 0)
				{
					buffer = stream.ReadByte();
					currentRemaining = 8 - bitCount;
					result = (result << bitCount) | (buffer >> currentRemaining);
				}
			}

			return result;
		}

		/// <summary>
		/// Primes the bit stream for reading.
		/// </summary>
		public void Init()
		{
			// Must be called before the first ReadBits; an empty stream leaves no bits.
			buffer = stream.ReadByte();
			currentRemaining = buffer < 0 ? 0 : 8;
		}

		/// <summary>
		/// Sets the stream read position to the next full byte.
		/// </summary>
		public void ByteAlign()
		{
			// Drops the unread bits of the current byte; the next read starts on a fresh byte.
			currentRemaining = 0;
			buffer = 0;
		}

		protected Stream stream;
		private int currentRemaining;
		private int buffer;
	}
}
