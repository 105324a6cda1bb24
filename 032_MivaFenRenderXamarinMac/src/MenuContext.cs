/*
 * Base for streams over a rendering surface; WriteTo copies the whole content in 64 KiB reads and
 * then restores the previous Position.
 */
using System.IO;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Mac
{
    abstract class MenuContext : ReferenceService
    {

        internal MenuContext(PdfRenderingSurface surface)
            : base(surface)
        { }

        public override void WriteTo(Stream stream)
        {
            byte[] m_buffer = new byte[1 << 16];
            int length = m_buffer.Length;
            long savedPosition = this.Position;
            this.Position = 0;

            // Stops after the first short read; when the length is a multiple of the buffer size,
            // one extra read returns 0 and writes nothing.
            while (length == m_buffer.Length)
            {
                length = Read(m_buffer, 0, m_buffer.Length);
                stream.Write(m_buffer, 0, length);
            }
            this.Position = savedPosition;
        }
    }

}
