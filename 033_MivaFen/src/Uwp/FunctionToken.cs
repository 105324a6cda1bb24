/*
 * Reads bits most-significant first like its base class, but can carry on into a second stream
 * once the first runs out. SetStream sets the first stream when none is held and otherwise queues
 * the given one for ReadBits to switch to at end of data.
 */
using System.IO;

namespace MivaFen.Uwp
{
    /// <summary>
	/// Represents PDF function block stream.
	/// </summary>
	internal class FunctionToken : MivaFen.Core.BitStreamReader
	{
		private Stream prevStream;
        /// <summary>
        /// These start at zero, so the first ReadBits call always fetches from the stream; base
        /// members such as Init and NoMoreData act on the base class's own private fields, not
        /// these.
        /// </summary>
        private int availableBits;
        private int currentByte;

		internal FunctionToken()
		{
		}

		/// <summary>
		/// Initializes a new instance of the FunctionToken class.
		/// </summary>
		public FunctionToken(Stream stream) : base(stream)
		{
		}
            
        /// <summary>
		/// Replaces the underlying stream.
        /// </summary>
        /// <param name="stream">The new underlying stream.</param>
        internal override void SetStream(Stream stream)
        {
            if (this.stream == null)
            {
                this.stream = stream;
                this.prevStream = null;
            }
            else
            {
                this.prevStream = stream;
            }
        }

		/// <summary>
		/// Reads the next bits and advances bit stream pointer.
		/// </summary>
		/// <param name="bitCount">The number of bits to read.</param>
		/// <returns>Returns the specified bits.</returns>
        public override int ReadBits(int bitCount)
        {
            int value;
            if (bitCount <= this.availableBits)
            {
                this.availableBits -= bitCount;
                value = (this.currentByte >> this.availableBits) & ((1 << bitCount) - 1);
            }
            else
            {
                long bitsAvailable = (this.stream.Length - this.stream.Position) * 8 + this.availableBits;
                // Without a queued stream, a request longer than the remaining bits returns -1 and
                // consumes nothing; the Length and Position calls need a seekable stream.
                if (bitCount > bitsAvailable && this.prevStream == null)
                {
                    value = -1;
                }
                else
                {
                    value = this.currentByte & ((1 << this.availableBits) - 1);
                    bitCount -= this.availableBits;
                    this.availableBits = 0;

                    // For 12 bits from a byte boundary, one whole byte is shifted in here and the
                    // last 4 bits come from the next byte, leaving 4 of it for later reads.
                    while (bitCount > 8)
                    {
                        int valueByte = this.stream.ReadByte();
                        if (valueByte == -1)
                        {
                            // On end of data the queued stream becomes the current one and the
                            // byte is read from it; the queue is cleared, so only one switch
                            // happens.
                            this.stream = this.prevStream;
                            this.prevStream = null;
                            valueByte = this.stream.ReadByte();
                        }

                        value = (value << 8) | (byte)valueByte;
                        bitCount -= 8;
                    }

                    if (bitCount > 0)
                    {
                        this.currentByte = this.stream.ReadByte();
                        if (this.currentByte == -1)
                        {
                            this.stream = this.prevStream;
                            this.prevStream = null;
                            this.currentByte = this.stream.ReadByte();
                        }
                        
                        this.availableBits = 8 - bitCount;
                        value = (value << bitCount) | (this.currentByte >> this.availableBits);
                    }
                }
            }

            return value;
        }
	}
}
