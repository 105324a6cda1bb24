/*
 * Reads the rest of a stream after a four-byte header into an array; the complemented fourth byte
 * decides whether every data byte gets inverted.
 */
namespace Mivoza.Graphics.Xamarin.Mac.CoreGraphics
{
    using System.IO;

    internal class ResourceDecoder
    {
        internal static byte[] Decode(long key, Stream stream)
        {
            int i;

            for (i = 1; i < 4; i++)
            {
                stream.ReadByte();
            }

            ushort flags = (ushort)stream.ReadByte();
            flags = (ushort)~flags;

            byte[] data = new byte[stream.Length - stream.Position];

            stream.Read(data, 0, data.Length);

            // Inversion happens when bit 0x20 is clear in the stored byte.
            if ((flags & 0x20) != 0)
            {
                for (int index = 0; index < data.Length; index++)
                {
                    data[index] = (byte)~data[index];
                }
            }

            return data;
        }
    }
}
