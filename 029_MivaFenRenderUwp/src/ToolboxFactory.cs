/*
 * Decodes palette indices from an image whose samples are packed several to a byte at 1, 2 or 4
 * bits, most significant sample first. The constructor derives samples per byte, the value mask
 * and the bytes per row from BitsPerComponent. TestControl uses these to find the byte and the bit
 * position of a sample.
 */
using MivaFen.Graphics;

namespace MivaFen.Render.Uwp
{
    internal class ToolboxFactory : FunctionToken
    {
        private int keywordsSet;

        private int handlerInstance;
        private int wrapperCollection;
        private int sessionLength;



        internal ToolboxFactory(Content.PdfVisualImage keywordsSet, NodeTable handlerInstance, byte[] wrapperCollection, byte pathInitialized)
            : base(keywordsSet, handlerInstance, wrapperCollection, pathInitialized)
        {
            filterEnabled = 1;

            sessionLength = keywordsSet.BitsPerComponent;
            // The number of samples in one byte.
            this.handlerInstance = 8 / sessionLength;
            switch (sessionLength)
            {
                case 1:
                    this.keywordsSet = 1;
                    // Rows are padded to whole bytes: width 10 at 1 bit takes (10 + 7) / 8 = 2
                    // bytes.
                    this.wrapperCollection = (keywordsSet.Width + 7) / 8;
                    break;
                case 2:
                    this.keywordsSet = 3;
                    this.wrapperCollection = (keywordsSet.Width + 3) / 4;
                    break;
                case 4:
                    this.keywordsSet = 15;
                    this.wrapperCollection = (keywordsSet.Width + 1) / 2;
                    break;
                default:
                    // For other depths the mask is a full byte, and a row takes one byte per sample.
                    this.keywordsSet = 255;
                    this.wrapperCollection = keywordsSet.Width;
                    break;
            }
        }

        internal override int TestControl(int keywordsSet, int handlerInstance)
        {
            var data = (timerID.ImageStream as Core.PdfImageStream).Strips[0];
            // Here keywordsSet and handlerInstance are x and y, while this.handlerInstance is
            // samples per byte and wrapperCollection is bytes per row.
            int s = handlerInstance * wrapperCollection + keywordsSet / this.handlerInstance;
            if (s < 0 || s >= data.Length)
                return 0;
            int b = keywordsSet % this.handlerInstance;
            // Example for 2 bits at x = 5: four samples per byte, so byte 1 of the row, b = 1,
            // shift (4 - 1 - 1) * 2 = 4, value (byte >> 4) & 3.
            int c = (this.handlerInstance - 1 - b) * sessionLength;
            int v = (data[s] >> c) & this.keywordsSet;
            return v;
        }
    }
}
