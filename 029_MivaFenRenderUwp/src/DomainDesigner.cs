/*
 * Blends a run of source pixels into a destination buffer in place, under a per-pixel coverage
 * mask. For each colour channel it takes the smaller of the two alpha-weighted terms, then adds
 * each side's part left uncovered by the other. Every override runs the same steps: read the
 * coverage byte and skip the pixel on 0, scale the source by coverage below 255, skip again if the
 * scaled source alpha is 0, then combine with the destination and write it back. The overloads
 * differ only in pixel layout: packed ints, 4-byte pixels, 3-byte opaque destinations and 1-byte
 * grey destinations. The plain-int source overloads apply one colour to the whole run.
 */
using System;
using System.Linq;

namespace MivaFen.Render.Uwp
{
    /// <summary>
    /// Declares no fields, so each override reads and writes only the arrays passed to it.
    /// </summary>
    internal class DomainDesigner : BookmarkDesigner
    {
        public DomainDesigner() : base()
        { 
        }

        /// <summary>
        /// Packed ints on both sides, with bits 24-31 (r1, r2) acting as alpha and g, b, a as
        /// colour. Pixel i uses captionPosition[syncObject + i] as destination,
        /// wrapperCache[filterCache + i] as source and uriList[activeQuery + i] as coverage. Each
        /// range must therefore hold nextTimer entries past its offset. With nextTimer 0 or less
        /// nothing is touched.
        /// </summary>
        internal override void ChangePage(int[] captionPosition, int syncObject, int nextTimer, int[] wrapperCache, int filterCache, byte[] uriList, int activeQuery)
        {
            byte r1, g1, b1, a1;
            byte r2, g2, b2, a2;

            for (int i = 0; i < nextTimer; i++)
            {
                int index1 = syncObject + i;
                int index2 = filterCache + i;

                // Coverage 0 leaves the destination pixel exactly as it was.
                if (uriList[activeQuery + i] != 0)
                {      
                    r2 = (byte)((wrapperCache[index2] >> 24) & 0xff);
                    g2 = (byte)((wrapperCache[index2] >> 16) & 0xff);
                    b2 = (byte)((wrapperCache[index2] >> 8) & 0xff);
                    a2 = (byte)((wrapperCache[index2] >> 0) & 0xff);
                        
                    // Partial coverage scales all four source bytes, alpha included, by (x * c +
                    // 255) >> 8. With x 200 and c 128 that is 25855 >> 8 = 100. Coverage 255 skips
                    // the multiply, so the source is used unchanged.
                    if (uriList[activeQuery + i] < 255)
                    {
                        g2 = (byte)((g2 * uriList[activeQuery + i] + 0xff) >> 8);
                        b2 = (byte)((b2 * uriList[activeQuery + i] + 0xff) >> 8);
                        a2 = (byte)((a2 * uriList[activeQuery + i] + 0xff) >> 8);
                        r2 = (byte)((r2 * uriList[activeQuery + i] + 0xff) >> 8);
                    }

                    // A source whose alpha is 0 after masking adds nothing, so the destination is
                    // neither read nor rewritten.
                    if (r2 > 0)
                    { 
                        r1 = (byte)((captionPosition[index1] >> 24) & 0xff);
                        g1 = (byte)((captionPosition[index1] >> 16) & 0xff);
                        b1 = (byte)((captionPosition[index1] >> 8) & 0xff);
                        a1 = (byte)((captionPosition[index1] >> 0) & 0xff);

                        // nsa is the part not covered by the destination (255 minus its alpha),
                        // and nda the part not covered by the source.
                        byte nsa = (byte) (255 - r1);
                        byte nda = (byte) (255 - r2);

                        // Each channel is min(source * destination alpha, destination * source
                        // alpha) + source * nsa + destination * nda, rounded up by 255 and divided
                        // by 256. Example: g2 100, r2 128, g1 200, r1 255 gives 25500 + 0 + 25400
                        // + 255 = 51155, and >> 8 gives 199.
                        g1 = (byte)((Math.Min(g2 * r1, g1 * r2) + g2 * nsa + g1 * nda + 0xff) >> 8);
                        b1 = (byte)((Math.Min(b2 * r1, b1 * r2) + b2 * nsa + b1 * nda + 0xff) >> 8);
                        a1 = (byte)((Math.Min(a2 * r1, a1 * r2) + a2 * nsa + a1 * nda + 0xff) >> 8);
                        // Alpha becomes source plus destination minus their product: r2 128 and r1
                        // 128 give 128 + 128 - (16639 >> 8 = 64) = 192. It must come after the
                        // channel lines, which still need the old r1.
                        r1 = (byte)(r2 + r1 - ((r2 * r1 + 0xff) >> 8));

                        // Repacks with alpha back in bits 24-31; an alpha of 128 or more only sets
                        // the int's sign bit.
                        captionPosition[index1] = (r1 << 24) + (g1 << 16) + (b1 << 8) + a1;
                    }
                }
            }
        }

