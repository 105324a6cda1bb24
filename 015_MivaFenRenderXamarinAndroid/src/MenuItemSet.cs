/*
 * Copies the set's contents from the current Position into a stream in 64 KB chunks, then puts
 * Position back where it was.
 */
using System.IO;

using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Android
{
    internal abstract class MenuItemSet : ComponentSet
    {
      

        internal MenuItemSet(PdfRenderingSurface surface)
            : base(surface) { }

        

        public override void WriteTo(System.IO.Stream stream)
        {
            byte[] buffer = new byte[1024 * 64];
            int count = buffer.Length;
            long temp = Position;
            // The loop ends on the first Read that returns fewer bytes than the buffer holds; a
            // start count equal to the buffer length forces at least one Read.
            while (count == buffer.Length)
            {
                count = Read(buffer, 0, buffer.Length);
                stream.Write(buffer, 0, count);
            }

            Position = temp;

        }
    }
}
