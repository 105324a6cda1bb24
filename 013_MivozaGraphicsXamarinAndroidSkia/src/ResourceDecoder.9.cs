/*
 * Skips three bytes, reads a fourth as a tag, then returns the remaining bytes, bit-inverting each
 * when bit 0x20 of the inverted tag is set.
 */
namespace Mivoza.Graphics.Xamarin.Android.Skia {
    internal class ResourceDecoder
    {
        internal static byte[] Decode(long key, System.IO.Stream stream)
		{
		   for (int i = 1; i < 4; i++) stream.ReadByte();

		   ushort tag = (ushort)stream.ReadByte();

		   tag = (ushort)~tag;
		   byte[] data = new byte[stream.Length - stream.Position];
		   int readLength = stream.Read(data, 0, data.Length);
		   if ((tag & 0x20) != 0)
		   {
			  for (int i = 0; i < data.Length; i++) data[i] = (byte)~data[i];
		   }

		   return data;
        }
    }
}
