/*
 * Reads palette indices for the ResourceDesigner path from wrapperMap, one entry per pixel, after
 * clamping x into 0..rootUrl-1 and y into 0..urlHandle-1.
 */
namespace MivaFen.Render.Win {
    using MivaFen.Content;

    internal class GroupEditor : ResourceDesigner {
        internal GroupEditor(PdfVisualImage image, StreamDesigner streamDesigner, FormStream formStream, byte alpha) : base(image, streamDesigner,
                                                                                                                            formStream, image.Palette,
                                                                                                                            alpha) {
            userData = 1;
        }

        internal override int ReplaceStream(int x, int y) {
            if (x < 0) {
                x = 0;
            }
            if (x >= rootUrl) {
                x = rootUrl - 1;
            }
            if (y < 0) {
                y = 0;
            }
            if (y >= urlHandle) {
                y = urlHandle - 1;
            }
            // The row stride is the image width: with rootUrl 4 and width 4, x 7 becomes 3 and y 2
            // reads entry 11.
            return wrapperMap[y * queryToken.Width + x];
        }
    }
}
