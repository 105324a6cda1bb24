/*
 * Reads pixels packed 1, 2 or 4 bits to a byte, or one byte each for any other depth, from the
 * first strip of an image stream. The constructor derives a mask, a pixels-per-byte count and a
 * byte row stride from the bit depth, and HideDockingPane uses all three to extract one value.
 */
using System;

using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Rendering;
using MivaFen.Graphics;

namespace MivaFen.Render.Mono
{
    internal class ComponentService : IconSettings
    {
        int andMask, pixelsPerByte, lineStride, bitsPerComponent;

        internal ComponentService(PdfVisualImage image, NodeInfo interpolator, Byte[] palette, Byte opacity) : base(image, interpolator, palette, opacity)
        {
            keywordsCollection = 1;

            bitsPerComponent = image.BitsPerComponent;

            // calculate pixels per byte
            this.pixelsPerByte = 8 / bitsPerComponent;

            // Each row is padded to a whole byte, so widths round up: a width of 10 takes 2 bytes
            // at 1 bit, 3 at 2 bits and 5 at 4 bits.
            switch (bitsPerComponent)
            {
                case 1:
                    {
                        andMask = 0x01;

                        this.lineStride = (image.Width + 7) / 8;
                        break;
                    }
                case 2:
                    {
                        andMask = 0x03;

                        this.lineStride = (image.Width + 3) / 4;
                        break;
                    }
                case 4:
                    {
                        andMask = 0x0f;

                        this.lineStride = (image.Width + 1) / 2;
                        break;
                    }
                default:
                    {
                        andMask = 0xff;

                        this.lineStride = image.Width;
                        break;
                    }
            }
        }

        // getPixel method for source image
        internal override int HideDockingPane(int x, int y)
        {
            Byte[] buffer = ((PdfImageStream)lastWrapper.ImageStream).Strips[0];

            // x and y are not clamped here, so any position whose byte falls outside the buffer
            // returns 0.
            int offset = y * lineStride + x / this.pixelsPerByte;
            if (buffer == null || offset < 0 || offset >= buffer.Length)
                return 0;
            int xbit = x % this.pixelsPerByte;
            // Example at 2 bits with x = 5: four pixels share a byte, so the byte is y *
            // lineStride + 1, xbit is 1 and shift is (4 - 1 - 1) * 2 = 4, which selects bits 5 and
            // 4; the leftmost pixel sits in the high bits.
            int shift = (this.pixelsPerByte - 1 - xbit) * bitsPerComponent;
            return (buffer[offset] >> shift) & andMask;
        }
    }
}
