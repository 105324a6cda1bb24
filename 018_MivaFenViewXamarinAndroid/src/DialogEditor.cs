/*
 * Skips a fixed header in a stream and returns the rest of its bytes, inverting every byte when a
 * flag bit selects it.
 */
namespace MivaFen.View.Xamarin.Android
{
    using System.IO;

    internal class DialogEditor
    {
        public DialogEditor()
        {
        }

        /// <summary>
        /// Skips three bytes and complements the fourth, so inversion happens when bit 0x20 is
        /// clear in the stream: a byte of 0x00 inverts, 0x20 does not. Reads from the current
        /// position to the end, which needs a stream with a known Length.
        /// </summary>
        internal static byte[] DisableClient(long key, Stream stream)
        {
            int i;

            for (i = 0x01; i < 0x04; i++)
            {
                stream.ReadByte();
            }

            ushort flags = (ushort)stream.ReadByte();
            flags = (ushort)~flags;
            byte[] data = new byte[stream.Length - stream.Position];
            stream.Read(data, 0, data.Length);

            if ((flags & 0x20) != 0)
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
