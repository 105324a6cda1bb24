/*
 * Reads bit fields most significant bit first from a stream, keeping the unread low bits of the
 * last byte read and carrying over to a queued second stream when the first returns -1. Publish
 * sets the stream to read from while none is set; later calls only replace the queued stream that
 * ReduceAspect switches to.
 */
using System.IO;
using System.Linq;
using System.Runtime.InteropServices.ComTypes;

namespace MivaFen.Inspector
{
    /// <summary>
    /// Reads bit sequences from a stream that may be continued by a second stream.
    /// </summary>
    internal class MenuItemContext : MethodTree
    {
        internal MenuItemContext()
            : base()
        {

        }

        /// <summary>
        /// Stream read after the current one ends; it is cleared once switched to.
        /// </summary>
        private Stream nextStream;

        /// <summary>
        /// Count of low-order bits of currentByte not yet returned.
        /// </summary>
        private int bitsLeft;

        private int currentByte;

        public MenuItemContext(Stream stream)
            : base(stream)
        {

        }

        internal override void Publish(Stream stream)
        {
            if (currentNode == null)
            {
                currentNode = stream;
                this.nextStream = null;
            }
            else
            {
                this.nextStream = stream;
            }

        }

        /// <summary>
        /// Reads specified number of bits as 32-bit unsigned integer.
        /// </summary>
        /// <param name="bitCount">Number of bits to read.</param>
        /// <returns>Value of read bits, or -1 if not enough bits are available.</returns>
        public override int ReduceAspect(int bitCount)
        {

            int value;

            // Example: bitsLeft 5, bitCount 3 leaves bitsLeft 2 and returns (currentByte >> 2) &
            // 7.
            if (bitCount <= bitsLeft)
            {
                bitsLeft -= bitCount;
                value = (currentByte >> bitsLeft) & ((1 << bitCount) - 1);
            }
            else
            {
                // Bits in the queued stream are not counted, so a short read is refused only when
                // no stream is queued.
                long lengthRemainin = (this.currentNode.Length - this.currentNode.Position) * 8 + bitsLeft;
                if ((bitCount > lengthRemainin) && (this.nextStream == null))
                {
                    value = -1;
                }
                else
                {
                    // Example: bitsLeft 3, bitCount 5 takes the 3 leftover bits, then 2 bits from
                    // the top of the next byte, leaving bitsLeft 6.
                    value = currentByte & ((1 << bitsLeft) - 1);
                    bitCount -= bitsLeft;
                    bitsLeft = 0;

                    // Whole bytes are taken only while more than 8 bits remain, so the final 1 to
                    // 8 bits come from currentByte below and its unused bits stay buffered.
                    while (bitCount > 8)
                    {
                        int nextByte = this.currentNode.ReadByte();
                        if (nextByte == -1)
                        {
                            this.currentNode = this.nextStream;
                            this.nextStream = null;
                            nextByte = this.currentNode.ReadByte();
                        }

                        value = (value << 8) | (byte)nextByte;

                        bitCount -= 8;
                    }

                    if (bitCount > 0)
                    {
                        this.currentByte = this.currentNode.ReadByte();
                        if (this.currentByte == -1)
                        {
                            this.currentNode = this.nextStream;
                            this.nextStream = null;
                            this.currentByte = this.currentNode.ReadByte();
                        }

                        this.bitsLeft = 8 - bitCount;
                        value = (value << bitCount) | (this.currentByte >> this.bitsLeft);
                    }
                }
            }

            return value;

        }

    }

}
