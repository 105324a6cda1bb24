/*
 * Skips three header bytes, reads one flag byte and bitwise-inverts it, then reads the rest of the
 * stream into an array. If bit 0x20 of the inverted flag is set, meaning it was clear in the
 * stored byte, every data byte is inverted. For example, a stored flag of 0xDF has that bit clear,
 * so the data is inverted.
 */
using System.IO;

namespace MivaFen.View.Xamarin.Mac
{
    internal class ResourceDecoder
    {
        #region Internal Methods

        internal static byte[] ReadData(long key, Stream stream)
        {
            for (int i = 1; i < 4; i++)
            {
                int x = stream.ReadByte();
            }
            ushort flags = (ushort)(stream.ReadByte());
            flags = (ushort)(~flags);

            // Stream.Length and Position require a seekable stream.
            byte[] data = new byte[stream.Length - stream.Position];
            stream.Read(data, 0, data.Length);

            if ((flags & 32) != 0)
            {
                for (int i = 0; i < data.Length; i++)
                {
                    data[i] = (byte)(~data[i]);
                }
            }
            return data;
        }

        #endregion Internal Methods
    }
}
