using MivaFen.Content;
using MivaFen.Core;


namespace MivaFen.Render.Xamarin.iOS
{
    // Purpose: produce a halftone of an RGBA image with an optional alpha filter

    internal class PackageToken : DriveStack
    {
        /// <summary>
        /// Optional mask; when set, its output replaces the alpha of every pixel written here.
        /// </summary>
        private MenuItemSet reasonInstance;

        // Purpose: readonly value to state the source of information for halftoning

        protected byte[] uxPillar;

        // Purpose: readonly value to state the width of the halftone

        protected int weWidth;

        // Purpose: readonly value to state the height of the halftone

        protected int weHeight;

        // Purpose: states the precision of computations

        protected int address = 14;


        internal PackageToken(PdfVisualImage sourceImage, ConfigEventArgs thresholdMatrix, VectorContext tileDescriptors, byte bitsPerPixel, MenuItemSet alphaFilter) :
            base(sourceImage, thresholdMatrix, tileDescriptors, bitsPerPixel)
        {
            // Four bytes per pixel in R, G, B, A order; this is also the stride used in
            // CloneDevice.
            this.syncObjectLength = 4;     // data + opacity

            this.weWidth = sourceImage.Width;
            this.weHeight = sourceImage.Height;

            this.reasonInstance = alphaFilter;

            uxPillar = (sourceImage.ImageStream as PdfImageStream).Strips[0];
        }


        internal override void CloneDevice(int[] destBuffer, int destMemory, int destRow, int destCol, int width)
        {
            handlerDisposed.DeleteDisk(destRow + valuesInstance, destCol + childData, width);

            // intensities (including already computed) in RGB of the current pixel of the halftone
            int[] intensityRGB = new int[4];	// RGBA

            int iRGBc = 0;		// color, index in the halftone


            // halftone tile position
            int destBase = destMemory;
            uint uTileQty = this.descriptors.UpdateConfig;
            int max_Value = (int)uTileQty << childKeywords;
            int matrixXOffset = (int)uTileQty * dwPrec >> 1;
            int matrixYOffset = (int)uTileQty * dwPrecY >> 1;

            short[] tileDescriptors = this.descriptors.DeleteMenu;

            // The mask is filled before the loop, because CheckMenuItem overwrites destRow and
            // destCol; it gets the same start position and width. destBase keeps the start, since
            // destMemory advances.
            int[] maskBuffer = new int[width];
            if (reasonInstance != null)
                reasonInstance.CloneDevice(maskBuffer, 0, destRow, destCol, width);

            do    // for each pixel in the photo
            {

                handlerDisposed.CheckMenuItem(ref destRow, ref destCol);

                destRow += captionSet - matrixXOffset;
                destCol += session - matrixYOffset;

                intensityRGB[0] = intensityRGB[1] = intensityRGB[2] = intensityRGB[3] = 0x2000;  // exactly a half of intensity

                int sumW = 0;

                int gap_ru = destCol >> childKeywords;      // first line of the image
                int jTile = (wrapperInstance - (destCol & wrapperInstance)) * wDivY >> childKeywords;    // first vertical weight
                int gap_r = destRow >> childKeywords;      // first column of the image
                int iStart = (wrapperInstance - (destRow & wrapperInstance)) * wDivX >> childKeywords;  // first horizontal weight

                // find a pixel into the image: the border pixels are repeated outside of the image
                short weight;       // weight of the pixel

                int x, y; // X, Y dots

                int column = gap_r, line = gap_ru;

                for (; ; )  // within the lines
                {
                    // Coordinates outside the image repeat the nearest edge pixel, for rows and
                    // columns alike.
                    y = line;
                    if (y < 0)       // negative y: using the first line
                        y = 0;
                    else if (y >= weHeight)       // past-bottom y: using the last line
                        y = weHeight - 1;

					short fetchStartTile = tileDescriptors[jTile];    // vertical weight of the line
					int iTile = iStart;

                    for (; ; )   // within the columns
                    {
                        x = column;

                        // process any value of x
                        if (x < 0)
                            x = 0;
                        else if (x >= weWidth)
                            x = weWidth - 1;

                        // Rows are stored bottom-up: with weWidth 10, weHeight 5, x 3 and y 0 the
                        // offset is ((5 - 0 - 1) * 10 + 3) * 4 = 172.
                        iRGBc = ((weHeight - y - 1) * weWidth + x) * syncObjectLength;

						// Same rounded product as in MenuItemStack, with 16384 as full weight.
						weight = (short)((fetchStartTile * tileDescriptors[iTile] + 0x2000) >> address);
                        intensityRGB[0] += (byte) uxPillar[iRGBc] * weight;    // red
                        intensityRGB[1] += (byte) uxPillar[iRGBc + 1] * weight;    // green
                        intensityRGB[2] += (byte) uxPillar[iRGBc + 2] * weight;    // blue
                        intensityRGB[3] += (byte) uxPillar[iRGBc + 3] * weight;

                        sumW += weight;
                        iTile += wDivX;       // next column weight

                        if (iTile >= max_Value)
                            break;

                        column++;
                    }

                    jTile += wDivY;       // next line weight

                    if (jTile >= max_Value)
                        break;

                    column = gap_r;
                    line++;
                }


                // in most cases this just should remove all fractions
                intensityRGB[0] /= sumW;
                intensityRGB[1] /= sumW;
                intensityRGB[2] /= sumW;
                intensityRGB[3] /= sumW;

                if (intensityRGB[0] < 0)     // control thresholds 
                    intensityRGB[0] = 0;

                if (intensityRGB[1] < 0)
                    intensityRGB[1] = 0;

                if (intensityRGB[2] < 0)
                    intensityRGB[2] = 0;

                if (intensityRGB[3] < 0)
                    intensityRGB[3] = 0;

                if (intensityRGB[3] > wrapperInstance)
                    intensityRGB[3] = wrapperInstance;


                if (intensityRGB[0] > wrapperInstance)
                    intensityRGB[0] = wrapperInstance;

                if (intensityRGB[1] > wrapperInstance)
                    intensityRGB[1] = wrapperInstance;

                if (intensityRGB[2] > wrapperInstance)
                    intensityRGB[2] = wrapperInstance;

                // Operator precedence makes this ((alpha * opacity + 255) >> 8) << 24. Alpha was
                // clamped to 255 first, so the shifted value fits in 8 bits.
                destBuffer[destMemory] = ((intensityRGB[3] * previousVersion + VectorContext.nodeCount) >> childKeywords << 24) + (intensityRGB[0] << 16) + (intensityRGB[1] << 8) + intensityRGB[2];

                destMemory++;

                handlerDisposed = ConfigEventArgs.PrintWindow(handlerDisposed);
                width--;
            } while (width > 0); // for each position in buffer

            if (reasonInstance != null)
            {
                for (int i = 0; i < maskBuffer.Length; ++i)
                {
                    // Only the RGB bytes are kept. The low byte of each mask value, scaled by the
                    // opacity, becomes the alpha: mask byte 200 with opacity 255 gives (51000 +
                    // 255) >> 8 = 200. maskBuffer has the original width, since width is counted
                    // down in the loop.
                    destBuffer[destBase + i] = (destBuffer[destBase + i] & 0xFFFFFF) + ((maskBuffer[i] & 0xFF) * previousVersion + VectorContext.nodeCount >> childKeywords << 24);
                }
            }
        }

    }
}
