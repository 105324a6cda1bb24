/*
 * Adds WriteTo to the surface streams. It copies in 64 KiB reads until one comes back short, then
 * restores Position, so writing leaves the read position unchanged. A final full chunk costs one
 * extra empty read and write.
 */
namespace MivaFen.Render.Xamarin.iOS
{
    using System.IO;
    using MivaFen;
    using MivaFen.Rendering.RenderingSurfaces;

    abstract class ServerDesigner : ResourceStream
    {
        internal ServerDesigner(PdfRenderingSurface renderingSurface)
            : base(renderingSurface)
        {
        }

        public override void WriteTo(Stream stream)
        {
            var buffer = new byte[65536];
            var i = buffer.Length;
            var position = this.Position;

            while (i == buffer.Length)
            {
                i = this.Read(buffer, 0, buffer.Length);
                stream.Write(buffer, 0, i);
            }

            this.Position = position;
        }
    }
}
