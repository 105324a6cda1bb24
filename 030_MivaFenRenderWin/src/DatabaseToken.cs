/*
 * Samples the same way as the three-byte variant, but for images at 4 bytes per pixel, taking
 * alpha from each pixel's fourth byte instead of versionSet. fontMap supplies 24.8 u, v
 * coordinates for each output pixel, which are clamped to the image and read bottom-up from the
 * first strip.
 */
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Win
{
    internal class DatabaseToken : ImageQueue
    {
        internal DatabaseToken(PdfVisualImage image, BuilderSettings matrix, byte alpha) : base(image, matrix, alpha) {
            this.filterList = 4;
        }

        /// <summary>
        /// Writes at least one pixel because of the do-while; fontMap advances through
        /// BuilderSettings.TestTemplate after each pixel.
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

                // Example: height 10, width 4, px 1, py 2 gives ((10-2-1)*4+1)*4 = 116.
                offset = ((reasonCollection.Height - py - 1) * width + px) * this.filterList;

                // The fourth byte becomes bits 24 to 31; the first three go to bits 16, 8 and 0.
                pixels[index] = (data[offset + 3] << (8 * 3)) +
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
