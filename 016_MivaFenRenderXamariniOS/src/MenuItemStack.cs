using MivaFen.Content;
using MivaFen.Core;


namespace MivaFen.Render.Xamarin.iOS
{
    // Purpose: create a halftone object for images with a color table

    internal class MenuItemStack : DriveStack
    {
        // Purpose: readonly array: contains compared gradations of the source halftone

        protected byte[] uxPillar;

        // Purpose: readonly value to state the width of the halftone

        protected int weWidth;

        // Purpose: readonly value to state the height of the halftone

        protected int weHeight;

        // Purpose: color table of the halftone

        protected byte[] thumbDirectory;

        // Purpose: states the precision of computations

        protected int address = 14;


        /// <summary>
        /// For indexed images. TestSelection yields a color index and the table holds 4 bytes per
        /// entry, so it needs 4 * (largest index + 1) bytes.
        /// </summary>
        internal MenuItemStack(PdfVisualImage sourceImage, ConfigEventArgs thresholdMatrix, VectorContext tileDescriptors, byte[] colorTable, byte bitsPerPixel) :
			base(sourceImage, thresholdMatrix, tileDescriptors, bitsPerPixel)
        {
            this.syncObjectLength = 1;  // data

            this.thumbDirectory = colorTable;

            this.weWidth = sourceImage.Width;
            this.weHeight = sourceImage.Height;

            uxPillar = (sourceImage.ImageStream as PdfImageStream).Strips[0];
        }


        /// <summary>
        /// Returns 0 unless overridden, in which case every sample uses table entry 0.
        /// </summary>
        internal virtual int TestSelection(int x, int y)
        {
            return 0;
        }


        internal virtual void ExtractTeltanex(int x, int y, int width, int height, byte[] uDaily)
        {
        }


        /// <summary>
        /// Each output pixel is a weighted average of a window of source pixels around its
        /// transformed position. width must be at least 1, because one pixel is always written.
        /// </summary>
        internal override void CloneDevice(int[] destBuffer, int destMemory, int destRow, int destCol, int width)
        {
        	handlerDisposed.DeleteDisk(destRow + valuesInstance, destCol + childData, width);

			// intensities (including already computed) in RGB of the current pixel of the halftone
			int[] intensityRGB = new int[4];

			int pixelColor = 0;     // index in color table


			// halftone tile position
			uint uTileQty = this.descriptors.UpdateConfig;
			int max_Value = (int)uTileQty << childKeywords;
            int matrixXOffset = (int)uTileQty * dwPrec >> 1;
            int matrixYOffset = (int)uTileQty * dwPrecY >> 1;

			short[] tileDescriptors = this.descriptors.DeleteMenu;
            
            do    // for each pixel in the photo
            {
                // CheckMenuItem rewrites destRow and destCol through ref, so from here on they
                // hold the transformed position.
                handlerDisposed.CheckMenuItem(ref destRow, ref destCol);

                destRow += captionSet - matrixXOffset;
                destCol += session - matrixYOffset;

                // sumW:
                intensityRGB[0] = intensityRGB[1] = intensityRGB[2] = intensityRGB[3] = 0x2000;		// exactly a half of intensity
                int sumW = 0;

                int gap_ru = destCol >> childKeywords;      // first line of the image
                int jTile = (wrapperInstance - (destCol & wrapperInstance)) * wDivY >> childKeywords;    // first vertical weight
                int gap_r = destRow >> childKeywords;      // first column of the image
                int iStart = (wrapperInstance - (destRow & wrapperInstance)) * wDivX >> childKeywords;  // first horizontal weight

                // find pixel colors

                short weight;   // weight of the pixel

                // get the pixel
                pixelColor = TestSelection(gap_r, weHeight - gap_ru - 1);

                // Each pixel is fetched before its weight is applied. The break tests run before
                // the next fetch, so nothing beyond the window is read. Coordinates are passed
                // without clamping, with rows flipped against weHeight.
                int x = gap_r, y = gap_ru; // X, Y dots
                for (; ; )  // within the lines
                {
					short fetchStartTile = tileDescriptors[jTile];    // vertical weight of the line
					int iTile = iStart;

                    for (; ; )   // within the columns
                    {
                        // The weight product is rounded back to the 16384 scale; the cast is exact
                        // because 16384 fits in a short.
                        weight = (short)((fetchStartTile * tileDescriptors[iTile] + 0x2000) >> address);
                        // accumulate the colors
                        intensityRGB[0] += thumbDirectory[pixelColor * 4] * weight;    // red
                        intensityRGB[1] += thumbDirectory[pixelColor * 4 + 1] * weight;    // green
                        intensityRGB[2] += thumbDirectory[pixelColor * 4 + 2] * weight;    // blue
                        intensityRGB[3] += thumbDirectory[pixelColor * 4 + 3] * weight;

                        sumW += weight;
                        iTile += wDivX;       // next column weight

                        if (iTile >= max_Value)
                            break;

                        x++;
                        pixelColor = TestSelection(x, weHeight - y - 1);
                    }

                    jTile += wDivY;       // next line weight

                    if (jTile >= max_Value)
                        break;

                    x = gap_r;       // reminimize
                    y++;
                    pixelColor = TestSelection(x, weHeight - y - 1);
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

                // Alpha is clamped before it is scaled by the opacity, so the result stays within
                // 8 bits: alpha 255 and opacity 128 give (32640 + 255) >> 8 = 128.
                if (intensityRGB[3] > wrapperInstance)
                    intensityRGB[3] = wrapperInstance;

                intensityRGB[3] = (intensityRGB[3] * previousVersion + VectorContext.nodeCount) >> childKeywords;


                if (intensityRGB[0] > wrapperInstance)
                    intensityRGB[0] = wrapperInstance;

                if (intensityRGB[1] > wrapperInstance)
                    intensityRGB[1] = wrapperInstance;

                if (intensityRGB[2] > wrapperInstance)
                    intensityRGB[2] = wrapperInstance;

                // Alpha above 127 sets the sign bit of the int; the bit pattern is still ARGB.
                destBuffer[destMemory] = (intensityRGB[3] << 24 ) + (intensityRGB[0] << 16) + (intensityRGB[1] << 8) + intensityRGB[2];        // pixel in ARGB

                destMemory++;

                // The matrix advances once per output pixel.
                handlerDisposed = ConfigEventArgs.PrintWindow(handlerDisposed);
                width--;
            } while (width > 0); // for each position in buffer

        }


	}
}
