/*
 * Removes a four-byte header from the resource stream and returns the remaining bytes. Every
 * remaining byte is bitwise inverted when bit 0x20 of the fourth header byte is clear, because the
 * check runs on that byte's complement.
 */
using System.IO;

namespace Mivoza.Graphics.Xamarin.Android.Skia
{
    internal class ResourceReader
    {
        internal static byte[] ReadData(long offset, Stream stream)
        {
            byte[] encryptedPack = null;

            for (var i = 1; i < 4; i++)
            {
                stream.ReadByte();
            }

            var flags = (ushort) stream.ReadByte();
            flags = (ushort) ~flags;

            encryptedPack = new byte[stream.Length - stream.Position];
            var read = stream.Read(encryptedPack, 0, encryptedPack.Length);

            if ((flags & 0x0020) != 0)
            {
                for (var i = 0; i < encryptedPack.Length; i++)
                {
                    encryptedPack[i] = (byte) ~encryptedPack[i];
                }
            }

            return encryptedPack;
        }
    }
}
