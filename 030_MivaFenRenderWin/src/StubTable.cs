/*
 * Resamples a three-bytes-per-pixel image, taken from the first strip of its stream, into packed
 * ARGB ints. For each of firstHandler output pixels, PublishAssistant maps coordinates through
 * uriHandle. It then sums a neighbourhood of source pixels, weighted by products of entries from
 * the currentCaption.SortPath table. Finally it divides by the total weight, clamps each channel
 * to 0..255, stores the pixel and replaces uriHandle via SolutionStack.HideEmulator.
 */
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Graphics;

namespace MivaFen.Render.Win
{
    class StubTable : Control
    {
        protected byte[] activeColor;
        protected int userDataInitialized;
        protected int nextData;
        protected int reasonHandle = 14;

        internal StubTable (PdfVisualImage userDataCount, SolutionStack previousUserData, StoreTable propStoreID, byte optionsPosition)
            : base(userDataCount, previousUserData, propStoreID, optionsPosition)
        {
            valuesEnabled = 3;
            userDataInitialized = userDataCount.Width;
            nextData = userDataCount.Height;
            activeColor = (userDataCount.ImageStream as PdfImageStream).Strips[0];
        }

        internal override void PublishAssistant(int[] userDataCount, int previousUserData, int propStoreID, int optionsPosition, int firstHandler)
        {
            uriHandle.GeneratePackage(propStoreID + generatorToken, optionsPosition + namesDisposed, firstHandler);
            int[] argbFinal = new int[3];
            int startPos = 0;
            uint t = currentCaption.QuoteFunction;
            int t8 = (int)t << 8;
            int tva = (int)t * lastVersion >> 1;
            int tvc = (int)t * variableHandle >> 1;
            short[] weightedTable = currentCaption.SortPath;
            // The do-while writes at least one pixel, even when firstHandler is 0.
            do
            {
                uriHandle.FormatPath(ref propStoreID, ref optionsPosition);

                propStoreID += colorAvailable - tva;
                optionsPosition += parentHandler - tvc;
                argbFinal[0] = argbFinal[1] = argbFinal[2] = 8192;

                int yii = optionsPosition >> 8;
                int os4 = ((255 - (optionsPosition & 0xff)) * keywordsInitialized) >> 8;

                int weightSum = 0;
                int y, xx = 0;
                int z = propStoreID >> 8;
                int os3 = ((255 - (propStoreID & 0xff)) * uriCollection) >> 8;

                int oz = os3;
                int x = z;

                int yy = yii, yc;

                do
                {
                    yc = yy;

                    // Rows outside the image repeat the nearest edge row, and columns are clamped
                    // the same way below.
                    if (yc < 0)
                        yc = 0;
                    else if (yc >= nextData)
                        yc = nextData - 1;
                    int os = weightedTable[os4];
                    xx = oz;
                    do
                    {


                        y = x;
                        if (y < 0)
                            y = 0;
                        else if (y >= userDataInitialized)
                            y = userDataInitialized - 1;

                        // Source rows are read from the bottom, as row nextData - 1 - yc, at three
                        // bytes per pixel.
                        startPos = (((nextData - 1 - yc) * userDataInitialized) + y) * valuesEnabled;
                        // Each weight is a product of two table entries, rounded by 8192 and
                        // shifted by reasonHandle, which is 14, so the product is divided by
                        // 16384.
                        int weight = (os * weightedTable[xx] + 8192) >> reasonHandle;

                        argbFinal[0] += activeColor[startPos] * weight;
                        argbFinal[1] += activeColor[startPos + 1] * weight;
                        argbFinal[2] += activeColor[startPos + 2] * weight;
                        weightSum += weight;

                        // The table index advances by uriCollection per column and by
                        // keywordsInitialized per row, and each loop ends once its index reaches t
                        // << 8.
                        xx += uriCollection; 
                        if (xx >= t8) break;
                        x++;
                    } while (true);
                    os4 += keywordsInitialized;
                    if (os4 >= t8) break;
                    x = z;
                    yy++;
                } while (true);

                argbFinal[0] /= weightSum;
                argbFinal[1] /= weightSum;
                argbFinal[2] /= weightSum;

                if (argbFinal[0] < 0)
                    argbFinal[0] = 0;
                if (argbFinal[1] < 0)
                    argbFinal[1] = 0;
                if (argbFinal[2] < 0)
                    argbFinal[2] = 0;
                if (argbFinal[0] > 255)
                    argbFinal[0] = 255;
                if (argbFinal[1] > 255)
                    argbFinal[1] = 255;
                if (argbFinal[2] > 255)
                    argbFinal[2] = 255;
                // Alpha is (255*firstQuery + 255) >> 8, so 255 gives 255 and 0 gives 0.
                userDataCount[previousUserData] = ((((255 * firstQuery + 255) >> 8)) << 24) + (argbFinal[0] << 16) + (argbFinal[1] << 8) + argbFinal[2];
                previousUserData++;

                uriHandle = SolutionStack.HideEmulator(uriHandle);
                firstHandler--;
            } while (firstHandler > 0);
        }
    }
}
