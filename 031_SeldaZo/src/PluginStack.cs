/*
 * Blends a source into a destination buffer in place by multiplying colours, with one overload per
 * pixel layout, each gated by a per-pixel coverage byte. Coverage scales only the source alpha,
 * which then multiplies the stored source channels, so coverage and alpha reach the colour through
 * one product. In the int and four-byte forms the destination channels are multiplied by their
 * alpha, and a fully transparent destination simply takes the source colour. Where the destination
 * stores alpha, the result alpha is the union of both alphas. There are no fields, so each call
 * touches only the arrays it is given.
 */
using System.Windows;
using System.Windows.Controls;
using MivaFen;
using MivaFen.Graphics;

namespace SeldaZo
{
    internal class PluginStack : SymbolToken
    {
        public PluginStack()
        {
        }

        /// <summary>
        /// Int form: source and destination pack alpha in bits 24–31 and channels in bits 16–23,
        /// 8–15 and 0–7. previousVersion pixels are read from syncObjectHeader in the source,
        /// activeNode in the destination and queryCache in the coverage array.
        /// </summary>
        internal override void AttachAssembly(int[] dataPosition, int activeNode, int previousVersion, int[] firstUserData, int syncObjectHeader, byte[] parentLock, int queryCache)
        {
            for (int i = 0; i < previousVersion; i++)
            {
                if (parentLock[queryCache + i] != 0)
                {
                    byte b = (byte)(firstUserData[syncObjectHeader + i] >> 24 & 255);
                    byte pa = (byte)(firstUserData[syncObjectHeader + i] >> 16 & 255);
                    byte a = (byte)(firstUserData[syncObjectHeader + i] >> 8 & 255);
                    byte fa = (byte)(firstUserData[syncObjectHeader + i] & 255);
                    // Only the alpha is scaled by coverage; the channels pick up coverage when
                    // they are multiplied by this scaled alpha below. Coverage 255 leaves b
                    // unchanged, since (x * 255 + 255) >> 8 equals x for every byte x.
                    if (parentLock[queryCache + i] < 255)
                    {
                        b = (byte)((b * parentLock[queryCache + i] + 255) >> 8);
                    }
                    if (b != 0)
                    {
                        // Source channels are multiplied by the scaled alpha: channel 200 at alpha
                        // 128 becomes (25600 + 255) >> 8 = 100.
                        byte fa2 = (byte)((pa * b + 255) >> 8);
                        byte da = (byte)((a * b + 255) >> 8);
                        byte da2 = (byte)((fa * b + 255) >> 8);
                        byte r2 = (byte)(dataPosition[activeNode + i] >> 24 & 255);
                        byte g2 = (byte)(dataPosition[activeNode + i] >> 16 & 255);
                        byte b2 = (byte)(dataPosition[activeNode + i] >> 8 & 255);
                        byte a2 = (byte)(dataPosition[activeNode + i] & 255);
                        // A destination alpha of 0 leaves nothing to multiply with, so the else
                        // branch writes the stored source channels and the scaled source alpha.
                        if (r2 != 0)
                        {
                            // Destination channels are multiplied by the destination alpha in the
                            // same way before mixing.
                            byte r = (byte)((g2 * r2 + 255) >> 8);
                            byte g = (byte)((b2 * r2 + 255) >> 8);
                            byte b3 = (byte)((a2 * r2 + 255) >> 8);
                            byte ia = (byte)(255 - b);
                            byte ia2 = (byte)(255 - r2);
                            // Each channel is S·D, plus S times the uncovered destination (ia2),
                            // plus D times the uncovered source (ia), plus 255, shifted right by
                            // 8. With both sides opaque, S = 200 and D = 100 give (20000 + 255) >>
                            // 8 = 79, close to 200·100/255.
                            g2 = (byte)((fa2 * r + fa2 * ia2 + r * ia + 255) >> 8);
                            b2 = (byte)((da * g + da * ia2 + g * ia + 255) >> 8);
                            a2 = (byte)((da2 * b3 + da2 * ia2 + b3 * ia + 255) >> 8);
                            // Alpha is srcA + dstA minus their scaled product, computed after the
                            // channels because r2 had to keep the destination alpha for ia2.
                            r2 = (byte)(b + r2 - ((b * r2 + 255) >> 8));
                        }
                        else
                        {
                            // These are the source channels as stored, not the alpha-multiplied
                            // ones, and the alpha is the coverage-scaled one.
                            g2 = pa;
                            b2 = a;
                            a2 = fa;
                            r2 = b;
                        }
                        dataPosition[activeNode + i] = (int)((uint)(r2 << 24) + (uint)((uint)g2 << 16) + (uint)((uint)b2 << 8) + (uint)a2);
                    }
                }
            }
        }

