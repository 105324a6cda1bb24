/*
 * Resamples a palette-indexed image into a run of packed 32-bit ARGB destination pixels. Each
 * source sample is a palette index obtained through SampleIndex, which clamps the coordinate to
 * the image and flips the row before calling the virtual TestControl. Here TestControl returns 0
 * and RemoveVector does nothing, so decoding the indices is left to overrides. AllocateCommand
 * uses the same weighted-window scheme as the other brushes, but it accumulates the four palette
 * bytes of each index and scales the averaged fourth byte by the brush transparency to form alpha.
 */
using MivaFen.Graphics;

namespace MivaFen.Render.Uwp
{
    /// <summary>
    /// Palette-indexed bitmap brush.
    /// </summary>
    internal class BitmapStream : ConfigProvider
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
        /// Palette (4 bytes per entry).
        /// </summary>
        protected byte[] versionCollection;

        protected int urlPosition = 14;


        /// <summary>
        /// Initializes brush.
        /// </summary>
        /// <param name="keywordsSet">Source bitmap.</param>
        /// <param name="handlerInstance">Transformation matrix (calculated for 1.0f, 1.0f factors).</param>
        /// <param name="pathInitialized">Palette.</param>
        /// <param name="sessionLength">Transparency factor (0-255).</param>
        internal BitmapStream(Content.PdfVisualImage keywordsSet, NodeTable handlerInstance, GroupDictionary wrapperCollection, byte[] pathInitialized, byte sessionLength)
            : base(keywordsSet, handlerInstance, wrapperCollection, sessionLength)
        {
            // One sample per pixel; the palette, not the pixel data, supplies the colour bytes.
            filterEnabled = 1;
            versionCollection = pathInitialized;

            keywordsInstance = keywordsSet.Width;
            managerInitialized = keywordsSet.Height;

            generatorList = (keywordsSet.ImageStream as MivaFen.Core.PdfImageStream).Strips[0];
        }


        /// <summary>
        /// Returns the palette index at specified coordinates.
        /// </summary>
        /// <param name="keywordsSet">X coordinate.</param>
        /// <param name="handlerInstance">Y coordinate.</param>
        /// <returns>Palette index.</returns>
        internal virtual int TestControl(int keywordsSet, int handlerInstance)
        {
            return 0;
        }


        internal virtual void RemoveVector(int keywordsSet, int handlerInstance, int wrapperCollection, int pathInitialized, byte[] sessionLength)
        {

        }


        /// <summary>
        /// Clamping repeats the border for taps outside the image. The row is flipped so that row 0
        /// reads the last stored row; e.g. height 4 maps row 0 to 3.
        /// </summary>
        private int SampleIndex(int x, int row)
        {
            if (x >= keywordsInstance) x = keywordsInstance - 1;
            if (x < 0) x = 0;
            if (row >= managerInitialized) row = managerInitialized - 1;
            if (row < 0) row = 0;
            return TestControl(x, managerInitialized - row - 1);
        }


        /// <summary>
        /// Each pass of the do-while writes one destination pixel at handlerInstance and then
        /// advances it; sessionLength counts the passes.
        /// </summary>
        internal override void AllocateCommand(int[] keywordsSet, int handlerInstance, int wrapperCollection, int pathInitialized, int sessionLength)
        {
            messageCollection.UnregisterNetwork(wrapperCollection + urlDisposed, pathInitialized + pathPosition, sessionLength);

            int[] c = new int[4];
            int a = 0;

            uint webModel = messageList.ExitDockingPane;

            int scriptCollection = (int)webModel << 8;
            int webProcessTable = ((int)webModel * nextAddress) >> 1;
            int optionsNavigator = ((int)webModel * rootCancel) >> 1;

            var qc = messageList.CheckGroup;

            do
            {
                messageCollection.AddMenu(ref wrapperCollection, ref pathInitialized);

                wrapperCollection += userDataCount - webProcessTable;
                pathInitialized += userDataID - optionsNavigator;

                // All four sums, alpha included, start at 8192 rather than zero before the
                // weighted taps are added.
                c[0] = c[1] = c[2] = c[3] = (1 << 13);

                int ha1 = pathInitialized >> 8;
                int wa1 = ((255 - (pathInitialized & 255)) * managerHandle) >> 8;

                int samplesForm = 0;

                int xsamples1 = wrapperCollection >> 8;
                int ysamples1 = ((255 - (wrapperCollection & 255)) * handlerSet) >> 8;

                int tileValues = ysamples1;
                // The index is fetched before each tap is weighted: here for the window's first
                // pixel, then after every column step and every row change, so a always matches
                // (xy1, ry).
                a = SampleIndex(xsamples1, ha1);

                //  for each row in the destination
                int xy1 = xsamples1;
                int ry = ha1;

                while (true)
                {
                    int ws = qc[wa1];
                    tileValues = ysamples1;
                    //  for each pixel in the row
                    while (true)
                    {
                        int j = (ws * qc[tileValues] + (1 << 13)) >> urlPosition;

                        // Each palette entry spans four bytes, so index 5 reads bytes 20-23. An
                        // index past the palette adds no colour, yet its weight still counts in
                        // samplesForm.
                        if (a >= 0 && a * 4 + 3 < versionCollection.Length)
                        {
                            c[0] += versionCollection[a * 4 + 0] * j;
                            c[1] += versionCollection[a * 4 + 1] * j;
                            c[2] += versionCollection[a * 4 + 2] * j;
                            c[3] += versionCollection[a * 4 + 3] * j;
                        }
                        samplesForm += j;
                        tileValues += handlerSet;
                        if (tileValues >= (int)scriptCollection)
                            break;
                        xy1++;
                        a = SampleIndex(xy1, ry);
                    }
                    wa1 += managerHandle;
                    if (wa1 >= (int)scriptCollection)
                        break;
                    xy1 = xsamples1;
                    ry++;
                    a = SampleIndex(xy1, ry);
                }
                //  destination pixel values
                c[0] /= samplesForm;
                c[1] /= samplesForm;
                c[2] /= samplesForm;
                c[3] /= samplesForm;
                //  clamp
                if (c[0] < 0) c[0] = 0;
                if (c[1] < 0) c[1] = 0;
                if (c[2] < 0) c[2] = 0;
                if (c[3] < 0) c[3] = 0;
                // Alpha is clamped before scaling so its product with propStoreSet stays within 8
                // bits; e.g. 255 with a transparency of 128 gives (32640 + 255) >> 8 = 128.
                if (c[3] > 255) c[3] = 255;
                //  apply transparency
                c[3] = (c[3] * propStoreSet + 255) >> 8;
                // Colour channels are clamped after alpha, since each must fit its 8-bit field in
                // the packed value.
                if (c[0] > 255) c[0] = 255;
                if (c[1] > 255) c[1] = 255;
                if (c[2] > 255) c[2] = 255;
                //  write output
                keywordsSet[handlerInstance] = (c[3] << 24) | (c[0] << 16) | (c[1] << 8) | c[2];
                handlerInstance++;
                messageCollection = NodeTable.CopyDeployment(messageCollection);
            } while (--sessionLength > 0);
        }

    }
}
