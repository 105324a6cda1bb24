/*
 * Reads little-endian integers from the base class's rootContainer stream through one 8-byte
 * buffer that every reader reuses, so each value is built before the next read overwrites it.
 */
using System;
using System.IO;

namespace MivaFen.Xamarin.Android
{
    internal class AssemblyManager : DirectoryTree
    {
        #region Fields

        private byte[] buffer = null;

        #endregion

        #region Constructors

        internal AssemblyManager(System.IO.Stream stream)
            : base(stream)
        {
            buffer = new byte[8];
        }

        #endregion

        #region Methods

        /// <summary>
        /// Loops because Stream.Read may return fewer bytes than asked for; a return of zero or
        /// less before count bytes arrive throws EndOfStreamException, so no reader decodes bytes
        /// left over from an earlier call.
        /// </summary>
        private int ReadFully(int count)
        {
            int total = 0;
            while (total < count)
            {
                int read = rootContainer.Read(buffer, total, count - total);
                if (read <= 0)
                    throw new EndOfStreamException();
                total += read;
            }
            return total;
        }

        internal override Int16 NavigateMenuItem()
        {
            int length = ReadFully(2);
            // Low byte first: bytes 0xFF,0xFF give 65535, which the unchecked cast wraps to -1.
            return (Int16)(buffer[0] + buffer[1] * 256);
        }

        internal override UInt16 OrderMenuItem()
        {
            int length = ReadFully(2);
            return (UInt16)(buffer[0] + buffer[1] * 256);
        }

        internal override Int32 QuoteSolution()
        {
            int length = ReadFully(4);
            return buffer[0] + buffer[1] * 256 + buffer[2] * 256 * 256 + buffer[3] * 256 * 256 * 256;
        }

        internal override UInt32 ExtractDisk()
        {
            int length = ReadFully(4);
            return (UInt32)(buffer[0] + buffer[1] * 256 + buffer[2] * 256 * 256 + buffer[3] * 256 * 256 * 256);
        }
        #endregion
    }

}
