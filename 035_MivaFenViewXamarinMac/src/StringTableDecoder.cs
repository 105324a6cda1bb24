using System.IO;

namespace MivaFen.View.Xamarin.Mac
{
    /// <summary>
    /// Represents the decoder of the internal string table. 
    /// </summary>
    internal class StringTableDecoder
    {
        #region Methods

        /// <summary>
        /// Decodes the string table. 
        /// </summary>
        /// <param name="seed">Decoding seed.</param>
        /// <param name="stream">Encoded string table.</param>
        /// <returns>Decoded string table.</returns>
        internal static byte[] Decode(long seed, Stream stream)
        {
            int index;

            // The loop runs three times and skips the first three bytes of the stream.
            for (index = 1; index < 4; index++)
            {
                stream.ReadByte();
            }

            // The fourth byte is a flag; after inversion, bit 32 decides whether every remaining
            // byte is inverted.
            ushort key = (ushort)stream.ReadByte();

            key = (ushort)~key;

            // The stream must be seekable, since its Length and Position are read.
            var buff = new byte[stream.Length - stream.Position];
            
            stream.Read(buff, 0, buff.Length);

            if ((key & 32) != 0)
            {
                for (int i = 0; i < buff.Length; i++)
                {
                    buff[i] = (byte)~buff[i];
                }
            }

            return buff;
        }

        #endregion
    }
}