        /// <summary>
        /// Packed-colour form: the three channels never change between pixels, so they are read
        /// once before the loop. Only the alpha is re-read for each pixel, because coverage scaling
        /// overwrites it.
        /// </summary>
        internal override void AttachAssembly(int[] dataPosition, int activeNode, int previousVersion, int firstUserData, byte[] syncObjectHeader, int parentLock)
        {
            byte b = (byte)(firstUserData >> 16 & 255);
            byte pa = (byte)(firstUserData >> 8 & 255);
            byte a = (byte)(firstUserData & 255);
            for (int i = 0; i < previousVersion; i++)
            {
                if (syncObjectHeader[parentLock + i] != 0)
                {
                    byte r2 = (byte)(firstUserData >> 24 & 255);
                    if (syncObjectHeader[parentLock + i] < 255)
                    {
                        r2 = (byte)((r2 * syncObjectHeader[parentLock + i] + 255) >> 8);
                    }
                    if (r2 != 0)
                    {
                        byte r = (byte)((b * r2 + 255) >> 8);
                        byte g = (byte)((pa * r2 + 255) >> 8);
                        byte b2 = (byte)((a * r2 + 255) >> 8);
                        byte r3 = (byte)(dataPosition[activeNode + i] >> 24 & 255);
                        byte r4 = (byte)(dataPosition[activeNode + i] >> 16 & 255);
                        byte pa2 = (byte)(dataPosition[activeNode + i] >> 8 & 255);
                        byte a2 = (byte)(dataPosition[activeNode + i] & 255);
                        if (r3 != 0)
                        {
                            byte r5 = (byte)((r4 * r3 + 255) >> 8);
                            byte g2 = (byte)((pa2 * r3 + 255) >> 8);
                            byte b3 = (byte)((a2 * r3 + 255) >> 8);
                            byte ia = (byte)(255 - r2);
                            byte ia2 = (byte)(255 - r3);
                            r4 = (byte)((r * r5 + r * ia2 + r5 * ia + 255) >> 8);
                            pa2 = (byte)((g * g2 + g * ia2 + g2 * ia + 255) >> 8);
                            a2 = (byte)((b2 * b3 + b2 * ia2 + b3 * ia + 255) >> 8);
                            r3 = (byte)(r2 + r3 - ((r2 * r3 + 255) >> 8));
                        }
                        else
                        {
                            r4 = b;
                            pa2 = pa;
                            a2 = a;
                            r3 = r2;
                        }
                        dataPosition[activeNode + i] = (int)((uint)(r3 << 24) + (uint)((uint)r4 << 16) + (uint)((uint)pa2 << 8) + (uint)a2);
                    }
                }
            }
        }

