using System.IO;

namespace MivaFen.Core
{
    /// <summary>
	/// Represents a set of bits as bit stream. Read-only.
	/// </summary>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public class BitStreamReader
	{
		#region Constructors

        internal BitStreamReader()
        {
        }

		/// <summary>
		/// Initializes a new instance of the BitStreamReader class with specified stream.
		/// </summary>
		/// <param name="stream">An underlying stream.</param>
        public BitStreamReader(Stream stream)
        {
			this.stream = stream;
        }

		#endregion

		#region Properties

        /// <summary>
        /// Gets bits available ammount.
        /// </summary>
        internal long BitsAvailable
        {
            get
            {
                // Counts the bytes still unread in the stream plus the bits left in the current
                // byte, e.g. 2 bytes left and 3 bits gives 19.
                return (this.stream.Length - this.stream.Position) * 8 + this.availableBits;
            }
        }

        /// <summary>
        /// Gets a value indicating whether there is no more data to read.
        /// </summary>
        public bool NoMoreData
        {
            get
            {
                // When the current byte is used up, whether data remains depends only on the
                // stream position.
                if (this.availableBits == 0 || this.currentByte == -1)
                {
                    return this.stream.Position == this.stream.Length;
                }

                return false;
            }
        }

        /// <summary>
        /// Gets a value indicating whether there is more data to read.
        /// </summary>
        public bool MoreData
        {
            get
            {
                return !this.NoMoreData;
            }
        }

		#endregion

		#region Methods

        /// <summary>
        /// Replaces the underlying stream.
        /// </summary>
        /// <param name="stream">The new underlying stream.</param>
        internal virtual void SetStream(Stream stream)
        {
            this.stream = stream;
        }

		/// <summary>
		/// Reads the next bits and advances bit stream pointer.
		/// </summary>
		/// <param name="bitCount">The number of bits to read.</param>
		/// <returns>Returns the specified bits.</returns>
		public virtual int ReadBits(int bitCount)
		{
			int value;
			if (bitCount <= this.availableBits)
			{
				this.availableBits -= bitCount;
				// Bits are taken most-significant first: with byte 0b10110000, 8 bits available
				// and bitCount 3, the value is 0b101 and 5 bits remain.
				value = (this.currentByte >> this.availableBits) & ((1 << bitCount) - 1);
			}
			else
			{
				value = this.currentByte & ((1 << this.availableBits) - 1);
				bitCount -= this.availableBits;
				this.availableBits = 0;

				// Whole bytes are appended while more than 8 bits are still needed; the last 1 to
				// 8 bits come from a fresh current byte, whose unused bits are kept for the next
				// call.
				while (bitCount > 8)
				{
					value = (value << 8) | (byte)this.stream.ReadByte();
					bitCount -= 8;
				}

				if (bitCount > 0)
				{
					this.currentByte = this.stream.ReadByte();
					this.availableBits = 8 - bitCount;
					value = (value << bitCount) | (this.currentByte >> this.availableBits);
				}
			}

			return value;
		}

		/// <summary>
		/// Initializes new internal state of object. Useful when you are going to read multiple filtered data from same stream.
		/// </summary>
		public void Init()
		{
			// Must be called before the first ReadBits so that a current byte is loaded; an empty
			// stream leaves no bits available.
			this.currentByte = this.stream.ReadByte();
			if (this.currentByte < 0)
			{
				this.availableBits = 0;
			}
			else
			{
				this.availableBits = 8;
			}
		}

		/// <summary>
		/// Skips bits in currently processed byte.
		/// </summary>
		public void ByteAlign()
		{
			// Drops the rest of the current byte so the next read starts on the next whole byte.
			this.availableBits = 0;
			this.currentByte = 0;
		}

		#endregion

        protected System.IO.Stream stream;
        private int availableBits;
        private int currentByte;
	}
}
