/*
 * Blends a source, either a second pixel buffer or one packed colour, into a destination buffer in
 * place. There is one overload per pixel layout: 32-bit ints with alpha in the top byte, four
 * bytes with alpha last, three opaque bytes, and one opaque byte fed by a value/alpha byte pair.
 * Each overload walks previousVersion pixels from the given offsets and skips pixels whose
 * coverage byte is 0. It then scales the source by coverage, skips sources whose scaled alpha is
 * 0, and mixes each channel with a two-branch rule. The class has no fields, so calls share
 * nothing but the arrays passed in.
 */
using System.Windows;
using System.Windows.Controls;
using MivaFen;
using MivaFen.Graphics;

namespace SeldaZo
{
    /// <summary>
    /// Hard-light style blender over pixel buffers in several layouts, each gated by a per-pixel
    /// coverage byte. A coverage of 0 leaves the destination pixel untouched, and 255 uses the
    /// source unscaled.
    /// </summary>
    internal class DriveInfo : SymbolToken
    {
        public DriveInfo()
        {
        }

        /// <summary>
        /// Int form: previousVersion pixels of the source buffer, read from syncObjectHeader
        /// onward, are blended into the destination from activeNode onward, using coverage bytes
        /// from queryCache onward. Both buffers pack alpha in bits 24–31 and three channels in bits
        /// 16–23, 8–15 and 0–7. An index outside an array throws IndexOutOfRangeException, and a
        /// count of zero or less changes nothing.
        /// </summary>
        internal override void AttachAssembly(int[] dataPosition, int activeNode, int previousVersion, int[] firstUserData, int syncObjectHeader, byte[] parentLock, int queryCache)
        {
            for (int i = 0; i < previousVersion; i++)
            {
                // A coverage of 0 skips the pixel before either buffer is read, so the destination
                // value stays exactly as it was.
                if (parentLock[queryCache + i] != 0)
                {
                    // The top byte is the source alpha and the other three bytes are colour
                    // channels; shifting right and then masking with 255 extracts each byte even
                    // when the packed int is negative.
                    byte r2a = (byte)(firstUserData[syncObjectHeader + i] >> 24 & 255);
                    byte g2 = (byte)(firstUserData[syncObjectHeader + i] >> 16 & 255);
                    byte b2 = (byte)(firstUserData[syncObjectHeader + i] >> 8 & 255);
                    byte a2 = (byte)(firstUserData[syncObjectHeader + i] & 255);
                    // (x * c + 255) >> 8 approximates x * c / 255: x = 200 with coverage 128 gives
                    // (25600 + 255) >> 8 = 100. For c = 255 it returns x exactly, so the < 255
                    // test only skips work and never changes a result.
                    if (parentLock[queryCache + i] < 255)
                    {
                        r2a = (byte)((r2a * parentLock[queryCache + i] + 255) >> 8);
                        g2 = (byte)((g2 * parentLock[queryCache + i] + 255) >> 8);
                        b2 = (byte)((b2 * parentLock[queryCache + i] + 255) >> 8);
                        a2 = (byte)((a2 * parentLock[queryCache + i] + 255) >> 8);
                    }
                    // Because x * c + 255 is at least 256 whenever both are at least 1, the scaled
                    // alpha is 0 only when the source alpha itself is 0, so this skips fully
                    // transparent source pixels.
                    if (r2a != 0)
                    {
                        byte r = (byte)(dataPosition[activeNode + i] >> 24 & 255);
                        byte g = (byte)(dataPosition[activeNode + i] >> 16 & 255);
                        byte b = (byte)(dataPosition[activeNode + i] >> 8 & 255);
                        byte a = (byte)(dataPosition[activeNode + i] & 255);
                        // ia is 255 minus the destination alpha and ia2 is 255 minus the source
                        // alpha; they weight the part of each colour not covered by the other
                        // layer. tmp, the product of both alphas, is reused by every channel's
                        // second branch.
                        byte ia = (byte)(255 - r);
                        byte ia2 = (byte)(255 - r2a);
                        int tmp = r2a * r;
                        // If twice the source channel is below the source alpha, the product
                        // branch 2·s·d plus the uncovered parts is used. Otherwise 2·(dstA −
                        // d)·(srcA − s) is subtracted from srcA·dstA. With both alphas 255, s = 64
                        // and d = 100 give 12800 >> 8 = 50, while s = 200 and d = 100 give (65025
                        // − 17050 + 255) >> 8 = 188.
                        g = (byte)(((2 * g2 < r2a) ? (2 * g2 * g + g2 * ia + g * ia2) : (tmp - 2 * (r - g) * (r2a - g2) + g2 * ia + g * ia2 + 255)) >> 8);
                        b = (byte)(((2 * b2 < r2a) ? (2 * b2 * b + b2 * ia + b * ia2) : (tmp - 2 * (r - b) * (r2a - b2) + b2 * ia + b * ia2 + 255)) >> 8);
                        a = (byte)(((2 * a2 < r2a) ? (2 * a2 * a + a2 * ia + a * ia2) : (tmp - 2 * (r - a) * (r2a - a2) + a2 * ia + a * ia2 + 255)) >> 8);
                        // The alpha is combined last because r still holds the destination alpha
                        // that ia and tmp were built from. The result is srcA + dstA minus their
                        // scaled product: 128 over 255 gives 383 − 128 = 255, and a source alpha
                        // of 255 always yields 255.
                        r = (byte)(r2a + r - ((r2a * r + 255) >> 8));
                        // Repacks in the layout it was read in, with the combined alpha back in
                        // bits 24–31.
                        dataPosition[activeNode + i] = (int)((uint)(r << 24) + (uint)((uint)g << 16) + (uint)((uint)b << 8) + (uint)a);
                    }
                }
            }
        }

