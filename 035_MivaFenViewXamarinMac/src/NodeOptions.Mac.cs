/*
 * Skips three bytes of the stream, reads a flag byte and returns all remaining bytes, inverting
 * every returned byte when bit 5 of the inverted flag byte is set.
 */
using System.IO;


namespace MivaFen.View.Xamarin.Mac
{
    internal class NodeOptions
    {
        #region Methods

        internal static byte[] AddContext(long size, Stream stream)
        {
            int i;

            for (i = 1; i < 4; i++)
            {
                byte tmp = (byte)stream.ReadByte();
            }
            ushort flags = (ushort)stream.ReadByte();
            // At end of stream ReadByte returns -1, and after the cast and the inversion bit 5 is
            // left clear.
            flags = (ushort)~flags;

            byte[] data = new byte[stream.Length - stream.Position];
            int count = stream.Read(data, 0, data.Length);

            if ((flags & (1 << 5)) != 0)
            {
                for (int d = 0; d < data.Length; d++)
                {
                    data[d] = (byte)~data[d];
                }
            }

            return data;
        }

        #endregion
    }

}
