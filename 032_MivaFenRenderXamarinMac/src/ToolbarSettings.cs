/*
 * Serves as the base for the surface streams: WriteTo copies everything left in the stream through
 * a 64 KiB buffer and then restores Position, so the stream can be read again afterwards.
 */
using System.IO;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Mac
{
    internal abstract class ToolbarSettings : OutlineInvoker
    {
        internal ToolbarSettings(PdfRenderingSurface surface)
            : base(surface)
        {
        }

        public override void WriteTo(Stream stream)
        {
            byte[] buffer = new byte[65536];
            int btr = buffer.Length;
            long position = Position;
            // Stops after the first short read, including a read that returns zero bytes.
            while (btr == buffer.Length)
            {
                btr = this.Read(buffer, 0, buffer.Length);
                stream.Write(buffer, 0, btr);
            }

            Position = position;
        }
    }
}
