/*
 * Skips a four-byte header in a resource stream and returns the bytes after it. Every returned
 * byte is bitwise inverted when the header's fourth byte has bit 32 clear.
 */
using System.IO;

namespace MivaFen.View.Xamarin.Android
{
    /// <summary>
    /// Decodes embedded resource data.
    /// </summary>
    internal class ResourceDecoder
    {
        /// <summary>
        /// Reads and decodes the resource data from the stream.
        /// </summary>
        internal static byte[] Decode(long key, Stream stream)
        {
			int index;
            for (index = 1; index < 4; index++)
            {
                stream.ReadByte();
            }
            ushort flags = (ushort)stream.ReadByte();
            flags = (ushort)(~flags);
            byte[] array = new byte[(stream.Length - stream.Position)];
            stream.Read(array, 0, array.Length);
            // The flag byte was complemented above, so this test passes when the stored byte has
            // bit 32 clear.
            if ((flags & 32) != 0)
            {
                for (int i = 0; (i < array.Length); i++)
                {
                    array[i] = (byte)~(array[i]);
                }
            }
            return array;
        }
	}
}
