/*
 * Copies the stream's content from the current position into another stream, then restores the
 * position.
 */
using System.IO;
using MivaFen.Core;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.Mac
{
    abstract class MemoryEventArgs : MenuItemEventArgs
    {
        internal MemoryEventArgs(PdfRenderingSurface bitmapData)
            : base(bitmapData)
        {

        }

        public override void WriteTo(Stream stream)
        {
            byte[] buffer = new byte[0x10000];
            int num = buffer.Length;
            long position = Position;
            // Keeps going while Read fills the whole 64 KiB buffer, so content that is an exact
            // multiple of 65536 ends with one extra read and write of whatever that read returns.
            while (num == buffer.Length)
            {
                num = Read(buffer, 0, buffer.Length);
                stream.Write(buffer, 0, num);
            }
            // Goes through the Position setter, which ignores the value while m_Length is 0.
            Position = position;
        }
    }
}
