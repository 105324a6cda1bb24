/*
 * Converts colour data into a two-bytes-per-pixel gray-and-alpha strip surface and passes each row
 * span to previousOutput.SavePage. Incoming colours are packed 32-bit integers with alpha in the
 * top byte, and gray is the truncated mean of red, green and blue. All destination rows and byte
 * offsets are made relative to the target surface's Bounds, so callers pass absolute coordinates.
 */
namespace MivaFen.Render.Mono {
    using System;
    using MivaFen.Rendering.RenderingSurfaces;

    internal class ActionDesigner : ContextLayout {

        private SelectionTable surface;
        /// <summary>
        /// Scratch row for RegisterTemplate with two bytes per pixel, so it holds at most MaxPixels
        /// pixels and a larger count runs past its end.
        /// </summary>
        private Byte[] buffer;
        // 65536
        private const Int32 MaxPixels = 0x010000;

        internal ActionDesigner(SelectionTable surface) {
            this.surface = surface;
            buffer = new Byte[MaxPixels * 2];
        }

        /// <summary>
        /// Packs a colour into 16 bits with alpha high and gray low: for 0xFF306090 the gray is
        /// (48+96+144)/3 = 96, giving 0xFF60.
        /// </summary>
        internal override Int32 UnregisterView(Int32 color) {
            Byte a = (Byte)((color >> 24) & 0xff);
            Byte r = (Byte)((color >> 16) & 0xff);
            Byte g = (Byte)((color >> 8) & 0xff);
            Byte b = (Byte)((color >> 0) & 0xff);
            Byte o = (Byte)Convert.ToInt32((r + g + b) / 3);
            return (a << 8) | o;
        }

        internal override void CopyNetwork(ConfigDesigner scanline) {
            Int32 width = scanline.DeployControl;
            Int32 howMany = scanline.SelectNode();
            // Runs are read from index 1 through SelectNode's count inclusive, and the byte offset
            // is doubled because each pixel takes two bytes.
            for (Int32 i = 1; i <= howMany; i++) {
                var pos = scanline.nextQuery[i];
                previousOutput.SavePage(this.surface.Bitmap[width - this.surface.Bounds.Y1], (pos.dataEnabled - this.surface.Bounds.X1) * 2, pos.wrapperDisposed, scanline.childMessage, scanline.fontToken, pos.wrapperHandle);
            }
        }

        internal override void RegisterTemplate(Int32 x, Int32 y, Int32 count, Int32[] pixels, Int32 offset, Byte[] alpha, Int32 alphaOffset) {
            for (Int32 i = 0; i < count; i++) {
                Byte o = (Byte)((pixels[offset + i] >> 24) & 0xff);
                Byte r = (Byte)((pixels[offset + i] >> 16) & 0xff);
                Byte g = (Byte)((pixels[offset + i] >> 8) & 0xff);
                Byte b = (Byte)((pixels[offset + i] >> 0) & 0xff);
                this.buffer[2 * i + 0] = Convert.ToByte((r + g + b) / 3);
                // Buffer order is gray first and alpha second, the reverse of the packing
                // UnregisterView returns.
                this.buffer[2 * i + 1] = o;
            }

            this.previousOutput.SavePage(this.surface.Bitmap[y - this.surface.Bounds.Y1], (x - this.surface.Bounds.X1) * 2, count, this.buffer, 0, alpha, alphaOffset);
        }

        internal override void ListRegistry(PdfRenderingSurface sourceSurface, Int32 sourceX, Int32 sourceY, Int32 width, Int32 height, Int32 destX, Int32 destY, IMaskRenderingSurface maskSurface, Int32 maskY) {
            Byte[][] source = (sourceSurface as SelectionTable).Bitmap;
            Int32 y1 = sourceX;
            Int32 stride = 0;

            Byte[][] mask;

            // Without a mask, one row of 0xFF as wide as the source serves every destination row,
            // because stride 0 keeps i*stride at 0 and the mask offset y1 is reset to 0.
            if (maskSurface == null) {
                maskY = 0;
                y1 = 0;
                mask = new Byte[1][];
                mask[0] = new Byte[sourceSurface.Width];
                for (int i = 0; i < mask[0].Length; i++) {
                    mask[0][i] = 0xff;
                }
            } else {
                // With a mask, stride 1 makes destination row i read mask row i, and the mask
                // offset y1 stays at sourceX.
                stride = 1;
                mask = (maskSurface as PdfGray8StripRenderingSurface).Bitmap;
            }

            for (Int32 i = 0; i < height; i++) {
                this.previousOutput.SavePage(this.surface.Bitmap[i + destY - this.surface.Bounds.Y1], (destX - this.surface.Bounds.X1) * 2, width, source[i + sourceY - sourceSurface.Bounds.Y1], sourceX * 2, mask[i * stride], y1);
            }
        }
    }
}
