/*
 * Reads palette indices packed at 1, 2, 4 or 8 bits per pixel for the palette sampler it extends.
 * The constructor derives the pixels per byte, the index mask and the row stride from
 * BitsPerComponent. ExitEditor fetches one index with its coordinates clamped to the image.
 * NavigateToolbar copies a clamped block of indices into a byte buffer.
 */
using MivaFen.Content;
namespace MivaFen.Render.Xamarin.iOS
{
    internal class StoreAttribute : ToolboxSettings
    {
        int sessionCount;

        int activePath;

        int filterInitialized;

        int optionsCollection;

        internal StoreAttribute(PdfVisualImage sessionCount, OutlineSerializer activePath, RegistryHelper filterInitialized, byte[] parentQuery, byte optionsCollection) : base(sessionCount, activePath, filterInitialized, parentQuery, optionsCollection)
        {
            propStoreLength = 1;
            this.optionsCollection = sessionCount.BitsPerComponent;
            // Pixels per byte, for example 8/2 = 4 at two bits per pixel.
            this.activePath = 8 / this.optionsCollection;
            switch (this.optionsCollection)
            {
                case 1:
                    this.sessionCount = 0x1;
                    // The stride rounds up to whole bytes, so width 13 at one bit needs (13+7)/8 =
                    // 2 bytes.
                    this.filterInitialized = (childLine + 7) / 8;
                    break;
                case 2:
                    this.sessionCount = 0x3;
                    this.filterInitialized = (childLine + 3) / 4;
                    break;
                case 4:
                    this.sessionCount = 0xf;
                    this.filterInitialized = (childLine + 1) / 2;
                    break;
                // At 8 bits each pixel fills one byte, so the stride equals the width.
                default:
                    this.sessionCount = 0xff;
                    this.filterInitialized = childLine;
                    break;
            }
        }

        /// <summary>
        /// Coordinates outside the image clamp to the nearest edge, so edge pixels repeat.
        /// </summary>
        internal override int ExitEditor(int sessionCount, int activePath)
        {
            if (0 > sessionCount)
            {
                sessionCount = 0;
            }
            if (childLine <= sessionCount)
            {
                sessionCount = childLine - 1;
            }
            if (0 > activePath)
            {
                activePath = 0;
            }
            if (managerList <= activePath)
            {
                activePath = managerList - 1;
            }

            // Pixels fill each byte from its most significant bits; at two bits, x 5 lies in byte
            // 1 of the row, shifted right by (4-1-1)*2 = 4 and masked with 3.
            int arrayIndex = (activePath * filterInitialized) + (sessionCount / this.activePath);
            int index = sessionCount % this.activePath;
            index = (this.activePath - 1 - index) * optionsCollection;

            return (propStoreHandle[arrayIndex] >> index) & this.sessionCount;
        }

        /// <summary>
        /// Fills parentQuery rows of filterInitialized indices into optionsCollection, row after
        /// row, starting at column sessionCount and row activePath. The parameter filterInitialized
        /// is the block width, not the stride field of the same name.
        /// </summary>
        internal override void NavigateToolbar(int sessionCount, int activePath, int filterInitialized, int parentQuery, byte[] optionsCollection)
        {
            int column;
            {
                int row;
                for (int line = 0; line < parentQuery; line++)
                {
                    row = activePath + line;
                    if (0 > row)
                    {
                        row = 0;
                    }
                    if (managerList <= row)
                    {
                        row = managerList - 1;
                    }

                    for (int i = 0; i < filterInitialized; i++)
                    {
                        column = sessionCount + i;
                        if (0 > column)
                        {
                            column = 0;
                        }
                        if (childLine <= column)
                        {
                            column = childLine - 1;
                        }
                        int indexArray = (row * this.filterInitialized) + (column / this.activePath);
                        int arrayIndex = column % this.activePath;
                        int index = (this.activePath - 1 - arrayIndex) * this.optionsCollection;
                        optionsCollection[(line * filterInitialized) + i] = (byte)((propStoreHandle[indexArray] >> index) & this.sessionCount);
                    }
                }
            }
        }
    }
}
