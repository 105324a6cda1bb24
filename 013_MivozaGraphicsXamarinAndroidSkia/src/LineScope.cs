using System.IO;

namespace Mivoza.Graphics.Xamarin.Android.Skia
{
    internal class LineScope
    {
        /// <summary>
        /// The first 3 bytes are skipped and the 4th holds flags. The stream must be seekable,
        /// because the data size comes from Length.
        /// </summary>
        internal static byte[] ListPath(long key, Stream stream)
        {
            // Skip the first three bytes
            for (int i = 1; i < 4; i++)
                stream.ReadByte();

            // Retrieve the flags byte
            ushort shuffleAndDataOffset = (ushort)stream.ReadByte();
            // Flags are stored inverted, so bit 5 tests as set here when it is clear in the
            // stream.
            shuffleAndDataOffset = (ushort)~shuffleAndDataOffset;

            // Retrieve the actual data - byte count
            byte[] data = new byte[stream.Length - stream.Position];
            // A short read leaves the tail of data zero, and the inversion below would then turn
            // it into 0xFF.
            int readBytes = stream.Read(data, 0, data.Length);

            // If inverted
            if ((shuffleAndDataOffset & (1 << 5)) != 0)
                for (int i = 0; i < data.Length; i++)
                    data[i] = (byte)~data[i];

            return data;
        }
    }
}
