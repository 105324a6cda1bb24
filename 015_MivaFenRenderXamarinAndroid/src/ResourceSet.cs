/*
 * Base for bitmap byte streams whose WriteTo copies everything from the current position to a
 * target stream in 64 KB chunks, stopping after the first short read.
 */
using System.IO;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Android
{
    internal abstract class ResourceSet : TeltanexToken
    {
        internal ResourceSet(PdfRenderingSurface surface)
            : base(surface) { }


        public override void WriteTo(Stream stream)
        {
            byte[] buffer = new byte[65536];
            int read = buffer.Length;
            long position = this.Position;
            while (read == buffer.Length)
            {
                read = this.Read(buffer, 0, buffer.Length);
                stream.Write(buffer, 0, read);
            }
            // Restores the saved position so the same data can be read or written again.
            this.Position = position;
        }
    }
}
