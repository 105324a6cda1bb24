/*
 * Bilinear rendering of palette images whose indices are packed at 1, 2 or 4 bits per pixel in the
 * first strip, most significant bits first. The constructor derives the mask, the pixels per byte
 * and the byte-padded row length from the bit depth. ResolveSelection extracts the index of one
 * texel, and AssistantList blends the palette entries of four such texels.
 */
using MivaFen.Graphics;
using MivaFen.Content;
using MivaFen.Core;
namespace SeldaZo
{
    internal class LineEditor : AssistantList
    {
        private int mask;
        private int pixelsPerByte;
        private int bytesPerRow;
        private int bitsPerComponent;
        internal LineEditor(PdfVisualImage image, ConditionSet mapper, byte[] palette, byte opacity)
            : base(image, mapper, palette, opacity)
        {
            namesLength = 1;
            bitsPerComponent = image.BitsPerComponent;
            pixelsPerByte = (8 / bitsPerComponent);
            switch (bitsPerComponent)
            {
                case 1:
                    {
                        mask = 1;
                        bytesPerRow = (image.Width + 7) / 8;
                        break;
                    }
                case 2:
                    {
                        mask = 3;
                        bytesPerRow = (image.Width + 3) / 4;
                        break;
                    }
                case 4:
                    {
                        mask = 15;
                        // A width of 5 at 4 bits rounds up to 3 bytes per row.
                        bytesPerRow = (image.Width + 1) / 2;
                        break;
                    }
                default:
                    {
                        mask = 255;
                        break;
                    }
            }
        }
        internal override int ResolveSelection(int x, int y)
        {
            byte[] data = (currentNode.ImageStream as PdfImageStream).Strips[0];
            // At 4 bits and x 3 there are two pixels per byte, so the code reads byte 1 at
            // position 1 with shift 0 and returns the low nibble.
            int index = y * bytesPerRow + x / pixelsPerByte;
            int position = x % pixelsPerByte;
            int shift = (pixelsPerByte - 1 - position) * bitsPerComponent;
            return (data[index] >> shift) & mask;
        }
    }
}
