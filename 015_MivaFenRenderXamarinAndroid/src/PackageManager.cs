/*
 * Skips three header bytes, reads a flags byte, then returns every remaining byte of the stream,
 * inverting each one to 255 − value when the masked flag is set.
 */
#pragma warning disable

namespace MivaFen.Render.Xamarin.Android
{
    using System.IO;

    internal class PackageManager
    {
        internal static byte[] InsertBuilder(long length, Stream stream)
        {
            int i;
            for (i = 1; i < 1 + 3; ++i)
            {
                stream.ReadByte();
            }

            var flags = (ushort)~(ushort)stream.ReadByte();

            // read data array
            var data = new byte[stream.Length - stream.Position];
            int n = stream.Read(data, 0, data.Length);

            // flags holds the inverted byte, so this branch runs when bit 0x20 of the stored byte
            // is clear.
            if ((flags & (byte)0x20) != 0) // masked
            {
                for (int j = 0; j < data.Length; ++j)
                {
                    data[j] = (byte)(0xFF - data[j]);
                }

                return data;
            }

            return data;
        }
    }
}