        /// <summary>
        /// Four-byte form: each pixel has channels at +0, +1 and +2 and alpha at +3 in both source
        /// and destination, so both buffers need offset plus 4 * count bytes.
        /// </summary>
        internal override void AttachAssembly(byte[] dataPosition, int activeNode, int previousVersion, byte[] firstUserData, int syncObjectHeader, byte[] parentLock, int queryCache)
        {
            for (int i = 0; i < previousVersion; i++)
            {
                if (parentLock[queryCache + i] != 0)
                {
                    byte ra = firstUserData[syncObjectHeader + 4 * i];
                    byte b = firstUserData[syncObjectHeader + 4 * i + 1];
                    byte pa = firstUserData[syncObjectHeader + 4 * i + 2];
                    byte a = firstUserData[syncObjectHeader + 4 * i + 3];
                    if (parentLock[queryCache + i] < 255)
                    {
                        a = (byte)((a * parentLock[queryCache + i] + 255) >> 8);
                    }
                    if (a != 0)
                    {
                        byte fa = (byte)((ra * a + 255) >> 8);
                        byte fa2 = (byte)((b * a + 255) >> 8);
                        byte da = (byte)((pa * a + 255) >> 8);
                        byte g = dataPosition[activeNode + 4 * i];
                        byte b2 = dataPosition[activeNode + 4 * i + 1];
                        byte r = dataPosition[activeNode + 4 * i + 2];
                        byte r2 = dataPosition[activeNode + 4 * i + 3];
                        if (r2 != 0)
                        {
                            byte g2 = (byte)((g * r2 + 255) >> 8);
                            byte b3 = (byte)((b2 * r2 + 255) >> 8);
                            byte a2 = (byte)((r * r2 + 255) >> 8);
                            byte ia = (byte)(255 - a);
                            byte ia2 = (byte)(255 - r2);
                            // Source and destination channels are paired by byte offset, and each
                            // result is written back to that same offset below, with alpha at +3.
                            b2 = (byte)((fa * g2 + fa * ia2 + g2 * ia + 255) >> 8);
                            r = (byte)((fa2 * b3 + fa2 * ia2 + b3 * ia + 255) >> 8);
                            g = (byte)((da * a2 + da * ia2 + a2 * ia + 255) >> 8);
                            a = (byte)(a + r2 - ((a * r2 + 255) >> 8));
                        }
                        else
                        {
                            // a already holds the coverage-scaled source alpha, so it is written
                            // unchanged as the pixel's alpha.
                            b2 = ra;
                            r = b;
                            g = pa;
                        }
                        dataPosition[activeNode + 4 * i] = b2;
                        dataPosition[activeNode + 4 * i + 1] = r;
                        dataPosition[activeNode + 4 * i + 2] = g;
                        dataPosition[activeNode + 4 * i + 3] = a;
                    }
                }
            }
        }

        /// <summary>
        /// Packed colour onto a four-byte destination: int bits 16–23, 8–15 and 0–7 map to offsets
        /// +0, +1 and +2 and are read once. The alpha in bits 24–31 is re-read per pixel because
        /// coverage scaling overwrites it.
        /// </summary>
        internal override void AttachAssembly(byte[] dataPosition, int activeNode, int previousVersion, int firstUserData, byte[] syncObjectHeader, int parentLock)
        {
            byte ra = (byte)(firstUserData >> 16 & 255);
            byte b = (byte)(firstUserData >> 8 & 255);
            byte pa = (byte)(firstUserData & 255);
            for (int i = 0; i < previousVersion; i++)
            {
                if (syncObjectHeader[parentLock + i] != 0)
                {
                    byte r2 = (byte)(firstUserData >> 24 & 255);
                    if (syncObjectHeader[parentLock + i] < 255)
                    {
                        r2 = (byte)((r2 * syncObjectHeader[parentLock + i] + 255) >> 8);
                    }
                    if (r2 != 0)
                    {
                        byte fa = (byte)((ra * r2 + 255) >> 8);
                        byte fa2 = (byte)((b * r2 + 255) >> 8);
                        byte da = (byte)((pa * r2 + 255) >> 8);
                        byte g = dataPosition[activeNode + 4 * i];
                        byte b2 = dataPosition[activeNode + 4 * i + 1];
                        byte r = dataPosition[activeNode + 4 * i + 2];
                        byte r3 = dataPosition[activeNode + 4 * i + 3];
                        if (r3 != 0)
                        {
                            byte g2 = (byte)((g * r3 + 255) >> 8);
                            byte b3 = (byte)((b2 * r3 + 255) >> 8);
                            byte a = (byte)((r * r3 + 255) >> 8);
                            byte ia = (byte)(255 - r2);
                            byte ia2 = (byte)(255 - r3);
                            b2 = (byte)((fa * g2 + fa * ia2 + g2 * ia + 255) >> 8);
                            r = (byte)((fa2 * b3 + fa2 * ia2 + b3 * ia + 255) >> 8);
                            g = (byte)((da * a + da * ia2 + a * ia + 255) >> 8);
                            r3 = (byte)(r2 + r3 - ((r2 * r3 + 255) >> 8));
                        }
                        else
                        {
                            b2 = ra;
                            r = b;
                            g = pa;
                            r3 = r2;
                        }
                        dataPosition[activeNode + 4 * i] = b2;
                        dataPosition[activeNode + 4 * i + 1] = r;
                        dataPosition[activeNode + 4 * i + 2] = g;
                        dataPosition[activeNode + 4 * i + 3] = r3;
                    }
                }
            }
        }

