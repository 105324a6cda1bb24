/*
 * Reads a resource stream past a four-byte header and returns the rest of the stream as a byte
 * array. Depending on one bit of the inverted fourth header byte, every returned byte is
 * bit-inverted.
 */
using System.IO;

using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Graphics;
using MivaFen.PdfFunctions;
using MivaFen.Core;
using MivaFen.Core.Cos;

using CGPoint = System.Drawing.PointF;
using CGSize = System.Drawing.Size;
using CGRect = System.Drawing.Rectangle;
using CoreGraphics;

namespace Mivoza.Graphics.Xamarin.iOS.CoreGraphics
{
    /// <summary>
    /// Decodes embedded resource data.
    /// </summary>
    internal class ResourceDecoder
    {
        /// <summary>
        /// Reads the resource stream and decodes its content.
        /// </summary>
        internal static byte[] Decode(long key, Stream stream)
        {
            int t;

            // The loop runs for t = 1, 2 and 3, skipping three header bytes.
            for (t = 1; t < 4; t++)
            {
                var trial = stream.ReadByte();
            }

            ushort serial = (ushort)stream.ReadByte();

            // If bit 32 of the inverted value is set, meaning it was clear in the stored byte, the
            // payload is inverted. At end of stream ReadByte gives -1, which casts to 0xFFFF and
            // inverts to 0, so no inversion takes place.
            serial = unchecked((ushort)~serial);

            // The buffer size uses stream.Length, so the stream must report its length; the buffer
            // covers everything after the header.
            byte[] buffer = new byte[stream.Length - stream.Position];
            stream.Read(buffer, 0, buffer.Length);

            if ((serial & 32) != 0)
            {
                for (int i = 0; i < buffer.Length; i++)
                    buffer[i] = (byte)~buffer[i];
            }

            return buffer;
        }
    }
}
