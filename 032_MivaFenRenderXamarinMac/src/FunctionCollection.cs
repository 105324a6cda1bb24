/*
 * Reads one sample packed at 1, 2, 4 or 8 bits per component from the image strip, which
 * EmulatorScope uses as its entry index. The constructor derives samples per byte, a sample mask
 * and bytes per row from BitsPerComponent and Width.
 */
namespace MivaFen.Render.Xamarin.Mac
{
    internal class FunctionCollection : EmulatorScope
    {
        private int generatorCollection, previousColor, lastLog, rootFilter;

        internal FunctionCollection(MivaFen.Content.PdfVisualImage generatorCollection, AspectType previousColor, byte[] lastLog, byte urlLength)
            : base(generatorCollection, previousColor, lastLog, urlLength)
        {
            lockPosition = 1;

            rootFilter = generatorCollection.BitsPerComponent;

            this.previousColor = 8 / rootFilter;

            switch (rootFilter)
            {
                case 1:

                    this.generatorCollection = 1;
                    // Rows are padded to whole bytes, e.g. width 10 at 1 bit needs (10 + 7) / 8 =
                    // 2 bytes.
                    this.lastLog = ((generatorCollection.Width + 7) / 8);

                    break;

                case 2:

                    this.generatorCollection = 3;
                    this.lastLog = ((generatorCollection.Width + 3) / 4);

                    break;

                case 4:

                    this.generatorCollection = 15;
                    this.lastLog = ((generatorCollection.Width + 1) / 2);

                    break;

                default:

                    this.generatorCollection = 0xff;
                    this.lastLog = generatorCollection.Width;

                    break;
            }
        }

        internal override int HideDevice(int generatorCollection, int previousColor)
        {
            byte[] data = (nodeMap.ImageStream as MivaFen.Core.PdfImageStream).Strips[0];

            // Earlier samples sit in higher bits. At 2 bits, x = 5 reads byte 1 of the row at
            // position 1, shifts by (4 - 1 - 1) * 2 = 4, then masks with 3.
            int index = previousColor * lastLog + generatorCollection / this.previousColor;
            int position = generatorCollection % this.previousColor;

            int shift = (this.previousColor - 1 - position) * rootFilter;

            return (data[index] >> shift) & this.generatorCollection;
        }
    }
}
