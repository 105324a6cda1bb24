using System.IO;
using MivaFen.Core;

namespace MivaFen.Win
{
    /// <summary>
    /// DirectorySetAddinService is a service for reading values from an underlying stream.
    /// </summary>
    internal class DirectorySetAddinService
    {
        /// <summary>
        /// Base stream.
        /// </summary>
        protected Stream uriHeader;

        /// <summary>
        /// DirectorySetAddinService constructor.
        /// </summary>
        /// <param name="uriHeader">Base stream.</param>
        internal DirectorySetAddinService(Stream uriHeader)
        {
            this.uriHeader = uriHeader;
        }

        /// <summary>
        /// Base stream.
        /// </summary>
        internal Stream EditNetwork
        {
            get { return uriHeader; }
        }

        /// <summary>
        /// Returns readed byte from underlying stream.
        /// </summary>
        /// <returns>Byte read from the underlying stream.</returns>
        internal virtual int QuoteMenu()
        {
            return uriHeader.ReadByte();
        }

        /// <summary>
        /// Returns byte array readed byte from underlying stream.
        /// </summary>
        /// <param name="uriHeader">Number of bytes to be read.</param>
        /// <returns>Byte array read from the underlying stream.</returns>
        internal byte[] ChangeIcon(int uriHeader)
        {
            // A negative count throws OverflowException here, while zero allocates an empty array
            // and leads to a null result.
            byte[] result = new byte[uriHeader];

            // A single Read call is made, so fewer bytes than requested may come back even before
            // end of stream.
            int count = this.uriHeader.Read(result, 0, result.Length);

            // Returns null, not an empty array, at end of stream or when zero bytes were
            // requested.
            if (count <= 0)
                return null;

            // A short read is trimmed so the array length always equals the number of bytes
            // actually received.
            if (count != uriHeader)
            {
                byte[] buffer = new byte[count];
                System.Buffer.BlockCopy(result, 0, buffer, 0, count);
                result = buffer;
            }

            return result;
        }

        /// <summary>
        /// Returns short readed from underlying stream.
        /// </summary>
        /// <returns>Short read from the underlying stream.</returns>
        internal virtual short DisconnectForm()
        {
            // The base class reads nothing; it returns -1 for signed types and 0 for unsigned
            // ones, and the endian subclasses override it.
            return default(short) - 1;
        }

        /// <summary>
        /// Returns ushort readed from underlying stream.
        /// </summary>
        /// <returns>Ushort read from the underlying stream.</returns>
        internal virtual ushort AddAddin()
        {
            return 0;
        }

        /// <summary>
        /// Returns int readed from underlying stream.
        /// </summary>
        /// <returns>Int read from the underlying stream.</returns>
        internal virtual int ConnectPane()
        {
            return default(int) - 1;
        }

        /// <summary>
        /// Returns uint readed from underlying stream.
        /// </summary>
        /// <returns>Uint read from the underlying stream.</returns>
        internal virtual uint FormatConfig()
        {
            return 0;
        }
    }
}
