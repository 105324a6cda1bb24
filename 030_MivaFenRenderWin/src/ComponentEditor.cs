/*
 * Composites a source span onto a destination span in place, pixel by pixel, using the difference
 * formula s + d − 2·min(s·Da, d·Sa) for colour and the alpha union Sa + Da − Sa·Da. It handles
 * packed 32-bit int pixels and four-byte pixels, with the source given either as a per-pixel array
 * or as one packed colour reused across the span. Each overload walks bufferCount pixels, reads a
 * coverage byte from versions starting at region, scales all four source channels by it, then
 * combines source and destination channel by channel. Pixels with zero coverage or zero source
 * alpha are left untouched. Only the AllocateWindow overloads are overridden, so the other
 * inherited members still throw NotSupportedException.
 */
using System;
using System.Linq;
using System.Runtime.ConstrainedExecution;
namespace MivaFen.Render.Win
{
    internal class ComponentEditor : OptionsInvoker
    {
        public ComponentEditor()
            : base()
        { }

        /// <summary>
        /// Pixel j reads SourceBuffer[SourceBufferOffset + j], Buffer[BufferOffset + j] and
        /// versions[region + j], so each must hold bufferCount entries from its offset. The top
        /// byte of each int acts as alpha and the lower three as colour. Despite the local names,
        /// each destination byte combines with the source byte at the same bit position and is
        /// written back there.
        /// </summary>
        internal override void AllocateWindow(int[] Buffer, int BufferOffset, int bufferCount, int[] SourceBuffer, int SourceBufferOffset, byte[] versions, int region)
        {
            for (int j = 0; j < bufferCount; ++j)
            {
                if (versions[region + j] != 0)
                {

                    byte sBlue_s = (byte)((SourceBuffer[SourceBufferOffset + j] >> 0x18) & 0xFF);
                    byte sGreen_s = (byte)((SourceBuffer[SourceBufferOffset + j] >> 0x10) & 0xFF);
                    byte sRed_s = (byte)((SourceBuffer[SourceBufferOffset + j] >> 0x8) & 0xFF);
                    byte sAlpha_s = (byte)((SourceBuffer[SourceBufferOffset + j]) & 0xFF);

                    // At coverage 255 no scaling is done. Otherwise each channel becomes (c·v +
                    // 255) >> 8, which rounds up: c = 200 and v = 128 give (25600 + 255) >> 8 =
                    // 100. Any nonzero c with nonzero v stays at least 1, so the alpha test below
                    // is zero only when the unscaled alpha is zero.
                    if (versions[region + j] < 255)
                    {
                        sGreen_s = (byte)((sGreen_s * versions[region + j] + 0xFF) >> 8);
                        sRed_s = (byte)((sRed_s * versions[region + j] + 0xFF) >> 8);
                        sAlpha_s = (byte)((sAlpha_s * versions[region + j] + 0xFF) >> 8);
                        sBlue_s = (byte)((sBlue_s * versions[region + j] + 0xFF) >> 8);
                    }

                    // sBlue_s holds the top (alpha) byte, so a fully transparent source changes
                    // nothing.
                    if (sBlue_s != 0)
                    {
                        byte sAlpha = (byte)((Buffer[BufferOffset + j] >> 0x18) & 0xFF);
                        byte sBlue = (byte)((Buffer[BufferOffset + j] >> 0x10) & 0xFF);
                        byte sGreen = (byte)((Buffer[BufferOffset + j] >> 0x8) & 0xFF);
                        byte sRed = (byte)((Buffer[BufferOffset + j]) & 0xFF);


                        // Worked example: s = 100, d = 50, Sa = 200, Da = 255 gives min(25500,
                        // 10000) = 10000, then (20255 >> 8) = 79, so the result is 100 + 50 − 79 =
                        // 71.
                        sBlue = (byte)(sGreen_s + sBlue - ((2 * System.Math.Min((sGreen_s * sAlpha), (sBlue * sBlue_s)) + 255) >> 8));
                        sGreen = (byte)(sRed_s + sGreen - ((2 * System.Math.Min((sRed_s * sAlpha), (sGreen * sBlue_s)) + 255) >> 8));
                        sRed = (byte)(sAlpha_s + sRed - ((2 * System.Math.Min((sAlpha_s * sAlpha), (sRed * sBlue_s)) + 255) >> 8));
                        // With Sa = 200 and Da = 255: (51000 + 255) >> 8 = 200, so the alpha is
                        // 200 + 255 − 200 = 255.
                        sAlpha = (byte)(sBlue_s + sAlpha - ((sBlue_s * sAlpha + 255) >> 8));

                        // The four bytes occupy disjoint bit ranges, so adding them equals OR-ing
                        // them. An alpha of 128 or more makes the stored int negative, but its
                        // bits are still correct.
                        Buffer[BufferOffset + j] = (sAlpha << 24) + (sBlue << 16) + (sGreen << 8) + sRed;
                    }
                }
            }
        }