        /// <summary>
        /// Same blend with one packed colour (firstUserData, alpha in bits 24–31) instead of a
        /// source buffer, and coverage from syncObjectHeader starting at parentLock. The colour is
        /// unpacked inside the loop because coverage scaling overwrites the four locals, so each
        /// pixel must start again from the unscaled colour.
        /// </summary>
        internal override void AttachAssembly(int[] dataPosition, int activeNode, int previousVersion, int firstUserData, byte[] syncObjectHeader, int parentLock)
        {
            for (int i = 0; i < previousVersion; i++)
            {
                if (syncObjectHeader[parentLock + i] != 0)
                {
                    byte r2a = (byte)(firstUserData >> 24 & 255);
                    byte g2 = (byte)(firstUserData >> 16 & 255);
                    byte b2 = (byte)(firstUserData >> 8 & 255);
                    byte a2 = (byte)(firstUserData & 255);
                    if (syncObjectHeader[parentLock + i] < 255)
                    {
                        r2a = (byte)((r2a * syncObjectHeader[parentLock + i] + 255) >> 8);
                        g2 = (byte)((g2 * syncObjectHeader[parentLock + i] + 255) >> 8);
                        b2 = (byte)((b2 * syncObjectHeader[parentLock + i] + 255) >> 8);
                        a2 = (byte)((a2 * syncObjectHeader[parentLock + i] + 255) >> 8);
                    }
                    if (r2a != 0)
                    {
                        byte r = (byte)(dataPosition[activeNode + i] >> 24 & 255);
                        byte g = (byte)(dataPosition[activeNode + i] >> 16 & 255);
                        byte b = (byte)(dataPosition[activeNode + i] >> 8 & 255);
                        byte a = (byte)(dataPosition[activeNode + i] & 255);
                        byte ia = (byte)(255 - r);
                        byte ia2 = (byte)(255 - r2a);
                        int tmp = r2a * r;
                        g = (byte)(((2 * g2 < r2a) ? (2 * g2 * g + g2 * ia + g * ia2) : (tmp - 2 * (r - g) * (r2a - g2) + g2 * ia + g * ia2 + 255)) >> 8);
                        b = (byte)(((2 * b2 < r2a) ? (2 * b2 * b + b2 * ia + b * ia2) : (tmp - 2 * (r - b) * (r2a - b2) + b2 * ia + b * ia2 + 255)) >> 8);
                        a = (byte)(((2 * a2 < r2a) ? (2 * a2 * a + a2 * ia + a * ia2) : (tmp - 2 * (r - a) * (r2a - a2) + a2 * ia + a * ia2 + 255)) >> 8);
                        r = (byte)(r2a + r - ((r2a * r + 255) >> 8));
                        dataPosition[activeNode + i] = (int)((uint)(r << 24) + (uint)((uint)g << 16) + (uint)((uint)b << 8) + (uint)a);
                    }
                }
            }
        }