        /// <summary>
        /// Three-byte opaque destination: r2 is fixed at 255, so ia2 is 0 and the destination
        /// channels are used as stored rather than multiplied by an alpha. Source pixels are four
        /// bytes with alpha at +3, and destination pixels are three bytes at 3 * i.
        /// </summary>
        internal override void BatchBuildTemplate(byte[] dataPosition, int activeNode, int previousVersion, byte[] firstUserData, int syncObjectHeader, byte[] parentLock, int queryCache)
        {
            byte r2 = byte.MaxValue;
            for (int i = 0; i < previousVersion; i++)
            {
                if (parentLock[queryCache + i] != 0)
                {
                    byte ra = firstUserData[syncObjectHeader + 4 * i];
                    byte b = firstUserData[syncObjectHeader + 4 * i + 1];
                    byte pa = firstUserData[syncObjectHeader + 4 * i + 2];
                    byte a = firstUserData[syncObjectHeader + 4 * i + 3];
                    if (parentLock[queryCache + i] < 255)
                    {
                        a = (byte)((a * parentLock[queryCache + i] + 255) >> 8);
                    }
                    if (a != 0)
                    {
                        byte fa = (byte)((ra * a + 255) >> 8);
                        byte fa2 = (byte)((b * a + 255) >> 8);
                        byte da = (byte)((pa * a + 255) >> 8);
                        byte r = dataPosition[activeNode + 3 * i];
                        byte g = dataPosition[activeNode + 3 * i + 1];
                        byte b2 = dataPosition[activeNode + 3 * i + 2];
                        byte b3 = r;
                        byte a2 = g;
                        byte ra2 = b2;
                        byte ia = (byte)(255 - a);
                        byte ia2 = (byte)(255 - r2);
                        // With ia2 = 0 this reduces to S·D + D·ia. A source channel of 200 at
                        // alpha 128 gives S = 100 and ia = 127, so over D = 100 the result is
                        // (10000 + 12700 + 255) >> 8 = 89.
                        r = (byte)((fa * b3 + fa * ia2 + b3 * ia + 255) >> 8);
                        g = (byte)((fa2 * a2 + fa2 * ia2 + a2 * ia + 255) >> 8);
                        b2 = (byte)((da * ra2 + da * ia2 + ra2 * ia + 255) >> 8);
                        // Only the three channels are written back; there is no alpha byte to
                        // update.
                        dataPosition[activeNode + 3 * i] = r;
                        dataPosition[activeNode + 3 * i + 1] = g;
                        dataPosition[activeNode + 3 * i + 2] = b2;
                    }
                }
            }
        }

