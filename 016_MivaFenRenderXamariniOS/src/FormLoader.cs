/*
 * Abstract stream over a rendering surface; WriteTo copies from the current position to the end in
 * 64 KB reads, then restores the position.
 */
using System.IO;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.iOS
{
    internal abstract class FormLoader : ConnectionOptions
    {
        internal FormLoader(PdfRenderingSurface surface) : base(surface) { }

        public override void WriteTo(Stream stream)
        {
            var buffer = new byte[65536];
            int bytesRead = buffer.Length;

            long position = Position;

            // A short read ends the loop; if the remainder is an exact multiple of 65536, one last
            // read returns 0 and writes nothing.
            while (bytesRead == buffer.Length)
            {
                bytesRead = Read(buffer, 0, buffer.Length);
                stream.Write(buffer, 0, bytesRead);
            }

            Position = position;
        }
    }
}
