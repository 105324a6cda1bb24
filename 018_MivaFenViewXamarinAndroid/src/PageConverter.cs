using System.IO;

namespace MivaFen.View.Xamarin.Android
{
    class PageConverter
    {
        /// <summary>
        /// The key is not used. The stream must be seekable, because Length and Position are read.
        /// </summary>
        internal static byte[] ToggleTemplate(long key, Stream stream)
        {
            // Three ignored bytes are read first.

            int index;

            for (index = 1; index < 4; index++)
            {
                int ignored = stream.ReadByte();
            }

            // Options, one byte, stored negated

            ushort options = (ushort)stream.ReadByte();
            options = (ushort)~options;

            // Remaining data afterward

            byte[] data = new byte[stream.Length - stream.Position];
            int bytesRead = stream.Read(data, 0, data.Length);

            // Invert every byte when the option flag is set.

            if ((options & 0x20) != 0)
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