        /// <summary>
        /// Same blend, but one packed colour wrapperCache is applied to every pixel of the run.
        /// Only the coverage filterCache[uriList + i] varies per pixel. The colour is unpacked
        /// inside the loop because partial coverage rescales it afresh for each pixel.
        /// </summary>
        internal override void ChangePage(int[] captionPosition, int syncObject, int nextTimer, int wrapperCache, byte[] filterCache, int uriList)
        {
            byte r1, g1, b1, a1;
            byte r2, g2, b2, a2;

            for (int i = 0; i < nextTimer; i++)
            {
                int index1 = syncObject + i;

                if (filterCache[uriList + i] != 0)
                {
                    r2 = (byte)((wrapperCache >> 24) & 0xff);
                    g2 = (byte)((wrapperCache >> 16) & 0xff);
                    b2 = (byte)((wrapperCache >> 8) & 0xff);
                    a2 = (byte)((wrapperCache >> 0) & 0xff);

                    if (filterCache[uriList + i] < 255)
                    {
                        g2 = (byte)((g2 * filterCache[uriList + i] + 0xff) >> 8);
                        b2 = (byte)((b2 * filterCache[uriList + i] + 0xff) >> 8);
                        a2 = (byte)((a2 * filterCache[uriList + i] + 0xff) >> 8);
                        r2 = (byte)((r2 * filterCache[uriList + i] + 0xff) >> 8);
                    }

                    if (r2 > 0)
                    {
                        r1 = (byte)((captionPosition[index1] >> 24) & 0xff);
                        g1 = (byte)((captionPosition[index1] >> 16) & 0xff);
                        b1 = (byte)((captionPosition[index1] >> 8) & 0xff);
                        a1 = (byte)((captionPosition[index1] >> 0) & 0xff);

                        byte nsa = (byte)(255 - r1);
                        byte nda = (byte)(255 - r2);

                        g1 = (byte)((Math.Min(g2 * r1, g1 * r2) + g2 * nsa + g1 * nda + 0xff) >> 8);
                        b1 = (byte)((Math.Min(b2 * r1, b1 * r2) + b2 * nsa + b1 * nda + 0xff) >> 8);
                        a1 = (byte)((Math.Min(a2 * r1, a1 * r2) + a2 * nsa + a1 * nda + 0xff) >> 8);
                        r1 = (byte)(r2 + r1 - ((r2 * r1 + 0xff) >> 8));

                        captionPosition[index1] = (r1 << 24) + (g1 << 16) + (b1 << 8) + a1;
                    }
                }
            }
        }

