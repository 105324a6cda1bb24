/*
 * Samples a packed image of 1, 2, 4 or 8 bits per component, reading several samples out of each
 * byte of the first image strip. The constructor derives the sample mask, samples per byte and
 * bytes per row from the bit depth. EnableEditor uses those values to locate a sample's byte and
 * shift the sample out.
 */
using MivaFen.Content;
using MivaFen.Core;

namespace MivaFen.Render.Win
{
    internal class AspectSerializer : EmulatorFactory
    {
        private int previousFont;

        private int containerToken;

        private int reasonSet;

        private int lastMessage;

        internal AspectSerializer(PdfVisualImage previousFont, ResourceHelper containerToken, byte[] reasonSet, byte idInitialized)
            : base(previousFont, containerToken, reasonSet, idInitialized)
        {
            session = 1;
            lastMessage = previousFont.BitsPerComponent;
            // Samples per byte: 8 at depth 1, 4 at depth 2 and 2 at depth 4.
            this.containerToken = 8 / lastMessage;
            switch (lastMessage)
            {
                case 1:
                    this.previousFont = 1;
                    // Rows are padded to whole bytes; e.g. width 10 at depth 1 needs (10 + 7) / 8
                    // = 2 bytes.
                    this.reasonSet = (previousFont.Width + 7) / 8;
                    break;
                case 2:
                    this.previousFont = 3;
                    this.reasonSet = (previousFont.Width + 3) / 4;
                    break;
                case 4:
                    this.previousFont = 15;
                    this.reasonSet = (previousFont.Width + 1) / 2;
                    break;
                // The default case covers a depth of 8. It sets the row byte count to the width and
                // containerToken is 1, so for that depth each sample is one byte.
                default:
                    this.previousFont = 255;
                    this.reasonSet = previousFont.Width;
                    break;
            }
        }

        /// <summary>
        /// Samples are stored most significant first. At depth 2, x = 5 lies in byte 1 of its row
        /// at position 1, so that byte is shifted right (4 − 1 − 1) × 2 = 4 and masked with 3.
        /// </summary>
        internal override int EnableEditor(int previousFont, int containerToken)
        {
            byte[] array = ((PdfImageStream)timerSet.ImageStream).Strips[0];
            int num = containerToken * reasonSet + previousFont / this.containerToken;
            int num2 = previousFont % this.containerToken;
            int num3 = (this.containerToken - 1 - num2) * lastMessage;
            return ((array[num] >> num3) & this.previousFont);
        }
    }
}
