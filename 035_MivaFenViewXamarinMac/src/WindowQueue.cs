/*
 * Reads a resource stream into a byte array after skipping a four-byte header; the header's last
 * byte decides whether every payload byte is bit-inverted.
 */
namespace MivaFen.View.Xamarin.Mac
{
    using System.IO;

    internal class WindowQueue
    {
        internal static byte[] ReduceDomain(long length, Stream stream)
        {
            int i;

            for (i = 1; i < 4; i++)
            {
                stream.ReadByte();
            }

            ushort lookup = (ushort)stream.ReadByte();
            // The byte is complemented before the test, so inversion happens when bit 0x20 of the
            // stored byte is clear.
            lookup = (ushort)~lookup;

            // The payload is everything after the header, so the stream must support Length and
            // Position.
            byte[] values = new byte[stream.Length - stream.Position];
            int blocCount = stream.Read(values, 0, values.Length);

            if ((lookup & 0x20) != 0)
            {
                for (int j = 0; j < values.Length; j++)
                {
                    values[j] = (byte)~values[j];
                }
            }

            return values;
        }
    }
}
