/*
 * Fills output pixels by nearest-neighbor lookup in an image stored as three bytes per pixel. For
 * each pixel it takes the source coordinate from filterInitialized, drops the 8 fractional bits
 * and clamps it to the image. It then packs the three bytes into red, green and blue, with the
 * fixed alpha in keywordsInitialized.
 */
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace SeldaZo
{
    internal class GroupResolver : ActivityToken
    {
        #region Constructors
        internal GroupResolver(PdfVisualImage image, ResourceDictionary context, byte alpha)
            : base(image, context, alpha)
        {
            // Bytes per pixel; the buffer offset below is multiplied by it.
            addressMap = 3;
        }
        #endregion

        #region Methods
        internal override void UnregisterForm(int[] pixels, int index, int x, int y, int count)
        {
            filterInitialized.SaveQueue(x + messageList, y + messagePosition, count);

            byte[] buf = (versionMap.ImageStream as PdfImageStream).Strips[0];
            int width = versionMap.Width;
            int height = versionMap.Height;
            do
            {
                int offset;
                int x0 = 0;
                int y0 = 0;
                filterInitialized.UpdateCondition(ref x0, ref y0);
                int xt = x0 >> 8;
                int yt = y0 >> 8;
                if (xt < 0)
                {
                    xt = 0;
                }
                if (xt >= width)
                {
                    xt = width - 1;
                }
                if (yt < 0)
                {
                    yt = 0;
                }
                if (yt >= height)
                {
                    yt = height - 1;
                }
                // Rows are counted from the bottom of the buffer: in an image of height 10, yt = 0
                // reads row index 9.
                offset = ((versionMap.Height - yt - 1) * width + xt) * addressMap;
                pixels[index] = (keywordsInitialized << 24) | (buf[offset] << 16) | (buf[offset + 1] << 8) | (buf[offset + 2]);

                index++;
                filterInitialized = ResourceDictionary.ViewSolution(filterInitialized);
                count--;
            }
            while (count > 0);
        }
        #endregion
    }
}
