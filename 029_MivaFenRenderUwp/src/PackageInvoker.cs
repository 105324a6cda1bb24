using MivaFen.Content;

namespace MivaFen.Render.Uwp
{
    /// <summary>
    /// Sampler of packed indexed or gray images.
    /// </summary>
    class PackageInvoker : MenuItemSet
    {

        /// <summary>
        /// Mask accounting for bits per sample.
        /// </summary>
        int sampleSingle;
        /// <summary>
        /// Number of samples in each byte.
        /// </summary>
        int sampleLocker;
        /// <summary>
        /// Number of bytes in each row.
        /// </summary>
        int rowStride;
        /// <summary>
        /// Bits in color sample.
        /// </summary>
        int sampleInitialized;

        /// <summary>
        /// Initializes a new instance of PackageInvoker class with specified parameters.
        /// </summary>
        /// <param name="visualImage">Source image.</param>
        /// <param name="mediaQuery">Destination position.</param>
        /// <param name="maxRadius">Filter.</param>
        /// <param name="transform">Color lookup table.</param>
        /// <param name="edgeRadius">Opacity.</param>
        internal PackageInvoker(PdfVisualImage visualImage, DeviceType mediaQuery, OptionsStack maxRadius, byte[] transform, byte edgeRadius)
            : base(visualImage, mediaQuery, maxRadius, transform, edgeRadius)
        {

            // A packed sample yields a single color code, so one element is stored per pixel.
            userDataCollection = 1; // For display 1.
            sampleInitialized = visualImage.BitsPerComponent;
            sampleLocker = 8 / sampleInitialized;
            switch (sampleInitialized)
            {
                case 1:
                    sampleSingle = 1;
                    // Here the width is taken from activeNames, the unpadded image width. Rows
                    // round up to whole bytes.
                    rowStride = (activeNames + 7) / 8;
                    break;
                case 2:
                    sampleSingle = 3;
                    rowStride = (activeNames + 3) / 4;
                    break;
                case 4:
                    sampleSingle = 15;
                    rowStride = (activeNames + 1) / 2;
                    break;
                default:
                    sampleSingle = 255;
                    rowStride = activeNames;
                    break;
            }
        }

        /// <summary>
        /// Get display of a source image (MONO inverted BPC=1, INDEXED or GRAY).
        /// </summary>
        /// <param name="columnValue">X.</param>
        /// <param name="pageRow">Y.</param>
        /// <returns>Color code.</returns>
        internal override int CleanMenu(int columnValue, int pageRow)
        {
            // if we are out of range, repeated data will be used (clamping input ange).
            if (columnValue < 0) { columnValue = 0; }
            // Clamping repeats the edge samples, so filter taps outside the image still read valid
            // bytes.
            if (columnValue >= activeNames) { columnValue = activeNames - 1; }
            if (pageRow < 0) { pageRow = 0; }
            if (pageRow >= currentOptions) { pageRow = currentOptions - 1; }
            int byteOffset = pageRow * rowStride + columnValue / sampleLocker;
            int bitPosition = columnValue % sampleLocker;
            // The leftmost sample is in the most significant bits of its byte.
            int shiftRight = (sampleLocker - 1 - bitPosition) * sampleInitialized;
            // Return the color code (one byte).
            return (categoryCollection[byteOffset] >> shiftRight) & sampleSingle;
        }

        /// <summary>
        /// Copies multiple sample color codes.
        /// </summary>
        /// <param name="columnValue">X</param>
        /// <param name="pageRow">Y</param>
        /// <param name="atomData">Requested columns.</param>
        /// <param name="childReply">Requested rows.</param>
        /// <param name="parentColor">Color codes of the samples.</param>
        internal override void ShowStub(int columnValue, int pageRow, int atomData, int childReply, byte[] parentColor)
        {
            // Locate the position.
            int xpos;
            int ypos;

            // Loop the requested pixels.
            for (int row = 0; row < childReply; row++)
            {
                // The row is clamped once per row, outside the column loop.
                ypos = pageRow + row;
                if (ypos < 0) { ypos = 0; }
                if (ypos >= currentOptions) { ypos = currentOptions - 1; }
                for (int column = 0; column < atomData; column++)
                {
                    xpos = columnValue + column;
                    if (xpos < 0) { xpos = 0; }
                    if (xpos >= activeNames) { xpos = activeNames - 1; }
                    int byteOffset = ypos * rowStride + xpos / sampleLocker;
                    int bitPosition = xpos % sampleLocker;
                    int shiftRight = (sampleLocker - 1 - bitPosition) * sampleInitialized;
                    // Get the sample color code.
                    parentColor[row * atomData + column] = (byte)((categoryCollection[byteOffset] >> shiftRight) & sampleSingle); // Color code is one byte.
                }
            }
        }
    }
}
