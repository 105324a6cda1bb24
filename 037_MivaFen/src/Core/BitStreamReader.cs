using System.ComponentModel;
using System.IO;

namespace MivaFen.Core
{
    /// <summary>
    /// Implements bit based stream reader.
    /// Mainly used with flate decoder.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class BitStreamReader
    {
        /// <summary>
        /// A stream.
        /// </summary>
        protected Stream stream;

        private int bitsAvailable;
        private int accumValue;

        /// <summary>
        /// Initializes new instance of the bit stream reader.
        /// </summary>
        internal BitStreamReader()
        { }

        /// <summary>
        /// Initializes new instance of the bit stream reader.
        /// </summary>
        /// <param name="stream">
        /// A stream.
        /// </param>
        public BitStreamReader(Stream stream)
        {
            this.stream = stream;
        }

        internal long LoadDisk
        {
            get
            {
                // Bits remaining: unread bytes times 8 plus bits left in the current byte, e.g. 3
                // bytes and 5 bits gives 29.
                return ((this.stream.Length - this.stream.Position) * 8) + this.bitsAvailable;
            }
        }

        /// <summary>
        /// Gets a value, which indicates whether there are no more data to read from the stream.
        /// </summary>
        public bool NoMoreData
        {
            get
            {
                return (
                    (this.bitsAvailable == 0 || this.accumValue == -1) && 
                    this.stream.Position == this.stream.Length);
            }
        }

        /// <summary>
        /// Gets a value, which indicates whether there are more data to read from the stream.
        /// </summary>
        public bool MoreData
        {
            get
            {
                // True while buffered bits remain or the stream still has unread bytes.
                return !this.NoMoreData;
            }
        }

        internal virtual void AttachEmulator(Stream newStream)
        {
            this.stream = newStream;
        }

        /// <summary>
        /// Reads the bit sequence.
        /// </summary>
        /// <param name="bitCount">
        /// A number of bits to read.
        /// </param>
        /// <returns>
        /// Bits value.
        /// </returns>
        /// <remarks>
        /// Depending on the bitCount it can read 24 bit at maximum.
        /// </remarks>
        public virtual int ReadBits(int bitCount)
        {
            int av = -1;

            // Bits are returned most significant first from the buffered byte.
            if (bitCount <= this.bitsAvailable)
            {
                this.bitsAvailable -= bitCount;
                av = (this.accumValue >> this.bitsAvailable) & ((1 << bitCount) - 1);
            }
            else
            {
                av = this.accumValue & ((1 << this.bitsAvailable) - 1);
                bitCount -= this.bitsAvailable;
                this.bitsAvailable = 0;


                for (; bitCount > 8; bitCount -= 8)
                    av = (av << 8) | (byte)this.stream.ReadByte();

                if (bitCount > 0)
                {
                    // Keeps the leftover low bits of this byte for the next call; with bitCount 3,
                    // five bits stay available.
                    this.accumValue = this.stream.ReadByte();

                    this.bitsAvailable = 8 - bitCount;

                    av = (av << bitCount) | (this.accumValue >> this.bitsAvailable);
                }
            }

            return av;
        }

        /// <summary>
        /// Initializes the reader.
        /// </summary>
        public void Init()
        {
            this.accumValue = this.stream.ReadByte();
            // An empty stream leaves no bits available and accumValue at -1.
            this.bitsAvailable = this.accumValue >= 0 ? 8 : 0;
        }

        /// <summary>
        /// Aligns the byte.
        /// </summary>
        public void ByteAlign()
        {
            // Discards the rest of the current byte; the next read starts at the next stream byte.
            this.bitsAvailable = 0;
            this.accumValue = 0;
        }
    }

}
