/*
 * Read-only stream over a non-strip black-and-white surface whose bitmap holds packed 1-bit
 * pixels. Length is (Width + 7) / 8 bytes per row times Height, and Read copies straight from the
 * bitmap at the current position.
 */
using System;
using MivaFen.Rendering.RenderingSurfaces;
using Math = System.Math;

namespace MivaFen.Render.Xamarin.Mac {

    internal class PluginTable : MivaFen.Render.Xamarin.Mac.ActionEditor {

        internal PluginTable(PdfBlackWhiteRenderingSurface surface) : base(surface) {
            this.length = ((surface.Width + 7) / 8) * surface.Height;
        }

        public override Int32 Read(Byte[] buffer, Int32 offset, Int32 count) {
            
            if (length == 0 || position == length) {
                return 0;
            }

            Int32 numberOfBytesRead = (Int32)Math.Min(length - position, (Int64)count);

			System.Array.Copy(((PdfBlackWhiteRenderingSurface)target).Bitmap, (Int32)position, buffer, offset, numberOfBytesRead);

			position += numberOfBytesRead;
			return numberOfBytesRead;
        }
    }
}