        /// <summary>
        /// The same blend, but one packed colour is applied across the whole span, and only the
        /// coverage varies per pixel. The colour is unpacked again on every pixel because coverage
        /// scaling overwrites the unpacked channels.
        /// </summary>
        internal override void AllocateWindow(int[] Buffer, int BufferOffset, int bufferCount, int SourceBuffer, byte[] versions, int region)
        {
            for (int j = 0; j < bufferCount; ++j)
            {
                if (versions[region + j] != 0)
                {

                    byte sBlue_s = (byte)((SourceBuffer >> 0x18) & 0xFF);
                    byte sGreen_s = (byte)((SourceBuffer >> 0x10) & 0xFF);
                    byte sRed_s = (byte)((SourceBuffer >> 0x8) & 0xFF);
                    byte sAlpha_s = (byte)(SourceBuffer & 0xFF);

                    if (versions[region + j] < 255)
                    {
                        sGreen_s = (byte)((sGreen_s * versions[region + j] + 0xFF) >> 8);
                        sRed_s = (byte)((sRed_s * versions[region + j] + 0xFF) >> 8);
                        sAlpha_s = (byte)((sAlpha_s * versions[region + j] + 0xFF) >> 8);
                        sBlue_s = (byte)((sBlue_s * versions[region + j] + 0xFF) >> 8);
                    }

                    if (sBlue_s != 0)
                    {
                        byte sAlpha = (byte)((Buffer[BufferOffset + j] >> 0x18) & 0xFF);
                        byte sBlue = (byte)((Buffer[BufferOffset + j] >> 0x10) & 0xFF);
                        byte sGreen = (byte)((Buffer[BufferOffset + j] >> 0x8) & 0xFF);
                        byte sRed = (byte)((Buffer[BufferOffset + j]) & 0xFF);



                        sBlue = (byte)(sGreen_s + sBlue - ((2 * System.Math.Min((sGreen_s * sAlpha), (sBlue * sBlue_s)) + 255) >> 8));
                        sGreen = (byte)(sRed_s + sGreen - ((2 * System.Math.Min((sRed_s * sAlpha), (sGreen * sBlue_s)) + 255) >> 8));
                        sRed = (byte)(sAlpha_s + sRed - ((2 * System.Math.Min((sAlpha_s * sAlpha), (sRed * sBlue_s)) + 255) >> 8));
                        sAlpha = (byte)(sBlue_s + sAlpha - ((sBlue_s * sAlpha + 255) >> 8));

                        Buffer[BufferOffset + j] = (sAlpha << 24) + (sBlue << 16) + (sGreen << 8) + sRed;
                    }
                }

            }

        }