        /// <summary>
        /// Packed colour onto a three-byte destination: channels from bits 16–23, 8–15 and 0–7 are
        /// read once, and the alpha from bits 24–31 is read for every pixel.
        /// </summary>
        internal override void BatchBuildTemplate(byte[] dataPosition, int activeNode, int previousVersion, int firstUserData, byte[] syncObjectHeader, int parentLock)
        {
            byte r2 = byte.MaxValue;
            byte pa = (byte)(firstUserData >> 16 & 255);
            byte a = (byte)(firstUserData >> 8 & 255);
            byte fa = (byte)(firstUserData & 255);
            for (int i = 0; i < previousVersion; i++)
            {
                if (syncObjectHeader[parentLock + i] != 0)
                {
                    byte r = (byte)(firstUserData >> 24 & 255);
                    if (syncObjectHeader[parentLock + i] < 255)
                    {
                        r = (byte)((r * syncObjectHeader[parentLock + i] + 255) >> 8);
                    }
                    if (r != 0)
                    {
                        byte fa2 = (byte)((pa * r + 255) >> 8);
                        byte da = (byte)((a * r + 255) >> 8);
                        byte da2 = (byte)((fa * r + 255) >> 8);
                        byte ra = dataPosition[activeNode + 3 * i];
                        byte g = dataPosition[activeNode + 3 * i + 1];
                        byte b2 = dataPosition[activeNode + 3 * i + 2];
                        byte r2a = ra;
                        byte g2 = g;
                        byte b3 = b2;
                        byte ia = (byte)(255 - r);
                        byte ia2 = (byte)(255 - r2);
                        ra = (byte)((fa2 * r2a + fa2 * ia2 + r2a * ia + 255) >> 8);
                        g = (byte)((da * g2 + da * ia2 + g2 * ia + 255) >> 8);
                        b2 = (byte)((da2 * b3 + da2 * ia2 + b3 * ia + 255) >> 8);
                        dataPosition[activeNode + 3 * i] = ra;
                        dataPosition[activeNode + 3 * i + 1] = g;
                        dataPosition[activeNode + 3 * i + 2] = b2;
                    }
                }
            }
        }

        /// <summary>
        /// One opaque byte per destination pixel; the source is two bytes per pixel, value at +0
        /// and alpha at +1, so it needs syncObjectHeader plus 2 * count bytes.
        /// </summary>
        internal override void CloseTeltanex(byte[] dataPosition, int activeNode, int previousVersion, byte[] firstUserData, int syncObjectHeader, byte[] parentLock, int queryCache)
        {
            byte r2 = byte.MaxValue;
            for (int i = 0; i < previousVersion; i++)
            {
                if (parentLock[queryCache + i] != 0)
                {
                    byte r = firstUserData[syncObjectHeader + 2 * i];
                    byte r2a = firstUserData[syncObjectHeader + 2 * i + 1];
                    if (parentLock[queryCache + i] < 255)
                    {
                        r2a = (byte)((r2a * parentLock[queryCache + i] + 255) >> 8);
                    }
                    if (r2a != 0)
                    {
                        byte fa = (byte)((r * r2a + 255) >> 8);
                        byte r3 = dataPosition[activeNode + i];
                        // r4 keeps the original destination value because r3 is overwritten with
                        // the result; ia2 is 0 since the destination alpha is fixed at 255.
                        byte r4 = r3;
                        byte ia = (byte)(255 - r2a);
                        byte ia2 = (byte)(255 - r2);
                        r3 = (byte)((fa * r4 + fa * ia2 + r4 * ia + 255) >> 8);
                        dataPosition[activeNode + i] = r3;
                    }
                }
            }
        }

        /// <summary>
        /// Packed single-channel colour: the value in bits 0–7 is read once and the alpha in bits
        /// 8–15 per pixel; bits 16–31 are not read.
        /// </summary>
        internal override void CloseTeltanex(byte[] dataPosition, int activeNode, int previousVersion, int firstUserData, byte[] syncObjectHeader, int parentLock)
        {
            byte r2 = byte.MaxValue;
            byte fa = (byte)(firstUserData & 255);
            for (int i = 0; i < previousVersion; i++)
            {
                if (syncObjectHeader[parentLock + i] != 0)
                {
                    byte ra = (byte)(firstUserData >> 8 & 255);
                    if (syncObjectHeader[parentLock + i] < 255)
                    {
                        ra = (byte)((ra * syncObjectHeader[parentLock + i] + 255) >> 8);
                    }
                    if (ra != 0)
                    {
                        byte r = (byte)((fa * ra + 255) >> 8);
                        byte r3 = dataPosition[activeNode + i];
                        byte r4 = r3;
                        byte ia = (byte)(255 - ra);
                        byte ia2 = (byte)(255 - r2);
                        r3 = (byte)((r * r4 + r * ia2 + r4 * ia + 255) >> 8);
                        dataPosition[activeNode + i] = r3;
                    }
                }
            }
        }