        /// <summary>
        /// Byte arrays on both sides with 4 bytes per pixel, so both are stepped by 4 * i. The
        /// bytes run g, b, a, with the alpha byte at offset 3. The mask is still indexed by i, one
        /// byte per pixel. Results are written back in the same byte order.
        /// </summary>
        internal override void ChangePage(byte[] captionPosition, int syncObject, int nextTimer, byte[] wrapperCache, int filterCache, byte[] uriList, int activeQuery)
        {
            byte r1, g1, b1, a1;
            byte r2, g2, b2, a2;

            for (int i = 0; i < nextTimer; i++)
            {
                int index1 = syncObject + 4 * i;
                int index2 = filterCache + 4 * i;

                if (uriList[activeQuery + i] != 0)
                {
                    // Here the alpha is the last byte, where the packed-int overloads keep it in
                    // the high byte.
                    g2 = wrapperCache[index2];
                    b2 = wrapperCache[index2 + 1];
                    a2 = wrapperCache[index2 + 2];
                    r2 = wrapperCache[index2 + 3];

                    if (uriList[activeQuery + i] < 255)
                    {
                        g2 = (byte)((g2 * uriList[activeQuery + i] + 0xff) >> 8);
                        b2 = (byte)((b2 * uriList[activeQuery + i] + 0xff) >> 8);
                        a2 = (byte)((a2 * uriList[activeQuery + i] + 0xff) >> 8);
                        r2 = (byte)((r2 * uriList[activeQuery + i] + 0xff) >> 8);
                    }

                    if (r2 > 0)
                    {
                        g1 = captionPosition[index1];
                        b1 = captionPosition[index1 + 1];
                        a1 = captionPosition[index1 + 2];
                        r1 = captionPosition[index1 + 3];

                        byte nsa = (byte)(255 - r1);
                        byte nda = (byte)(255 - r2);   
                        
                        g1 = (byte)((Math.Min(g2 * r1, g1 * r2) + g2 * nsa + g1 * nda + 0xff) >> 8);
                        b1 = (byte)((Math.Min(b2 * r1, b1 * r2) + b2 * nsa + b1 * nda + 0xff) >> 8);
                        a1 = (byte)((Math.Min(a2 * r1, a1 * r2) + a2 * nsa + a1 * nda + 0xff) >> 8);
                        r1 = (byte)(r2 + r1 - ((r2 * r1 + 0xff) >> 8));

                        captionPosition[index1] = g1;
                        captionPosition[index1 + 1] = b1;
                        captionPosition[index1 + 2] = a1;
                        captionPosition[index1 + 3] = r1;
                    }
                }
            }
        }

        /// <summary>
        /// 4-byte destination with one packed colour for the run. The colour's bits 24-31 go into
        /// the alpha slot at offset 3, and its other three bytes fill g, b, a.
        /// </summary>
        internal override void ChangePage(byte[] captionPosition, int syncObject, int nextTimer, int wrapperCache, byte[] filterCache, int uriList)
        {
            byte r1, g1, b1, a1;
            byte r2, g2, b2, a2;

            for (int i = 0; i < nextTimer; i++)
            {
                int index1 = syncObject + 4 * i;

                if (filterCache[uriList + i] != 0)
                {
                    r2 = (byte)((wrapperCache >> 24) & 0xff);
                    g2 = (byte)((wrapperCache >> 16) & 0xff);
                    b2 = (byte)((wrapperCache >> 8) & 0xff);
                    a2 = (byte)((wrapperCache >> 0) & 0xff);

                    if (filterCache[uriList + i] < 255)
                    {
                        g2 = (byte) ((g2 * filterCache[uriList + i] + 0xff) >> 8);
                        b2 = (byte) ((b2 * filterCache[uriList + i] + 0xff) >> 8);
                        a2 = (byte) ((a2 * filterCache[uriList + i] + 0xff) >> 8);
                        r2 = (byte) ((r2 * filterCache[uriList + i] + 0xff) >> 8);
                    }

                    if (r2 > 0)
                    {
                        g1 = captionPosition[index1];
                        b1 = captionPosition[index1 + 1];
                        a1 = captionPosition[index1 + 2];
                        r1 = captionPosition[index1 + 3];

                        byte nsa = (byte)(255 - r1);
                        byte nda = (byte)(255 - r2);

                        g1 = (byte)((Math.Min(g2 * r1, g1 * r2) + g2 * nsa + g1 * nda + 0xff) >> 8);
                        b1 = (byte)((Math.Min(b2 * r1, b1 * r2) + b2 * nsa + b1 * nda + 0xff) >> 8);
                        a1 = (byte)((Math.Min(a2 * r1, a1 * r2) + a2 * nsa + a1 * nda + 0xff) >> 8);
                        r1 = (byte)(r2 + r1 - ((r2 * r1 + 0xff) >> 8));

                        captionPosition[index1] = g1;
                        captionPosition[index1 + 1] = b1;
                        captionPosition[index1 + 2] = a1;
                        captionPosition[index1 + 3] = r1;
                    }
                }
            }
        }                                                      
 
