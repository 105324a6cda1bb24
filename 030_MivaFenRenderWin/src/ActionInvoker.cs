/*
 * Reads each palette index as one byte of the image's first strip, row-major, for
 * ComponentCollection; pixel (2,3) of a 5-wide image is byte 3*5+2 = 17.
 */
namespace MivaFen.Render.Win {
    using MivaFen.Content;
    using MivaFen.Core;

    internal class ActionInvoker : ComponentCollection {
        internal ActionInvoker(PdfVisualImage image, StreamDesigner streamDesigner, byte alpha) : base(image, streamDesigner, image.Palette, alpha) {
            userData = 1;
        }

        internal override int ReplaceStream(int x, int y) {
            byte[] data = (queryToken.ImageStream as PdfImageStream).Strips[0];
            return data[y * queryToken.Width + x];
        }
    }
}