        /// <summary>
        /// Byte-buffer form: each pixel is four bytes at 4 * i from its offset, with channels at
        /// +0, +1 and +2 and alpha at +3 in both source and destination. Those arrays need offset
        /// plus 4 * count bytes, while coverage stays one byte per pixel.
        /// </summary>
        internal override void AttachAssembly(byte[] dataPosition, int activeNode, int previousVersion, byte[] firstUserData, int syncObjectHeader, byte[] parentLock, int queryCache)
        {
            for (int i = 0; i < previousVersion; i++)
            {
                if (parentLock[queryCache + i] != 0)
                {
                    byte g2 = firstUserData[syncObjectHeader + 4 * i];
                    byte b2 = firstUserData[syncObjectHeader + 4 * i + 1];
                    byte a2 = firstUserData[syncObjectHeader + 4 * i + 2];
                    byte r2a = firstUserData[syncObjectHeader + 4 * i + 3];
                    if (parentLock[queryCache + i] < 255)
                    {
                        r2a = (byte)((r2a * parentLock[queryCache + i] + 255) >> 8);
                        g2 = (byte)((g2 * parentLock[queryCache + i] + 255) >> 8);
                        b2 = (byte)((b2 * parentLock[queryCache + i] + 255) >> 8);
                        a2 = (byte)((a2 * parentLock[queryCache + i] + 255) >> 8);
                    }
                    if (r2a != 0)
                    {
                        byte g = dataPosition[activeNode + 4 * i];
                        byte b = dataPosition[activeNode + 4 * i + 1];
                        byte a = dataPosition[activeNode + 4 * i + 2];
                        byte r = dataPosition[activeNode + 4 * i + 3];
                        byte ia = (byte)(255 - r);
                        byte ia2 = (byte)(255 - r2a);
                        int tmp = r2a * r;
                        g = (byte)(((2 * g2 < r2a) ? (2 * g2 * g + g2 * ia + g * ia2) : (tmp - 2 * (r - g) * (r2a - g2) + g2 * ia + g * ia2 + 255)) >> 8);
                        b = (byte)(((2 * b2 < r2a) ? (2 * b2 * b + b2 * ia + b * ia2) : (tmp - 2 * (r - b) * (r2a - b2) + b2 * ia + b * ia2 + 255)) >> 8);
                        a = (byte)(((2 * a2 < r2a) ? (2 * a2 * a + a2 * ia + a * ia2) : (tmp - 2 * (r - a) * (r2a - a2) + a2 * ia + a * ia2 + 255)) >> 8);
                        r = (byte)(r2a + r - ((r2a * r + 255) >> 8));
                        // Channels go back to the offsets they came from, with the combined alpha
                        // at +3, so the layout is kept.
                        dataPosition[activeNode + 4 * i] = g;
                        dataPosition[activeNode + 4 * i + 1] = b;
                        dataPosition[activeNode + 4 * i + 2] = a;
                        dataPosition[activeNode + 4 * i + 3] = r;
                    }
                }
            }
        }