        /// <summary>
        /// The destination has 3 bytes per pixel (g, b, a) and is stepped by 3 * i, while the
        /// source keeps 4 bytes per pixel. The destination has no alpha byte, so it is treated as
        /// fully opaque and no alpha is written.
        /// </summary>
        internal override void CleanActivator(byte[] captionPosition, int syncObject, int nextTimer, byte[] wrapperCache, int filterCache, byte[] uriList, int activeQuery)
        {
            byte r1, g1, b1, a1;
            byte r2, g2, b2, a2;

            for (int i = 0; i < nextTimer; i++)
            {
                int index1 = syncObject + 3 * i;
                int index2 = filterCache + 4 * i;

                if (uriList[activeQuery + i] != 0)
                {
                    g2 = wrapperCache[index2];
                    b2 = wrapperCache[index2 + 1];
                    a2 = wrapperCache[index2 + 2];
                    r2 = wrapperCache[index2 + 3];

                    if (uriList[activeQuery + i] < 255)
                    {
                        g2 = (byte)((g2 * uriList[activeQuery + i] + 0xff) >> 8);
                        b2 = (byte)((b2 * uriList[activeQuery + i] + 0xff) >> 8);
                        a2 = (byte)((a2 * uriList[activeQuery + i] + 0xff) >> 8);
                        r2 = (byte)((r2 * uriList[activeQuery + i] + 0xff) >> 8);
                    }

                    if (r2 > 0)
                    {
                        g1 = captionPosition[index1];
                        b1 = captionPosition[index1 + 1];
                        a1 = captionPosition[index1 + 2];
                        // With destination alpha fixed at 255, nsa is 0 and the source's own term
                        // drops out. Example: g2 100, r2 255, g1 50 gives min(25500, 12750) + 0 +
                        // 0 + 255 = 13005, and >> 8 gives 50.
                        r1 = 255;

                        byte nsa = (byte)(255 - r1);
                        byte nda = (byte)(255 - r2);

                        g1 = (byte)((Math.Min(g2 * r1, g1 * r2) + g2 * nsa + g1 * nda + 0xff) >> 8);
                        b1 = (byte)((Math.Min(b2 * r1, b1 * r2) + b2 * nsa + b1 * nda + 0xff) >> 8);
                        a1 = (byte)((Math.Min(a2 * r1, a1 * r2) + a2 * nsa + a1 * nda + 0xff) >> 8);

                        captionPosition[index1] = g1;
                        captionPosition[index1 + 1] = b1;
                        captionPosition[index1 + 2] = a1;
                    }
                }
            }
        }

        /// <summary>
        /// 3-byte opaque destination blended with one packed colour. The colour's top byte is its
        /// alpha, and its lower three bytes supply g, b, a in that order.
        /// </summary>
        internal override void CleanActivator(byte[] captionPosition, int syncObject, int nextTimer, int wrapperCache, byte[] filterCache, int uriList)
        {
            byte r1, g1, b1, a1;
            byte r2, g2, b2, a2;

            for (int i = 0; i < nextTimer; i++)
            {
                int index1 = syncObject + 3 * i;

                if (filterCache[uriList + i] != 0)
                {
                    r2 = (byte)((wrapperCache >> 24) & 0xff);
                    g2 = (byte)((wrapperCache >> 16) & 0xff);
                    b2 = (byte)((wrapperCache >> 8) & 0xff);
                    a2 = (byte)((wrapperCache >> 0) & 0xff);

                    if (filterCache[uriList + i] < 255)
                    {
                        g2 = (byte)((g2 * filterCache[uriList + i] + 0xff) >> 8);
                        b2 = (byte)((b2 * filterCache[uriList + i] + 0xff) >> 8);
                        a2 = (byte)((a2 * filterCache[uriList + i] + 0xff) >> 8);
                        r2 = (byte)((r2 * filterCache[uriList + i] + 0xff) >> 8);
                    }

                    if (r2 > 0)
                    {
                        g1 = captionPosition[index1];
                        b1 = captionPosition[index1 + 1];
                        a1 = captionPosition[index1 + 2];
                        r1 = 255;

                        byte nsa = (byte)(255 - r1);
                        byte nda = (byte)(255 - r2);

                         g1 = (byte)((Math.Min(g2 * r1, g1 * r2) + g2 * nsa + g1 * nda + 0xff) >> 8);
                         b1 = (byte)((Math.Min(b2 * r1, b1 * r2) + b2 * nsa + b1 * nda + 0xff) >> 8);
                         a1 = (byte)((Math.Min(a2 * r1, a1 * r2) + a2 * nsa + a1 * nda + 0xff) >> 8);

                        captionPosition[index1] = g1;
                        captionPosition[index1 + 1] = b1;
                        captionPosition[index1 + 2] = a1;
                    }
                }
            }
        }

