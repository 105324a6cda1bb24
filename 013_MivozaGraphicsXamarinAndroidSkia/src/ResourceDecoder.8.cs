/*
 * Turns an embedded resource stream into a byte array. It drops a short header, reads one control
 * byte and returns the remaining bytes, inverted bit by bit when that control byte asks for it.
 */
using Android.Graphics;
using SkiaSharp;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Core;
using System.IO;
using MivaFen.PdfFunctions;

namespace Mivoza.Graphics.Xamarin.Android.Skia
{
    internal class ResourceDecoder
    {
        public ResourceDecoder()
        {

        }

        internal static byte[] Decode(long key, Stream stream)
        {
            int i;

            // Runs three times (i = 1, 2, 3), discarding three header bytes.
            for (i=1; i < 4; i++)
            {
                int a = stream.ReadByte();
            }
            ushort b = (ushort)stream.ReadByte();
            // The control byte is inverted first, so the test below fires when bit 0x20 was clear
            // in the stored byte.
            b = (ushort)~b;
            // Needs a seekable stream, since the size comes from Length minus Position.
            var decoded = new byte[stream.Length - stream.Position];
            stream.Read(decoded, 0, decoded.Length);

            if ((b & (ushort)0x0020) != 0)
            {
                for (int o = 0; o < decoded.Length; o++)
                {
                    decoded[o] = (byte)~decoded[o];
                }
            }

            return decoded;
        }
    }
}
