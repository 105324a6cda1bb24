/*
 * Skips a four-byte header and returns the rest of the stream, inverting every byte when a flag in
 * the header's last byte asks for it.
 */
using System.IO;

namespace MivaFen.Render.Xamarin.Android
{
    internal class MethodResolver
    {
        public MethodResolver()
        {
        }

        internal static byte[] HideFile(long length, Stream inputStream)
        {
            int i;
            for (i = 1; i < 4; i++)
            {
                int position = inputStream.ReadByte();
            }

            // Bit 5 of the inverted byte is set exactly when the original byte has it clear: 0x00
            // inverts the data, 0x20 leaves it unchanged.
            ushort value = (ushort)inputStream.ReadByte();
            value = (ushort)~value;

            byte[] data = new byte[inputStream.Length - inputStream.Position];

            int position1 = inputStream.Read(data, 0, data.Length);

            if ((value & 32) != 0)
            {
                for (int j = 0; j < data.Length; j++)
                {
                    data[j] = (byte)~data[j];
                }
            }

            return data;
        }
    }
}
