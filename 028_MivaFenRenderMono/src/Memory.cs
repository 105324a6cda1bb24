/*
 * Writes colour data into a four-bytes-per-pixel strip surface through
 * previousOutput.ReduceTreeNode without any colour conversion. RegisterTemplate splits each packed
 * 32-bit colour into bytes stored red, green, blue, alpha; CopyNetwork writes the runs of a
 * scanline; ListRegistry copies rows from another PdfStripRenderingSurface<Byte> with an optional
 * gray mask. Row indexes and byte offsets are made relative to the target surface's Bounds.
 */
namespace MivaFen.Render.Mono {
    using System;
    using MivaFen.Rendering.RenderingSurfaces;

    internal class Memory : ContextLayout {

        private PdfStripRenderingSurface<Byte> surface;
        private Byte[] buffer = null;
        private const Int32 MaxPixels = 65536;

        internal Memory(PdfStripRenderingSurface<Byte> surface) {
            this.surface = surface;
            // 0x40000 bytes is four bytes for each of 65536 pixels, so RegisterTemplate can take
            // at most that many pixels per call.
            buffer = new Byte[0x40000];
        }

        internal override void CopyNetwork(ConfigDesigner scanline) {
            int width = scanline.DeployControl;
            int howMany = scanline.SelectNode();
            // Runs are 1-based, read through SelectNode's count inclusive, and x offsets are
            // multiplied by 4 bytes per pixel.
            for (int i = 1; i <= howMany; i++) {
                var run = scanline.nextQuery[i];
                previousOutput.ReduceTreeNode(this.surface.Bitmap[width - this.surface.Bounds.Y1], (run.dataEnabled - this.surface.Bounds.X1) * 4, run.wrapperDisposed, scanline.childMessage, scanline.fontToken, run.wrapperHandle);
            }
        }

        internal override void RegisterTemplate(Int32 x, Int32 y, Int32 count, Int32[] pixels, Int32 offset, Byte[] alpha, Int32 alphaOffset) {
            // A packed value 0x80FF4020 becomes bytes FF 40 20 80: red, green, blue, then alpha in
            // the last slot.
            for (Int32 i = 0; i < count; i++) {
                this.buffer[4 * i + 3] = (Byte)((pixels[offset + i] >> 24) & 0xff);
                this.buffer[4 * i + 0] = (Byte)((pixels[offset + i] >> 16) & 0xff);
                this.buffer[4 * i + 1] = (Byte)((pixels[offset + i] >> 8) & 0xff);
                this.buffer[4 * i + 2] = (Byte)((pixels[offset + i] >> 0) & 0xff);
            }

            this.previousOutput.ReduceTreeNode(this.surface.Bitmap[y - this.surface.Bounds.Y1], (x - this.surface.Bounds.X1) * 4, count, this.buffer, 0, alpha, alphaOffset);
        }

        internal override void ListRegistry(PdfRenderingSurface sourceSurface, Int32 sourceX, Int32 sourceY, Int32 width, Int32 height, Int32 destX, Int32 destY, IMaskRenderingSurface maskSurface, Int32 maskY) {
            Byte[][] source = (sourceSurface as PdfStripRenderingSurface<Byte>).Bitmap;
            Int32 y1 = sourceX;
            Int32 stride = 0;

            Byte[][] mask;

            // Without a mask, a single all-0xFF row serves every destination row, because stride 0
            // pins i*stride to 0 and the mask offset y1 is reset to 0.
            if (maskSurface == null) {
                maskY = 0;
                y1 = 0;
                mask = new Byte[1][];
                mask[0] = new Byte[sourceSurface.Width];
                for (int i = 0; i < mask[0].Length; i++) {
                    mask[0][i] = 0xff;
                }
            } else {
                stride = 1;
                mask = (maskSurface as PdfGray8StripRenderingSurface).Bitmap;
            }

            for (Int32 i = 0; i < height; i++) {
                this.previousOutput.ReduceTreeNode(this.surface.Bitmap[i + destY - this.surface.Bounds.Y1], (destX - this.surface.Bounds.X1) * 4, width, source[i + sourceY - sourceSurface.Bounds.Y1], sourceX * 4, mask[i * stride], y1);
            }
        }
    }
}
