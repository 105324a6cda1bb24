using System;
using System.IO;

namespace Mivoza.Graphics.Xamarin.Android.Skia
{
	/// <summary>
    /// Decrypting algorithms for embedded resources
    /// </summary>
    internal class ResourceDecryptor
    {
        /// <summary>
        /// Decryption routines itself
        /// </summary>
        /// <param name="key">the decryption key</param>
        /// <param name="stream">encrypted resource stream</param>
        /// <returns></returns>
        internal static byte[] Decrypt(long key, Stream stream)
        {
            // Skips the first three header bytes; the fourth holds the flags.
            int i;
            for (i = 1; i < 4; i++)
            {
                stream.ReadByte();
            }

            var flags = (UInt16)stream.ReadByte(); //read the flag
            // The flag byte is stored inverted, so bit 32 means the data bytes are inverted too.
            flags = (UInt16)~flags;

            //calculate the data length for the encrypted data
            var buffer = new byte[stream.Length - stream.Position];
            var bytesRead = stream.Read(buffer, 0, buffer.Length); //copy the encrypted data buffer

            if ((flags & 32) != 0) //invert the data bytes as specified by flags
            {
                for (var j = 0; j < buffer.Length; j++)
                {
                    buffer[j] = (byte)~buffer[j];
                }
            }

            return buffer;
        }
    }
}
