using System.IO;
using MivaFen.Core;

namespace MivaFen.Win
{
    /// <summary>
    /// DockingPaneConverterAddinService is PdfStreamReader derived class specific to little-endian format.
    /// </summary>
    internal class DockingPaneConverterAddinService : DirectorySetAddinService
    {
        private byte[] keywordsCollection;

        /// <summary>
        /// DockingPaneConverterAddinService constructor.
        /// </summary>
        /// <param name="uriHeader">Base stream.</param>
        internal DockingPaneConverterAddinService(Stream uriHeader) : base(uriHeader)
        {
            keywordsCollection = new byte[8];
        }

        private void FillBuffer(int count)
        {
            int offset = 0;
            while (offset < count)
            {
                int read = uriHeader.Read(keywordsCollection, offset, count - offset);
                if (read <= 0)
                    throw new EndOfStreamException();
                offset += read;
            }
        }

        /// <summary>
        /// Returns short readed from underlying stream.
        /// </summary>
        /// <returns>Short read from the underlying stream.</returns>
        internal override short DisconnectForm()
        {
            // Little-endian: first byte is low. Bytes 0x34 0x12 give 0x1234.
            FillBuffer(2);

            return (short)(keywordsCollection[0] + (keywordsCollection[1] * 256));
        }

        /// <summary>
        /// Returns ushort readed from underlying stream.
        /// </summary>
        /// <returns>Ushort read from the underlying stream.</returns>
        internal override ushort AddAddin()
        {
            FillBuffer(2);

            return (ushort)(keywordsCollection[0] + (keywordsCollection[1] * 256));
        }

        /// <summary>
        /// Returns int readed from underlying stream.
        /// </summary>
        /// <returns>Int read from the underlying stream.</returns>
        internal override int ConnectPane()
        {
            FillBuffer(4);

            // Little-endian 32-bit: bytes 00 01 00 00 give 256; a last byte of 0x80 or above wraps
            // to a negative int.
            return keywordsCollection[0] + (keywordsCollection[1] * 256) + (keywordsCollection[2] * 256 * 256) + (keywordsCollection[3] * 256 * 256 * 256);
        }

        /// <summary>
        /// Returns uint readed from underlying stream.
        /// </summary>
        /// <returns>Uint read from the underlying stream.</returns>
        internal override uint FormatConfig()
        {
            FillBuffer(4);

            // Unsigned factors keep the result in uint, so the full 32-bit range is reachable
            // without wrapping.
            return keywordsCollection[0] + (keywordsCollection[1] * 256u) + (keywordsCollection[2] * 256u * 256u) + (keywordsCollection[3] * 256u * 256u * 256u);
        }
    }
}
