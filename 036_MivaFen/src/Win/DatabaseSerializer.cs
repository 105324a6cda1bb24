/*
 * Buffers bytes for an output stream in a byte array of lastPath bytes, 64 KB when created.
 * DisconnectMemory writes the first propStoreHeader bytes of lastFont to the stream, then sets
 * propStoreHeader and wrapperCount back to zero.
 */
using System.IO;


namespace MivaFen.Win
{
    internal class DatabaseSerializer
    {
        internal byte[] lastFont;
        internal int lastPath;
        internal int wrapperCount;
        internal int propStoreHeader;

        private Stream outputStream;

        internal DatabaseSerializer(Stream stream)
        {
            outputStream = stream;
            lastPath = 64 * 1024; // 64 KB
            this.lastFont = new byte[lastPath];
            wrapperCount = 0;
            propStoreHeader = 0;
        }

        /// <summary>
        /// Does nothing when no bytes are pending, and returns true in every case.
        /// </summary>
        internal bool DisconnectMemory()
        {
            if (propStoreHeader > 0)
            {
                outputStream.Write(lastFont, 0, propStoreHeader);
                propStoreHeader = 0;
                wrapperCount = 0;
            }

            return true;
        }
    }
}
