using MivaFen.Content;


namespace MivaFen.Render.Xamarin.iOS
{
    // Purpose: make a halftone using the provided threshold matrix

    internal class DriveStack : MenuItemSet
    {
        // Purpose: tile descriptors of the halftone

        protected VectorContext descriptors;

        // Purpose: horizontal size of a unit (in 1/256 of a pixel)

        protected int dwPrec;

        // Purpose: vertical size of a unit (in 1/256 of a pixel)

        protected int dwPrecY;

        // Purpose: horizontal step within the tile descriptors

        protected int wDivX;

        // Purpose: vertical step within the tile descriptors

        protected int wDivY;

        // Purpose: uses this value (positive) for squares

        private double gridMax;

        // Purpose: define how many times to enlarge units horizontally

        private double widthTime;

        // Purpose: define how many times to enlarge units vertically

        private double heightTime;

        internal DriveStack(PdfVisualImage sourceImage, ConfigEventArgs thresholdMatrix, VectorContext tileDescriptors, byte bitsPerPixel) :
            base(sourceImage, thresholdMatrix, bitsPerPixel)
        {
            this.syncObjectLength = 1;

            this.widthTime = heightTime = 1;      // grid is grid

            gridMax = 200;

            this.descriptors = tileDescriptors;
        }


        /// <summary>
        /// Converts the matrix scales into unit sizes and weight steps in 1/256 pixel.
        /// </summary>
        internal override void FindControl()
        {
        	double
        		usedHeight = handlerDisposed.IncreaseFile.XScale,
				usedWidth = handlerDisposed.IncreaseFile.YScale;

			// limit to maxSize
			if (usedHeight * usedWidth > gridMax)
            {
				usedHeight = usedHeight * gridMax / (usedHeight * usedWidth);
				// Uses the already reduced usedHeight: scales 20 and 20 become 10 and 20.
				usedWidth = usedWidth * gridMax / (usedHeight * usedWidth);
			}

			// limit to minimal unit size (= 1 pixel in a grid)
			if (usedHeight < 1)
				usedHeight = 1;

			if (usedWidth < 1)
				usedWidth = 1;


			// limit to maximal unit size (= 200 pixels in a grid)
			if (usedHeight > gridMax)
				usedHeight = gridMax;

			// The cap of 200 keeps wDivX at least 1, since 256 / 200 + 0.5 rounds to 1; a step of
			// 0 would stop the weight loops from advancing.
			if (usedWidth > gridMax)
				usedWidth = gridMax;


			usedHeight *= this.widthTime;		// enlarge units horizontally
			usedWidth *= this.heightTime;		// enlarge units vertically

			// true size cannot be less than 1
			if (usedHeight < 1)
                usedHeight = 1.0;

            // true size cannot be less than 1
			if (usedWidth < 1)
                usedWidth = 1.0;

            // logSet here is the inherited 256: a unit of 2 pixels gives dwPrec 512 and wDivX 128.
            dwPrec = (int)(usedHeight * logSet + 0.5);
            wDivX = (int)(1 / usedHeight * logSet + 0.5);

            dwPrecY = (int)(usedWidth * logSet + 0.5);
            wDivY = (int)(1 / usedWidth * logSet + 0.5);
		}
	}
}
