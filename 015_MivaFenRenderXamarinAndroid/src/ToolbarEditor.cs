/*
 * Streams the flat bitmap of a black-and-white surface as bytes, copying straight from the current
 * position.
 */
using System;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Android
{
    internal class ToolbarEditor : ToolboxQueue
    {
        internal ToolbarEditor(PdfBlackWhiteRenderingSurface input) : base(input)
        {
            // The length is (width+7)/8 bytes per row times the height; width 9 and height 3 give
            // 6.
            settings = ((int)input.Width + 7) / 8 * input.Height;
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            if (settings == 0 || position == settings)
            {
                return 0;
            }

            int toRead = (int)Math.Min(settings - position, count);
            var tTarget = source as PdfBlackWhiteRenderingSurface;
            Array.Copy(tTarget.Bitmap, (int)position, buffer, offset, toRead);
            position += toRead;
            return toRead;
        }
    }
}
