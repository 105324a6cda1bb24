/*
 * Adds a stream copy to WindowSerializer that writes everything from the current Position onward
 * in 64 KB chunks and then restores Position.
 */
using System.IO;

namespace MivaFen.Render.Xamarin.Android;

internal abstract class OutlineInfo : WindowSerializer
{
    internal OutlineInfo(MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface surface) : base(surface)
    {
    }

    public override void WriteTo(Stream stream)
    {
        var buffer = new byte[64 * 1024];
        int read = buffer.Length;
        var position = Position;
        // Stops after the first read shorter than the buffer, including a zero-length one.
        while (read == buffer.Length)
        {
            read = Read(buffer, 0, buffer.Length);
            stream.Write(buffer, 0, read);
        }
        Position = position;
    }
}
