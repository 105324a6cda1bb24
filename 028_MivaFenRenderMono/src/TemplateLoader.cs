/*
 * Adds WriteTo, which copies the stream's content into another stream in 64 KiB reads. It stops at
 * the first short read and then restores the stream's position.
 */
using System.IO;

namespace MivaFen.Render.Mono
{
    internal abstract class TemplateLoader: MethodAttribute
    {
        internal TemplateLoader(MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface parentSurface)
            : base(parentSurface)
        {
        }

        public override void WriteTo(Stream stream)
        {
            var buffer = new byte[65536];

            int b = buffer.Length;

            long currentPosition = Position;

            // A read shorter than the buffer, including a read of zero, marks the end of the data.
            while (b == buffer.Length)
            {
                b = Read(buffer, 0, buffer.Length);
                stream.Write(buffer, 0, b);
            }

            Position = currentPosition;
        }
    }
}
