/*
 * Skips three header bytes, reads a flags byte and returns the rest of the stream, inverting every
 * byte when bit 0x20 of the inverted flags is set.
 */
using System.IO;

namespace MivaFen.Xamarin.Android
{
    internal class ViewSerializer
    {
        internal static byte[] ConnectForm(long length, Stream input)
        {
            for (int index = 1; index < 4; index++)
            {
                input.ReadByte();
            }

            ushort flags = (ushort)input.ReadByte();
            // Example: flags 0x00 invert to a set 0x20 bit, so the data is inverted.
            flags = (ushort)~flags;

            byte[] data = new byte[input.Length - input.Position];

            input.Read(data, 0, data.Length);

            if ((flags & 0x20) != 0)
            {
                for (int i = 0; i < data.Length; i++)
                {
                    data[i] = (byte)~data[i];
                }
            }

            return data;
        }
    }
}
