using MivaFen.Content;
using MivaFen.Core;


namespace MivaFen.Render.Xamarin.iOS
{
    // Purpose: produce a continuous tone image using the photo pixels and a provided threshold matrix

    internal class IconToken : MenuItemStack
    {
        private int clipX;

        private int clipY;

		/// <summary>
		/// With 10 pixels per line each line takes 2 bytes; the trailing bits of the last byte are
		/// padding.
		/// </summary>
		private int rasterWidth;         // the line width of the bitmap rounded up to byte

        private byte[] newColors;            // line buffer

		internal IconToken(PdfVisualImage sourceImage, ConfigEventArgs thresholdMatrix, VectorContext tileDescriptors, byte[] colorTable, byte bitsPerPixel)
			: base(sourceImage, thresholdMatrix, tileDescriptors, colorTable, bitsPerPixel)
		{
			this.syncObjectLength = 1;   // data
            clipY = 8;              // byte
            clipX = 1;            // mask of one pixel

            rasterWidth = (weWidth + 7) / 8;
            // ExtractTeltanex writes columns * lines bytes here, so one sampling window must not
            // exceed 65536 pixels.
            newColors = new byte[65536];
        }


        /// <summary>
        /// Always 0; this class reads pixels in windows through ExtractTeltanex instead.
        /// </summary>
        internal override int TestSelection(int x, int y)   // 0 or 1
        {
            return 0;
        }

        // Purpose: fill in the provided buffer with pixels from the image (only one pixel per component)

        internal override void ExtractTeltanex(int xStart, int yStart, int width, int height, byte[] buffer)
        {
            int x_Index,      // pixel of the Source
                y_Index;      // line of the Source

            int iData;            // position within the Source

            int bitPos;          // position of the pixel within the byte
            byte bitMask;         // the byte which contains the pixel
            byte chooser = 0;    // temporary buffer

            byte[] pictureData = uxPillar;
            int ux = 0;
            for (int yTemp = 0; yTemp < height; yTemp++)  // form the line
            {
                y_Index = yStart + yTemp;

                if (y_Index < 0)    // extend the first line
                    y_Index = 0;
                else if (y_Index >= weHeight)   // extend the last line
                    y_Index = weHeight - 1;

                int linePos = y_Index * rasterWidth;    // offset of the line

                int xTemp = 0;
                x_Index = xStart + xTemp;

                if (x_Index < 0)  // at first pixel fill in the buffer with its value
                {
                    x_Index = 0;   // normalize

                    iData = linePos + x_Index;  // position within the Source

                    bitMask = pictureData[iData];  // get the byte which contains the needed pixel
                    bitPos = 7;             // first pixel in byte
                    // Bit 7 of the first byte is pixel 0; shifting a byte right by 7 leaves only
                    // that bit, so no mask is needed.
                    chooser = (byte)((bitMask >> bitPos));

                    buffer[yTemp * width + xTemp] = chooser;    // put the pixel
                    xTemp++;

                    while (xStart + xTemp < 0) // fill another part of the row of the buffer with the same value
                    {
                        buffer[yTemp * width + xTemp] = chooser;
                        xTemp++;
                    }
                }

                // the gradation of the pixels
                for (ux = System.Math.Min(width, weWidth - xStart); xTemp < ux; xTemp++)
                {
                    // For xStart 95, width 8 and weWidth 100, pixels 95 to 99 are read and the
                    // last 3 slots repeat pixel 99.
                    x_Index = xStart + xTemp;    // position in the Source

                    // Pixels are packed most significant bit first: x 10 is in byte 1, bit 5.
                    iData = linePos + x_Index / clipY; // position within the Source

                    bitPos = 7 - x_Index % clipY;      // position of the pixel within the byte

                    chooser = (byte)((pictureData[iData] >> bitPos) & clipX);   // get the pixel from the Source

                    buffer[yTemp * width + xTemp] = chooser;
                }

                // chooser still holds the last pixel read in this row.
                for (; xTemp < width; xTemp++)  // extend the last pixel of the row if run out of the page
                    buffer[yTemp * width + xTemp] = chooser;
            }
        }

