/*
 * Resamples a source image stored as three bytes per pixel into a run of packed 32-bit destination
 * pixels. The constructor caches the image size and the first strip of its stream. AllocateCommand
 * then handles one destination pixel per pass: it passes the coordinate through
 * messageCollection.AddMenu, reads the result as 8.8 fixed point, sums weighted source pixels over
 * a window starting at the whole part, and divides by the summed weights. Each weight is the
 * product of two qc entries, one for the row and one for the column, and the window ends when
 * either offset reaches scriptCollection.
 */
using MivaFen.Graphics;

namespace MivaFen.Render.Uwp
{
    /// <summary>
    /// Bitmap brush for 3 bytes per pixel images.
    /// </summary>
    internal class ActivityProvider : ConfigProvider
    {
        /// <summary>
        /// Pixel data.
        /// </summary>
        protected byte[] generatorList;

        /// <summary>
        /// Bitmap width.
        /// </summary>
        protected int keywordsInstance;

        /// <summary>
        /// Bitmap height.
        /// </summary>
        protected int managerInitialized;

        /// <summary>
        /// Right shift applied to the product of two qc entries: after adding 8192 for rounding,
        /// the product is divided by 16384.
        /// </summary>
        protected int urlPosition = 14;


        /// <summary>
        /// Initializes brush.
        /// </summary>
        /// <param name="keywordsSet">Source bitmap.</param>
        /// <param name="handlerInstance">Transformation matrix (calculated for 1.0f, 1.0f factors).</param>
        /// <param name="pathInitialized">Transparency factor (0-255).</param>
        internal ActivityProvider(Content.PdfVisualImage keywordsSet, NodeTable handlerInstance, GroupDictionary wrapperCollection, byte pathInitialized)
            : base(keywordsSet, handlerInstance, wrapperCollection, pathInitialized)
        {
            // Bytes per pixel; the source index below is scaled by this to land on the first of a
            // pixel's three bytes.
            filterEnabled = 3;
            keywordsInstance = keywordsSet.Width;
            managerInitialized = keywordsSet.Height;

            generatorList = (keywordsSet.ImageStream as MivaFen.Core.PdfImageStream).Strips[0];
        }


        internal override void AllocateCommand(int[] keywordsSet, int handlerInstance, int wrapperCollection, int pathInitialized, int sessionLength)
        {
            messageCollection.UnregisterNetwork(wrapperCollection + urlDisposed, pathInitialized + pathPosition, sessionLength);

            int[] c = new int[3];
            int a = 0;

            uint webModel = messageList.ExitDockingPane;

            // Loop bound for both weight offsets: webModel expressed with 8 fractional bits.
            int scriptCollection = (int)webModel << 8;
            int webProcessTable = ((int)webModel * nextAddress) >> 1;
            int optionsNavigator = ((int)webModel * rootCancel) >> 1;

            var qc = messageList.CheckGroup;

            do
            {
                messageCollection.AddMenu(ref wrapperCollection, ref pathInitialized);

                wrapperCollection += userDataCount - webProcessTable;
                pathInitialized += userDataID - optionsNavigator;

                c[0] = c[1] = c[2] = 1 << 13;

                // The whole row comes from the 8.8 value, and wa1 starts lower the larger the
                // fraction; e.g. pathInitialized 0x0A80 gives row 10 and wa1 = (127 *
                // managerHandle) >> 8.
                int ha1 = pathInitialized >> 8;
                int wa1 = ((255 - (pathInitialized & 255)) * managerHandle) >> 8;

                int samplesForm = 0;

                int xsamples1 = wrapperCollection >> 8;
                int ysamples1 = ((255 - (wrapperCollection & 255)) * handlerSet) >> 8;

                //  for each row in the destination
                int ry = ha1;

                int regionX;
                int regionY;


                int tileValues = ysamples1;
                int xy1 = xsamples1;
                while (true)
                {
                    // Rows outside the image reuse the nearest edge row, so taps above or below it
                    // repeat the border.
                    regionY = ry;
                    if (regionY < 0)
                    {
                        regionY = 0;
                    }
                    else if (regionY >= managerInitialized)
                    {
                        regionY = managerInitialized - 1;
                    }

                    tileValues = ysamples1;
                    int ws = qc[wa1];
                    //  for each pixel in the row
                    while (true)
                    {
                        regionX = xy1;
                        if (regionX < 0)
                        {
                            regionX = 0;
                        }
                        else if (regionX >= keywordsInstance)
                        {
                            regionX = keywordsInstance - 1;
                        }

                        // Rows are read bottom-up: with height 4, width 10, regionY 0 and regionX
                        // 2, the offset is ((4 - 0 - 1) * 10 + 2) * 3 = 96.
                        a = ((managerInitialized - regionY - 1) * keywordsInstance + regionX) * filterEnabled;

                        int j = (ws * qc[tileValues] + (1 << 13)) >> urlPosition;

                        // A tap whose bytes fall outside the strip adds no colour, but its weight
                        // still enters samplesForm and so lowers the result.
                        if (a >= 0 && a + 2 < generatorList.Length)
                        {
                            c[0] += generatorList[a + 0] * j;
                            c[1] += generatorList[a + 1] * j;
                            c[2] += generatorList[a + 2] * j;
                        }
                        samplesForm += j;
                        tileValues += handlerSet;
                        if (tileValues >= (int)scriptCollection)
                            break;
                        xy1++;
                    }
                    wa1 += managerHandle;
                    if (wa1 >= (int)scriptCollection)
                        break;
                    xy1 = xsamples1;
                    ry++;
                }
                //  destination pixel values
                c[0] /= samplesForm;
                c[1] /= samplesForm;
                c[2] /= samplesForm;
                //  clamp
                if (c[0] < 0) c[0] = 0;
                if (c[1] < 0) c[1] = 0;
                if (c[2] < 0) c[2] = 0;
                if (c[0] > 255) c[0] = 255;
                if (c[1] > 255) c[1] = 255;
                if (c[2] > 255) c[2] = 255;
                //  write output
                keywordsSet[handlerInstance] = (255 * propStoreSet + 255 >> 8 << 24) | (c[0] << 16) | (c[1] << 8) | c[2];
                handlerInstance++;
                messageCollection = NodeTable.CopyDeployment(messageCollection);
            } while (--sessionLength > 0);
        }
    }
}
