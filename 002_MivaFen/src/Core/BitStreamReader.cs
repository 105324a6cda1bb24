using System.Linq;
using System.IO;
using MivaFen.Core.Cos;
using MivaFen.LogicalStructure;
using System.ComponentModel;

namespace MivaFen.Core
{
	/// <summary>
	/// Represents object that can read bit streams.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class BitStreamReader
	{
		#region Protected/Private fields
		/// <summary>
		/// source stream
		/// </summary>
		protected Stream stream;
		/// <summary>
		/// Holds the number of low-order bits of buffer that have not been read yet, from 0 to 8.
		/// </summary>
		int bitsInBuffer;
		int buffer;
		#endregion //Private/Protected fields

		#region Constructors
		/// <summary>
		/// Initializes new BitStreamReader instance.
		/// </summary>
		internal BitStreamReader()
		{
		}

		/// <summary>
		/// Initializes new BitStreamReader instance.
		/// </summary>
		/// <param name="stream">Source stream to read bits from.</param>
		public BitStreamReader(Stream stream)
		{
			this.stream = stream;
		}
		#endregion //Constructors

		#region Internal properties
		internal long AvailableBits
		{
			get
			{
                // Counts unread whole bytes at 8 bits each, plus the bits still held in the
                // buffer.
                return (this.stream.Length - this.stream.Position)*8 + bitsInBuffer;
			}
		}
		#endregion //Internal properties

		#region Public properties
        /// <summary>
        /// Gets bit availability state.
        /// </summary>
        public bool NoMoreData
        {
            get
            {
                // A drained or end-of-stream buffer only counts as no more data when the stream is
                // also at its end.
                if ((this.bitsInBuffer == 0) || (this.buffer == -1))
                    return (this.stream.Position == this.stream.Length);
                else
                    return false;
            }
        }

        /// <summary>
        /// Gets more data availability state.
        /// </summary>
        public bool MoreData
        {
            get
            {
                return !this.NoMoreData;
            }
        }
		#endregion //Public properties

		#region Internal methods
		internal virtual void SetStream(Stream stream)
		{
			this.stream = stream;
		}
		#endregion //Internal methods

		#region Public methods
		/// <summary>
		/// Reads specified amount of bits from the underlying stream.
		/// </summary>
		/// <param name="bitCount">The amount of bits to read.</param>
		/// <returns>An integer representation of bits</returns>
		public virtual int ReadBits(int bitCount)
		{
			int result;
			// Reads are most-significant bit first. For example, with buffer 0b10110000 and 8 bits
			// left, reading 3 returns 0b101 and leaves 5 bits.
			if (bitCount <= this.bitsInBuffer)  // Data to be read totally resides in buffer
			{
				this.bitsInBuffer -= bitCount;
				result = ((buffer >> bitsInBuffer) & ((1 << bitCount) - 1));
			}
			else  // Data to be read begins with buffer and ends in further bytes of the stream
			{
				// Takes the remaining low bits of the current byte as the high part of the result.
				result = buffer & ((1 << bitsInBuffer) - 1);
				bitCount -= bitsInBuffer;

				this.bitsInBuffer = 0;

				// Take following bytes from stream
				for (; bitCount > 8; bitCount -= 8)
				{
					// The last byte of source may contain less than 8 bits - that is normal situation and not an error.
					buffer = stream.ReadByte();

					// At end of stream, ReadByte returns -1, which the cast turns into 0xFF.
					// Results wider than 31 bits overflow int.
					result = (result << 8) | (byte)buffer;
				}

				// There are some bits remaining that resite in two last bytes.
				// We have to handle this situation separately.
				if (bitCount > 0)
				{
					buffer = stream.ReadByte();

					this.bitsInBuffer = 8 - bitCount;

					// The unused low bits of this byte stay in buffer for the next call.
					result = (result << bitCount) | (buffer >> this.bitsInBuffer);
				}
			}
			return result;
		}

        /// <summary>
        /// Initializes BitStreamReader.
        /// </summary>
        public void Init()
        {
            // Must be called before the first ReadBits, which otherwise starts with an empty
            // buffer.
            this.buffer = this.stream.ReadByte();
            if (this.buffer >= 0)
                this.bitsInBuffer = 8;
            else
                this.bitsInBuffer = 0;
        }

		/// <summary>
		/// Prepares to read source from the start of a next byte.
		/// </summary>
		public void ByteAlign()
		{
			// Discards the rest of the current byte. The next read starts at the next stream byte.
			this.bitsInBuffer = 0;
            this.buffer = 0;
		}
		#endregion //Public methods
	}
}