        internal override void CloneDevice(int[] destBuffer, int destMemory, int destRow, int destCol, int width)
        {
            handlerDisposed.DeleteDisk(destRow + valuesInstance, destCol + childData, width);
			
            int grayIntensity = 0;     // intensity of the current pixel of the halftone
            int pixel = 0;             // intensity of the currently processed pixel of the image
            int sumAllWeights = 0,    // sum of the all weights
				weight;         // weight of the currently processed pixel

			// halftone tile position
			uint uTileQty = this.descriptors.UpdateConfig;
			// Weight indices run up to tileNodes * 256; with 4 tiles the loops stop at 1024.
			int max_Value = (int)uTileQty << childKeywords;
            int matrixXOffset = (int)uTileQty * dwPrec >> 1;
            int matrixYOffset = (int)uTileQty * dwPrecY >> 1;

			short[] tileDescriptors = this.descriptors.DeleteMenu;

            do    // for each pixel in the photo
            {

                handlerDisposed.CheckMenuItem(ref destRow, ref destCol);

                // Positions are in 1/256 pixel: the integer part selects the source pixel, and the
                // low 8 bits pick the first weight.
                destRow += captionSet - matrixXOffset;
                destCol += session - matrixYOffset;

                grayIntensity = 0x2000;		// exactly a half of intensity
                sumAllWeights = 0;

                int gap_r = destRow >> childKeywords;      // first column of the Source
                int gap_ru = destCol >> childKeywords;     // first line of the Source
				int jTile = (wrapperInstance - (destCol & wrapperInstance)) * wDivY >> childKeywords;    // first vertical weight
                int iStart = (wrapperInstance - (destRow & wrapperInstance)) * wDivX >> childKeywords;  // first horizontal weight

                // Must match the iteration count of the column loop below: iStart 0, wDivX 14 and
                // a limit of 1024 give 74 columns.
                int columns = (max_Value - iStart + wDivX - 1) / wDivX;
                int lines = (max_Value - jTile + wDivY - 1) / wDivY;

                // The row index is flipped against weHeight, so the window starts lines rows above
                // the flipped row.
                ExtractTeltanex(gap_r, weHeight - gap_ru - lines, columns, lines, newColors);

                int line = 0;

                do  // within the lines
                {
					short fetchStartTile = tileDescriptors[jTile];    // vertical weight of the line
					int iTile = iStart;
                    int column = 0;

                    do   // within the columns
                    {
                        // Each bit becomes 0 or 255.
                        pixel = wrapperInstance * newColors[line * columns + column];

                        // The product of two weights on the 16384 scale is brought back to that
                        // scale with rounding: 16384 and 8192 give 8192.
                        weight = (fetchStartTile * tileDescriptors[iTile] + 0x2000) >> address;

                        grayIntensity += pixel * weight;
                        sumAllWeights += weight;
                        iTile += wDivX;
                        column++;
                    } while (iTile < max_Value);

                    jTile += wDivY;
                    line++;
                } while (jTile < max_Value);

                grayIntensity /= sumAllWeights;

                if (grayIntensity < 0)     // use threshold
                    grayIntensity = 0;
                else if (grayIntensity > wrapperInstance)
                    grayIntensity = wrapperInstance;

				// 3 bytes are necessary (while only one is always 0)
				destBuffer[destMemory] = unchecked((int)0xFF000000) +
						(grayIntensity << 16) + (grayIntensity << 8) + grayIntensity;

				destMemory++;

                // The returned matrix replaces the current one and is read by CheckMenuItem for
                // the next pixel.
                handlerDisposed = ConfigEventArgs.PrintWindow(handlerDisposed);
                // The loop writes at least one pixel even when width is 0.
                width--;
            } while (width > 0);
        }
    }
}
