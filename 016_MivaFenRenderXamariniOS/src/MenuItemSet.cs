using MivaFen.Content;


namespace MivaFen.Render.Xamarin.iOS
{
    // Purpose: creates a general object over which the specified halftones can be made

    // Interface: use SaveTextFile property to get or set the matrix; RebuildDatabase gives the source image;
    // call CloneDevice to fill in another part of the halftone

    internal class MenuItemSet
    {
        // Purpose: number of elements to use in a tile

        protected const int logSet = 256;	// one part over a pixel precision or number of elements to use in a tile

        // Purpose: precision of computations (2^this)

        protected const int childKeywords = 8;              // degree of precision of computations: 256 shades of gray

        // Purpose: (logSet - 1)

        protected const int wrapperInstance = 255;           // gray intensity mask

        protected PdfVisualImage queryHeader;

        // Purpose: the horizontal offset of the sampling position

        protected int captionSet;

        // Purpose: the vertical offset of the sampling position

        protected int session;

        // Purpose: to correct values of the horizontal coordinate

        protected double valuesInstance;

        // Purpose: to correct values of the vertical coordinate

        protected double childData;

        /// <summary>
        /// Number of source bytes per pixel: 1 for indexed or bit images, 4 for RGBA.
        /// </summary>
        protected int syncObjectLength;

        protected ConfigEventArgs handlerDisposed;

        // Purpose: opacity applied to the produced pixels

        protected byte previousVersion;


        internal MenuItemSet(PdfVisualImage sourceImage, ConfigEventArgs thresholdMatrix, byte bitsPerPixel)
        {
            this.queryHeader = sourceImage;

            this.handlerDisposed = thresholdMatrix;

            // Used as an opacity multiplier on alpha: 255 keeps it, and 128 roughly halves it.
            this.previousVersion = bitsPerPixel;

            // entirely arbitrary constants to start from medium level:

            valuesInstance = childData = 0.5;

            // 128 is half a pixel in the 1/256 units used by the subclasses, added to every
            // transformed position.
            captionSet = session = logSet >> 1;   // diameter of a tile = a half
        }


        /// <summary>
        /// CloneDevice implementations replace this matrix once per pixel through PrintWindow, so
        /// after a call it returns the advanced matrix.
        /// </summary>
        internal ConfigEventArgs SaveTextFile
        {
            get
            {
                return handlerDisposed;
            }
            set
            {
                handlerDisposed = value;
            }
        }


        internal PdfVisualImage RebuildDatabase
        {
            get
            {
                return queryHeader;
            }
        }

        
        /// <summary>
        /// Does nothing here; DriveStack computes the unit sizes and steps.
        /// </summary>
        internal virtual void FindControl()
        {
        }

        // Purpose: produce another part of the halftone in the supplied buffer (the pixels are written
        // starting at the provided position of the buffer)

        internal virtual void CloneDevice(int[] destBuffer, int destMemory, int destRow, int destCol, int width)
        {
        }
    }
}