        /// <summary>
        /// Single-channel grey target. Each source pixel is 2 bytes: the value first, then the
        /// alpha. The value and the source alpha are both masked.
        /// </summary>
        internal override void ChangePartition(byte[] captionPosition, int syncObject, int nextTimer, byte[] wrapperCache, int filterCache, byte[] uriList, int activeQuery)
        {
            byte r1;
            byte r2, g2;
            byte ai1 = 255;   // destinations alpha

            for (int i = 0; i < nextTimer; i++)
            {
                int index1 = syncObject + i;
                // The destination steps one byte per pixel, the source two bytes and the mask one
                // byte.
                int index2 = filterCache + 2 * i;

                if (uriList[activeQuery + i] != 0)
                {
                    r2 = wrapperCache[index2];
                    g2 = wrapperCache[index2 + 1];

                    // Partial coverage scales the grey value and its alpha together.
                    if (uriList[activeQuery + i] < 255)
                    {
                        r2 = (byte)((r2 * uriList[activeQuery + i] + 0xff) >> 8);
                        g2 = (byte)((g2 * uriList[activeQuery + i] + 0xff) >> 8);
                    }

                    // g2 is the source alpha here, so a fully transparent source leaves the grey
                    // byte unchanged.
                    if (g2 > 0)
                    {
                        r1 = captionPosition[index1];

                        // Because ai1 is 255, nsa is 0 and the blend reduces to min(r2 * 255, r1 *
                        // g2) + r1 * (255 - g2). Example: r2 100, g2 128, r1 200 gives 25500 +
                        // 25400 + 255 = 51155, and >> 8 gives 199.
                        byte nsa = (byte)(255 - ai1);

                        byte nda = (byte)(255 - g2);

                        r1 = (byte)((Math.Min(r2 * ai1, r1 * g2) + r2 * nsa + r1 * nda + 0xff) >> 8);

                        captionPosition[index1] = r1;
                    }
                }
            }
        }

        /// <summary>
        /// Grey destination with one packed colour: bits 8-15 are the alpha (g2) and bits 0-7 the
        /// grey value (r2). Bits 16-31 are not read.
        /// </summary>
        internal override void ChangePartition(byte[] captionPosition, int syncObject, int nextTimer, int wrapperCache, byte[] filterCache, int uriList)
        {
            byte r1;
            byte g2, r2;
            byte ai1 = 255;   // destinations alpha

            for (int i = 0; i < nextTimer; i++)
            {
                int index1 = syncObject + i  ;

                if (filterCache[uriList + i] != 0)
                {
                    g2 = (byte)((wrapperCache >> 8) & 0xff);
                    r2 = (byte)((wrapperCache >> 0) & 0xff);

                    if (filterCache[uriList + i] < 255)
                    {
                        r2 = (byte) ((r2 * filterCache[uriList + i] + 0xff) >> 8);
                        g2 = (byte) ((g2 * filterCache[uriList + i] + 0xff) >> 8);
                    }

                    if (g2 > 0) 
                    {
                        r1 = captionPosition[index1];

                        byte nsa = (byte)(255 - ai1);
                        byte nda = (byte)(255 - g2);

                        r1 = (byte)((Math.Min(r2 * ai1, r1 * g2) + r2 * nsa + r1 * nda + 0xff) >> 8);

                        captionPosition[index1] = r1;
                    }
                }
            }
        }
    }
}