        /// <summary>
        /// Two-byte destination with its own alpha: value at +0 and alpha at +1, with the same
        /// layout in the source. Unlike the four-byte forms, the destination value is not
        /// multiplied by its alpha, and there is no separate branch for a destination alpha of 0.
        /// </summary>
        internal override void UncheckActivity(byte[] dataPosition, int activeNode, int previousVersion, byte[] firstUserData, int syncObjectHeader, byte[] parentLock, int queryCache)
        {
            for (int i = 0; i < previousVersion; i++)
            {
                if (parentLock[queryCache + i] != 0)
                {
                    byte r = firstUserData[syncObjectHeader + 2 * i];
                    byte r2 = firstUserData[syncObjectHeader + 2 * i + 1];
                    if (parentLock[queryCache + i] < 255)
                    {
                        r2 = (byte)((r2 * parentLock[queryCache + i] + 255) >> 8);
                    }
                    if (r2 != 0)
                    {
                        byte fa = (byte)((r * r2 + 255) >> 8);
                        byte g = dataPosition[activeNode + 2 * i];
                        byte a = dataPosition[activeNode + 2 * i + 1];
                        byte r3 = g;
                        byte ia = (byte)(255 - r2);
                        // ia2 is taken from the destination alpha before a is replaced by the
                        // combined alpha, so the value mix uses the original destination coverage.
                        byte ia2 = (byte)(255 - a);
                        g = (byte)((fa * r3 + fa * ia2 + r3 * ia + 255) >> 8);
                        // Combined alpha: a source alpha of 128 over a destination alpha of 0
                        // gives 128 + 0 − ((0 + 255) >> 8) = 128.
                        a = (byte)(r2 + a - ((r2 * a + 255) >> 8));
                        dataPosition[activeNode + 2 * i] = g;
                        dataPosition[activeNode + 2 * i + 1] = a;
                    }
                }
            }
        }

        /// <summary>
        /// Packed form of the two-byte blend: the value in bits 0–7 is read once, and the alpha in
        /// bits 8–15 is read for each pixel because coverage scaling overwrites it.
        /// </summary>
        internal override void UncheckActivity(byte[] dataPosition, int activeNode, int previousVersion, int firstUserData, byte[] syncObjectHeader, int parentLock)
        {
            byte fa = (byte)(firstUserData & 255);
            for (int i = 0; i < previousVersion; i++)
            {
                if (syncObjectHeader[parentLock + i] != 0)
                {
                    byte r2 = (byte)(firstUserData >> 8 & 255);
                    if (syncObjectHeader[parentLock + i] < 255)
                    {
                        r2 = (byte)((r2 * syncObjectHeader[parentLock + i] + 255) >> 8);
                    }
                    if (r2 != 0)
                    {
                        byte fa2 = (byte)((fa * r2 + 255) >> 8);
                        byte r = dataPosition[activeNode + 2 * i];
                        byte a = dataPosition[activeNode + 2 * i + 1];
                        byte g = r;
                        byte ia = (byte)(255 - r2);
                        byte ia2 = (byte)(255 - a);
                        r = (byte)((fa2 * g + fa2 * ia2 + g * ia + 255) >> 8);
                        a = (byte)(r2 + a - ((r2 * a + 255) >> 8));
                        dataPosition[activeNode + 2 * i] = r;
                        dataPosition[activeNode + 2 * i + 1] = a;
                    }
                }
            }
        }
    }
}
