/*
 * Base for surface readers that act as streams. WriteTo copies everything from the current
 * position to the target stream in 64 KB chunks, then restores the original position.
 */
using System.IO;
using System.Windows;
using MivaFen.Rendering.RenderingSurfaces;

namespace SeldaZo
{
    internal abstract class VectorManager : VectorCollection
    {
        internal VectorManager(PdfRenderingSurface renderingSurface) :
            base(renderingSurface)
        {
        }

        public override void WriteTo(Stream stream)
        {
            var buffer = new byte[65536];

            int length = buffer.Length;
            long position = Position;

            // A read shorter than the buffer marks the end; if the remaining size is an exact
            // multiple of 65536, one last zero-length read and write happen.
            while (length == buffer.Length)
            {
                length = Read(buffer, 0, buffer.Length);
                stream.Write(buffer, 0, length);
            }

            Position = position;
        }
    }
}
