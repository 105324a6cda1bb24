/*
 * Reads a resource stream into a byte array, skipping a short header and complementing every data
 * byte when a header flag is set.
 */
using System;
using System.Linq;
using System.IO;

namespace MivaFen.View.Xamarin.Android
{
    /// <summary>
    /// Resource reader.
    /// </summary>
    internal class FormStack
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public FormStack()
        {
        }

        /// <summary>
        /// Reads resource data from a stream.
        /// </summary>
        /// <param name="reader">Stream to read.</param>
        /// <returns>Resource data.</returns>
        internal static byte[] ReadResource(long size, Stream reader)
        {
            int sig = 0;
            // Three header bytes are read and dropped; the fourth holds the flags.
            for (int ix = 1; ix < 4; ix++)
            {
                sig = reader.ReadByte();
            }
            UInt16 options = (UInt16)reader.ReadByte();
            options = (UInt16)~options;

            // Length and Position need a seekable stream; the buffer takes everything after the
            // four header bytes.
            byte[] buff = new byte[reader.Length - reader.Position];
            reader.Read(buff, 0, buff.Length);

            // Tested on the complemented flag byte: a stored 0xDF becomes 0x20 and sets the flag.
            bool encr = ((options & 0x0020) != 0);
            if (encr)
            {
                for (int i = 0; i < buff.Length; i++)
                {
                    buff[i] = (byte)~buff[i];
                }
            }
            return buff;
        }
    }
}
