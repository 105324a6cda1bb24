/*
 * Reads single samples from a packed image. The constructor derives the sample mask, samples per
 * byte and bytes per row from the bit depth and width, and ReduceSymbol uses them to pick out one
 * sample from the first strip.
 */
using MivaFen.Content;
namespace MivaFen.Render.Xamarin.iOS
{
    internal class StubResolver : NetworkFactory
    {
        private int uriCount;
        private int pathToken;
        private int filterLength;
        private int lastWrapper;
        internal StubResolver(PdfVisualImage uriCount, AssistantTable pathToken, byte[] filterLength, byte variableToken) :
            base(uriCount, pathToken, filterLength, variableToken)
        {
            this.lockHeader = 1;
            this.lastWrapper = uriCount.BitsPerComponent;
            // Samples per byte: 8/1 = 8, 8/2 = 4, 8/4 = 2, and 8/8 = 1.
            this.pathToken = 8 / this.lastWrapper;
            switch (this.lastWrapper)
            {
                case 1:
                    this.uriCount = 1;
                    // Rows are padded to whole bytes, so a width of 10 at one bit needs (10+7)/8 =
                    // 2 bytes.
                    this.filterLength = (uriCount.Width + 7) / 8;
                    return;
                case 2:
                    this.uriCount = 3;
                    this.filterLength = (uriCount.Width + 3) / 4;
                    return;
                case 4:
                    this.uriCount = 15;
                    this.filterLength = (uriCount.Width + 1) / 2;
                    return;
                // At 8 bits a row takes one byte per sample.
                default:
                    this.uriCount = 255;
                    this.filterLength = uriCount.Width;
                    return;
            }
        }
        internal override int ReduceSymbol(int uriCount, int pathToken)
        {
            byte[] f = (this.variableID.ImageStream as MivaFen.Core.PdfImageStream).Strips[0];
            int num = pathToken * this.filterLength + uriCount / this.pathToken;
            int num2 = uriCount % this.pathToken;
            // The leftmost sample in a byte sits in its high bits. At 2 bits, x = 5 reads row byte
            // 5/4 = 1 at position 1, shifts right by (3−1)·2 = 4, and masks with 3.
            int num3 = (this.pathToken - 1 - num2) * this.lastWrapper;
            return f[num] >> num3 & this.uriCount;
        }
    }
}