        /// <summary>
        /// Pixels take four bytes each, at BufferOffset + 4·j and SourceBufferOffset + 4·j, so both
        /// offsets count bytes, while versions is still read one byte per pixel. Byte 3 is alpha,
        /// and each destination byte pairs with the source byte at the same offset.
        /// </summary>
        internal override void AllocateWindow(byte[] Buffer, int BufferOffset, int bufferCount, byte[] SourceBuffer, int SourceBufferOffset, byte[] versions, int region)
        {
            for (int j = 0; j < bufferCount; ++j)
            {
                if (versions[region + j] != 0)
                {

                    byte sRed_s = (byte)SourceBuffer[SourceBufferOffset + 4 * j];
                    byte sGreen_s = (byte)SourceBuffer[SourceBufferOffset + 4 * j + 1];
                    byte sBlue_s = (byte)SourceBuffer[SourceBufferOffset + 4 * j + 2];
                    byte sAlpha_s = (byte)SourceBuffer[SourceBufferOffset + 4 * j + 3];

                    if (versions[region + j] < 255)
                    {
                        sGreen_s = (byte)((sGreen_s * versions[region + j] + 0xFF) >> 8);
                        sRed_s = (byte)((sRed_s * versions[region + j] + 0xFF) >> 8);
                        sAlpha_s = (byte)((sAlpha_s * versions[region + j] + 0xFF) >> 8);
                        sBlue_s = (byte)((sBlue_s * versions[region + j] + 0xFF) >> 8);
                    }

                    if (sAlpha_s != 0)
                    {
                        byte sAlpha = (byte)Buffer[BufferOffset + 4 * j + 3];
                        byte sBlue = (byte)Buffer[BufferOffset + 4 * j + 2];
                        byte sGreen = (byte)Buffer[BufferOffset + 4 * j + 1];
                        byte sRed = (byte)Buffer[BufferOffset + 4 * j];



                        sBlue = (byte)(sBlue_s + sBlue - ((2 * System.Math.Min((sBlue_s * sAlpha), (sBlue * sAlpha_s)) + 255) >> 8));
                        sGreen = (byte)(sGreen_s + sGreen - ((2 * System.Math.Min((sGreen_s * sAlpha), (sGreen * sAlpha_s)) + 255) >> 8));
                        sRed = (byte)(sRed_s + sRed - ((2 * System.Math.Min((sRed_s * sAlpha), (sRed * sAlpha_s)) + 255) >> 8));
                        sAlpha = (byte)(sAlpha_s + sAlpha - ((sAlpha_s * sAlpha + 255) >> 8));


                        Buffer[BufferOffset + 4 * j + 2] = sBlue;
                        Buffer[BufferOffset + 4 * j + 1] = sGreen;
                        Buffer[BufferOffset + 4 * j] = sRed;
                        Buffer[BufferOffset + 4 * j + 3] = sAlpha;
                    }
                }
            }

        }

        /// <summary>
        /// The int's top byte is alpha. Bits 16–23 pair with byte 0, bits 8–15 with byte 1 and bits
        /// 0–7 with byte 2, so the int and the byte layout run in opposite channel order.
        /// </summary>
        internal override void AllocateWindow(byte[] Buffer, int BufferOffset, int bufferCount, int SourceBuffer, byte[] versions, int region)
        {
            for (int j = 0; j < bufferCount; ++j)
            {
                if (versions[region + j] != 0)
                {

                    byte sAlpha_s = (byte)((SourceBuffer >> 0x18) & 0xFF);
                    byte sRed_s = (byte)((SourceBuffer >> 0x10) & 0xFF);
                    byte sGreen_s = (byte)((SourceBuffer >> 0x8) & 0xFF);
                    byte sBlue_s = (byte)(SourceBuffer & 0xFF);

                    if (versions[region + j] < 255)
                    {
                        sGreen_s = (byte)((sGreen_s * versions[region + j] + 0xFF) >> 8);
                        sRed_s = (byte)((sRed_s * versions[region + j] + 0xFF) >> 8);
                        sAlpha_s = (byte)((sAlpha_s * versions[region + j] + 0xFF) >> 8);
                        sBlue_s = (byte)((sBlue_s * versions[region + j] + 0xFF) >> 8);

                    }

                    if (sAlpha_s != 0)
                    {
                        byte sAlpha = (byte)Buffer[BufferOffset + 4 * j + 3];
                        byte sBlue = (byte)Buffer[BufferOffset + 4 * j + 2];
                        byte sGreen = (byte)Buffer[BufferOffset + 4 * j + 1];
                        byte sRed = (byte)Buffer[BufferOffset + 4 * j];

                        sBlue = (byte)(sBlue_s + sBlue - ((2 * System.Math.Min((sBlue_s * sAlpha), (sBlue * sAlpha_s)) + 255) >> 8));
                        sGreen = (byte)(sGreen_s + sGreen - ((2 * System.Math.Min((sGreen_s * sAlpha), (sGreen * sAlpha_s)) + 255) >> 8));
                        sRed = (byte)(sRed_s + sRed - ((2 * System.Math.Min((sRed_s * sAlpha), (sRed * sAlpha_s)) + 255) >> 8));
                        sAlpha = (byte)(sAlpha_s + sAlpha - ((sAlpha_s * sAlpha + 255) >> 8));


                        Buffer[BufferOffset + 4 * j + 2] = sBlue;
                        Buffer[BufferOffset + 4 * j + 1] = sGreen;
                        Buffer[BufferOffset + 4 * j] = sRed;
                        Buffer[BufferOffset + 4 * j + 3] = sAlpha;
                    }
                }
            }

        }

    }
}
