/*
 * Reads a resource stream into bytes. It skips three leading bytes and reads a flag byte; when bit
 * 0x20 of the complemented flag is set, every remaining byte is bit-inverted before all remaining
 * bytes are returned.
 */
using System.IO;
using CoreGraphics;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Core.Cos;
using MivaFen.Core;
using MivaFen.PdfFunctions;

namespace Mivoza.Graphics.Xamarin.iOS.CoreGraphics
{
    class ResourceDecoder
    {
        public ResourceDecoder()
        {
        }

        internal static byte[] Decode(long key, Stream stream)
        {
            int i;
            for (i = 1; i < 4; i++)
            {
                int readCount = stream.ReadByte();
            }

            // The flag byte is complemented before the test, so a stored byte with 0x20 clear
            // turns inversion on.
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