        /// <summary>
        /// Packed colour onto a four-byte destination: int bits 16–23, 8–15 and 0–7 pair with byte
        /// offsets +0, +1 and +2, and the alpha in bits 24–31 pairs with +3. The colour is unpacked
        /// again for each pixel because coverage scaling changes it.
        /// </summary>
        internal override void AttachAssembly(byte[] dataPosition, int activeNode, int previousVersion, int firstUserData, byte[] syncObjectHeader, int parentLock)
        {
            for (int i = 0; i < previousVersion; i++)
            {
                if (syncObjectHeader[parentLock + i] != 0)
                {
                    byte r2a = (byte)(firstUserData >> 24 & 255);
                    byte g2 = (byte)(firstUserData >> 16 & 255);
                    byte b2 = (byte)(firstUserData >> 8 & 255);
                    byte a2 = (byte)(firstUserData & 255);
                    if (syncObjectHeader[parentLock + i] < 255)
                    {
                        r2a = (byte)((r2a * syncObjectHeader[parentLock + i] + 255) >> 8);
                        g2 = (byte)((g2 * syncObjectHeader[parentLock + i] + 255) >> 8);
                        b2 = (byte)((b2 * syncObjectHeader[parentLock + i] + 255) >> 8);
                        a2 = (byte)((a2 * syncObjectHeader[parentLock + i] + 255) >> 8);
                    }
                    if (r2a != 0)
                    {
                        byte g = dataPosition[activeNode + 4 * i];
                        byte b = dataPosition[activeNode + 4 * i + 1];
                        byte a = dataPosition[activeNode + 4 * i + 2];
                        byte r = dataPosition[activeNode + 4 * i + 3];
                        byte ia = (byte)(255 - r);
                        byte ia2 = (byte)(255 - r2a);
                        int tmp = r2a * r;
                        g = (byte)(((2 * g2 < r2a) ? (2 * g2 * g + g2 * ia + g * ia2) : (tmp - 2 * (r - g) * (r2a - g2) + g2 * ia + g * ia2 + 255)) >> 8);
                        b = (byte)(((2 * b2 < r2a) ? (2 * b2 * b + b2 * ia + b * ia2) : (tmp - 2 * (r - b) * (r2a - b2) + b2 * ia + b * ia2 + 255)) >> 8);
                        a = (byte)(((2 * a2 < r2a) ? (2 * a2 * a + a2 * ia + a * ia2) : (tmp - 2 * (r - a) * (r2a - a2) + a2 * ia + a * ia2 + 255)) >> 8);
                        r = (byte)(r2a + r - ((r2a * r + 255) >> 8));
                        dataPosition[activeNode + 4 * i] = g;
                        dataPosition[activeNode + 4 * i + 1] = b;
                        dataPosition[activeNode + 4 * i + 2] = a;
                        dataPosition[activeNode + 4 * i + 3] = r;
                    }
                }
            }
        }

