/*
 * Fills a run of ARGB pixels by sampling an image stored at 3 bytes per pixel. For each output
 * pixel, the u, v pair from fontMap is shifted right by 8, clamped to the image, and read from the
 * first strip, whose rows are stored bottom-up. Alpha comes from versionSet.
 */
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Win
{
    internal class ContextDesigner : ImageQueue
    {
        internal ContextDesigner(PdfVisualImage image, BuilderSettings matrix, byte alpha) : base(image, matrix, alpha) {
            this.filterList = 3;
        }


        /// <summary>
        /// The loop is a do-while, so one pixel is written even when count is 0 or less. After each
        /// pixel, fontMap is replaced with the result of BuilderSettings.TestTemplate.
        /// </summary>
        internal override void CopyPage(int[] pixels, int index, int x, int y, int count) {
            this.fontMap.BatchBuildTemplate(x + this.nextTimer, y + this.keywordsMap, count);

            var data = (reasonCollection.ImageStream as PdfImageStream).Strips[0];
            var width = reasonCollection.Width;
            var height = reasonCollection.Height;

            do {
                int offset;

                var u = 0;
                var v = 0;
                this.fontMap.ResolveWindow(ref u, ref v);

                var px = u >> 8;
                var py = v >> 8;

                if(px < 0)
                    px = 0;
                if(px >= width)
                    px = width - 1;

                if(py < 0)
                    py = 0;
                if(py >= height)
                    py = height - 1;

                // Rows are flipped, so py 0 reads the last stored row. Example: height 10, width
                // 4, px 1, py 2 gives ((10-2-1)*4+1)*3 = 87.
                offset = ((reasonCollection.Height - py - 1) * width + px) * this.filterList;

                // The bytes at offset, +1 and +2 go to bits 16, 8 and 0.
                pixels[index] = (versionSet << (8 * 3)) +
                                    (data[offset] << (8 * 2)) +
                                    (data[offset + 1] << 8) +
                                    (data[offset + 2]);

                index++;
                this.fontMap = BuilderSettings.TestTemplate(this.fontMap);
                count--;
            } while(count > 0);
        }
    }
}
