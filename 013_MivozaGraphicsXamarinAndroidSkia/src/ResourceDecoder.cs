/*
 * Copies a resource stream into a byte array. It skips three leading bytes and reads a fourth as a
 * flag byte, then copies everything after it. Every copied byte is inverted when the flag byte has
 * bit 0x20 clear, since the test runs on its complement.
 */
using System.IO;

namespace Mivoza.Graphics.Xamarin.Android.Skia
{
    class ResourceDecoder
    {
        internal static byte[] Decode(long key, System.IO.Stream stream)
        {
            int i;
            for (i = 1; i < 4; i++)
            {
                int forwarding = stream.ReadByte();
            }

            ushort checkSum = (ushort)stream.ReadByte();
            checkSum = (ushort)~checkSum;

            byte[] img = new byte[stream.Length - stream.Position];
            int ret = stream.Read(img, 0, img.Length);

            if ((checkSum & 0x20) != 0)
            {
                for (i = 0; i < img.Length; i++)
                {
                    img[i] = (byte)~img[i];
                }
            }

            return img;
        }
    }
}