        /// <summary>
        /// Three-byte destination with no alpha byte: ia is fixed at 255, so the destination counts
        /// as fully opaque. Source pixels are four bytes with alpha at +3, and destination pixels
        /// are three bytes at 3 * i, so the destination needs activeNode plus 3 * count bytes.
        /// </summary>
        internal override void BatchBuildTemplate(byte[] dataPosition, int activeNode, int previousVersion, byte[] firstUserData, int syncObjectHeader, byte[] parentLock, int queryCache)
        {
            byte ia = byte.MaxValue;
            for (int i = 0; i < previousVersion; i++)
            {
                if (parentLock[queryCache + i] != 0)
                {
                    byte r2 = firstUserData[syncObjectHeader + 4 * i];
                    byte g2 = firstUserData[syncObjectHeader + 4 * i + 1];
                    byte b2 = firstUserData[syncObjectHeader + 4 * i + 2];
                    byte r2a = firstUserData[syncObjectHeader + 4 * i + 3];
                    if (parentLock[queryCache + i] < 255)
                    {
                        r2a = (byte)((r2a * parentLock[queryCache + i] + 255) >> 8);
                        r2 = (byte)((r2 * parentLock[queryCache + i] + 255) >> 8);
                        g2 = (byte)((g2 * parentLock[queryCache + i] + 255) >> 8);
                        b2 = (byte)((b2 * parentLock[queryCache + i] + 255) >> 8);
                    }
                    if (r2a != 0)
                    {
                        byte r = dataPosition[activeNode + 3 * i];
                        byte g = dataPosition[activeNode + 3 * i + 1];
                        byte b = dataPosition[activeNode + 3 * i + 2];
                        // ia2 is 255 − 255 = 0, so every term multiplied by it drops out; ia3 is
                        // 255 minus the source alpha, and num is the source alpha times 255.
                        byte ia2 = (byte)(255 - ia);
                        byte ia3 = (byte)(255 - r2a);
                        int num = r2a * ia;
                        // Same two branches as the four-channel forms with the destination alpha
                        // at 255. An opaque source with r2 = 200 over r = 100 takes the second
                        // branch, (65025 − 2·155·55 + 255) >> 8 = 188, while r2 = 64 takes the
                        // first, 12800 >> 8 = 50.
                        r = (byte)(((2 * r2 < r2a) ? (2 * r2 * r + r2 * ia2 + r * ia3) : (num - 2 * (ia - r) * (r2a - r2) + r2 * ia2 + r * ia3 + 255)) >> 8);
                        g = (byte)(((2 * g2 < r2a) ? (2 * g2 * g + g2 * ia2 + g * ia3) : (num - 2 * (ia - g) * (r2a - g2) + g2 * ia2 + g * ia3 + 255)) >> 8);
                        b = (byte)(((2 * b2 < r2a) ? (2 * b2 * b + b2 * ia2 + b * ia3) : (num - 2 * (ia - b) * (r2a - b2) + b2 * ia2 + b * ia3 + 255)) >> 8);
                        // Only the three channels are written; the destination has no slot for an
                        // alpha.
                        dataPosition[activeNode + 3 * i] = r;
                        dataPosition[activeNode + 3 * i + 1] = g;
                        dataPosition[activeNode + 3 * i + 2] = b;
                    }
                }
            }
        }

        /// <summary>
        /// Packed colour onto a three-byte destination: alpha comes from bits 24–31 and channels
        /// from bits 16–23, 8–15 and 0–7 for offsets +0, +1 and +2. It is unpacked per pixel for
        /// the same reason as the other packed forms.
        /// </summary>
        internal override void BatchBuildTemplate(byte[] dataPosition, int activeNode, int previousVersion, int firstUserData, byte[] syncObjectHeader, int parentLock)
        {
            byte ia = byte.MaxValue;
            for (int i = 0; i < previousVersion; i++)
            {
                if (syncObjectHeader[parentLock + i] != 0)
                {
                    byte r2a = (byte)(firstUserData >> 24 & 255);
                    byte r2 = (byte)(firstUserData >> 16 & 255);
                    byte g2 = (byte)(firstUserData >> 8 & 255);
                    byte b2 = (byte)(firstUserData & 255);
                    if (syncObjectHeader[parentLock + i] < 255)
                    {
                        r2a = (byte)((r2a * syncObjectHeader[parentLock + i] + 255) >> 8);
                        r2 = (byte)((r2 * syncObjectHeader[parentLock + i] + 255) >> 8);
                        g2 = (byte)((g2 * syncObjectHeader[parentLock + i] + 255) >> 8);
                        b2 = (byte)((b2 * syncObjectHeader[parentLock + i] + 255) >> 8);
                    }
                    if (r2a != 0)
                    {
                        byte r = dataPosition[activeNode + 3 * i];
                        byte g = dataPosition[activeNode + 3 * i + 1];
                        byte b = dataPosition[activeNode + 3 * i + 2];
                        byte ia2 = (byte)(255 - ia);
                        byte ia3 = (byte)(255 - r2a);
                        int num = r2a * ia;
                        r = (byte)(((2 * r2 < r2a) ? (2 * r2 * r + r2 * ia2 + r * ia3) : (num - 2 * (ia - r) * (r2a - r2) + r2 * ia2 + r * ia3 + 255)) >> 8);
                        g = (byte)(((2 * g2 < r2a) ? (2 * g2 * g + g2 * ia2 + g * ia3) : (num - 2 * (ia - g) * (r2a - g2) + g2 * ia2 + g * ia3 + 255)) >> 8);
                        b = (byte)(((2 * b2 < r2a) ? (2 * b2 * b + b2 * ia2 + b * ia3) : (num - 2 * (ia - b) * (r2a - b2) + b2 * ia2 + b * ia3 + 255)) >> 8);
                        dataPosition[activeNode + 3 * i] = r;
                        dataPosition[activeNode + 3 * i + 1] = g;
                        dataPosition[activeNode + 3 * i + 2] = b;
                    }
                }
            }
        }

