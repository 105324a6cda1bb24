using System.IO;
using MivaFen.Core;

namespace MivaFen.Win
{
    /// <summary>
    /// ConnectionConverterAddinService is PdfStreamReader derived class specific to big-endian format.
    /// </summary>
    internal class ConnectionConverterAddinService : DirectorySetAddinService
    {
        private byte[] keywordsCollection;

        /// <summary>
        /// ConnectionConverterAddinService constructor.
        /// </summary>
        /// <param name="uriHeader">Base stream.</param>
        internal ConnectionConverterAddinService(Stream uriHeader) : base(uriHeader)
        {
            keywordsCollection = new byte[8];
        }

        /// <summary>
        /// Returns short readed from underlying stream.
        /// </summary>
        /// <returns>Short read from the underlying stream.</returns>
        internal override short DisconnectForm()
        {
            // The count returned by Read is ignored, so at end of stream the bytes left over from
            // the previous read are decoded again.
            uriHeader.Read(keywordsCollection, 0, 2);

            // Big-endian: first byte is high. Bytes 0x12 0x34 give 0x1234 = 4660; 0xFF 0xFF gives
            // -1 after the cast to short.
            return (short)(keywordsCollection[1] + (keywordsCollection[0] * 256));
        }

        /// <summary>
        /// Returns ushort readed from underlying stream.
        /// </summary>
        /// <returns>Ushort read from the underlying stream.</returns>
        internal override ushort AddAddin()
        {
            int result = uriHeader.Read(keywordsCollection, 0, 2);

            return (ushort)(keywordsCollection[1] + (keywordsCollection[0] * 256));
        }

        /// <summary>
        /// Returns int readed from underlying stream.
        /// </summary>
        /// <returns>Int read from the underlying stream.</returns>
        internal override int ConnectPane()
        {
            int result = uriHeader.Read(keywordsCollection, 0, 4);

            // Big-endian 32-bit: bytes 00 00 01 00 give 256. A first byte of 0x80 or above wraps
            // to a negative int.
            return keywordsCollection[3] + (keywordsCollection[2] * 256) + (keywordsCollection[1] * 256 * 256) + (keywordsCollection[0] * 256 * 256 * 256);
        }

        /// <summary>
        /// Returns uint readed from underlying stream.
        /// </summary>
        /// <returns>Uint read from the underlying stream.</returns>
        internal override uint FormatConfig()
        {
            int result = uriHeader.Read(keywordsCollection, 0, 4);

            // The 256u factors keep the arithmetic unsigned, so a first byte of 0x80 or above
            // yields a value above int.MaxValue.
            return keywordsCollection[3] + (keywordsCollection[2] * 256u) + (keywordsCollection[1] * 256u * 256u) + (keywordsCollection[0] * 256u * 256u * 256u);
        }
    }
}
