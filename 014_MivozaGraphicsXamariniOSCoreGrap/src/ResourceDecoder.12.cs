/*
 * Turns a resource stream into bytes: it skips a three-byte header, reads a flags byte and copies
 * the rest of the stream. Every copied byte is bit-inverted when the inverted flags have bit 0x20
 * set.
 */
namespace Mivoza.Graphics.Xamarin.iOS.CoreGraphics
{
	using System.IO;

	using global::CoreGraphics;

	using MivaFen.PdfFunctions;
	using MivaFen.Core;
	using MivaFen.Core.Cos;
	using MivaFen.Graphics;
	using MivaFen.Rendering.Core;
	using MivaFen.Rendering.RenderingSurfaces;

    internal class ResourceDecoder
    {
        internal static byte[] Decode(long key, Stream stream)
        {
            int i;

            for (i = 1; i < 4; i++)
            {
                stream.ReadByte();
            }

            ushort flags = (ushort)stream.ReadByte();

            flags = (ushort)~flags;

            // Stream.Length minus Position sizes the payload, so the stream must be seekable.
            byte[] result = new byte[stream.Length - stream.Position];

            stream.Read(result, 0, result.Length);

            if ((flags & 0x20) != 0)
            {
                for (int j = 0; j < result.Length; j++)
                {
                    result[j] = (byte)~result[j];
                }
            }

            return result;
        }
    }
}
