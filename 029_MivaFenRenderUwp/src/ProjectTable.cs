using MivaFen.Content;
using MivaFen.Core;

namespace MivaFen.Render.Uwp
{
    /// <summary>
    /// Sampler of indexed images with a color lookup table.
    /// </summary>
    class ProjectTable : MenuFactory
    {

        /// <summary>
        /// Mask accounting for bits per sample.
        /// </summary>
        int sampleSingle;
        /// <summary>
        /// Number of samples in each byte.
        /// </summary>
        int partsI;
        /// <summary>
        /// Number of bytes in each row.
        /// </summary>
        int tabOrder;
        /// <summary>
        /// Bits per component.
        /// </summary>
        int bitsC;

        /// <summary>
        /// Initializes a new instance of ProjectTable class with specified parameters.
        /// </summary>
        /// <param name="visualImage">Source image.</param>
        /// <param name="mediaQuery">Destination position.</param>
        /// <param name="colorTable">Color lookup table.</param>
        /// <param name="opacity">Opacity.</param>
        internal ProjectTable(PdfVisualImage visualImage, DeviceType mediaQuery, byte[] colorTable, byte opacity)
            : base(visualImage, mediaQuery, colorTable, opacity)
        {

            // Each sample is a single table index, so one element is stored per pixel.
            userDataCollection = 1; // For display 1.
            bitsC = visualImage.BitsPerComponent;
            // Samples never straddle a byte, so a byte holds 8 / bits samples: 8 at 1 bit, 2 at 4
            // bits, 1 at 8 bits.
            partsI = 8 / bitsC;
            switch (bitsC)
            {
                case 1:
                    sampleSingle = 1;
                    // Rows are padded to whole bytes. For example, a width of 10 at 1 bit gives
                    // (10 + 7) / 8 = 2 bytes per row.
                    tabOrder = (visualImage.Width + 7) / 8;
                    break;
                case 2:
                    sampleSingle = 3;
                    tabOrder = (visualImage.Width + 3) / 4;
                    break;
                case 4:
                    sampleSingle = 15;
                    tabOrder = (visualImage.Width + 1) / 2;
                    break;
                default:
                    // Any depth other than 1, 2 or 4 is read as one full byte per sample.
                    sampleSingle = 255;
                    tabOrder = visualImage.Width;
                    break;
            }
        }

        /// <summary>
        /// Get color code of a source image sample.
        /// </summary>
        /// <param name="columnValue">X.</param>
        /// <param name="pageRow">Y.</param>
        /// <returns>Color code.</returns>
        internal override int CleanMenu(int columnValue, int pageRow)
        {
            byte[] stripsData = (nextFont.ImageStream as PdfImageStream).Strips[0];
            // No clamping is done here, so the caller must pass a column and row inside the image.
            int byteOffset = pageRow * tabOrder + columnValue / partsI;
            int bitPosition = columnValue % partsI;
            // The first sample sits in the high bits. For example, at 2 bits, column 5 is bit
            // position 1 in its byte, giving a shift of (4 - 1 - 1) * 2 = 4.
            int shiftRight = (partsI - 1 - bitPosition) * bitsC;
            // Return the color code (one byte).
            return (stripsData[byteOffset] >> shiftRight) & sampleSingle;
        }
    }
}
