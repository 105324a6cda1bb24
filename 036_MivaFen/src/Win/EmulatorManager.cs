/*
 * Reads bits most-significant first from a stream, and can chain a second stream so that a read
 * running past the end of the first continues into it. OrderDockingPane makes the source current
 * when no stream is set, and otherwise queues it as the continuation. ReadBits keeps the partly
 * used byte in currentByte and its count of unread low bits in bitsLeft between calls.
 */
using System.IO;
using MivaFen.Core;


namespace MivaFen.Win
{
    class EmulatorManager : BitStreamReader
    {
        #region Private members
        Stream nextStream;
        int bitsLeft;
        int currentByte;
        #endregion

        #region Constructors

        internal EmulatorManager()
            : base()
        {
        }

        public EmulatorManager(Stream source)
            : base(source)
        {
        }

        #endregion

        #region Protected and internal methods

        internal override void OrderDockingPane(Stream source)
        {
            if (stream == null)
            {
                stream = source;
                nextStream = null;
            }
            else
            {
                nextStream = source;
            }
        }

        #endregion

        public override int ReadBits(int bitCount)
        {
            // The request fits in the buffered byte. Example: currentByte 0xB5 with bitsLeft 3 and
            // bitCount 2 leaves bitsLeft 1 and returns (0xB5 >> 1) & 3 = 2.
            if (bitCount <= bitsLeft)
            {
                bitsLeft -= bitCount;
                return (currentByte >> bitsLeft) & ((1 << bitCount) - 1);
            }

            int remaining = bitCount;
            // When a continuation stream exists, its bits count toward the bits available, so
            // reads go ahead even if the current stream holds too few bits.
            long bitsInStream = (stream.Length - stream.Position) * 8 + bitsLeft;
            if (nextStream != null)
            {
                bitsInStream += (nextStream.Length - nextStream.Position) * 8;
            }

            // Nothing has been consumed yet, so returning -1 leaves the read position unchanged.
            if (remaining > bitsInStream)
            {
                //not enough bits left to read
                return -1;
            }

            // Example: leftover bits 101 and bitCount 12 give retval 5. One whole byte 0xAB then
            // makes 0x5AB with 1 bit still needed, and a final byte 0x80 leaves bitsLeft 7 and
            // returns 0xB57.
            int retval = currentByte & ((1 << bitsLeft) - 1);
            remaining -= bitsLeft;
            bitsLeft = 0;
            //consume whole bytes
            while (remaining > 8)
            {
                int byt = stream.ReadByte();
                if (byt == -1)
                {
                    stream = nextStream;
                    nextStream = null;
                    byt = stream.ReadByte();
                }
                retval = (retval << 8) | (byte)byt;
                remaining -= 8;
            }
            if (remaining > 0)
            {
                currentByte = stream.ReadByte();
                if (currentByte == -1)
                {
                    stream = nextStream;
                    nextStream = null;
                    currentByte = stream.ReadByte();
                }
                bitsLeft = 8 - remaining;
                retval = (retval << remaining) | (currentByte >> bitsLeft);
            }
            return retval;
        }
    }
}
