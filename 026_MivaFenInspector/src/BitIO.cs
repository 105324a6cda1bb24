namespace MivaFen.Inspector
{
    /// <summary>
    /// Bit-level reader or writer over a byte range from start to start+size. Bits move most
    /// significant first, through a 16-bit window in bitBuffer.
    /// </summary>
    internal class BitIO
    {
        private byte[] data = null;
        private int start = 0;
        private uint size = 0;
        private uint position = 0;
        private uint bitBuffer = 0;
        private uint bitCount = 0;

        public BitIO()
        {
        }

        /// <summary>
        /// Creates a reader; the first bit read triggers a byte load because bitCount starts at 0.
        /// </summary>
        public static BitIO CreateReader(byte[] data, int start, uint size)
        {
            BitIO reader = new BitIO();

            reader.data = data;
            reader.start = start;
            reader.size = size;
            reader.position = (uint)start;
            reader.bitBuffer = 0;
            reader.bitCount = 0;

            return reader;
        }

        /// <summary>
        /// Creates a writer with the same starting state as the reader.
        /// </summary>
        public static BitIO CreateWriter(byte[] data, int start, uint size)
        {
            BitIO writer = new BitIO();

            writer.data = data;
            writer.start = start;
            writer.size = size;
            writer.position = (uint)start;
            writer.bitBuffer = 0;
            writer.bitCount = 0;

            return writer;
        }

        /// <summary>
        /// Number of bytes consumed or emitted since start.
        /// </summary>
        public int ByteCount()
        {
            return (int)(position - start);
        }

        /// <summary>
        /// Writes the lowest count bits of value, highest first. For example (5,
        /// 3) emits 1, 0, 1.
        /// </summary>
        public void WriteBits(uint value, uint count)
        {
            for (int i = (int)count - 1; i >= 0; i--) WriteBit((value >> (i & 31)) & 1);
        }

        /// <summary>
        /// Reads count bits and assembles them highest first, so bits 1, 0, 1 give 5.
        /// </summary>
        public uint ReadBits(uint count)
        {
            uint value = 0;
            for (int i = (int)count - 1; i >= 0; i--) value |= ((ReadBit()) << (i & 31));
            return value;
        }

        /// <summary>
        /// Pushes one pending byte. If the buffer then holds 0xFF, bitCount becomes 7 and a second
        /// byte is pushed, so a 0xFF is followed by a byte with its top bit reserved.
        /// </summary>
        public bool Flush()
        {
            if (!PutByte()) return false;

            if (bitCount == 7)
                if (!PutByte()) return false;
            return true;
        }

        /// <summary>
        /// Discards the rest of the current byte. The extra load when the low byte is 0xFF skips
        /// the stuffed byte that follows a 0xFF.
        /// </summary>
        public bool AlignToByte()
        {
            if ((bitBuffer & 0xff) == 0xff)
                if (!GetByte()) return false;

            bitCount = 0;
            return true;
        }

        /// <summary>
        /// When the window is empty, the previous byte is emitted first; the result of that store
        /// is ignored, so writing past the end is silently dropped.
        /// </summary>
        private void WriteBit(uint bit)
        {
            if (bitCount == 0)
            {
                bool stored = PutByte();
            }
            bitCount--;
            bitBuffer |= bit << ((int)bitCount & 31);
        }

        /// <summary>
        /// At the end of the range GetByte fails and keeps returning zero-filled bits instead
        /// of signalling an error.
        /// </summary>
        private uint ReadBit()
        {
            if (bitCount == 0) GetByte();

            bitCount--;
            return ((bitBuffer >> ((int)bitCount & 31)) & 1);
        }

        /// <summary>
        /// The previous low byte moves up. After a 0xFF, bitCount becomes 7 instead of 8, which is
        /// what triggers the stuffing check in Flush.
        /// </summary>
        private bool PutByte()
        {
            bitBuffer = (bitBuffer << 8) & 0xFF00;
            bitCount = bitBuffer == 0xFF00 ? 7 : ((uint)8);

            if (position >= (start + size)) return false;
            data[position++] = (byte)(bitBuffer >> 8);
            return true;
        }

        /// <summary>
        /// Mirrors PutByte for reading. After a 0xFF byte, bitCount is 7 instead of 8, so
        /// the stuffed top bit of the next byte is skipped.
        /// </summary>
        private bool GetByte()
        {
            bitBuffer = (bitBuffer << 8) & 0xFF00;
            bitCount = bitBuffer == 0xFF00 ? ((uint)7) : 8;

            if (position >= (start + size)) return false;
            bitBuffer |= data[position++];
            return true;
        }
    }
}
