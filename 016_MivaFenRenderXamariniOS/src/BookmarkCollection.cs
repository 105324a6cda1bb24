/*
 * Pulls one sample out of a packed image whose samples are 1, 2 or 4 bits wide, or a whole byte
 * for any other depth. The constructor derives three values from the image's bit depth: how many
 * samples share a byte, the mask that isolates one sample, and how many bytes each row takes.
 * RebuildResource uses these to read the sample at a column and row from the first strip of the
 * image stream.
 */
using CoreGraphics;
using MivaFen.Rendering.Core;
using MivaFen.Content;
using MivaFen.Core;
using ObjCRuntime;

namespace MivaFen.Render.Xamarin.iOS
{
    internal class BookmarkCollection : FileScope
    {
        private int cellMask;
        private int packetLength;
        private int rowLength;
        private int bitsPerComponent;

        internal BookmarkCollection(PdfVisualImage image, ViewCollection actions, byte[] data, byte operation)
            : base(image, actions, data, operation)
        {
            logLength = 1;
            bitsPerComponent = image.BitsPerComponent;
            // Samples per byte, for example 4 when each sample is 2 bits wide.
            packetLength = 8 / bitsPerComponent;
            switch (bitsPerComponent)
            {
                case 1:
                    cellMask = 0x1;
                    // Each row is padded to a whole byte, so a width of 10 at 1 bit takes (10+7)/8
                    // = 2 bytes.
                    rowLength = (image.Width + 7) / 8;
                    break;
                case 2:
                    cellMask = 0x3;
                    rowLength = (image.Width + 3) / 4;
                    break;
                case 4:
                    cellMask = 0xf;
                    rowLength = (image.Width + 1) / 2;
                    break;
                // For 8 bits each pixel takes one whole byte, so a row is as long as the width.
                default:
                    cellMask = 0xff;
                    rowLength = image.Width;
                    break;
            }
        }

        internal override int RebuildResource(int x, int y)
        {
            byte[] rgbBuffer = ((lastName.ImageStream) as PdfImageStream).Strips[0];
            // The leftmost sample sits in the high bits. At 2 bits, x = 5 gives byte 5/4 = 1 of
            // the row, offset 1 and shift (3-1)*2 = 4, so the value is (byte >> 4) & 0x3.
            int byteIndex = y * rowLength + x / packetLength; //index of bytes array in input rgbdata
            int offset = x % packetLength;
            int shift = ((packetLength - 1) - offset) * bitsPerComponent;
            int pixel = (rgbBuffer[byteIndex] >> shift) & cellMask;
            return pixel;
        }
    }
}