        /// <summary>
        /// Single-channel form: the destination is one opaque byte per pixel, and the source is two
        /// bytes per pixel with the value at +0 and alpha at +1, so the source needs
        /// syncObjectHeader plus 2 * count bytes.
        /// </summary>
        internal override void CloseTeltanex(byte[] dataPosition, int activeNode, int previousVersion, byte[] firstUserData, int syncObjectHeader, byte[] parentLock, int queryCache)
        {
            byte ia = byte.MaxValue;
            for (int i = 0; i < previousVersion; i++)
            {
                if (parentLock[queryCache + i] != 0)
                {
                    byte r2 = firstUserData[syncObjectHeader + 2 * i];
                    byte r2a = firstUserData[syncObjectHeader + 2 * i + 1];
                    if (parentLock[queryCache + i] < 255)
                    {
                        r2a = (byte)((r2a * parentLock[queryCache + i] + 255) >> 8);
                        r2 = (byte)((r2 * parentLock[queryCache + i] + 255) >> 8);
                    }
                    if (r2a != 0)
                    {
                        byte r = dataPosition[activeNode + i];
                        byte ia2 = (byte)(255 - ia);
                        byte ia3 = (byte)(255 - r2a);
                        int num = r2a * ia;
                        // With the destination alpha fixed at 255, only the source's uncovered
                        // part (ia3) remains; an opaque value of 200 over 100 gives 188, as in the
                        // three-channel form.
                        r = (byte)(((2 * r2 < r2a) ? (2 * r2 * r + r2 * ia2 + r * ia3) : (num - 2 * (ia - r) * (r2a - r2) + r2 * ia2 + r * ia3 + 255)) >> 8);
                        dataPosition[activeNode + i] = r;
                    }
                }
            }
        }

        /// <summary>
        /// Packed single-channel colour: alpha in bits 8–15 and value in bits 0–7; bits 16–31 are
        /// not read.
        /// </summary>
        internal override void CloseTeltanex(byte[] dataPosition, int activeNode, int previousVersion, int firstUserData, byte[] syncObjectHeader, int parentLock)
        {
            byte ia = byte.MaxValue;
            for (int i = 0; i < previousVersion; i++)
            {
                if (syncObjectHeader[parentLock + i] != 0)
                {
                    byte r2a = (byte)(firstUserData >> 8 & 255);
                    byte r2 = (byte)(firstUserData & 255);
                    if (syncObjectHeader[parentLock + i] < 255)
                    {
                        r2a = (byte)((r2a * syncObjectHeader[parentLock + i] + 255) >> 8);
                        r2 = (byte)((r2 * syncObjectHeader[parentLock + i] + 255) >> 8);
                    }
                    if (r2a != 0)
                    {
                        byte r = dataPosition[activeNode + i];
                        byte ia2 = (byte)(255 - ia);
                        byte ia3 = (byte)(255 - r2a);
                        int num = r2a * ia;
                        r = (byte)(((2 * r2 < r2a) ? (2 * r2 * r + r2 * ia2 + r * ia3) : (num - 2 * (ia - r) * (r2a - r2) + r2 * ia2 + r * ia3 + 255)) >> 8);
                        dataPosition[activeNode + i] = r;
                    }
                }
            }
        }
    }
}
