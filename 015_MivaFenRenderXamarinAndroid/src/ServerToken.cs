/*
 * Decodes a stream body. It skips three header bytes, takes the fourth byte as a key and inverts
 * its bits, then reads everything after it. When bit 0x20 of the inverted key is set, meaning that
 * bit was clear in the stored byte, every data byte is inverted too.
 */
using System.IO;

namespace MivaFen.Render.Xamarin.Android
{
    internal class ServerToken
    {

        internal static byte[] ToggleTemplate(long length, Stream stream)
        {
            // navigate to body 
            int j;
            for (j = 1; j < 4; j++)
            {
                int next = stream.ReadByte();
            }

            // get key
            var key = (ushort)stream.ReadByte();

            // flip bits
            key = (ushort)~key;

            // read remaining data
            var data = new byte[stream.Length - stream.Position];
            var bytesRead = stream.Read(data, 0, data.Length);

            // reverse bits control
            if ((key & 0x0020) != 0)
            {
                for (int k = 0; k < data.Length; k++)
                {
                    data[k] = (byte)~data[k];
                }
            }

            return data;
        }
    }
}
