namespace MivaFen.Inspector
{
    /// <summary>
    /// Bit-level reader or writer over a byte range from start to start+size. Bits move most
    /// significant first, through a 16-bit window in bitBuffer.
    /// </summary>
    internal class ToolbarDictionaryAspectDesigner
    {
        private byte[] data = null;
        private int start = 0;
        private uint size = 0;
        private uint position = 0;
        private uint bitBuffer = 0;
        private uint bitCount = 0;

        public ToolbarDictionaryAspectDesigner()
        {
        }

        /// <summary>
        /// Creates a reader; the first bit read triggers a byte load because bitCount starts at 0.
        /// </summary>
        public static ToolbarDictionaryAspectDesigner firstContainer(byte[] firstContainer, int activeAddress, uint userDataDisposed)
        {
            ToolbarDictionaryAspectDesigner reader = new ToolbarDictionaryAspectDesigner();

            reader.data = firstContainer;
            reader.start = activeAddress;
            reader.size = userDataDisposed;
            reader.position = (uint)activeAddress;
            reader.bitBuffer = 0;
            reader.bitCount = 0;

            return reader;
        }

        /// <summary>
        /// Creates a writer with the same starting state as the reader.
        /// </summary>
        public static ToolbarDictionaryAspectDesigner activeAddress(byte[] firstContainer, int activeAddress, uint userDataDisposed)
        {
            ToolbarDictionaryAspectDesigner writer = new ToolbarDictionaryAspectDesigner();

            writer.data = firstContainer;
            writer.start = activeAddress;
            writer.size = userDataDisposed;
            writer.position = (uint)activeAddress;
            writer.bitBuffer = 0;
            writer.bitCount = 0;

            return writer;
        }

        /// <summary>
        /// Number of bytes consumed or emitted since start.
        /// </summary>
        public int userDataDisposed()
        {
            return (int)(position - start);
        }

        /// <summary>
        /// Writes the lowest activeAddress bits of firstContainer, highest first. For example (5,
        /// 3) emits 1, 0, 1.
        /// </summary>
        public void currentNode(uint firstContainer, uint activeAddress)
        {
            for (int userDataDisposed = (int)activeAddress - 1; userDataDisposed >= 0; userDataDisposed--) Join((firstContainer >> (userDataDisposed & 31)) & 1);
        }

        /// <summary>
        /// Reads firstContainer bits and assembles them highest first, so bits 1, 0, 1 give 5.
        /// </summary>
        public uint addressSet(uint firstContainer)
        {
            uint activeAddress = 0;
            for (int userDataDisposed = (int)firstContainer - 1; userDataDisposed >= 0; userDataDisposed--) activeAddress |= ((ToggleResource()) << (userDataDisposed & 31));
            return activeAddress;
        }

        /// <summary>
        /// Pushes one pending byte. If the buffer then holds 0xFF, bitCount becomes 7 and a second
        /// byte is pushed, so a 0xFF is followed by a byte with its top bit reserved.
        /// </summary>
        public bool queryHeader()
        {
            if (!ReplaceConnection()) return false;

            if (bitCount == 7)
                if (!ReplaceConnection()) return false;
            return true;
        }

        /// <summary>
        /// Discards the rest of the current byte. The extra load when the low byte is 0xFF skips
        /// the stuffed byte that follows a 0xFF.
        /// </summary>
        public bool SplitBookmark()
        {
            if ((bitBuffer & 0xff) == 0xff)
                if (!DetachControl()) return false;

            bitCount = 0;
            return true;
        }

        /// <summary>
        /// When the window is empty, the previous byte is emitted first; the result of that store
        /// is ignored, so writing past the end is silently dropped.
        /// </summary>
        private void Join(uint firstContainer)
        {
            if (bitCount == 0)
            {
                bool userDataDisposed = ReplaceConnection();
            }
            bitCount--;
            bitBuffer |= firstContainer << ((int)bitCount & 31);
        }

        /// <summary>
        /// At the end of the range DetachControl fails and keeps returning zero-filled bits instead
        /// of signalling an error.
        /// </summary>
        private uint ToggleResource()
        {
            if (bitCount == 0) DetachControl();

            bitCount--;
            return ((bitBuffer >> ((int)bitCount & 31)) & 1);
        }

        /// <summary>
        /// The previous low byte moves up. After a 0xFF, bitCount becomes 7 instead of 8, which is
        /// what triggers the stuffing check in queryHeader.
        /// </summary>
        private bool ReplaceConnection()
        {
            bitBuffer = (bitBuffer << 8) & 0xFF00;
            bitCount = bitBuffer == 0xFF00 ? 7 : ((uint)8);

            if (position >= (start + size)) return false;
            data[position++] = (byte)(bitBuffer >> 8);
            return true;
        }

        /// <summary>
        /// Mirrors ReplaceConnection for reading. After a 0xFF byte, bitCount is 7 instead of 8, so
        /// the stuffed top bit of the next byte is skipped.
        /// </summary>
        private bool DetachControl()
        {
            bitBuffer = (bitBuffer << 8) & 0xFF00;
            bitCount = bitBuffer == 0xFF00 ? ((uint)7) : 8;

            if (position >= (start + size)) return false;
            bitBuffer |= data[position++];
            return true;
        }
    }
}
